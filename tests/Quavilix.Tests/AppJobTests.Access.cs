using System;
using System.Linq;
using Android.App;
using Android.Content;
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
        /// Starts the host program anew, as Android starts the app again, on a copy of the app's
        /// files (or, on another phone, none), hands it the lines, and shows it the screen until it
        /// shows the text or the server logs it (30 s at most); what it printed.
        /// </summary>
        private string StartAgain(bool onAnotherPhone, string arguments, string until, params string[] lines)
        {
            var home = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var copy = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "quavilix-restart-" + Guid.NewGuid().ToString("N"));
            System.IO.Directory.CreateDirectory(copy);
            foreach (var file in System.IO.Directory.GetFiles(home).Where(file => !onAnotherPhone && !file.EndsWith("-journal")))
            {
                System.IO.File.Copy(file, System.IO.Path.Combine(copy, System.IO.Path.GetFileName(file)));
            }
            var start = new System.Diagnostics.ProcessStartInfo("mono", "AndroidHost.exe " + arguments)
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            start.EnvironmentVariables["HOME"] = copy;
            var output = new System.Text.StringBuilder();
            string Output() { lock (output) { return output.ToString(); } }
            try
            {
                using (var host = System.Diagnostics.Process.Start(start))
                {
                    host.OutputDataReceived += (sender, args) => { lock (output) { output.AppendLine(args.Data); } };
                    host.BeginOutputReadLine();
                    foreach (var line in lines)
                    {
                        host.StandardInput.WriteLine(line);
                    }
                    for (var until30 = DateTime.Now.AddSeconds(30); !Output().Contains(until) && !_app.Server.Log.Any(line => line != null && line.Contains(until)) && DateTime.Now < until30; System.Threading.Thread.Sleep(500))
                    {
                        host.StandardInput.WriteLine("show");
                    }
                    host.StandardInput.WriteLine("quit");
                    if (!host.WaitForExit(30000))
                    {
                        host.Kill();
                    }
                }
            }
            finally
            {
                System.IO.Directory.Delete(copy, true);
            }
            return Output();
        }

        private void SleepAndResume()
        {
            _app.Host.Execute("sleep");
            _app.Host.Execute("resume");
        }

        private static string Picture(string name, System.Drawing.Color color)
        {
            var picture = new System.Drawing.Bitmap(64, 48);
            using (var graphics = System.Drawing.Graphics.FromImage(picture))
            using (var brush = new System.Drawing.SolidBrush(color))
            {
                graphics.Clear(System.Drawing.Color.White);
                graphics.FillEllipse(brush, 16, 8, 32, 32);
            }
            var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "quavilix-" + name);
            picture.Save(path, name.EndsWith(".png") ? System.Drawing.Imaging.ImageFormat.Png : System.Drawing.Imaging.ImageFormat.Jpeg);
            picture.Dispose();
            return path;
        }

        // Leaves the app on the logon page, logged off.
        [Fact]
        public void Job10_LogOffFromHomeDeletesTheDeviceRegistration()
        {
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
            var deletesBefore = ServerLines("REST DELETE /api/deviceregistrations/");

            LogOffFromHome();
            Until(() => ServerLines("REST DELETE /api/deviceregistrations/") == deletesBefore + 1);
        }

        [Fact]
        public void Job11_TheDeviceInfoPageShowsTheDeviceAndResetsTheAppsData()
        {
            Tap(ViewModelLocator.Current.LogonViewModel.DeviceInfoCommandImage);
            Until(() => _app.Host.CurrentPage is DeviceInfoView);

            Tap(ViewModelLocator.Current.DeviceInfoViewModel.ResetCommandText);
            Answer(TermValue.ResetSettingsMessage, TermValue.OkText);
            var activityManager = (ActivityManager)_app.Host.Activity.GetSystemService(Context.ActivityService);
            Until(() => activityManager.UserDataCleared);

            _app.Host.Execute("back");
            Until(() => _app.Host.CurrentPage is LogonView);
        }

        [Fact]
        public void Job12_TheIntegrityGuardsShowTheirPagesOnResume()
        {
            foreach (var setting in new[] { Settings.Global.AutoTime, Settings.Global.AutoTimeZone })
            {
                _app.Host.Execute($"setting {setting}=0");
                SleepAndResume();
                Assert.True(On<DateTimeSyncIssueView>(), Screen);
                _app.Host.Execute($"setting {setting}=1");
                SleepAndResume();
                Until(() => _app.Host.CurrentPage is LogonView);
            }

            _app.Host.Execute("gps 51.5 -0.1 mock");
            SleepAndResume();
            Assert.True(On<MockGeoLocationProviderIssueView>(), Screen);
            _app.Host.Execute("gps 51.5 -0.1");
            SleepAndResume();
            Until(() => _app.Host.CurrentPage is LogonView);
        }

        [Fact]
        public void Job13_TheCompatibilityChecksUpdateAnswersOpenTheStore()
        {
            // The account key field shows only while no key is held: Clear empties it.
            Tap(TermValue.ClearCommandText);
            LogOn("alex", "alex123", "DEMOREQUIRE");
            Answer(TermValue.RequireUpdateMessage, TermValue.UpdateOkText);
            Until(() => Started("market://details?id=") == 1);
            Assert.IsType<LogonView>(_app.Host.CurrentPage);

            Tap(TermValue.ClearCommandText);
            LogOn("alex", "alex123", "DEMOUPDATE");
            Answer(TermValue.RecommendUpdateMessage, TermValue.UpdateOkText);
            Until(() => Started("market://details?id=") == 2);
            Assert.IsType<LogonView>(_app.Host.CurrentPage);

            // A recommended update may be declined: the logon goes on, and a server that then
            // fails ends it in the network alert.
            Tap(TermValue.ClearCommandText);
            LogOn("alex", "alex123", "DEMOUPDATE");
            Until(() => _app.Host.LastAlert.Contains(TermValue.RecommendUpdateMessage));
            var soapUrl = _app.Host.Run(() => Services.WebService.SoapUrl);
            _app.Host.Run(() => Services.WebService.SoapUrl = DeadUrl() + "/Soap/Salsa.asmx");
            Answer(TermValue.RecommendUpdateMessage, TermValue.UpdateCancelText);
            Answer(TermValue.NetworkConnectionErrorMessage, "Ok");
            _app.Host.Run(() => Services.WebService.SoapUrl = soapUrl);

            Tap(TermValue.ClearCommandText);
            LogOn("alex", "alex123", "DEMOUPDATE");
            Answer(TermValue.RecommendUpdateMessage, TermValue.UpdateCancelText);
            Until(() => _app.Host.CurrentPage is HomeView);
            Assert.Equal(2, Started("market://details?id="));

            LogOffFromHome();
        }

        /// <summary>
        /// Alex registers a face on Home from the camera page, logs off and logs on by the face
        /// image of the logon page with the same picture, also after a restart; another is unknown.
        /// </summary>
        [Fact]
        public void Job14_AFaceRegisteredOnHomeLogsOnFromTheLogonPage()
        {
            void Shows(string text) => Until(() => Screen.Contains(text.Replace("\r\n", " ")));
            var alex = "photo " + Picture("face-alex.png", System.Drawing.Color.SteelBlue);
            var faceImage = "tap " + ViewModelLocator.Current.LogonViewModel.ImageCaptureCommandImage;

            Tap(TermValue.ClearCommandText);
            LogOn("alex", "alex123");
            Until(() => _app.Host.CurrentPage is HomeView);
            Tap(ViewModelLocator.Current.HomeViewModel.RegisterFaceCommandText);
            Shows(TermValue.FaceReadyMessage);
            _app.Host.Execute(alex);
            Shows(TermValue.FaceRegisteredMessage);
            Until(() => _app.Host.CurrentPage is HomeView);
            LogOffFromHome();

            _app.Host.Execute(faceImage);
            Shows(TermValue.FaceReadyMessage);
            _app.Host.Execute("photo " + Picture("face-other.png", System.Drawing.Color.OrangeRed));
            Shows(TermValue.FaceUnknownDetectedMessage);
            _app.Host.Execute(alex);
            Until(() => _app.Host.CurrentPage is HomeView);
            _app.Host.Run(() => Assert.Equal("alex", Services.ModelService.Logon.Username));

            LogOffFromHome();
            Assert.Contains("[0] HomeView", StartAgain(false, "--server " + _app.Server.Url, "HomeView", faceImage, alex));
        }

        /// <summary>
        /// On the task list of a shared roster a second guard logs on through the menu, the list is
        /// theirs, and the work summary lists both guards' shifts, the first one ended.
        /// </summary>
        [Fact]
        public void Job15_ASecondGuardLogsOnOverASharedRosterAndTheWorkSummaryListsBoth()
        {
            Tap(TermValue.ClearCommandText);
            LogOn("kim", "kim123");
            Answer(TermValue.AllowSecondaryLogonMessage, TermValue.OkText);
            Assert.True(On<TaskListView>(), Screen);

            Until(() => Screen.Contains(TermValue.LogonPromptCommandText));
            Tap(TermValue.LogonPromptCommandText);
            Until(() => _app.Host.CurrentPage is SecondaryLogonView);
            _app.Host.Execute("type UsernameClearableEntry sam");
            _app.Host.Execute("type PasswordClearableEntry sam123");
            Tap(TermValue.LogonCommandText);
            Answer("Sam Patel " + TermValue.SuccessfullyLogonMessage, TermValue.OkText);
            Assert.True(On<TaskListView>(), Screen);
            _app.Host.Run(() => Assert.Equal("sam", Services.ModelService.Logon.Username));

            Until(() => Screen.Contains("ToolbarItem \"Current : Sam Patel\""));
            Tap(TermValue.ShiftDataCommandText);
            Assert.True(On<ShiftDataView>(), Screen);
            Until(() => Screen.Contains("Sam Patel"));
            Assert.Contains("Kim Lee", Screen);
            _app.Host.Run(() => Assert.Single(Services.ModelService.ShiftDataItems, item => item.EndDateTime < DateTime.Now.AddDays(1)));
            _app.Host.Execute("back");

            Assert.True(On<TaskListView>(), Screen);
            Tap(TermValue.LogOffCommandText);
            Answer(TermValue.AreYouSureLogoutWithoutEndShiftMessage, TermValue.ConfirmOkText);
            Until(() => _app.Host.CurrentPage is LogonView);
        }

        /// <summary>
        /// A fresh start of the host program on a copy of the app's data: with the automatic date
        /// or time zone off the date/time page shows first, else Home does, in the terms that the
        /// logon stored.
        /// </summary>
        [Fact]
        public void Job16_TheIntegrityGuardsShowTheirPageAtAFreshStart()
        {
            // Logged on by a logon barcode this time.
            Tap(TermValue.ClearCommandText);
            Tap(ViewModelLocator.Current.LogonViewModel.ScanCommandImage);
            Until(() => ZXing.Mobile.MobileBarcodeScanner.Active != null);
            Assert.Equal("barcode read", _app.Host.Execute("barcode tid=log|acc=DEMO|usr=alex|pwd=alex123"));
            Until(() => _app.Host.CurrentPage is HomeView);

            var server = "--server " + _app.Server.Url;
            Assert.StartsWith("Tabs: [Date Time Sync Issue]", StartAgain(false, server + " --setting auto_time=0", "DateTimeSyncIssue"));
            Assert.StartsWith("Tabs: [Date Time Sync Issue]", StartAgain(false, server + " --setting auto_time_zone=0", "DateTimeSyncIssue"));
            var home = StartAgain(false, server, "HomeView");
            Assert.StartsWith("[0] HomeView", home);
            Assert.Contains("My Rosters", home);
        }

        /// <summary>
        /// The app keeps alex's logon: restarted with the automatic date off, it shows the date/time
        /// page, and the logon page once the date is automatic again. Without a network the logon
        /// is checked against the kept one: a wrong password ends in the network alert, the right
        /// one opens the task list.
        /// </summary>
        [Fact]
        public void Job17_AnOfflineLogonAfterARestartIsCheckedAgainstTheKeptLogon()
        {
            string OfflineLogOn(string password, string until) => StartAgain(false, $"--server {_app.Server.Url} --setting auto_time=0", until,
                "setting auto_time=1", "sleep", "resume", "network off", "type UsernameClearableEntry alex", "type PasswordClearableEntry " + password, "tap Logon");
            var refused = OfflineLogOn("wrong", TermValue.NetworkConnectionErrorMessage);
            Assert.Contains(TermValue.NetworkConnectionErrorMessage, refused);
            Assert.DoesNotContain("Tabs: [Tasks]", refused);
            Assert.Contains("Tabs: [Tasks]", OfflineLogOn("alex123", "Tabs: [Tasks]"));

            LogOffFromHome();
        }

        /// <summary>
        /// A logon starts at the first live address, fails over to the second when the first does
        /// not answer, and then uses the service address that pre-authentication names; with the
        /// server down, both fail and the logon ends in the network alert.
        /// </summary>
        [Fact]
        public void Job18_PreAuthenticationFailsOverAndFollowsTheServersRedirection()
        {
            var live1 = WebService.Live1Url;
            var live2 = WebService.Live2Url;
            var dead = DeadUrl();
            try
            {
                WebService.Live1Url = dead + "/Soap/Salsa.asmx";
                WebService.Live2Url = _app.Server.Url + "/Entry/Service.asmx";

                Tap(TermValue.ClearCommandText);
                LogOn("alex", "alex123");
                Until(() => _app.Host.CurrentPage is HomeView);
                _app.Host.Run(() => Assert.Equal(_app.Server.SoapUrl, Services.WebService.SoapUrl));
            }
            finally
            {
                WebService.Live1Url = live1;
                WebService.Live2Url = live2;
            }
            LogOffFromHome();

            var down = StartAgain(false, "--server " + dead, TermValue.NetworkConnectionErrorMessage,
                "type AccountKeyClearableEntry DEMO", "type UsernameClearableEntry alex", "type PasswordClearableEntry alex123", "tap Logon");
            Assert.Contains(TermValue.NetworkConnectionErrorMessage, down);
        }

        // Ends on Home, logged on as alex.
        [Fact]
        public void Job19_ALogonTagLogsOnAndReachesHome()
        {
            Assert.Equal("tag read", _app.Host.Execute("nfc tid=log|acc=DEMO|usr=alex|pwd=alex123"));

            Until(() => _app.Host.CurrentPage is HomeView);
            _app.Host.Run(() => Assert.Equal("alex", Services.ModelService.Logon.Username));

            // Home's toolbar offers the device info page too.
            Assert.Equal("tapped \"" + TermValue.DeviceInfoCommandText + "\"", Tap(TermValue.DeviceInfoCommandText));
            Until(() => _app.Host.CurrentPage is DeviceInfoView);
            BackToHome();
        }

        /// <summary>
        /// The smart docs page, shown before sam's tasks, logs off as Home does: the device
        /// registration is deleted and the logon page shows; alex is logged on again, on Home.
        /// (The forms page offers log off only when forms are all a user has.)
        /// </summary>
        [Fact]
        public void Job86_TheSmartDocsPageLogsOff()
        {
            SamStartsTheShiftOf("Mobile patrol (SSO)");
            Assert.True(On<SmartDocsView>(), Screen);

            var deletesBefore = ServerLines("REST DELETE /api/deviceregistrations/");
            Assert.StartsWith("tapped", Tap(TermValue.LogOffCommandText));
            Answer(TermValue.AreYouSureLogoutMessage, TermValue.ConfirmOkText);
            Until(() => _app.Host.CurrentPage is LogonView);
            Until(() => ServerLines("REST DELETE /api/deviceregistrations/") == deletesBefore + 1);

            LogOn("alex", "alex123");
            Until(() => _app.Host.CurrentPage is HomeView);
        }
    }
}
