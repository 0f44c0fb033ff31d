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
        /// <summary>
        /// Taps the Home tile whose first line reads so (a tile's text holds its counters below).
        /// The host's "tap TEXT" finds the tile itself, which takes no taps, so its button is
        /// clicked as "tap" clicks a button.
        /// </summary>
        private void TapTile(string title)
        {
            _app.Host.Run(() =>
            {
                var tile = ((HomeView)_app.Host.CurrentPage).FindByName<Grid>("MetroTileGrid").Children
                    .OfType<MetroTile>().First(t => t.Text != null && t.Text.Split('\r', '\n')[0] == title);
                ((IButtonController)((Grid)tile.Content).Children.OfType<Button>().Single()).SendClicked();
            });
        }

        /// <summary>
        /// The page now on top, once shown: without a renderer nothing tells a page that it
        /// appears, so the test does what Android's renderer does when a page comes on screen.
        /// </summary>
        private Page Shown()
        {
            return _app.Host.Run(() =>
            {
                var page = _app.Host.CurrentPage;
                var shown = page.Parent is TabbedPage tabs ? tabs : page;
                ((IPageController)shown).SendAppearing();
                return page;
            });
        }

        private void ShowTab(int index)
        {
            _app.Host.Run(() =>
            {
                var tabs = (TabbedPage)_app.Host.CurrentPage.Parent;
                tabs.CurrentPage = tabs.Children[index];
            });
        }

        private int ServerLines(string start) => _app.Server.Log.Count(line => line != null && line.StartsWith(start));

        [Fact]
        public void Job30_RostersListDetailAcceptAndReject()
        {
            TapTile("My Rosters");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage.Parent is RostersView));
            Shown();
            Assert.Contains("Harbour Point", _app.Host.Execute("show"));
            ShowTab(1);
            Assert.Contains("Riverside Offices", _app.Host.Execute("show"));
            var posted = ServerLines("REST POST /api/rosterstatuschange alex");

            // Accept: a scheduled roster's detail, its toggle once, Done.
            _app.Host.Execute("tap Riverside Offices");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is RosterView));
            Shown();
            var roster = (RosterViewModel)_app.Host.Run(() => _app.Host.CurrentPage.BindingContext);
            _app.Host.Run(() => roster.PerformToggleState.Execute(null));
            _app.Host.Execute("tap Done");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage.Parent is RostersView && !_app.Host.Execute("show").Contains("Riverside Offices")), _app.Host.Execute("show"));
            ShowTab(0);
            var confirmed = _app.Host.Execute("show");
            Assert.Contains("Riverside Offices", confirmed);
            Assert.Contains("Confirmed (2)", confirmed);

            // Reject: toggled twice (accept, then reject).
            ShowTab(1);
            _app.Host.Execute("tap Harbour Point");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is RosterView));
            Shown();
            roster = (RosterViewModel)_app.Host.Run(() => _app.Host.CurrentPage.BindingContext);
            _app.Host.Run(() => { roster.PerformToggleState.Execute(null); roster.PerformToggleState.Execute(null); });
            _app.Host.Execute("tap Done");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage.Parent is RostersView rosters && rosters.Children[1].Title == "Scheduled (0)"), _app.Host.Execute("show"));
            Assert.Equal(posted + 2, ServerLines("REST POST /api/rosterstatuschange alex"));

            _app.Host.Execute("back");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView), _app.Host.Execute("show"));
        }

        [Fact]
        public void Job31_ARosterRequestCyclesByItsStatus()
        {
            _app.Host.Run(() =>
            {
                Roster Make(RosterStatus status) => new Roster { XmlId = Guid.NewGuid(), StatusId = (int)status, TypeId = (int)RosterType.Mobile };
                var scheduled = Make(RosterStatus.Scheduled);
                var viewModel = new RosterViewModel(scheduled, ViewModelLocator.Current.LogonViewModel, Services);
                Assert.True(viewModel.CanExecuteToggleState);
                var seen = new List<string>();
                for (var i = 0; i < 3; i++)
                {
                    viewModel.PerformToggleState.Execute(null);
                    seen.Add(scheduled.Request.ToString());
                }
                Assert.Equal(new[] { "Accept", "Reject", "None" }, seen);

                Assert.False(new RosterViewModel(Make(RosterStatus.Confirmed), ViewModelLocator.Current.LogonViewModel, Services).CanExecuteToggleState);
                Assert.False(new RosterViewModel(Make(RosterStatus.Dropped), ViewModelLocator.Current.LogonViewModel, Services).CanExecuteToggleState);
            });
        }

        /// <summary>
        /// Taps a toolbar item; a tabbed page's items are its own, not the shown tab's, and the
        /// host's "tap" looks only at the tab's, so those are activated as "tap" does.
        /// </summary>
        private string TapToolbar(string text)
        {
            var said = _app.Host.Execute("tap " + text);
            if (said.StartsWith("nothing"))
            {
                _app.Host.Run(() => ((IMenuItemController)((TabbedPage)_app.Host.CurrentPage.Parent).ToolbarItems.Single(item => item.Text == text)).Activate());
                said = "tapped \"" + text + "\"";
            }
            return said;
        }

        [Fact]
        public void Job32_HolidaysRequestCancelAndBalance()
        {
            TapTile("My Holidays");
            Assert.True(_app.Host.WaitFor(() => (_app.Host.CurrentPage.Parent ?? _app.Host.CurrentPage) is AbsencesView), _app.Host.Execute("show"));
            Shown();
            var pending = _app.Host.Execute("show");
            Assert.Contains("Family holiday", pending);
            Assert.Contains("Appointment", pending);
            ShowTab(1);
            Assert.Contains("Christmas", _app.Host.Execute("show"));
            ShowTab(0);

            TapToolbar("Balance");
            Assert.Contains("14.5", _app.Host.Run(() => ((HtmlWebViewSource)Descendants(_app.Host.CurrentPage).OfType<WebView>().Single().Source).Html));
            _app.Host.Execute("tap Close");

            // Request a holiday.
            var posted = ServerLines("REST POST /api/absencechange alex");
            TapToolbar("Add");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage.Parent is AbsenceView), _app.Host.Execute("show"));
            Shown();
            var from = DateTime.Today.AddDays(40);
            _app.Host.Run(() =>
            {
                var dates = Descendants(_app.Host.CurrentPage).OfType<DatePicker>().ToList();
                dates[0].Date = from;
                dates[1].Date = from.AddDays(2);
            });
            _app.Host.Execute("type TextBoxClearableEntry Walking trip");
            TapToolbar("Done");
            Assert.True(_app.Host.WaitFor(() => _app.Host.LastAlert.Contains(TermValue.AbsenceChangeSuccessTitle)), _app.Host.Execute("show"));
            _app.Host.Execute("tap Ok");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage.Parent is AbsencesView && _app.Host.Execute("show").Contains("Walking trip")), _app.Host.Execute("show"));
            Assert.Equal(posted + 1, ServerLines("REST POST /api/absencechange alex"));

            // Cancel it: its row's toggle marks it, Done sends the cancelling.
            Shown();
            _app.Host.Run(() => Descendants(_app.Host.CurrentPage).OfType<Xamarin.Forms.ListView>().Single().ItemsSource.Cast<AbsenceViewModel>()
                .Single(absence => absence.Absence.Description == "Walking trip").PerformToggleState.Execute(null));
            TapToolbar("Done");
            Assert.True(_app.Host.WaitFor(() => !_app.Host.Execute("show").Contains("Walking trip")), _app.Host.Execute("show"));
            Assert.Equal(posted + 2, ServerLines("REST POST /api/absencechange alex"));
            Answer(TermValue.AbsenceChangeSuccessTitle, TermValue.OkText);
            // The server no longer lists it (it answers cancelled absences no more).
            Assert.True(_app.Host.WaitFor(() => Services.ModelService.AbsenceWrapper.Absences.All(absence => absence.Description != "Walking trip")));

            _app.Host.Execute("back");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView), _app.Host.Execute("show"));
        }

        [Fact]
        public void Job33_AnAbsenceCountsAsPendingOrCompletedByItsStatus()
        {
            var pending = new[] { AbsenceStatus.Planned, AbsenceStatus.InProgress, AbsenceStatus.Requested };
            foreach (AbsenceStatus status in Enum.GetValues(typeof(AbsenceStatus)))
            {
                var absence = new Absence { AbsenceStatus = status, AbsenceType = AbsenceType.Holiday };
                Assert.Equal(pending.Contains(status), absence.IsPending());
                Assert.NotEqual(absence.IsPending(), absence.IsCompleted());
                var canCancel = _app.Host.Run(() => new AbsenceViewModel(absence, Services).CanExecuteToggleState);
                Assert.Equal(status != AbsenceStatus.Completed, canCancel);
            }

            // The Home tile counts them so, from what the server holds.
            _app.Host.Run(() =>
            {
                var absences = Services.ModelService.AbsenceWrapper.Absences.Where(absence => absence.MatchesAbsenceType(AbsenceType.Holiday)).ToList();
                var home = (HomeViewModel)_app.Host.CurrentPage.BindingContext;
                Assert.EndsWith($"P({absences.Count(absence => absence.IsPending())}) C({absences.Count(absence => absence.IsCompleted())})", home.MyHolidaysCommandText);
            });
        }

        [Fact]
        public void Job34_PaySummaryBehindItsPassword()
        {
            TapTile("My Pay");
            var home = (HomeViewModel)_app.Host.Run(() => _app.Host.CurrentPage.BindingContext);
            Assert.True(_app.Host.Run(() => home.PromptForPassword));

            _app.Host.Execute("type PasswordClearableEntry wrong");
            _app.Host.Execute("tap Confirm");
            Assert.True(_app.Host.WaitFor(() => _app.Host.LastAlert.Contains(TermValue.InvalidPasswordTitle)));
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
            _app.Host.Execute("tap Ok");
            Assert.True(_app.Host.WaitFor(() => !home.PromptForPassword));

            TapTile("My Pay");
            _app.Host.Execute("type PasswordClearableEntry alex123");
            _app.Host.Execute("tap Confirm");
            Assert.True(_app.Host.WaitFor(() => (_app.Host.CurrentPage.Parent ?? _app.Host.CurrentPage) is EmployeePaySummaryView), _app.Host.Execute("show"));
            var pay = _app.Host.Execute("show");
            Assert.Contains("LOC: Riverside Offices", pay);
            Assert.Contains("Paid Amount:", pay);

            _app.Host.Execute("back");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView), _app.Host.Execute("show"));
        }

        /// <summary>
        /// Rests on Job30, which confirmed the Riverside Offices shift.
        /// </summary>
        [Fact]
        public void Job35_ClockInByTheSiteIdAndOutByTheSiteTag()
        {
            TapTile("My Rosters");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage.Parent is RostersView));
            Shown();
            var sent = ServerLines("REST POST /api/rosterdata alex");

            // A tag of a site with no confirmed shift of alex's is refused.
            Assert.Equal("tag read", _app.Host.Execute("nfc tid=chk|cod=HP-ROOF"));
            Assert.True(_app.Host.WaitFor(() => _app.Host.LastAlert.Contains(TermValue.RosterDataFailureTitle)), _app.Host.Execute("show"));
            _app.Host.Execute("tap Ok");

            // Clock in: the site's ID typed into the prompt.
            TapToolbar("Display SIN Prompt");
            _app.Host.Execute("type TextBoxEntry 1002");
            _app.Host.Execute("tap Confirm");
            Assert.True(_app.Host.WaitFor(() => ServerLines("REST POST /api/rosterdata alex") == sent + 2));
            var riverside = _app.Host.Run(() => ViewModelLocator.Current.RostersViewModel.ConfirmedRosters.Single(roster => roster.LocationName == "Riverside Offices").XmlId);
            Assert.True(_app.Host.WaitFor(() => Services.ModelService.ListOfRosters.Rosters.Single(roster => roster.XmlId == riverside).Status == RosterStatus.InProgress), _app.Host.Execute("show"));
            Assert.Contains("Label \"InProgress\"", _app.Host.Execute("show"));

            // Clock out: the site's tag.
            var posted = ServerLines("REST POST /api/rosterstatuschange alex");
            Assert.Equal("tag read", _app.Host.Execute("nfc tid=chk|cod=RO-DOOR"));
            Assert.True(_app.Host.WaitFor(() => Services.ModelService.ListOfRosters.Rosters.Single(roster => roster.XmlId == riverside).Status == RosterStatus.Completed), _app.Host.Execute("show"));
            Assert.Equal(posted + 1, ServerLines("REST POST /api/rosterstatuschange alex"));

            _app.Host.Execute("back");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView), _app.Host.Execute("show"));
        }

        // A confirmed roster's detail offers the drive to its site and its notes; its site's
        // barcode clocks alex in, and with check calls on the shift's tasks open; ends on Home.
        [Fact]
        public void Job36_ARostersDriveAndNotesAndClockInByBarcode()
        {
            TapTile("My Rosters");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage.Parent is RostersView));
            Shown();
            ShowTab(0);
            _app.Host.Execute("tap Harbour Point");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is RosterView), _app.Host.Execute("show"));
            Shown();
            var activityManager = (Android.App.ActivityManager)_app.Host.Activity.GetSystemService(Android.Content.Context.ActivityService);
            var started = _app.Host.Run(() => activityManager.StartedActivities.Count);
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.DriveCommandText));
            Assert.True(_app.Host.WaitFor(() => _app.Host.Run(() => activityManager.StartedActivities.Skip(started).Any(intent => intent.Data?.ToString().Contains("PO1") == true))), _app.Host.Run(() => string.Join(", ", activityManager.StartedActivities.Select(intent => intent.Data?.ToString()))));
            Assert.StartsWith("tapped", _app.Host.Execute("tap " + TermValue.DisplayNotesCommandText));
            Answer("Keys are in the gatehouse safe.", TermValue.OkText);
            _app.Host.Execute("back");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage.Parent is RostersView), _app.Host.Execute("show"));

            var posted = ServerLines("REST POST /api/rosterstatuschange alex");
            TapToolbar(TermValue.ScanCommandText);
            Assert.True(_app.Host.WaitFor(() => ZXing.Mobile.MobileBarcodeScanner.Active != null), _app.Host.Execute("show"));
            Assert.Equal("barcode read", _app.Host.Execute("barcode tid=chk|cod=HP-GATE"));
            Assert.True(PatrolOn<TaskListView>(), _app.Host.Execute("show"));
            Assert.Equal(posted + 1, ServerLines("REST POST /api/rosterstatuschange alex"));
            _app.Host.Run(() => Assert.Equal(System.Guid.Parse("a0000000-0000-4000-8000-000000000001"), Services.ConfigurationService.SelectedRosterXmlId));

            // Home is offered once the tasks are saved.
            Assert.True(_app.Host.WaitFor(() => ViewModelLocator.Current.TaskListViewModel.CanExecuteHome, 30));
            _app.Host.Run(() => ViewModelLocator.Current.TaskListViewModel.PerformHome.Execute(null));
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView, 30), _app.Host.Execute("show"));
        }
    }
}
