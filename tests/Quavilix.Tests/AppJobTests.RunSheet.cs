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

        private RunSheetViewModel RunSheet => _app.Host.Run(() => (RunSheetViewModel)_app.Host.CurrentPage.Parent.BindingContext);

        private RunSheetJobViewModel Job => _app.Host.Run(() => (RunSheetJobViewModel)_app.Host.CurrentPage.Parent.BindingContext);

        /// <summary>
        /// What the per-minute timer does at a tick that many minutes after its first one.
        /// </summary>
        private void CheckAfter(int minutes) => _app.Host.Run(() =>
        {
            ((Quavilix.Sorbet.ViewModel.Interfaces.Handlers.IPerMinuteActionHandler)_app.Host.CurrentPage.Parent.BindingContext).LastPerMinuteActionDateTime = DateTime.Now.AddMinutes(-minutes);
            typeof(NavigationManager).GetMethod("PerformPerMinuteAction", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(ViewLocator.Current.NavigationManager, null);
        });

        private int RobinSent(string element) => _app.Server.Log.Count(line => line != null && line.StartsWith("kept: TaskingResponse robin") && line.Contains("<" + element));

        /// <summary>
        /// The page on top comes back on screen, as Android's renderer tells a page shown again.
        /// </summary>
        private void ShownAgain()
        {
            _app.Host.Run(() =>
            {
                var tabs = (IPageController)_app.Host.CurrentPage.Parent;
                tabs.SendDisappearing();
                tabs.SendAppearing();
            });
        }

        // Leaves robin logged on, on his run sheet.
        [Fact]
        public void Job60_TheRunSheetIsShownAndRefreshed()
        {
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
            LogOffFromHome();
            PatrolLogOn("robin", "robin123");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView, 30), _app.Host.Execute("show"));

            TapTile(TermValue.RunSheetCommandText);
            Assert.True(PatrolOn<RunSheet_JobCentricView>(), _app.Host.Execute("show"));
            Shown();
            var shown = _app.Host.Execute("show");
            Assert.True(shown.IndexOf(AlarmJob) < shown.IndexOf("Patrol: Gunwharf car park"), shown);
            Assert.Equal("Robin Hale - Mobile patrol officer", RunSheet.EmployeeDetailText);

            // A pull on the list downloads the sheet again.
            var downloads = ServerLines("REST GET /api/runsheet robin");
            _app.Host.Run(() => Descendants(_app.Host.CurrentPage).OfType<RefreshView>().Single().IsRefreshing = true);
            Assert.True(_app.Host.WaitFor(() => ServerLines("REST GET /api/runsheet robin") > downloads, 30));
            Assert.True(_app.Host.WaitFor(() => !RunSheet.IsRefreshing), _app.Host.Execute("show"));
            Assert.Contains(AlarmJob, _app.Host.Execute("show"));
        }

        // Leaves robin on the alarm job's page, the job in progress.
        [Fact]
        public void Job61_AnAlarmJobIsAcceptedStartedAndWorked()
        {
            var accepted = RobinSent("PatrolAcceptShiftItem");
            _app.Host.Execute("tap " + AlarmJob);

            // Decline asks for a comment, then for a confirmation; declined, nothing is sent.
            var rejected = RobinSent("PatrolRejectShiftItem");
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.RejectCommandText));
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.RejectCommandText));
            Answer(TermValue.NoRejectCommentProvidedMessage, TermValue.OkText);
            _app.Host.Run(() => RunSheet.Jobs.Single(j => j.NameText == AlarmJob).RejectComment = "Another unit is closer");
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.RejectCommandText));
            Assert.True(_app.Host.WaitFor(() => _app.Host.LastAlert.Contains(TermValue.RejectRunSheetJobMessage)), _app.Host.Execute("show"));
            Assert.StartsWith("answered", _app.Host.Execute("tap Cancel"));
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.CancelCommandText));
            Assert.Equal(rejected, RobinSent("PatrolRejectShiftItem"));

            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.AcceptCommandText));
            Answer(TermValue.AcceptRunSheetJobMessage, TermValue.OkText);
            Assert.True(_app.Host.WaitFor(() => RobinSent("PatrolAcceptShiftItem") > accepted, 30));
            Assert.Equal(RunSheetJobStatus.Accepted, _app.Host.Run(() => RunSheet.Jobs.Single(j => j.NameText == AlarmJob).Status));

            // The accepted job offers navigation, a call and the start.
            _app.Host.Execute("tap " + AlarmJob);
            int maps = StartedWith(TermValue.NavigationUri + "PO13TZ"), calls = StartedWith("tel:02079460003");
            _app.Host.Execute("tap " + TermValue.NavigateCommandText);
            _app.Host.Execute("tap " + TermValue.CallCommandText);
            Assert.Equal(maps + 1, StartedWith(TermValue.NavigationUri + "PO13TZ"));
            Assert.Equal(calls + 1, StartedWith("tel:02079460003"));

            var started = RobinSent("PatrolStartShiftItem");
            _app.Host.Execute("tap " + TermValue.StartRunSheetJobCommandText);
            Answer(TermValue.StartRunSheetJobMessage, TermValue.OkText);
            Assert.True(PatrolOn<RunSheetJobView>(), _app.Host.Execute("show"));
            Assert.True(_app.Host.WaitFor(() => RobinSent("PatrolStartShiftItem") > started, 30));
            Assert.Equal(RunSheetJobStatus.InProgress, Job.Status);

            // The map tab pins the site.
            ShowTab(2);
            _app.Host.Run(() => ((IPageController)_app.Host.CurrentPage).SendAppearing());
            Assert.Contains("Pin: Quay West (50.795500, -1.105500)", _app.Host.Execute("show"));
            ShowTab(0);

            // The checkpoint is scanned by its tag, the form is filled in, the briefing opened.
            var scanned = RobinSent("CheckpointShiftItem");
            Assert.Equal("tag read", _app.Host.Execute("nfc tid=chk|cod=QW-STAIRS"));
            Assert.True(_app.Host.WaitFor(() => Job.ScannedCheckpointTag?.Name == "East stairs"), _app.Host.Execute("show"));
            Assert.True(_app.Host.WaitFor(() => RobinSent("CheckpointShiftItem") > scanned, 30));

            var forms = RobinSent("SmartFormShiftItem");
            ClickButtonReading("Vehicle check");
            Assert.True(PatrolOn<TaskTypeView>(), _app.Host.Execute("show"));
            Quavilix.Sorbet.View.Controls.PassFailCheckBoxVisualElementView passFail = null;
            Assert.True(_app.Host.WaitFor(() =>
            {
                // The form's step is built once the page is up.
                var views = Descendants(_app.Host.CurrentPage).OfType<Quavilix.Sorbet.View.Controls.PassFailCheckBoxVisualElementView>().ToList();
                passFail = views.Count == 1 ? views[0] : null;
                return passFail != null;
            }), _app.Host.Execute("show"));
            _app.Host.Execute("type TextBoxEntry 12345");
            _app.Host.Run(() =>
            {
                var tap = Descendants(passFail).OfType<Image>().SelectMany(image => image.GestureRecognizers.OfType<TapGestureRecognizer>()).Single();
                tap.Command.Execute(tap.CommandParameter);
            });
            _app.Host.Run(() => ((TaskTypeViewModel)_app.Host.CurrentPage.BindingContext).PerformNext.Execute(null));
            Assert.True(PatrolOn<RunSheetJobView>(), _app.Host.Execute("show"));
            Assert.True(_app.Host.WaitFor(() => RobinSent("SmartFormShiftItem") > forms, 30));
            ShownAgain();

            var docs = StartedWith(_app.Server.Url + "/docs/");
            ClickButtonReading("Harbour Point site briefing");
            Assert.True(_app.Host.WaitFor(() => StartedWith(_app.Server.Url + "/docs/") > docs), _app.Host.Execute("show"));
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

            var prompted = RobinSent("PatrolSiteSafePromptedShiftItem");
            CheckAfter(minutes + 1);
            Assert.True(Job.ShowPatrolSiteSafePrompt);
            Assert.Contains(TermValue.PatrolSiteSafePromptMessage, _app.Host.Execute("show"));
            Assert.True(_app.Host.WaitFor(() => RobinSent("PatrolSiteSafePromptedShiftItem") > prompted, 30));

            var acknowledged = RobinSent("PatrolSiteSafeAcknowledgedShiftItem");
            _app.Host.Execute("type PatrolSiteSafeCommentEntry All clear, false alarm");
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.PatrolSiteSafeResponseYesCommandText));
            Assert.True(_app.Host.WaitFor(() => RobinSent("PatrolSiteSafeAcknowledgedShiftItem") > acknowledged, 30));
            Assert.True(Job.PatrolSiteSafeCompleted);
            Assert.False(Job.ShowPatrolSiteSafePrompt);
            Assert.False(Job.PerMinuteActionEnabled);
        }

        // Leaves robin on his run sheet, the alarm job done.
        [Fact]
        public void Job63_TheJobEndsWithAComment()
        {
            // The briefing is still open, so the end asks why.
            var ended = RobinSent("PatrolEndShiftItem");
            _app.Host.Execute("tap " + TermValue.EndRunSheetJobCommandText);
            Assert.True(_app.Host.WaitFor(() => Job.ShowPendingActivitiesPrompt), _app.Host.Execute("show"));
            _app.Host.Execute("type PendingActivitiesCommentEntry Briefing read on paper");
            _app.Host.Execute("tap " + TermValue.PendingActivitiesResponseConfirmCommandText);
            Assert.True(PatrolOn<RunSheet_JobCentricView>(), _app.Host.Execute("show"));
            Assert.True(_app.Host.WaitFor(() => RobinSent("PatrolEndShiftItem") > ended, 30));
            ShownAgain();
            Assert.DoesNotContain(AlarmJob, _app.Host.Execute("show"));
        }

        // Leaves robin on his run sheet, the patrol in progress, its site reported unsafe.
        [Fact]
        public void Job64_TheNextJobStartsAndTheRunSheetAsksIfItsSiteIsSafe()
        {
            // With the alarm job done the patrol may start.
            _app.Host.Execute("tap Patrol: Gunwharf car park");
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.StartRunSheetJobCommandText));
            Answer(TermValue.StartRunSheetJobMessage, TermValue.OkText);
            Assert.True(PatrolOn<RunSheetJobView>(), _app.Host.Execute("show"));
            _app.Host.Execute("back");
            Assert.True(PatrolOn<RunSheet_JobCentricView>(), _app.Host.Execute("show"));
            ShownAgain();

            // The sheet's per-minute check asks about the job in progress, on the sheet, whose
            // jobs were built anew when it came back.
            var prompted = RobinSent("PatrolSiteSafePromptedShiftItem");
            CheckAfter(_app.Host.Run(() => RunSheet.PatrolSiteSafeJobViewModel.PatrolSiteSafePromptMinutes) + 1);
            Assert.Contains(TermValue.PatrolSiteSafePromptMessage, _app.Host.Execute("show"));
            Assert.True(_app.Host.WaitFor(() => RobinSent("PatrolSiteSafePromptedShiftItem") > prompted, 30));
            var acknowledged = RobinSent("PatrolSiteSafeAcknowledgedShiftItem");
            _app.Host.Execute("type PatrolSiteSafeCommentEntry Gate forced, police called");
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.PatrolSiteSafeResponseNoCommandText));
            Assert.True(_app.Host.WaitFor(() => RobinSent("PatrolSiteSafeAcknowledgedShiftItem") > acknowledged, 30));
            Assert.DoesNotContain(TermValue.PatrolSiteSafePromptMessage, _app.Host.Execute("show"));
        }

        // Leaves robin logged off, alex logged on, on Home.
        [Fact]
        public void Job65_TheRunSheetEnds()
        {
            var shiftEnds = ServerLines("SOAP ShiftEnd robin");
            Assert.StartsWith("tapped", TapToolbar(TermValue.EndRunSheetCommandText));
            Answer(TermValue.ConfirmShiftEndPrematurelyMessage, TermValue.OkText);
            Assert.True(_app.Host.WaitFor(() => ServerLines("SOAP ShiftEnd robin") > shiftEnds, 30));
            Assert.True(_app.Host.WaitFor(() => RunSheet.Status == RunSheetStatus.Completed), _app.Host.Execute("show"));
            Assert.Empty(_app.Host.Run(() => RunSheet.Jobs));
            Assert.False(RunSheet.CanExecuteEndRunSheet);

            _app.Host.Execute("back");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView), _app.Host.Execute("show"));
            LogOffFromHome();
            PatrolLogOn("alex", "alex123");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView, 30), _app.Host.Execute("show"));
        }
    }
}
