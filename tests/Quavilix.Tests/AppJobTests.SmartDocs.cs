using System.Linq;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.View;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xunit;

namespace Quavilix.Tests
{
    /// <summary>
    /// Smart docs (read and confirm the briefing documents of a shift) and the daily occurrence
    /// log. Each test starts and ends logged on as alex, on Home.
    /// </summary>
    public partial class AppJobTests
    {
        /// <summary>
        /// The view of the list row bound to the item sought that the pick chooses.
        /// </summary>
        private View InRow<TItem>(System.Func<TItem, bool> isItem, System.Func<View, bool> pick)
        {
            return _app.Host.Run(() =>
            {
                var list = Descendants(_app.Host.CurrentPage).OfType<Xamarin.Forms.ListView>().Single();
                var cell = ((ITemplatedItemsView<Cell>)list).TemplatedItems.OfType<ViewCell>().First(c => c.BindingContext is TItem item && isItem(item));
                return Descendants(cell.View).OfType<View>().First(pick);
            });
        }

        private void TapView(View view)
        {
            _app.Host.Run(() => view.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(view));
        }

        // Sam reads the briefing of his roster before its tasks arrive; alex is logged on again at the end.
        [Fact]
        public void Job80_SmartDocsAreOpenedConfirmedAndReportedBeforeTheTasks()
        {
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
            ClickButtonReading(TermValue.LogOffCommandText);
            PatrolAnswer(TermValue.AreYouSureLogoutMessage, TermValue.OkText);
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is LogonView, 30), _app.Host.Execute("show"));
            PatrolLogOn("sam", "sam123");
            Assert.True(PatrolOn<WorkloadOptionsView>(), _app.Host.Execute("show"));

            // A roster with documents shows them before its tasks.
            _app.Host.Execute("tap Mobile patrol (SSO)");
            PatrolAnswer(TermValue.StartShiftConfirmationMessage, TermValue.OkText);
            Assert.True(PatrolOn<SmartDocsView>(), _app.Host.Execute("show"));
            Assert.Contains("Lone working policy", _app.Host.Execute("show"));
            bool IsBriefing(SmartDocViewModel doc) => doc.Name == "Harbour Point site briefing";

            // Android hands the document's link to a viewer; the mandatory one must be opened and confirmed.
            Shown();
            var reportsBefore = ServerLines("kept: SmartDocsReadReport sam");
            TapToolbar(TermValue.DoneCommandText);
            PatrolAnswer(TermValue.InvalidSmartDocsMessage, TermValue.OkText);
            var opened = StartedWith("http://");
            TapView(InRow<SmartDocViewModel>(IsBriefing, view => view is TargetPlatformImage));
            Assert.Equal(opened + 1, StartedWith("http://"));
            // iOS opens it in the app instead: the download service fetches it for the viewer,
            // which stays unlicensed (and reads only PDFs).
            var briefing = _app.Host.Run(() => ViewModelLocator.Current.SmartDocsViewModel.SmartDocs.Single(IsBriefing));
            _app.Host.Run(() => briefing.SendNavigationMessage(Sorbet.Model.NavigationMessageType.SmartDoc, briefing));
            Assert.True(PatrolOn<SmartDocView>(), _app.Host.Execute("show"));
            Shown();
            Assert.Contains("Unlicensed Syncfusion component: the registered licence key could not be validated.", _app.Host.Execute("show"));
            var downloaded = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Download", briefing.Name);
            Assert.StartsWith("Harbour Point site briefing.", System.IO.File.ReadAllText(downloaded));
            _app.Host.Execute("back");
            Assert.True(PatrolOn<SmartDocsView>(), _app.Host.Execute("show"));
            TapView(InRow<SmartDocViewModel>(IsBriefing, view => view is Image && view.Parent is StackLayout));
            PatrolAnswer(TermValue.SmartDocConfirmMessage, TermValue.OkText);
            var notes = (Editor)InRow<SmartDocViewModel>(IsBriefing, view => view is Editor);
            _app.Host.Run(() => notes.Text = "Gate code changed");

            TapToolbar(TermValue.DoneCommandText);
            Assert.True(PatrolOn<TaskListView>(), _app.Host.Execute("show"));
            Assert.Equal(reportsBefore + 1, ServerLines("kept: SmartDocsReadReport sam"));
            var read = _app.Server.Log.Last(line => line != null && line.StartsWith("read: sam d0000000-0000-4000-8000-000000000001"));
            Assert.Matches("presented 2.* confirmed 2.* notes Gate code changed$", read);

            // The task list offers them again, now confirmed.
            Assert.True(_app.Host.WaitFor(() => TaskList.CanExecuteSmartDocs), _app.Host.Execute("show"));
            _app.Host.Run(() => TaskList.PerformSmartDocs.Execute(null));
            Assert.True(PatrolOn<SmartDocsView>(), _app.Host.Execute("show"));
            _app.Host.Run(() => Assert.True(ViewModelLocator.Current.SmartDocsViewModel.SmartDocs.Single(IsBriefing).PreviouslyConfirmed));
            _app.Host.Execute("back");
            Assert.True(PatrolOn<TaskListView>(), _app.Host.Execute("show"));

