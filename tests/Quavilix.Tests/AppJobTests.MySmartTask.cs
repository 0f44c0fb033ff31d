/*
 * Drives the host app through Home's tiles for rosters, holidays and pay, then checks what the
 * screen shows, what the model services hold and how many matching lines the server logged. Server
 * effects are checked by counting log lines before an action and requiring an exact increase
 * afterwards. Code that reads or builds view models and model services goes through _app.Host.Run.
 * Job31 and Job33 test status rules directly, while the others tap through pages. Job35 relies on
 * Job30 having confirmed Riverside Offices, so the tests must run in this order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.View;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace Quavilix.Tests
{
    /// <summary>
    /// The "MySmartTask" jobs of Home: rosters, clocking in and out, holidays, pay. Each starts
    /// and ends on Home, logged on as alex.
    /// </summary>
    public partial class AppJobTests
    {
        [Fact]
        public void Job30_RostersListDetailAcceptAndReject()
        {
            Tap("My Rosters");
            Assert.True(On<RostersView>(), Screen);
            _app.Host.Execute("tab Confirmed");
            Assert.Contains("Harbour Point", Screen);
            _app.Host.Execute("tab Scheduled");
            Assert.Contains("Riverside Offices", Screen);
            // Baseline for roster status posts; this test must add exactly two, one for the
            // accepted roster and one for the rejected one.
            var posted = ServerLines("REST POST /api/rosterstatuschange alex");

            // Accept: a scheduled roster's detail, its toggle once, Done.
            Tap("Riverside Offices");
            Until(() => _app.Host.CurrentPage is RosterView);
            // A scheduled roster's toggle starts on the none image; one tap moves its request to
            // Accept, as Job31 traces.
            Assert.StartsWith("tapped", Tap(Numbered("Image \"commandimage_none.png")));
            Tap("Done");
            // Waits until the detail page has closed and the accepted roster has left the
            // Scheduled tab.
            Until(() => _app.Host.CurrentPage.Parent is RostersView && !Screen.Contains("Riverside Offices"));
            _app.Host.Execute("tab Confirmed");
            var confirmed = Screen;
            Assert.Contains("Riverside Offices", confirmed);
            Assert.Contains("Confirmed (2)", confirmed);

            // Reject: toggled twice (accept, then reject).
            _app.Host.Execute("tab Scheduled");
            Tap("Harbour Point");
            Until(() => _app.Host.CurrentPage is RosterView);
            // Two taps step the request none to accept to reject, which the reject image below
            // confirms.
            Tap(Numbered("Image \"commandimage_none.png"));
            Tap(Numbered("Image \"commandimage_accept.png"));
            Assert.Contains("Image \"commandimage_reject.png", Screen);
            Tap("Done");
            // Children[1] is the Scheduled tab; its title drops to zero once both scheduled
            // rosters have been answered.
            Until(() => _app.Host.CurrentPage.Parent is RostersView rosters && rosters.Children[1].Title == "Scheduled (0)");
            Assert.Equal(posted + 2, ServerLines("REST POST /api/rosterstatuschange alex"));

            BackToHome();
        }

        [Fact]
        public void Job31_ARosterRequestCyclesByItsStatus()
        {
            // Builds the view model on the host's side, so Services and the locator are read
            // there.
            _app.Host.Run(() =>
            {
                // Only the status varies, with a mobile type in every case.
                Roster Make(RosterStatus status) => new Roster { XmlId = Guid.NewGuid(), StatusId = (int)status, TypeId = (int)RosterType.Mobile };
                var scheduled = Make(RosterStatus.Scheduled);
                var viewModel = new RosterViewModel(scheduled, ViewModelLocator.Current.LogonViewModel, Services);
                Assert.True(viewModel.CanExecuteToggleState);
                var seen = new List<string>();
                // Three toggles return to the start: Accept, Reject, None, so the cycle has length
                // three.
                for (var i = 0; i < 3; i++)
                {
                    viewModel.PerformToggleState.Execute(null);
                    // The toggle writes to the roster's Request, which is read back after each
                    // step.
                    seen.Add(scheduled.Request.ToString());
                }
                Assert.Equal(new[] { "Accept", "Reject", "None" }, seen);

                // Confirmed and dropped rosters cannot be toggled; only a scheduled one can.
                Assert.False(new RosterViewModel(Make(RosterStatus.Confirmed), ViewModelLocator.Current.LogonViewModel, Services).CanExecuteToggleState);
                Assert.False(new RosterViewModel(Make(RosterStatus.Dropped), ViewModelLocator.Current.LogonViewModel, Services).CanExecuteToggleState);
            });
        }

        [Fact]
        public void Job32_HolidaysRequestCancelAndBalance()
        {
            Tap("My Holidays");
            Assert.True(On<AbsencesView>(), Screen);
            var pending = Screen;
            Assert.Contains("Family holiday", pending);
            Assert.Contains("Appointment", pending);
            _app.Host.Execute("tab Completed");
            Assert.Contains("Christmas", Screen);
            _app.Host.Execute("tab Pending");

            Tap("Balance");
            // The balance opens as a WebView whose text starts with the remaining days.
            Assert.Contains("WebView \"You have 14.5 days", Screen);
            Tap("Close");

            // Request a holiday from a date of its own.
            var posted = ServerLines("REST POST /api/absencechange alex");
            Tap("Add");
            Until(() => _app.Host.CurrentPage.Parent is AbsenceView);
            // The request runs from 40 to 42 days ahead, three days counting both ends.
            var from = DateTime.Today.AddDays(40);
            // Dates are typed in yyyy-MM-dd form into the pickers, which are found by Numbered;
            // the second one sits by its "To:" label.
            _app.Host.Execute($"type {Numbered("DatePicker")} {from:yyyy-MM-dd}");
            _app.Host.Execute($"type {Numbered("DatePicker", "To:")} {from.AddDays(2):yyyy-MM-dd}");
            _app.Host.Execute("type TextBoxClearableEntry Walking trip");
            Tap("Done");
            Answer(TermValue.AbsenceChangeSuccessTitle, "Ok");
            Until(() => _app.Host.CurrentPage.Parent is AbsencesView && Screen.Contains("Walking trip"));
            Assert.Equal(posted + 1, ServerLines("REST POST /api/absencechange alex"));
            // Only the date part of the stored From is compared, so a time of day on the server's
            // copy does not matter.
            _app.Host.Run(() => Assert.Equal(from, Services.ModelService.AbsenceWrapper.Absences.Single(absence => absence.Description == "Walking trip").From.Date));

            // Cancel it: its row's toggle marks it, Done sends the cancelling.
            Tap(Numbered("Image", "Walking trip"));
            // Done sends the cancellation of the row marked by its toggle, giving the second
            // absence post.
            Tap("Done");
            Until(() => !Screen.Contains("Walking trip"));
            Assert.Equal(posted + 2, ServerLines("REST POST /api/absencechange alex"));
            // The success alert is answered after the post count is checked.
            Answer(TermValue.AbsenceChangeSuccessTitle, TermValue.OkText);
            // The server no longer lists it (it answers cancelled absences no more).
            Until(() => Services.ModelService.AbsenceWrapper.Absences.All(absence => absence.Description != "Walking trip"));

            BackToHome();
        }

        [Fact]
        public void Job33_AnAbsenceCountsAsPendingOrCompletedByItsStatus()
        {
            // Exactly these three statuses are pending; every other value of the enum must count
            // as completed.
            var pending = new[] { AbsenceStatus.Planned, AbsenceStatus.InProgress, AbsenceStatus.Requested };
            // Loops over every enum value, so a newly added status must fit the same split.
            foreach (AbsenceStatus status in Enum.GetValues(typeof(AbsenceStatus)))
            {
                var absence = new Absence { AbsenceStatus = status, AbsenceType = AbsenceType.Holiday };
                Assert.Equal(pending.Contains(status), absence.IsPending());
                // Pending and completed are exclusive and together cover every status.
                Assert.NotEqual(absence.IsPending(), absence.IsCompleted());
                var canCancel = _app.Host.Run(() => new AbsenceViewModel(absence, Services).CanExecuteToggleState);
                // Only a completed absence cannot be cancelled; pending ones and any other status
                // can be.
                Assert.Equal(status != AbsenceStatus.Completed, canCancel);
            }

            // The Home tile counts them so, from what the server holds.
            _app.Host.Run(() =>
            {
                // Only holiday-type absences count towards the tile.
                var absences = Services.ModelService.AbsenceWrapper.Absences.Where(absence => absence.MatchesAbsenceType(AbsenceType.Holiday)).ToList();
                var home = CurrentViewModel<HomeViewModel>();
                // With, say, two pending and one completed, the tile text ends in "P(2) C(1)".
                Assert.EndsWith($"P({absences.Count(absence => absence.IsPending())}) C({absences.Count(absence => absence.IsCompleted())})", home.MyHolidaysCommandText);
            });
        }

        [Fact]
        public void Job34_PaySummaryBehindItsPassword()
        {
            Tap("My Pay");
            var home = CurrentViewModel<HomeViewModel>();
            // Tapping My Pay does not navigate at first; it raises a password prompt on Home.
            Assert.True(_app.Host.Run(() => home.PromptForPassword));

            _app.Host.Execute("type PasswordClearableEntry wrong");
            _app.Host.Execute("tap Confirm");
            // A wrong password raises an alert and leaves Home showing.
            Assert.True(_app.Host.WaitFor(() => _app.Host.LastAlert.Contains(TermValue.InvalidPasswordTitle)));
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
            _app.Host.Execute("tap Ok");
            // Dismissing the alert closes the prompt, so My Pay must be tapped again.
            Assert.True(_app.Host.WaitFor(() => !home.PromptForPassword));

            Tap("My Pay");
            _app.Host.Execute("type PasswordClearableEntry alex123");
            _app.Host.Execute("tap Confirm");
            // The pay page may be shown inside a parent page, so both the page and its parent are
            // checked.
            Assert.True(_app.Host.WaitFor(() => (_app.Host.CurrentPage.Parent ?? _app.Host.CurrentPage) is EmployeePaySummaryView), Screen);
            var pay = Screen;
            Assert.Contains("LOC: Riverside Offices", pay);
            Assert.Contains("Paid Amount:", pay);

            BackToHome();
        }

        /// <summary>
        /// Rests on Job30, which confirmed the Riverside Offices shift.
        /// </summary>
        [Fact]
        public void Job35_ClockInByTheSiteIdAndOutByTheSiteTag()
        {
            Tap("My Rosters");
            Assert.True(On<RostersView>(), Screen);
            // Baseline of roster data posts, against which the clock-in is checked.
            var sent = ServerLines("REST POST /api/rosterdata alex");

            // A tag of a site with no confirmed shift of alex's is refused.
            Assert.Equal("tag read", _app.Host.Execute("nfc tid=chk|cod=HP-ROOF"));
            // A tag of a site where alex has no confirmed shift ends in a failure alert and
            // changes nothing.
            Assert.True(_app.Host.WaitFor(() => _app.Host.LastAlert.Contains(TermValue.RosterDataFailureTitle)), Screen);
            _app.Host.Execute("tap Ok");

            // Clock in: the site's ID typed into the prompt.
            Tap("Display SIN Prompt");
            _app.Host.Execute("type TextBoxEntry 1002");
            _app.Host.Execute("tap Confirm");
            // Clocking in by site ID 1002 posts two roster data lines.
            Assert.True(_app.Host.WaitFor(() => ServerLines("REST POST /api/rosterdata alex") == sent + 2));
            // Looks up the Riverside roster's XmlId so its status can be followed in the model
            // service.
            var riverside = _app.Host.Run(() => ViewModelLocator.Current.RostersViewModel.ConfirmedRosters.Single(roster => roster.LocationName == "Riverside Offices").XmlId);
            Assert.True(_app.Host.WaitFor(() => Services.ModelService.ListOfRosters.Rosters.Single(roster => roster.XmlId == riverside).Status == RosterStatus.InProgress), Screen);
            Assert.Contains("Label \"InProgress\"", Screen);

            // Clock out: the site's tag.
            var posted = ServerLines("REST POST /api/rosterstatuschange alex");
            Assert.Equal("tag read", _app.Host.Execute("nfc tid=chk|cod=RO-DOOR"));
            // The door tag of the same site clocks out: the roster turns completed with one status
            // change post.
            Assert.True(_app.Host.WaitFor(() => Services.ModelService.ListOfRosters.Rosters.Single(roster => roster.XmlId == riverside).Status == RosterStatus.Completed), Screen);
            Assert.Equal(posted + 1, ServerLines("REST POST /api/rosterstatuschange alex"));

            BackToHome();
        }

        // A confirmed roster's detail offers the drive to its site and its notes; its site's
        // barcode clocks alex in, and with check calls on the shift's tasks open; ends on Home.
        [Fact]
        public void Job36_ARostersDriveAndNotesAndClockInByBarcode()
        {
            Tap("My Rosters");
            Assert.True(On<RostersView>(), Screen);
            _app.Host.Execute("tab Confirmed");
            Tap("Harbour Point");
            Until(() => _app.Host.CurrentPage is RosterView);
            // Counts the navigation URIs started for the site code PO1; the drive command must
            // start one more.
            var drives = Started(TermValue.NavigationUri + "PO1");
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.DriveCommandText));
            Until(() => Started(TermValue.NavigationUri + "PO1") > drives);
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.DisplayNotesCommandText));
            // The notes appear as an alert and are answered by their exact text.
            Answer("Keys are in the gatehouse safe.", TermValue.OkText);
            _app.Host.Execute("back");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage.Parent is RostersView), Screen);

            var posted = ServerLines("REST POST /api/rosterstatuschange alex");
            Tap(TermValue.ScanCommandText);
            // The barcode command is sent only once a scanner is active, so the scan has a
            // receiver.
            Assert.True(_app.Host.WaitFor(() => ZXing.Mobile.MobileBarcodeScanner.Active != null), Screen);
            Assert.Equal("barcode read", _app.Host.Execute("barcode tid=chk|cod=HP-GATE"));
            Assert.True(On<TaskListView>(), Screen);
            Assert.Equal(posted + 1, ServerLines("REST POST /api/rosterstatuschange alex"));
            // The scanned site barcode selects the roster whose XmlId is this fixed value in the
            // configuration.
            _app.Host.Run(() => Assert.Equal(System.Guid.Parse("a0000000-0000-4000-8000-000000000001"), Services.ConfigurationService.SelectedRosterXmlId));

            // Home is offered once the tasks are saved.
            Until(() => ViewModelLocator.Current.TaskListViewModel.CanExecuteHome);
            // Leaves through the task list's Home command, which is enabled only after the tasks
            // are saved.
            BackToHome("tap " + TermValue.HomeCommandText);
        }
    }
}
