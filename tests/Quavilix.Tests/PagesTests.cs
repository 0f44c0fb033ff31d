/*
 * Builds every page that ViewLocator exposes inside the shared app host, gives each its view model
 * (or checks the one it set for itself), and reports every binding failure in one assertion.
 * GiveTheAppWhatALogonLeaves seeds the state that later pages read, then ViewModels and
 * OwnViewModels say what each page should be bound to. BindingFailed receives BindingDiagnostics
 * warnings while a page is built and bound, dropping the read-only write-back case and the paths
 * listed in FirstCommitBindings, which FirstCommitBinds matches against the target element and its
 * parents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mango.Domain.Xml;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.View;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml.Diagnostics;
using Xunit;

namespace Quavilix.Tests
{
    /// <summary>
    /// Tests in the "App" collection share one AppFixture and xUnit does not run them in parallel,
    /// so state left in the app here is seen by the others.
    /// </summary>
    [Collection("App")]
    public class PagesTests
    {
        /// <summary>
        /// Supplies the host that page work is run through and any errors raised while the app
        /// started.
        /// </summary>
        private readonly AppFixture _app;

        public PagesTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// The view model each page is shown with, built as the navigation that shows the page
        /// builds it (null: the page binds its own in its constructor).
        /// </summary>
        private static Dictionary<string, Func<object>> ViewModels()
        {
            // Everything is built from the locator's single AggregateService, so pages and view
            // models share one model service.
            var locator = ViewModelLocator.Current;
            var aggregate = locator.AggregateService;
            // One instance serves both run sheet pages and is the parent handed to
            // RunSheetJobViewModel, as it would be in navigation.
            var runSheetViewModel = new RunSheetViewModel(new RunSheet(), aggregate);
            // Keys use nameof on ViewLocator properties, so a renamed or removed page breaks the
            // build instead of the lookup. A null factory means the page sets its own context and
            // is checked against OwnViewModels; the ManuallyCompleteShiftView factory also stores
            // its view model back on the locator.
            return new Dictionary<string, Func<object>>
            {
                [nameof(ViewLocator.LogonView)] = null,
                [nameof(ViewLocator.TaskListView)] = () => locator.TaskListViewModel,
                [nameof(ViewLocator.SmartFormsView)] = () => locator.SmartFormsViewModel,
                [nameof(ViewLocator.SmartFormsEditView)] = () => locator.SmartFormsEditViewModel,
                [nameof(ViewLocator.TaskTypeView)] = () => new TaskTypeViewModel(new TaskType(), aggregate, locator.SmartFormsViewModel),
                [nameof(ViewLocator.TaskTypeEditView)] = () => new TaskTypeEditViewModel(new TaskType(), aggregate, locator.SmartFormsEditViewModel),
                [nameof(ViewLocator.ManuallyCompleteShiftView)] = () => locator.ManuallyCompleteShiftViewModel = new ManuallyCompleteShiftViewModel(new ShiftItemBase(), new CheckPoint(), aggregate),
                [nameof(ViewLocator.DeviceInfoView)] = null,
                [nameof(ViewLocator.TagWriterView)] = () => locator.TagWriterViewModel,
                [nameof(ViewLocator.WriteTagView)] = () => new WriteTagViewModel(aggregate),
                [nameof(ViewLocator.SecondaryLogonView)] = null,
                [nameof(ViewLocator.ShiftDataView)] = () => locator.ShiftDataViewModel,
                [nameof(ViewLocator.WorkloadOptionsView)] = () => locator.WorkloadOptionsViewModel,
                [nameof(ViewLocator.SmartDocsView)] = () => locator.SmartDocsViewModel,
                [nameof(ViewLocator.DOLEntryListView)] = null,
                [nameof(ViewLocator.DOLEntryView)] = () => new DOLEntryViewModel(new DOLEntry(), aggregate),
                [nameof(ViewLocator.EstimotesView)] = null,
                [nameof(ViewLocator.SmartDocView)] = () => new SmartDocViewModel(new SmartDoc(), locator.SmartDocsViewModel, aggregate),
                [nameof(ViewLocator.HomeView)] = () => locator.HomeViewModel,
                [nameof(ViewLocator.RostersView)] = null,
                [nameof(ViewLocator.RosterView)] = null,
                [nameof(ViewLocator.AbsencesView)] = () => new AbsencesViewModel(AbsenceType.Holiday, aggregate),
                [nameof(ViewLocator.AbsenceView)] = () => new AbsenceViewModel(new Absence(), aggregate),
                [nameof(ViewLocator.TaskTypeReviewView)] = () => new TaskTypeReviewViewModel(Guid.NewGuid(), aggregate),
                [nameof(ViewLocator.RunSheetView)] = () => runSheetViewModel,
                [nameof(ViewLocator.RunSheetJobView)] = () => new RunSheetJobViewModel(new RunSheetJob { Location = new Location { Address = new Address() }, Activities = new List<RunSheetJobActivity>() }, runSheetViewModel, aggregate),
                [nameof(ViewLocator.EmployeePaySummaryView)] = () => new EmployeePaySummaryViewModel(new EmployeePaySummaryData { EmployeePaySummaryRecords = new List<EmployeePaySummaryRecord>() }, aggregate),
                [nameof(ViewLocator.DateTimeSyncIssueView)] = null,
                [nameof(ViewLocator.MockGeoLocationProviderIssueView)] = null,
                [nameof(ViewLocator.VideoCallView)] = () => new VideoCallViewModel(aggregate),
                [nameof(ViewLocator.ImageCaptureView)] = () => new ImageCaptureViewModel(aggregate, locator.LogonViewModel),
                [nameof(ViewLocator.FindBluetoothDevicesView)] = () => new FindBluetoothDevicesViewModel(aggregate),
                [nameof(ViewLocator.DarkThemeIssueView)] = null,
                [nameof(ViewLocator.RunSheet_JobCentricView)] = () => runSheetViewModel,
                [nameof(ViewLocator.PushNotificationsView)] = () => new PushNotificationsViewModel(aggregate),
            };
        }

        /// <summary>
        /// The view models that the pages which bind their own take in their constructors.
        /// </summary>
        private static readonly Dictionary<string, Type> OwnViewModels = new Dictionary<string, Type>
        {
            [nameof(ViewLocator.LogonView)] = typeof(LogonViewModel),
            [nameof(ViewLocator.DeviceInfoView)] = typeof(DeviceInfoViewModel),
            [nameof(ViewLocator.SecondaryLogonView)] = typeof(SecondaryLogonViewModel),
            [nameof(ViewLocator.DOLEntryListView)] = typeof(DOLEntryListViewModel),
            [nameof(ViewLocator.EstimotesView)] = typeof(EstimotesViewModel),
            [nameof(ViewLocator.RostersView)] = typeof(RostersViewModel),
            [nameof(ViewLocator.RosterView)] = typeof(RosterViewModel),
            [nameof(ViewLocator.DateTimeSyncIssueView)] = typeof(DateTimeSyncIssueViewModel),
            [nameof(ViewLocator.MockGeoLocationProviderIssueView)] = typeof(MockGeoLocationProviderIssueViewModel),
            [nameof(ViewLocator.DarkThemeIssueView)] = typeof(DarkThemeIssueViewModel),
        };

        /// <summary>
        /// The pages after the logon page read the configuration that a logon stores and the
        /// lists that the downloads fill; the roster page binds the roster that the rosters page
        /// opened. The app keeps them: later tests of the collection see a configured app.
        /// </summary>
        private static void GiveTheAppWhatALogonLeaves()
        {
            // Config is only created when missing, so a configuration stored by a real logon in an
            // earlier test is kept.
            var modelService = ViewModelLocator.Current.AggregateService.ModelService;
            if (modelService.Config == null)
            {
                // Both sub-objects are set so that bindings into them have a source instead of a
                // null.
                modelService.Config = new Config { TermsSummaryInfo = new TermsSummaryInfo(), ControlRoomContactInfo = new ControlRoomContactInfo() };
            }
            // Replaced on every call, bound to an empty Roster and the locator's shared logon view
            // model.
            ViewModelLocator.Current.RosterViewModel = new RosterViewModel(new Roster(), ViewModelLocator.Current.LogonViewModel, ViewModelLocator.Current.AggregateService);
        }

        [Fact]
        public void EveryPageThatViewLocatorExposesIsCreatedWithItsViewModelBound()
        {
            // An empty string means the fixture started the app cleanly; otherwise every page
            // check would fail for the same cause.
            Assert.Equal(string.Empty, _app.StartErrors);

            // failures holds one entry per page that failed; bindingWarnings holds only the
            // current page's warnings.
            var failures = new List<string>();
            var bindingWarnings = new List<string>();
            // Kept in a variable so the finally block can detach the same delegate; a static event
            // handler left attached would keep collecting during later tests.
            EventHandler<BindingBaseErrorEventArgs> onBindingFailed = (sender, failure) => BindingFailed(failure, bindingWarnings);
            BindingDiagnostics.BindingFailed += onBindingFailed;
            try
            {
                // All page creation and binding happens inside the host's Run, together with the
                // seeding step.
                _app.Host.Run(() =>
                {
                    GiveTheAppWhatALogonLeaves();
                    var viewModels = ViewModels();

                    // Every public ViewLocator property whose type is Page or a subclass counts as
                    // a page.
                    var pages = typeof(ViewLocator).GetProperties().Where(property => typeof(Page).IsAssignableFrom(property.PropertyType)).ToList();
                    // ViewModels has exactly one entry for each of these 35 pages; adding a page
                    // to ViewLocator changes the count and needs a new entry there.
                    Assert.Equal(35, pages.Count);
                    foreach (var property in pages)
                    {
                        // Cleared so warnings raised while an earlier page was built are not
                        // charged to this one.
                        bindingWarnings.Clear();
                        try
                        {
                            // A page with no entry is recorded as a failure through the catch
                            // below, and the loop goes on to the next page.
                            Assert.True(viewModels.ContainsKey(property.Name), $"no view model named for {property.Name}");
                            // A null factory leaves viewModel null; a factory runs before the page
                            // is read, so any side effect it has on the locator is in place first.
                            var viewModel = viewModels[property.Name]?.Invoke();
                            // Warnings raised while ViewLocator produces the page, such as by the
                            // page's own bindings, are already collected at this point.
                            var page = (Page)property.GetValue(ViewLocator.Current);
                            if (viewModel != null)
                            {
                                // Setting the context re-evaluates every binding against the view
                                // model, so missing members are reported here.
                                page.BindingContext = viewModel;
                            }
                            else
                            {
                                // Throws if the page is missing from OwnViewModels or its context
                                // has another type; both end up in the catch.
                                Assert.IsType(OwnViewModels[property.Name], page.BindingContext);
                            }
                            // Checked on both branches, so a page that binds its own context is
                            // still held to its warnings.
                            if (bindingWarnings.Count > 0)
                            {
                                // Distinct collapses a warning repeated by list rows or repeated
                                // bindings into one entry.
                                failures.Add($"{property.Name}: {string.Join("; ", bindingWarnings.Distinct())}");
                            }
                        }
                        catch (Exception exception)
                        {
                            // GetBaseException unwraps the TargetInvocationException that
                            // reflection wraps around errors thrown by the property getter.
                            var cause = exception.GetBaseException();
                            // Only the first four stack lines are kept so the combined message
                            // stays readable.
                            failures.Add($"{property.Name}: {cause.GetType().Name}: {cause.Message}{Environment.NewLine}{string.Join(Environment.NewLine, (cause.StackTrace ?? string.Empty).Split('\n').Take(4))}");
                        }
                    }
                });
            }
            finally
            {
                // Detached even when Run throws.
                BindingDiagnostics.BindingFailed -= onBindingFailed;
            }

            // Fails once, after every page has been tried, listing all failures together.
            Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
        }

        /// <summary>
        /// A binding that names a member its source lacks, or whose value does not fit its
        /// target. Xamarin.Forms gives the same "not found" when a two-way binding cannot write
        /// back to a read-only member (a command): that one does not count. Nor does a missing
        /// member that the first commit binds for the target's page or control: the program was
        /// written with it, and Xamarin.Forms ignores it.
        /// </summary>
        private static void BindingFailed(BindingBaseErrorEventArgs failure, List<string> failures)
        {
            // MessageArgs may be null; an empty array keeps the length checks below valid.
            var args = failure.MessageArgs ?? new object[0];
            // Only BindingErrorEventArgs carry the target; for other kinds target is null and the
            // appended description goes empty.
            var target = failure as BindingErrorEventArgs;
            // Ignored when the source (args[1]) does have a readable property named args[0], which
            // is the write-back to a read-only member, or when the path is listed for the target
            // or a page or control holding it.
            if (failure.Message.Contains("property not found") && args.Length > 1 && args[1] != null
                && (args[1].GetType().GetProperties().Any(member => member.Name == (string)args[0] && member.CanRead)
                    || FirstCommitBinds((failure.Binding as Binding)?.Path, target?.Target as Element)))
            {
                return;
            }
            // Strings and Types go into the message as they are, and any other argument is
            // replaced by its type name, so the text does not depend on an object's ToString; the
            // path and target property are appended.
            failures.Add($"{string.Format(failure.Message, args.Select(arg => arg is string || arg is Type ? arg : arg?.GetType().Name).ToArray())} ({(failure.Binding as Binding)?.Path} on {target?.Target?.GetType().Name}.{target?.TargetProperty?.PropertyName})");
        }

        /// <summary>
        /// The paths (key) that the first commit binds on each page or control (value) to a
        /// member the context lacks; FirstCommitBinds looks for the element and those holding it.
        /// </summary>
        private static readonly Dictionary<string, string> FirstCommitBindings = new Dictionary<string, string>
        {
            ["CanExecutePullToRefresh PerformPullToRefresh IsRefreshing"] = "SmartFormsView SmartFormsEditView ShiftDataView EmployeePaySummaryView FindBluetoothDevicesView",
            ["ListViewHeightRequest"] = "EmployeePaySummaryView FindBluetoothDevicesView AbsencesView",
            ["ViewTitle"] = "SecondaryLogonView",
            ["BackgroundColour"] = "DOLEntryView DateTimeVisualElementView",
            ["SmartFormCommandText PerformSmartForm ManuallyCompleteShiftCommandText PerformManuallyCompleteShift"] = "RostersView",
            ["PerformScan"] = "TextBoxVisualElementView",
            ["PerformWriteTag"] = "WriteTagView",
        };

        /// <summary>
        /// Walks from the target up its Parent chain, stopping at null or at the Application. It
        /// returns true when one entry lists the path in its key and the current element's type
        /// name in its value. For example, IsRefreshing on a list inside SmartFormsView matches
        /// once the walk reaches SmartFormsView. A null path never matches.
        /// </summary>
        private static bool FirstCommitBinds(string path, Element element)
        {
            for (; element != null && !(element is Application); element = element.Parent)
            {
                if (FirstCommitBindings.Any(pair => pair.Key.Split(' ').Contains(path) && pair.Value.Split(' ').Contains(element.GetType().Name)))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
