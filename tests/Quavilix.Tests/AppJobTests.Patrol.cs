using System.Collections.Generic;
using System.Linq;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.View;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace Quavilix.Tests
{
    /// <summary>
    /// The patrol jobs as sam works them: workload choice, the task list, scans, a check call, a
    /// skipped checkpoint, reminders and the shift end. Job20 logs alex off and sam on; Job21-Job25
    /// leave sam on the task list; Job26 ends the shift and logs alex on again, on Home.
    /// </summary>
    public partial class AppJobTests
    {
        private static TaskListViewModel TaskList => ViewModelLocator.Current.TaskListViewModel;

        /// <summary>
        /// Taps the row of the patrol that starts at this checkpoint, no sooner than ten seconds
        /// after the last selection (a patrol is selected no sooner).
        /// </summary>
        private void SelectPatrol(string checkpointName)
        {
            var canCheck = (TaskListCanCheckService)Services.CanCheckService;
            var pause = canCheck.LastSuccessfulCheck.AddSeconds(10.5) - System.DateTime.Now;
            if (pause > System.TimeSpan.Zero)
            {
                System.Threading.Thread.Sleep(pause);
            }
            _app.Host.Execute("tap " + checkpointName);
        }

        /// <summary>
        /// From Home: alex logs off, and sam logs on and starts the shift of this workload option.
        /// </summary>
        private void SamStartsTheShiftOf(string workloadOption)
        {
            LogOffFromHome();
            LogOn("sam", "sam123");
            Assert.True(On<WorkloadOptionsView>(), Screen);
            Tap(workloadOption);
            Answer(TermValue.StartShiftConfirmationMessage, TermValue.OkText);
        }

        /// <summary>
        /// From the task list: sam logs off without ending his shift, and alex logs on again, on Home.
        /// </summary>
        private void SamLogsOffAndAlexOn()
        {
            Tap(TermValue.LogOffCommandText);
            Answer(TermValue.AreYouSureLogoutWithoutEndShiftMessage, TermValue.ConfirmOkText);
            Until(() => _app.Host.CurrentPage is LogonView);
            LogOn("alex", "alex123");
            Until(() => _app.Host.CurrentPage is HomeView);
        }

        // Leaves sam logged on, on the task list of the shift pattern he picked.
        [Fact]
        public void Job20_SamPicksAWorkloadAndItsTasksArrive()
        {
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
            LogOffFromHome();

            LogOn("sam", "sam123");
            Assert.True(On<WorkloadOptionsView>(), Screen);
            Assert.Contains("Mobile patrol (SSO)", Screen);

            // A site's tag filters the options to that site's.
            var optionsBefore = ServerLines("SOAP RequestWorkloadOptions sam");
            Assert.Equal("tag read", _app.Host.Execute("nfc tid=chk|cod=RO-DOOR"));
            Assert.True(_app.Host.WaitFor(() => ServerLines("SOAP RequestWorkloadOptions sam") > optionsBefore, 30));
            Assert.True(_app.Host.WaitFor(() => !Screen.Contains("Mobile patrol (SSO)")), Screen);
            Assert.Contains("Reception (SO)", Screen);

            // The site's shift pattern is offered beside its rosters, and picked.
            var taskingBefore = ServerLines("SOAP RequestTasking sam");
            _app.Host.Execute("tap Front desk cover (SO)");
            Answer(TermValue.StartShiftConfirmationMessage, TermValue.OkText);
            Assert.True(On<TaskListView>(), Screen);
            Assert.Equal(taskingBefore + 1, ServerLines("SOAP RequestTasking sam"));
            _app.Host.Run(() => Assert.Equal(System.Guid.Parse("5b000000-0000-4000-8000-000000000001"), Services.ConfigurationService.CurrentRosterXmlId));
            Assert.True(_app.Host.WaitFor(() => TaskList.ShiftItems.Any(row => row.CheckpointName == "Main gate")), Screen);
        }

        // Leaves sam on the task list, the Harbour Point patrol selected, the main gate and the car park scanned.
        [Fact]
        public void Job21_APatrolsCheckpointsAreScannedByNfcAndBarcode()
        {
            // A tag scanned before a patrol is selected asks for one, and is read again once one is.
            _app.Host.Execute("nfc tid=chk|cod=HP-CAR");
            Answer(TermValue.PleaseSelectATaskMessage, TermValue.OkText);
            SelectPatrol("Main gate");
            Assert.True(_app.Host.WaitFor(() => TaskList.CheckedShiftItem != null), Screen);

            // The patrol's checkpoints go in their order: the car park before the main gate is refused.
            _app.Host.Execute("nfc tid=chk|cod=HP-CAR");
            Answer(string.Format(TermValue.WrongCheckpointMessage, "Car park", "Main gate"), TermValue.OkText);

            var sentBefore = ServerLines("SOAP TaskingResponse sam");
            Assert.Equal("tag read", _app.Host.Execute("nfc tid=chk|cod=HP-GATE"));
            Assert.True(_app.Host.WaitFor(() => TaskList.ScannedCheckpointTag?.Name == "Main gate"), Screen);
            Assert.True(_app.Host.WaitFor(() => ServerLines("SOAP TaskingResponse sam") > sentBefore, 30));
            _app.Host.Run(() => Assert.DoesNotContain(TaskList.ShiftItems, row => row.IsChild && row.CheckpointName == "Main gate"));

            _app.Host.Execute("tap Close");
            Assert.True(_app.Host.WaitFor(() => TaskList.ScannedCheckpointTag == null));

            // A tag of no checkpoint of the selected patrol is refused.
            _app.Host.Execute("nfc tid=chk|cod=XX-NONE");
            Answer(TermValue.CheckpointNotInTaskMessage, TermValue.OkText);

            // A checkpoint's barcode, through the scanner screen.
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.ScanCommandText));
            Assert.True(_app.Host.WaitFor(() => ZXing.Mobile.MobileBarcodeScanner.Active != null), Screen);
            Assert.Equal("barcode read", _app.Host.Execute("barcode tid=chk|cod=HP-CAR"));
            Assert.True(_app.Host.WaitFor(() => TaskList.ScannedCheckpointTag?.Name == "Car park"), Screen);
            _app.Host.Execute("tap Close");
            Assert.True(_app.Host.WaitFor(() => TaskList.ScannedCheckpointTag == null));
        }

        // Leaves sam on the task list.
        [Fact]
        public void Job22_ACheckCallIsCompletedWithItsPin()
        {
            // The five-minutely check finds the first check call (08:00 on the sample's clock) late.
            _app.Host.Run(() =>
            {
                TaskList.LastNotifyDateTime = System.DateTime.MinValue;
                TaskList.PerformPeriodicAction();
            });
            Assert.Contains("SPOKEN \"" + TermValue.CheckCallLateText, Screen);

            // With the configuration's windows (999 minutes unless the server says otherwise): due
            // from that long before its time, late from its time, very late that long after.
            _app.Host.Run(() =>
            {
                ShiftItemBaseViewModel CheckCallAt(int minutes) => new ShiftItemBaseViewModel(new ShiftItemBase { XmlId = System.Guid.NewGuid(), CallType = CallType.CheckCall, CallTimeExpected = System.DateTime.Now.AddMinutes(minutes) }, Services, TaskList);
                var states = new[] { 1000, 5, -5, -1000 }.Select(CheckCallAt).Select(row => (row.IsDue, row.IsLate, row.IsVeryLate));
                Assert.Equal(new[] { (false, false, false), (true, false, false), (false, true, false), (false, false, true) }, states);
            });

            var sentBefore = ServerLines("SOAP TaskingResponse sam");
            _app.Host.Execute("tap " + TermValue.CheckCallText);
            Assert.True(_app.Host.WaitFor(() => TaskList.AcceptsPin), Screen);

            // An incomplete PIN is refused; the app checks only that every digit is given.
            _app.Host.Execute("type PinDigit1 4");
            _app.Host.Execute("tap Confirm");
            Answer(TermValue.IncompletePinProvidedMessage, TermValue.OkText);
            Assert.True(_app.Host.Run(() => TaskList.AcceptsPin));

            foreach (var digit in new[] { 2, 3, 4 })
            {
                _app.Host.Execute($"type PinDigit{digit} {digit}");
            }
            _app.Host.Execute("tap Confirm");
            Assert.True(_app.Host.WaitFor(() => !TaskList.AcceptsPin));
            Assert.True(_app.Host.WaitFor(() => Sent("sam", "CheckCallShiftItem") > 0, 30));
            Assert.True(_app.Host.WaitFor(() => ServerLines("SOAP TaskingResponse sam") > sentBefore, 30));
        }

        // Leaves sam on the task list, the roof plant room skipped.
        [Fact]
        public void Job23_ACheckpointIsSkippedWithAReason()
        {
            // A checkpoint row's tap opens its tag popup as a manual completion; with the tag
            // writer's feature the popup offers Write Tag as well.
            Assert.StartsWith("tapped", Tap("Roof plant room"));
            Until(() => TaskList.ScannedCheckpointTag?.CheckpointTagType == CheckpointTagType.ManualCompletionScan);
            Assert.Contains("Button \"" + TermValue.WriteTagCommandText + "\"", Screen);

            // With the server out of reach, Write Tag ends in an alert and keeps its text.
            var soapUrl = _app.Host.Run(() => Services.WebService.SoapUrl);
            _app.Host.Run(() => Services.WebService.SoapUrl = DeadUrl() + "/Soap/Salsa.asmx");
            Tap(TermValue.WriteTagCommandText);
            Answer(TermValue.InvalidCheckpointMessage, TermValue.OkText);
            _app.Host.Run(() => Services.WebService.SoapUrl = soapUrl);
            Assert.Contains("Button \"" + TermValue.WriteTagCommandText + "\"", Screen);
            var roof = _app.Host.Run(() => TaskList.ScannedShiftItem);
            Assert.StartsWith("tapped", Tap(TermValue.ManuallyCompleteShiftCommandText));
            Assert.True(On<ManuallyCompleteShiftView>(), Screen);

            var sentBefore = ServerLines("SOAP TaskingResponse sam");
            Assert.StartsWith("picked", _app.Host.Execute("type SkippedReasonPicker Tag missing or damaged"));
            _app.Host.Execute("type AdditionalInfoEditor Tag gone from the post");
            Tap("ConfirmButton");

            Assert.True(On<TaskListView>(), Screen);
            Until(() => ServerLines("SOAP TaskingResponse sam") > sentBefore);
            Until(() => _app.Server.Log.Any(line => line != null && line.StartsWith("skipped: sam") && line.Contains("Key=2") && line.Contains("Tag gone from the post")));
            Assert.True(roof.IsCompleted);
            _app.Host.Run(() => Assert.DoesNotContain(TaskList.ShiftItems, row => row.CheckpointName == "Roof plant room"));
            Tap(TermValue.CloseCommandText);
            Until(() => TaskList.ScannedCheckpointTag == null);
        }

        // Leaves sam on the task list, the lobby checked through its form.
        [Fact]
        public void Job24_TheNextPatrolsCheckpointOpensItsForm()
        {
            SelectPatrol("Lobby");
            Assert.True(_app.Host.WaitFor(() => TaskList.CheckedShiftItem?.CheckpointName == "Lobby"), Screen);
            Assert.Equal("tag read", _app.Host.Execute("nfc tid=chk|cod=HP-LOBBY"));

            // Its popup offers the checkpoint's form.
            Assert.True(_app.Host.WaitFor(() => TaskList.ScannedCheckpointTag?.Name == "Lobby"), Screen);
            Assert.StartsWith("tapped", _app.Host.Execute("tap SmartForm"));
            Assert.True(On<TaskTypeView>(), Screen);
            Until(() => Screen.Contains("Doors secure"));
            Tap(Numbered("Image", "Doors secure"));
            Tap(Numbered("Image", "Lights off"));
            var answersBefore = ServerLines("answer: sam 7c000000-0000-4000-8000-000000000201");
            Tap(TermValue.NextCommandText);
            Assert.True(On<TaskListView>(), Screen);
            Assert.True(_app.Host.WaitFor(() => ServerLines("answer: sam 7c000000-0000-4000-8000-000000000201") > answersBefore, 30));
            _app.Host.Execute("tap Close");
            Assert.True(_app.Host.WaitFor(() => TaskList.ScannedCheckpointTag == null));
        }

        // Leaves sam on the task list, the app resumed.
        [Fact]
        public void Job25_OnSleepRemindersAreSetAndTheirNotificationReopensTheApp()
        {
            var alarmManager = _app.Host.Run(() => (Android.App.AlarmManager)_app.Host.Activity.GetSystemService(Android.Content.Context.AlarmService));
            var notificationManager = _app.Host.Run(() => (Android.App.NotificationManager)_app.Host.Activity.GetSystemService(Android.Content.Context.NotificationService));

            _app.Host.Execute("sleep");
            Assert.Contains(alarmManager.Alarms, alarm => alarm.Operation.Intent.Component?.ClassName == typeof(Quavilix.Custard.Droid.AlarmReceiver).FullName);

            Assert.Equal("alarm fired", _app.Host.Execute("alarm"));
            Assert.True(_app.Host.WaitFor(() => notificationManager.Posted.Count > 0), string.Join(", ", alarmManager.Alarms.Select(alarm => alarm.Operation.Intent.Component?.ClassName)));
            var posted = notificationManager.Posted.First();
            Assert.False(string.IsNullOrEmpty(posted.Value.Title));

            Assert.Equal("notification tapped", _app.Host.Execute("notification " + posted.Key));
            Assert.True(_app.Host.WaitFor(() => notificationManager.Posted.Count == 0), _app.Host.Execute("notification"));
            _app.Host.Execute("resume");
            Assert.True(On<TaskListView>(), Screen);
        }

        // Leaves sam logged off, alex logged on, on Home.
        [Fact]
        public void Job26_TheShiftEndsAtTheServer()
        {
            var endsBefore = ServerLines("SOAP ShiftEnd sam");
            Tap(TermValue.ShiftEndText);
            // The prompt is the normal, premature or in-progress one, by the time of day.
            var prompts = new[] { TermValue.ConfirmShiftEndMessage, TermValue.ConfirmShiftEndPrematurelyMessage, TermValue.ConfirmInprogressShiftEndMessage };
            Until(() => prompts.Any(_app.Host.LastAlert.Contains));
            Assert.StartsWith("answered", Tap(TermValue.OkText));
            Until(() => ServerLines("SOAP ShiftEnd sam") > endsBefore);
            Assert.True(On<WorkloadOptionsView>(), Screen);

            Until(() => Screen.Contains("ToolbarItem \"" + TermValue.LogOffCommandText));
            Tap(TermValue.LogOffCommandText);
            Answer(TermValue.AreYouSureLogoutMessage, TermValue.ConfirmOkText);
            Until(() => _app.Host.CurrentPage is LogonView);

            LogOn("alex", "alex123");
            Until(() => _app.Host.CurrentPage is HomeView);
        }

        // Alex starts open scanning from the workload options that Home's Advanced tile opens:
        // every tag scanned is sent; ends on Home.
        [Fact]
        public void Job27_OpenScanningSendsEachTagScanned()
        {
            Assert.True(_app.Host.WaitFor(() => _app.Host.Run(() => ViewModelLocator.Current.HomeViewModel.CanExecuteAdvanced), 30));
            Tap(TermValue.AdvancedCommandText);
            Assert.True(On<WorkloadOptionsView>(), Screen);
            var taskingBefore = ServerLines("SOAP RequestTasking alex");
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.OpenScanningCommandText));
            Assert.True(On<TaskListView>(), Screen);
            Assert.Equal(taskingBefore + 1, ServerLines("SOAP RequestTasking alex"));

            var sentBefore = Sent("alex", "CheckpointShiftItem");
            Assert.Equal("tag read", _app.Host.Execute("nfc tid=chk|cod=HP-CAR"));
            Assert.True(_app.Host.WaitFor(() => TaskList.ScannedCheckpointTag?.CheckpointTagType == CheckpointTagType.OpenScan), Screen);
            Assert.True(_app.Host.WaitFor(() => Sent("alex", "CheckpointShiftItem") > sentBefore, 30));
            _app.Host.Execute("tap Close");

            Assert.True(_app.Host.WaitFor(() => TaskList.CanExecuteHome, 30));
            BackToHome("tap " + TermValue.HomeCommandText);
        }

        // On Home the snail-trail timer runs; each tick queues the position and uploads it.
        [Fact]
        public void Job28_TheSnailTrailSendsThePosition()
        {
            Assert.True(Quavilix.Sorbet.View.NavigationManager.SnailTrailTimerActive);
            _app.Host.Execute("gps 50.7963 -1.1086");
            var sentBefore = Sent("alex", "SnailTrail");

            _app.Host.Run(() => Services.TaskingResponseService.RaiseSnailTrailResponse());
            _app.Host.Run(() => Services.UploadService.UploadTaskingResponses());
            Assert.True(_app.Host.WaitFor(() => Sent("alex", "SnailTrail") > sentBefore, 30));
            Assert.Contains("<Gps Lat=\"50.7963\"", _app.Server.Log.Last(line => line != null && line.StartsWith("kept: TaskingResponse alex")));
        }
    }
}