            _app.Host.Run(() => TaskList.PerformLogOff.Execute(null));
            PatrolAnswer(TermValue.AreYouSureLogoutWithoutEndShiftMessage, TermValue.ConfirmOkText);
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is LogonView, 30), _app.Host.Execute("show"));
            PatrolLogOn("alex", "alex123");
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView, 30), _app.Host.Execute("show"));
        }

        // Rests on Job80: the briefing that sam confirmed counts as read for the account.
        [Fact]
        public void Job81_ARostersSmartDocsAreReadOverThePageThatAsked()
        {
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
            var roster = new Sorbet.MangoModel.Roster { XmlId = System.Guid.Parse("a0000000-0000-4000-8000-000000000002"), StatusId = (int)Sorbet.MangoModel.RosterStatus.Confirmed, AssociatedSmartDocs = true };
            var rosterViewModel = _app.Host.Run(() => new RosterViewModel(roster, ViewModelLocator.Current.LogonViewModel, Services));
            Assert.True(_app.Host.Run(() => rosterViewModel.CanExecuteSmartDocs));
            _app.Host.Run(() => rosterViewModel.PerformSmartDocs.Execute(null));
            Assert.True(PatrolOn<SmartDocsView>(), _app.Host.Execute("show"));
            Shown();

            var reports = ServerLines("kept: SmartDocsReadReport alex");
            TapToolbar(TermValue.DoneCommandText);
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView, 30), _app.Host.Execute("show"));
            Assert.Equal(reports + 1, ServerLines("kept: SmartDocsReadReport alex"));
            Assert.True(_app.Host.Run(() => rosterViewModel.SmartDocsReviewed));
        }

        /// <summary>
        /// Fills the form showing and finishes it with Next (each DOL form has one step).
        /// </summary>
        private void FillInDOLForm(string entryText, string editorText, string category)
        {
            Assert.True(PatrolOn<TaskTypeView>(), _app.Host.Execute("show"));
            if (entryText != null)
            {
                _app.Host.Execute("type TextBoxClearableEntry " + entryText);
            }
            _app.Host.Run(() => Descendants(_app.Host.CurrentPage).OfType<ClearableEditor>().Single(e => e.IsVisible)
                .Content.LogicalChildren.OfType<Editor>().Single().Text = editorText);
            if (category != null)
            {
                Assert.StartsWith("picked", _app.Host.Execute("type ValuePairs " + category));
            }
            Shown();
            TapToolbar(TermValue.NextCommandText);
        }

        private DOLEntryListViewModel DOLList => ViewModelLocator.Current.DOLEntryListViewModel;

        private void OpenDOL()
        {
            // PerformDOL is bound in no view: its command is the only way in.
            _app.Host.Run(() => TaskList.PerformDOL.Execute(null));
            Assert.True(PatrolOn<DOLEntryListView>(), _app.Host.Execute("show"));
            Shown();
        }

        // The log lies on the device only. A finished DOL form goes back where forms go back (the
        // task list's smart forms); alex is back on Home at the end.
        [Fact]
        public void Job85_TheDailyOccurrenceLogAddsCommentsAndDeletesEntries()
        {
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
            OpenDOL();
            // The log's forms come with the task types that a logon downloads.
            Assert.True(_app.Host.WaitFor(() => Services.ModelService.TaskTypes.Any(t => t.Name == "Daily occurrence log comment"), 30));
            TapToolbar(TermValue.AddEntryCommandText);
            FillInDOLForm("Broken window", "Glass swept up, area taped off", "Maintenance");
            Assert.True(_app.Host.WaitFor(() => Services.ModelService.DOLEntries.Any(e => e.Subject == "Broken window" && e.Category == "Maintenance" && e.CreatedBy == "alex")), _app.Host.Execute("show"));

            OpenDOL();
            Assert.Contains("Broken window", _app.Host.Execute("show"));
            // No list row binds the entry's tap command either.
            var entry = _app.Host.Run(() => DOLList.Entries.Single(e => e.Subject == "Broken window"));
            _app.Host.Run(() => entry.PerformItemTapped.Execute(entry));
            Assert.True(PatrolOn<DOLEntryView>(), _app.Host.Execute("show"));
            Shown();
            Assert.Contains("Glass swept up, area taped off", _app.Host.Execute("show"));
            TapToolbar(TermValue.AddCommentCommandText);
            FillInDOLForm(null, "Police informed", null);
            Assert.True(_app.Host.WaitFor(() => Services.ModelService.DOLEntryComments.Count(c => c.DOLEntryXmlId == entry.XmlId) == 2), _app.Host.Execute("show"));
            Assert.True(_app.Host.Run(() => Services.ModelService.DOLEntryComments.Any(c => c.Comment == "Police informed" && c.CreatedBy == "alex")));

            OpenDOL();
            TapToolbar(TermValue.DeleteCommandText);
            Assert.True(_app.Host.WaitFor(() => DOLList.Entries.Count == 0 && Services.ModelService.DOLEntryComments.Count == 0));
            Assert.DoesNotContain("Broken window", _app.Host.Execute("show"));

            _app.Host.Run(() => TaskList.PerformHome.Execute(null));
            Assert.True(_app.Host.WaitFor(() => _app.Host.CurrentPage is HomeView, 30), _app.Host.Execute("show"));
        }
    }
}
