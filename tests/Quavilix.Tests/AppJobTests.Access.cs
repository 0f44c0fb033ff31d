using System;
using System.Linq;
using Android.App;
using Android.Content;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.View;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xunit;
using Settings = Android.Provider.Settings;

namespace Quavilix.Tests
{
    /// <summary>
    /// Access jobs: log off, device info, the integrity guards and logon by tag. Job10 leaves the
    /// app on the logon page; the tests after it start and end there, and Job19 logs alex on again
    /// and ends on Home.
    /// </summary>
    public partial class AppJobTests
    {
        /// <summary>
        /// Clicks the button (a Home tile's, or a page's) that reads so: the host's "tap TEXT"
        /// finds a Home tile itself, which takes no taps.
        /// </summary>
        private void ClickButtonReading(string text)
        {
            _app.Host.Run(() =>
            {
                var button = Descendants(_app.Host.CurrentPage).OfType<Button>().First(b => b.IsVisible && b.Text == text);
                ((IButtonController)button).SendClicked();
            });
        }

        /// <summary>
        /// Taps the image showing this source (the logon page's command images have no name).
        /// </summary>
        private void TapImageShowing(string source)
        {
            _app.Host.Run(() =>
            {
                var image = Descendants(_app.Host.CurrentPage).OfType<Image>().First(i => (i.Source as FileImageSource)?.File == source);
                var tap = image.GestureRecognizers.OfType<TapGestureRecognizer>().Single();
                tap.Command.Execute(tap.CommandParameter);
            });
        }

        private static System.Collections.Generic.IEnumerable<Element> Descendants(Element element)
        {
            yield return element;
            foreach (var child in ((IElementController)element).LogicalChildren)
            {
                foreach (var inner in Descendants(child))
                {
                    yield return inner;
                }
            }
        }

        /// <summary>
        /// Answers the alert showing with the given button text, once it shows.
        /// </summary>
        private void Answer(string alertText, string button)
        {
            Assert.True(_app.Host.WaitFor(() => _app.Host.LastAlert.Contains(alertText)), _app.Host.Execute("show"));
            Assert.StartsWith("answered", _app.Host.Execute("tap " + button));
        }

        /// <summary>
        /// Whether the page, or the tabbed page whose tab shows, is a T.
        /// </summary>
        private bool Showing<T>() where T : Page
        {
            return _app.Host.Run(() => _app.Host.CurrentPage is T || _app.Host.CurrentPage?.Parent is T);
        }

