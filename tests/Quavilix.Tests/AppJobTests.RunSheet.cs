using System;
using System.Linq;
using System.Reflection;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.View;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace Quavilix.Tests
{
    /// <summary>
    /// The run sheet as robin, a mobile patrol officer, works it: Job60 logs alex off and robin on
    /// and opens the sheet; Job61-Job62 leave robin on the alarm job's page; Job63 ends that job,
    /// Job64 starts the patrol; Job65 ends the sheet and logs alex on again, on Home.
    /// </summary>
    public partial class AppJobTests
    {
        private const string AlarmJob = "Alarm response: Quay West";

        private RunSheetViewModel RunSheet => CurrentViewModel<RunSheetViewModel>();

        private RunSheetJobViewModel Job => CurrentViewModel<RunSheetJobViewModel>();

        /// <summary>
        /// What the per-minute timer does at a tick that many minutes after its first one.
        /// </summary>
        private void CheckAfter(int minutes) => _app.Host.Run(() =>
        {
            CurrentViewModel<Quavilix.Sorbet.ViewModel.Interfaces.Handlers.IPerMinuteActionHandler>().LastPerMinuteActionDateTime = DateTime.Now.AddMinutes(-minutes);
            typeof(NavigationManager).GetMethod("PerformPerMinuteAction", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ViewLocator.Current.NavigationManager, null);
        });

        // Leaves robin logged on, on his run sheet.
        [Fact]
        public void Job60_TheRunSheetIsShownAndRefreshed()
        {
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
            LogOffFromHome();
            LogOn("robin", "robin123");
            Until(() => _app.Host.CurrentPage is HomeView);

            Tap(TermValue.RunSheetCommandText);
            Assert.True(On<RunSheet_JobCentricView>(), Screen);
            var shown = Screen;
            Assert.True(shown.IndexOf(AlarmJob) < shown.IndexOf("Patrol: Gunwharf car park"), shown);
            Assert.Equal("Robin Hale - Mobile patrol officer", RunSheet.EmployeeDetailText);

            // A pull on the list downloads the sheet again.
            var downloads = ServerLines("REST GET /api/runsheet robin");
            Assert.Equal("pulled", _app.Host.Execute("pull"));
            Assert.True(_app.Host.WaitFor(() => ServerLines("REST GET /api/runsheet robin") > downloads, 30));
            Assert.True(_app.Host.WaitFor(() => !RunSheet.IsRefreshing), Screen);
            Assert.Contains(AlarmJob, Screen);
        }

        // Leaves robin on the alarm job's page, the job in progress.
        [Fact]
        public void Job61_AnAlarmJobIsAcceptedStartedAndWorked()
        {
            var accepted = Sent("robin", "PatrolAcceptShiftItem");
            _app.Host.Execute("tap " + AlarmJob);

            // Decline asks for a comment, then for a confirmation; declined, nothing is sent.
            var rejected = Sent("robin", "PatrolRejectShiftItem");
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.RejectCommandText));
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.RejectCommandText));
            Answer(TermValue.NoRejectCommentProvidedMessage, TermValue.OkText);
            _app.Host.Execute($"type {Numbered("Entry", AlarmJob)} Another unit is closer");
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.RejectCommandText));
            Assert.True(_app.Host.WaitFor(() => _app.Host.LastAlert.Contains(TermValue.RejectRunSheetJobMessage)), Screen);
            Assert.StartsWith("answered", _app.Host.Execute("tap Cancel"));
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.CancelCommandText));
            Assert.Equal(rejected, Sent("robin", "PatrolRejectShiftItem"));

            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.AcceptCommandText));
            Answer(TermValue.AcceptRunSheetJobMessage, TermValue.OkText);
            Assert.True(_app.Host.WaitFor(() => Sent("robin", "PatrolAcceptShiftItem") > accepted, 30));
            Assert.Equal(RunSheetJobStatus.Accepted, _app.Host.Run(() => RunSheet.Jobs.Single(j => j.NameText == AlarmJob).Status));

            // The accepted job offers navigation, a call and the start.
            _app.Host.Execute("tap " + AlarmJob);
            int maps = Started(TermValue.NavigationUri + "PO13TZ"), calls = Started("tel:02079460003");
            _app.Host.Execute("tap " + TermValue.NavigateCommandText);
            _app.Host.Execute("tap " + TermValue.CallCommandText);
            Assert.Equal(maps + 1, Started(TermValue.NavigationUri + "PO13TZ"));
            Assert.Equal(calls + 1, Started("tel:02079460003"));

            var started = Sent("robin", "PatrolStartShiftItem");
            _app.Host.Execute("tap " + TermValue.StartRunSheetJobCommandText);
            Answer(TermValue.StartRunSheetJobMessage, TermValue.OkText);
            Assert.True(On<RunSheetJobView>(), Screen);
            Assert.True(_app.Host.WaitFor(() => Sent("robin", "PatrolStartShiftItem") > started, 30));
            Assert.Equal(RunSheetJobStatus.InProgress, Job.Status);

            // The map tab pins the site.
            _app.Host.Execute("tab Map");
            Assert.Contains("Pin: Quay West (50.795500, -1.105500)", Screen);
            _app.Host.Execute("tab " + _app.Host.Run(() => ((TabbedPage)_app.Host.CurrentPage.Parent).Children[0].Title));

            // The checkpoint is scanned by its tag, the form is filled in, the briefing opened.
            var scanned = Sent("robin", "CheckpointShiftItem");
            Assert.Equal("tag read", _app.Host.Execute("nfc tid=chk|cod=QW-STAIRS"));
            Assert.True(_app.Host.WaitFor(() => Job.ScannedCheckpointTag?.Name == "East stairs"), Screen);
            Assert.True(_app.Host.WaitFor(() => Sent("robin", "CheckpointShiftItem") > scanned, 30));
            Tap(TermValue.CloseCommandText);
            Until(() => Job.ScannedCheckpointTag == null);

            // The activities open below their header.
            var forms = Sent("robin", "SmartFormShiftItem");
            Tap(Numbered("ExpanderHeader"));
            Tap("Vehicle check");
            Assert.True(On<TaskTypeView>(), Screen);
            // The form's step is built once the page is up.
            Until(() => Screen.Contains("Tyres and lights"));
            _app.Host.Execute($"type {Numbered("Entry", "\"Mileage\"")} 12345");
            Tap(Numbered("Image", "\"Tyres and lights\""));
            Tap(TermValue.NextCommandText);
            Assert.True(On<RunSheetJobView>(), Screen);
            Until(() => Sent("robin", "SmartFormShiftItem") > forms);

            var docs = Started(_app.Server.Url + "/docs/");
            Tap("Harbour Point site briefing");
            Assert.True(_app.Host.WaitFor(() => Started(_app.Server.Url + "/docs/") > docs), Screen);
            _app.Host.Run(() => Assert.Equal(new[] { "Read the site briefing" }, Job.Activities.Select(a => a.NameText)));
        }

        // Leaves robin on the alarm job's page, the site reported safe.
        [Fact]
        public void Job62_TheSiteSafePromptComesWhenDueAndItsAnswerIsSent()
        {
            Assert.True(NavigationManager.PerMinuteActionTimerActive);
            var minutes = Job.PatrolSiteSafePromptMinutes;
            CheckAfter(minutes - 1);
            Assert.False(Job.ShowPatrolSiteSafePrompt);

            var prompted = Sent("robin", "PatrolSiteSafePromptedShiftItem");
            CheckAfter(minutes + 1);
            Assert.True(Job.ShowPatrolSiteSafePrompt);
            Assert.Contains(TermValue.PatrolSiteSafePromptMessage, Screen);
            Assert.True(_app.Host.WaitFor(() => Sent("robin", "PatrolSiteSafePromptedShiftItem") > prompted, 30));

            var acknowledged = Sent("robin", "PatrolSiteSafeAcknowledgedShiftItem");
            _app.Host.Execute("type PatrolSiteSafeCommentEntry All clear, false alarm");
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.PatrolSiteSafeResponseYesCommandText));
            Assert.True(_app.Host.WaitFor(() => Sent("robin", "PatrolSiteSafeAcknowledgedShiftItem") > acknowledged, 30));
            Assert.True(Job.PatrolSiteSafeCompleted);
            Assert.False(Job.ShowPatrolSiteSafePrompt);
            Assert.False(Job.PerMinuteActionEnabled);
        }

        // Leaves robin on his run sheet, the alarm job done.
        [Fact]
        public void Job63_TheJobEndsWithAComment()
        {
            // The briefing is still open, so the end asks why.
            var ended = Sent("robin", "PatrolEndShiftItem");
            _app.Host.Execute("tap " + TermValue.EndRunSheetJobCommandText);
            Assert.True(_app.Host.WaitFor(() => Job.ShowPendingActivitiesPrompt), Screen);
            _app.Host.Execute("type PendingActivitiesCommentEntry Briefing read on paper");
            _app.Host.Execute("tap " + TermValue.PendingActivitiesResponseConfirmCommandText);
            Assert.True(On<RunSheet_JobCentricView>(), Screen);
            Assert.True(_app.Host.WaitFor(() => Sent("robin", "PatrolEndShiftItem") > ended, 30));
            Assert.DoesNotContain(AlarmJob, Screen);
        }

        // Leaves robin on his run sheet, the patrol in progress, its site reported unsafe.
        [Fact]
        public void Job64_TheNextJobStartsAndTheRunSheetAsksIfItsSiteIsSafe()
        {
            // With the alarm job done the patrol may start.
            _app.Host.Execute("tap Patrol: Gunwharf car park");
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.StartRunSheetJobCommandText));
            Answer(TermValue.StartRunSheetJobMessage, TermValue.OkText);
            Assert.True(On<RunSheetJobView>(), Screen);

            // Its checkpoint's QR code is scanned once its activities are open; the popup shows
            // the tag's text, its content and the checkpoint's online info, and closes.
            Tap(Numbered("ExpanderHeader"));
            Until(() => Screen.Split('\n').Any(line => line.EndsWith("ToolbarItem \"" + TermValue.ScanCommandText + "\"")));
            Tap(TermValue.ScanCommandText);
            Until(() => ZXing.Mobile.MobileBarcodeScanner.Active != null);
            Assert.Equal("barcode read", _app.Host.Execute("barcode tid=chk|cod=GW-LEVEL2|txt=Check both fire doors|uri=tel:02079460004"));
            Until(() => Job.ScannedCheckpointTag?.Code == "GW-LEVEL2");
            var popup = Screen;
            Assert.Contains("Label \"Check both fire doors\"", popup);
            Assert.Contains("Button \"" + TermValue.LaunchContentTelephoneCommandText + "\"", popup);
            Tap(TermValue.OnlineInfoCommandText);
            Answer("The fire doors stay shut at night.", TermValue.OkText);
            Tap(TermValue.CloseCommandText);
            Until(() => Job.ScannedCheckpointTag == null);
            _app.Host.Execute("back");
            Assert.True(On<RunSheet_JobCentricView>(), Screen);

            // The sheet's per-minute check asks about the job in progress, on the sheet, whose
            // jobs were built anew when it came back.
            var prompted = Sent("robin", "PatrolSiteSafePromptedShiftItem");
            CheckAfter(_app.Host.Run(() => RunSheet.PatrolSiteSafeJobViewModel.PatrolSiteSafePromptMinutes) + 1);
            Assert.Contains(TermValue.PatrolSiteSafePromptMessage, Screen);
            Assert.True(_app.Host.WaitFor(() => Sent("robin", "PatrolSiteSafePromptedShiftItem") > prompted, 30));
            var acknowledged = Sent("robin", "PatrolSiteSafeAcknowledgedShiftItem");
            _app.Host.Execute("type PatrolSiteSafeCommentEntry Gate forced, police called");
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.PatrolSiteSafeResponseNoCommandText));
            Assert.True(_app.Host.WaitFor(() => Sent("robin", "PatrolSiteSafeAcknowledgedShiftItem") > acknowledged, 30));
            Assert.DoesNotContain(TermValue.PatrolSiteSafePromptMessage, Screen);
        }

        // Leaves robin logged off, alex logged on, on Home.
        [Fact]
        public void Job65_TheRunSheetEnds()
        {
            var shiftEnds = ServerLines("SOAP ShiftEnd robin");
            Assert.StartsWith("tapped", Tap(TermValue.EndRunSheetCommandText));
            Answer(TermValue.ConfirmShiftEndPrematurelyMessage, TermValue.OkText);
            Assert.True(_app.Host.WaitFor(() => ServerLines("SOAP ShiftEnd robin") > shiftEnds, 30));
            Assert.True(_app.Host.WaitFor(() => RunSheet.Status == RunSheetStatus.Completed), Screen);
            Assert.Empty(_app.Host.Run(() => RunSheet.Jobs));
            Assert.False(RunSheet.CanExecuteEndRunSheet);

            BackToHome();
            LogOffFromHome();
            LogOn("alex", "alex123");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView, 30), Screen);
        }
    }
}
