using GalaSoft.MvvmLight.Ioc;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View
{
	public class ViewLocator
	{
		private static ViewLocator _current;
		/// <summary>
		/// Lazily created on first access with no locking, so two threads reading Current at the
		/// same moment could each build an instance and run registration twice.
		/// </summary>
		public static ViewLocator Current => _current ?? (_current = new ViewLocator());

		/// <summary>
		/// View models are registered before NavigationManager, so anything that resolves
		/// NavigationManager can rely on the view model registrations already existing.
		/// </summary>
		private ViewLocator()
		{
			ViewModelLocator.Current.Register();
			Register();
		}

		private static void Register()
		{
            SimpleIoc.Default.Register<NavigationManager>();
        }

		public static void Cleanup()
		{
		}

		/// <summary>
		/// SimpleIoc returns the one instance registered for this type, unlike the view properties,
		/// which (all but LogonView) hand out new pages.
		/// </summary>
		public NavigationManager NavigationManager => SimpleIoc.Default.GetInstance<NavigationManager>();

	    private LogonView _logonView;

	    /// <summary>
	    /// The logon page is built once and the same page is handed out on every read: the
	    /// navigation manager attaches its events, shows it and attaches or detaches its portrait
	    /// handler through separate reads. Every other view property builds a new page on each
	    /// read, so callers must keep the reference if they need the same page again.
	    /// </summary>
	    public LogonView LogonView => _logonView ?? (_logonView = new LogonView());

        public TaskListView TaskListView => new TaskListView();

	    public SmartFormsView SmartFormsView => new SmartFormsView();

        public SmartFormsEditView SmartFormsEditView => new SmartFormsEditView();

        public TaskTypeView TaskTypeView => new TaskTypeView();

        public TaskTypeEditView TaskTypeEditView => new TaskTypeEditView();

        public ManuallyCompleteShiftView ManuallyCompleteShiftView => new ManuallyCompleteShiftView();

        public DeviceInfoView DeviceInfoView => new DeviceInfoView();

        public TagWriterView TagWriterView => new TagWriterView();

        public WriteTagView WriteTagView => new WriteTagView();

        public SecondaryLogonView SecondaryLogonView => new SecondaryLogonView();

        public ShiftDataView ShiftDataView => new ShiftDataView();

        public WorkloadOptionsView WorkloadOptionsView => new WorkloadOptionsView();

        public SmartDocsView SmartDocsView => new SmartDocsView();

        public DOLEntryListView DOLEntryListView => new DOLEntryListView();

        public DOLEntryView DOLEntryView => new DOLEntryView();

        public EstimotesView EstimotesView => new EstimotesView();

        public SmartDocView SmartDocView => new SmartDocView();

        public HomeView HomeView => new HomeView();

        public RostersView RostersView => new RostersView();

        public RosterView RosterView => new RosterView();

        public AbsencesView AbsencesView => new AbsencesView();

        public AbsenceView AbsenceView => new AbsenceView();

        public TaskTypeReviewView TaskTypeReviewView => new TaskTypeReviewView();

        public RunSheetView RunSheetView => new RunSheetView();

        public RunSheetJobView RunSheetJobView => new RunSheetJobView();

        public EmployeePaySummaryView EmployeePaySummaryView => new EmployeePaySummaryView();

        public DateTimeSyncIssueView DateTimeSyncIssueView => new DateTimeSyncIssueView();

        public MockGeoLocationProviderIssueView MockGeoLocationProviderIssueView => 
	        new MockGeoLocationProviderIssueView();

        public VideoCallView VideoCallView => new VideoCallView();

        public ImageCaptureView ImageCaptureView => new ImageCaptureView();

        public FindBluetoothDevicesView FindBluetoothDevicesView => new FindBluetoothDevicesView();

        public DarkThemeIssueView DarkThemeIssueView => new DarkThemeIssueView();

        public RunSheet_JobCentricView RunSheet_JobCentricView => new RunSheet_JobCentricView();

        public PushNotificationsView PushNotificationsView => new PushNotificationsView();

        /// <summary>
        /// Throws if there is no current navigation page or it has no current page; returns null
        /// when that page has no binding context.
        /// </summary>
        public object BindingContext => NavigationManager.CurrentNavigationPage.CurrentPage.BindingContext;
	}
}