        /// <summary>
        /// Logs off through Home's button, confirmed, and waits for the logon page.
        /// </summary>
        private void LogOffFromHome()
        {
            ClickButtonReading(TermValue.LogOffCommandText);
            Answer(TermValue.AreYouSureLogoutMessage, TermValue.OkText);
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is LogonView, 30), _app.Host.Execute("show"));
        }

        private void SleepAndResume()
        {
            _app.Host.Execute("sleep");
            _app.Host.Execute("resume");
        }

        // Leaves the app on the logon page, logged off.
        [Fact]
        public void Job10_LogOffFromHomeDeletesTheDeviceRegistration()
        {
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
            var deletesBefore = _app.Server.Log.Count(line => line.StartsWith("REST DELETE /api/deviceregistrations/"));

            ClickButtonReading(TermValue.LogOffCommandText);
            Answer(TermValue.AreYouSureLogoutMessage, TermValue.OkText);

            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is LogonView, 30), _app.Host.Execute("show"));
            Assert.True(_app.Host.WaitFor(() => _app.Server.Log.Count(line => line.StartsWith("REST DELETE /api/deviceregistrations/")) == deletesBefore + 1));
        }

        [Fact]
        public void Job11_TheDeviceInfoPageShowsTheDeviceAndResetsTheAppsData()
        {
            TapImageShowing(ViewModelLocator.Current.LogonViewModel.DeviceInfoCommandImage);
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is DeviceInfoView), _app.Host.Execute("show"));

            ClickButtonReading(ViewModelLocator.Current.DeviceInfoViewModel.ResetCommandText);
            Answer(TermValue.ResetSettingsMessage, TermValue.OkText);
            var activityManager = (ActivityManager)_app.Host.Activity.GetSystemService(Context.ActivityService);
            Assert.True(_app.Host.WaitFor(() => activityManager.UserDataCleared));

            _app.Host.Execute("back");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is LogonView));
        }

        [Fact]
        public void Job12_TheIntegrityGuardsShowTheirPagesOnResume()
        {
            Settings.Global.PutInt(null, Settings.Global.AutoTime, 0);
            SleepAndResume();
            Assert.True(_app.Host.WaitFor(() => Showing<DateTimeSyncIssueView>()), _app.Host.Execute("show"));
            Settings.Global.PutInt(null, Settings.Global.AutoTime, 1);
            SleepAndResume();
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is LogonView), _app.Host.Execute("show"));

            Settings.Global.PutInt(null, Settings.Global.AutoTimeZone, 0);
            SleepAndResume();
            Assert.True(_app.Host.WaitFor(() => Showing<DateTimeSyncIssueView>()), _app.Host.Execute("show"));
            Settings.Global.PutInt(null, Settings.Global.AutoTimeZone, 1);
            SleepAndResume();
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is LogonView), _app.Host.Execute("show"));

            var geolocator = (GeolocatorImplementation)CrossGeolocator.Current;
            geolocator.ReportPosition(new Position { Latitude = 51.5, Longitude = -0.1, Timestamp = DateTimeOffset.Now, IsFromMockProvider = true });
            SleepAndResume();
            Assert.True(_app.Host.WaitFor(() => Showing<MockGeoLocationProviderIssueView>()), _app.Host.Execute("show"));
            geolocator.ReportPosition(new Position { Latitude = 51.5, Longitude = -0.1, Timestamp = DateTimeOffset.Now });
            SleepAndResume();
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is LogonView), _app.Host.Execute("show"));
        }

        [Fact]
        public void Job13_TheCompatibilityChecksUpdateAnswersOpenTheStore()
        {
            var activityManager = (ActivityManager)_app.Host.Activity.GetSystemService(Context.ActivityService);
            int StoreOpenings() => _app.Host.Run(() => activityManager.StartedActivities.Count(intent => intent.Data?.ToString().StartsWith("market://details?id=") == true));
            void LogOnTo(string accountKey)
            {
                // The account key field shows only while no key is held: Clear empties it.
                _app.Host.Execute("tap " + TermValue.ClearCommandText);
                _app.Host.Execute("type AccountKeyClearableEntry " + accountKey);
                _app.Host.Execute("type UsernameClearableEntry alex");
                _app.Host.Execute("type PasswordClearableEntry alex123");
                _app.Host.Execute("tap Logon");
            }

            LogOnTo("DEMOREQUIRE");
            Answer(TermValue.RequireUpdateMessage, TermValue.UpdateOkText);
            Assert.True(_app.Host.WaitFor(() => StoreOpenings() == 1));
            Assert.IsType<LogonView>(_app.Host.CurrentPage);

            LogOnTo("DEMOUPDATE");
            Answer(TermValue.RecommendUpdateMessage, TermValue.UpdateOkText);
            Assert.True(_app.Host.WaitFor(() => StoreOpenings() == 2));
            Assert.IsType<LogonView>(_app.Host.CurrentPage);

            // A recommended update may be declined: the logon goes on.
            LogOnTo("DEMOUPDATE");
            Answer(TermValue.RecommendUpdateMessage, TermValue.UpdateCancelText);
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView, 30), _app.Host.Execute("show"));
            Assert.Equal(2, StoreOpenings());

            LogOffFromHome();
        }

        /// <summary>
        /// Face registration from Home opens the camera page, ready; with no camera frames and no
        /// face service key nothing further happens (LiveCamHelper is never initialised).
        /// </summary>
        [Fact]
        public void Job14_FaceRegistrationOpensTheCameraPage()
        {
            _app.Host.Execute("tap " + TermValue.ClearCommandText);
            LogOn("alex123");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView, 30), _app.Host.Execute("show"));

            ClickButtonReading(ViewModelLocator.Current.HomeViewModel.RegisterFaceCommandText);
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is ImageCaptureView), _app.Host.Execute("show"));
            Assert.True(_app.Host.WaitFor(() => _app.Host.Execute("show").Contains(TermValue.FaceReadyMessage)));
            _app.Host.Run(() => Assert.True(Services.ConfigurationService.AllowFacialLogon));
            _app.Host.Execute("back");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView), _app.Host.Execute("show"));

            LogOffFromHome();
        }

        /// <summary>
        /// On the task list of a shared roster a second guard logs on through the menu, the list is
        /// theirs, and the work summary lists both guards' shifts, the first one ended.
        /// </summary>
        [Fact]
        public void Job15_ASecondGuardLogsOnOverASharedRosterAndTheWorkSummaryListsBoth()
        {
            _app.Host.Execute("tap " + TermValue.ClearCommandText);
            PatrolLogOn("kim", "kim123");
            Answer(TermValue.AllowSecondaryLogonMessage, TermValue.OkText);
            Assert.True(PatrolOn<TaskListView>(), _app.Host.Execute("show"));
            Shown();

            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.LogonPromptCommandText));
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is SecondaryLogonView), _app.Host.Execute("show"));
            _app.Host.Execute("type UsernameClearableEntry sam");
            _app.Host.Execute("type PasswordClearableEntry sam123");
            _app.Host.Execute("tap " + TermValue.LogonCommandText);
            Answer("Sam Patel " + TermValue.SuccessfullyLogonMessage, TermValue.OkText);
            Assert.True(PatrolOn<TaskListView>(), _app.Host.Execute("show"));
            _app.Host.Run(() => Assert.Equal("sam", Services.ModelService.Logon.Username));

            Shown();
            Assert.Contains("ToolbarItem \"Current : Sam Patel\"", _app.Host.Execute("show"));
            _app.Host.Execute("tap " + TermValue.ShiftDataCommandText);
            Assert.True(PatrolOn<ShiftDataView>(), _app.Host.Execute("show"));
            Shown();
            Assert.True(_app.Host.WaitFor(() => _app.Host.Execute("show").Contains("Sam Patel")), _app.Host.Execute("show"));
            Assert.Contains("Kim Lee", _app.Host.Execute("show"));
            _app.Host.Run(() => Assert.Single(Services.ModelService.ShiftDataItems, item => item.EndDateTime < DateTime.Now.AddDays(1)));
            _app.Host.Execute("back");

            Assert.True(PatrolOn<TaskListView>(), _app.Host.Execute("show"));
            _app.Host.Execute("tap " + TermValue.LogOffCommandText);
            Answer(TermValue.AreYouSureLogoutWithoutEndShiftMessage, TermValue.ConfirmOkText);
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is LogonView, 30), _app.Host.Execute("show") + string.Join("\n", _app.Server.Log));
        }

        /// <summary>
        /// The host program started on the phone whose HOME is given, with the lines typed and
        /// then quit: what it printed, its first page first.
        /// </summary>
        private string HostProgram(string home, string settings, params string[] lines)
        {
            var start = new System.Diagnostics.ProcessStartInfo("mono", $"AndroidHost.exe --server {_app.Server.Url} {settings}")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            start.EnvironmentVariables["HOME"] = home;
            using (var host = System.Diagnostics.Process.Start(start))
            {
                foreach (var line in lines.Concat(new[] { "quit" }))
                {
                    host.StandardInput.WriteLine(line);
                }
                var output = host.StandardOutput.ReadToEnd();
                host.WaitForExit();
                return output;
            }
        }

        /// <summary>
        /// A fresh start of the host program on a copy of the app's data: with the automatic date
        /// or time zone off the date/time page shows first, else it does not.
        /// </summary>
        [Fact]
        public void Job16_TheIntegrityGuardsShowTheirPageAtAFreshStart()
        {
            // Logged on by a logon barcode this time.
            _app.Host.Execute("tap " + TermValue.ClearCommandText);
            TapImageShowing(ViewModelLocator.Current.LogonViewModel.ScanCommandImage);
            Assert.True(_app.Host.WaitFor(() => ZXing.Mobile.MobileBarcodeScanner.Active != null), _app.Host.Execute("show"));
            Assert.Equal("barcode read", _app.Host.Execute("barcode tid=log|acc=DEMO|usr=alex|pwd=alex123"));
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView, 30), _app.Host.Execute("show"));

            var home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var copy = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "quavilix-restart-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(copy);
            foreach (var file in System.IO.Directory.GetFiles(home).Where(file => !file.EndsWith("-journal")))
            {
                System.IO.File.Copy(file, System.IO.Path.Combine(copy, System.IO.Path.GetFileName(file)));
            }
            try
            {
                Assert.StartsWith("ContentPage #DateTimeSyncIssueContentPage", HostProgram(copy, "--setting auto_time=0"));
                Assert.StartsWith("ContentPage #DateTimeSyncIssueContentPage", HostProgram(copy, "--setting auto_time_zone=0"));
                Assert.DoesNotContain("DateTimeSyncIssue", HostProgram(copy, string.Empty));
            }
            finally
            {
                System.IO.Directory.Delete(copy, true);
            }

            LogOffFromHome();
        }

        /// <summary>
        /// Without a connection the logon is checked against the logon stored by the last online
        /// one, and log off forgets it (the host's connectivity is the machine's, so the rule is
        /// tried on the model).
        /// </summary>
        [Fact]
        public void Job17_AnOfflineLogonIsCheckedAgainstTheStoredLogon()
        {
            _app.Host.Execute("tap " + TermValue.ClearCommandText);
            LogOn("alex123");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView, 30), _app.Host.Execute("show"));
            _app.Host.Run(() =>
            {
                Assert.True(Services.ModelService.LocalLogon("DEMO", "alex", "alex123"));
                Assert.False(Services.ModelService.LocalLogon("DEMO", "alex", "wrong"));
                Assert.False(Services.ModelService.LocalLogon("DEMO", "sam", "sam123"));
            });

            LogOffFromHome();
            _app.Host.Run(() => Assert.False(Services.ModelService.LocalLogon("DEMO", "alex", "alex123")));
        }

        /// <summary>
        /// A logon starts at the first live address, fails over to the second when the first does
        /// not answer, and then uses the service address that pre-authentication names.
        /// </summary>
        [Fact]
        public void Job18_PreAuthenticationFailsOverAndFollowsTheServersRedirection()
        {
            var live1 = WebService.Live1Url;
            var live2 = WebService.Live2Url;
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            var deadPort = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            try
            {
                WebService.Live1Url = $"http://127.0.0.1:{deadPort}/Soap/Salsa.asmx";
                WebService.Live2Url = _app.Server.Url + "/Entry/Service.asmx";

                _app.Host.Execute("tap " + TermValue.ClearCommandText);
                LogOn("alex123");
                Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView, 30), _app.Host.Execute("show"));
                _app.Host.Run(() => Assert.Equal(_app.Server.SoapUrl, Services.WebService.SoapUrl));
            }
            finally
            {
                WebService.Live1Url = live1;
                WebService.Live2Url = live2;
            }

            LogOffFromHome();
        }

        // Ends on Home, logged on as alex.
        [Fact]
        public void Job19_ALogonTagLogsOnAndReachesHome()
        {
            Assert.Equal("tag read", _app.Host.Execute("nfc tid=log|acc=DEMO|usr=alex|pwd=alex123"));

            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView, 30), _app.Host.Execute("show"));
            _app.Host.Run(() => Assert.Equal("alex", Services.ModelService.Logon.Username));

            // Home's toolbar offers the device info page too.
            Assert.Equal("tapped \"" + TermValue.DeviceInfoCommandText + "\"", _app.Host.Execute("tap " + TermValue.DeviceInfoCommandText));
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is DeviceInfoView), _app.Host.Execute("show"));
            _app.Host.Execute("back");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView), _app.Host.Execute("show"));
        }

        /// <summary>
        /// The smart docs page, shown before sam's tasks, logs off as Home does: the device
        /// registration is deleted and the logon page shows; alex is logged on again, on Home.
        /// (The forms page offers log off only when forms are all a user has.)
        /// </summary>
        [Fact]
        public void Job86_TheSmartDocsPageLogsOff()
        {
            LogOffFromHome();
            PatrolLogOn("sam", "sam123");
            Assert.True(PatrolOn<WorkloadOptionsView>(), _app.Host.Execute("show"));
            _app.Host.Execute("tap Mobile patrol (SSO)");
            PatrolAnswer(TermValue.StartShiftConfirmationMessage, TermValue.OkText);
            Assert.True(PatrolOn<SmartDocsView>(), _app.Host.Execute("show"));
            Shown();

            var deletesBefore = ServerLines("REST DELETE /api/deviceregistrations/");
            Assert.StartsWith("tapped", TapToolbar(TermValue.LogOffCommandText));
            Answer(TermValue.AreYouSureLogoutMessage, TermValue.ConfirmOkText);
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is LogonView, 30), _app.Host.Execute("show"));
            Assert.True(_app.Host.WaitFor(() => ServerLines("REST DELETE /api/deviceregistrations/") == deletesBefore + 1));

            PatrolLogOn("alex", "alex123");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView, 30), _app.Host.Execute("show"));
        }
    }
}
