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
        // Sam reads the briefing of his roster before its tasks arrive; alex is logged on again at the end.
        [Fact]
        public void Job80_SmartDocsAreOpenedConfirmedAndReportedBeforeTheTasks()
        {
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
            // A roster with documents shows them before its tasks.
            SamStartsTheShiftOf("Mobile patrol (SSO)");
            Assert.True(On<SmartDocsView>(), Screen);
            Assert.Contains("Lone working policy", Screen);
            bool IsBriefing(SmartDocViewModel doc) => doc.Name == "Harbour Point site briefing";

            // Android hands the document's link to a viewer; the mandatory one must be opened and confirmed.
            var reportsBefore = ServerLines("kept: SmartDocsReadReport sam");
            Tap(TermValue.DoneCommandText);
            Answer(TermValue.InvalidSmartDocsMessage, TermValue.OkText);
            var opened = Started("http://");
            Tap(Numbered("Image \"icon_defaultfile.png"));
            Assert.Equal(opened + 1, Started("http://"));
            // iOS opens it in the app instead: the download service fetches it for the viewer,
            // which stays unlicensed (and reads only PDFs).
            var briefing = _app.Host.Run(() => ViewModelLocator.Current.SmartDocsViewModel.SmartDocs.Single(IsBriefing));
            _app.Host.Run(() => briefing.SendNavigationMessage(Sorbet.Model.NavigationMessageType.SmartDoc, briefing));
            Assert.True(On<SmartDocView>(), Screen);
            Assert.Contains("Unlicensed Syncfusion component: the registered licence key could not be validated.", Screen);
            var downloaded = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Download", briefing.Name);
            Assert.StartsWith("Harbour Point site briefing.", System.IO.File.ReadAllText(downloaded));
            _app.Host.Execute("back");
            Assert.True(On<SmartDocsView>(), Screen);
            Tap(Numbered("Image", "\"Harbour Point site briefing\""));
            Answer(TermValue.SmartDocConfirmMessage, TermValue.OkText);
            _app.Host.Execute($"type {Numbered("ClearableEditor", "\"Harbour Point site briefing\"")} Gate code changed");

            Tap(TermValue.DoneCommandText);
            Assert.True(On<TaskListView>(), Screen);
            Assert.Equal(reportsBefore + 1, ServerLines("kept: SmartDocsReadReport sam"));
            var read = _app.Server.Log.Last(line => line != null && line.StartsWith("read: sam d0000000-0000-4000-8000-000000000001"));
            Assert.Matches("presented 2.* confirmed 2.* notes Gate code changed$", read);

            // The task list offers them again, now confirmed.
            Until(() => TaskList.CanExecuteSmartDocs);
            Tap(TermValue.SmartDocsCommandText);
            Assert.True(On<SmartDocsView>(), Screen);
            _app.Host.Run(() => Assert.True(ViewModelLocator.Current.SmartDocsViewModel.SmartDocs.Single(IsBriefing).PreviouslyConfirmed));
            _app.Host.Execute("back");
            Assert.True(On<TaskListView>(), Screen);

            SamLogsOffAndAlexOn();
        }

        // Rests on Job80: the briefing that sam confirmed counts as read for the account. Alex
        // reads the documents of his Harbour Point shift from its row, and comes back to the list.
        [Fact]
        public void Job81_ARostersSmartDocsAreReadOverThePageThatAsked()
        {
            Assert.IsType<HomeView>(_app.Host.CurrentPage);
            Tap("My Rosters");
            Assert.True(On<RostersView>(), Screen);
            _app.Host.Execute("tab Confirmed");
            Assert.StartsWith("tapped", Tap("themeimage_smartdocs.png"));
            Assert.True(On<SmartDocsView>(), Screen);

            var reports = ServerLines("kept: SmartDocsReadReport alex");
            Tap(TermValue.DoneCommandText);
            Until(() => _app.Host.CurrentPage.Parent is RostersView);
            Assert.Equal(reports + 1, ServerLines("kept: SmartDocsReadReport alex"));
            Until(() => !Screen.Contains("themeimage_smartdocs.png"));

            BackToHome();
        }

        /// <summary>
        /// Fills the form showing and finishes it with Next (each DOL form has one step).
        /// </summary>
        private void FillInDOLForm(string entryText, string editorText, string category)
        {
            Assert.True(On<TaskTypeView>(), Screen);
            if (entryText != null)
            {
                _app.Host.Execute("type TextBoxClearableEntry " + entryText);
            }
            _app.Host.Execute($"type {Numbered("ClearableEditor")} {editorText}");
            if (category != null)
            {
                Assert.StartsWith("picked", _app.Host.Execute("type ValuePairs " + category));
            }
            Tap(TermValue.NextCommandText);
        }

        private DOLEntryListViewModel DOLList => ViewModelLocator.Current.DOLEntryListViewModel;

        private void OpenDOL()
        {
            // PerformDOL is bound in no view: its command is the only way in.
            _app.Host.Run(() => TaskList.PerformDOL.Execute(null));
            Assert.True(On<DOLEntryListView>(), Screen);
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
            Tap(TermValue.AddEntryCommandText);
            FillInDOLForm("Broken window", "Glass swept up, area taped off", "Maintenance");
            Assert.True(_app.Host.WaitFor(() => Services.ModelService.DOLEntries.Any(e => e.Subject == "Broken window" && e.Category == "Maintenance" && e.CreatedBy == "alex")), Screen);

            OpenDOL();
            Assert.Contains("Broken window", Screen);
            // No list row binds the entry's tap command either.
            var entry = _app.Host.Run(() => DOLList.Entries.Single(e => e.Subject == "Broken window"));
            _app.Host.Run(() => entry.PerformItemTapped.Execute(entry));
            Assert.True(On<DOLEntryView>(), Screen);
            Assert.Contains("Glass swept up, area taped off", Screen);
            Tap(TermValue.AddCommentCommandText);
            FillInDOLForm(null, "Police informed", null);
            Assert.True(_app.Host.WaitFor(() => Services.ModelService.DOLEntryComments.Count(c => c.DOLEntryXmlId == entry.XmlId) == 2), Screen);
            Assert.True(_app.Host.Run(() => Services.ModelService.DOLEntryComments.Any(c => c.Comment == "Police informed" && c.CreatedBy == "alex")));

            OpenDOL();
            Tap(TermValue.DeleteCommandText);
            Assert.True(_app.Host.WaitFor(() => DOLList.Entries.Count == 0 && Services.ModelService.DOLEntryComments.Count == 0));
            Assert.DoesNotContain("Broken window", Screen);

            // Back through the task list's forms to the task list, and its Home.
            _app.Host.Execute("back");
            Assert.True(On<SmartFormsView>(), Screen);
            _app.Host.Execute("back");
            Assert.True(On<TaskListView>(), Screen);
            BackToHome("tap " + TermValue.HomeCommandText);
        }
    }
}
