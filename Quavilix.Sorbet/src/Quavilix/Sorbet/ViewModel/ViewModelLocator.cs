/*
 * Lazily created singleton that registers the app's services and view models in the MvvmLight
 * SimpleIoc default container and exposes them as properties. Building it through Current runs
 * Register. Most properties resolve from the container on each read, and SimpleIoc creates each
 * instance on the first request and returns that same instance afterwards. A few properties (the
 * task step, roster and manual shift completion view models, and StepXmlId) are plain settable
 * slots that callers fill. Reset clears both the container and the singleton, so the next Current
 * call registers everything again.
 */
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Providers;
using Quavilix.Sorbet.Providers.Interfaces;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using System;
using System.Collections.Generic;

namespace Quavilix.Sorbet.ViewModel
{
	public class ViewModelLocator
	{
		/// <summary>
		/// Public field with no initializer in this class, so it is null until a caller assigns it.
		/// </summary>
		public Stack<TaskTypeStepViewModel> NavigationStack;

		public event EventHandler AttachScanEventHandlerEvent;
		public event EventHandler DetachScanEventHandlerEvent;

		public void RaiseAttachScanEventHandlerEvent()
		{
			// Each Raise method fires only when at least one handler is attached, passing this
			// locator and a new EventArgs.
			if (AttachScanEventHandlerEvent != null)
			{
				AttachScanEventHandlerEvent(this, new EventArgs());
			}
		}

		public void RaiseDetachScanEventHandlerEvent()
		{
			if (DetachScanEventHandlerEvent != null)
			{
				DetachScanEventHandlerEvent(this, new EventArgs());
			}
		}

		private static ViewModelLocator _current;

		/// <summary>
		/// The first access creates the instance, and its constructor runs Register. Later accesses
		/// return that instance until Reset sets the field back to null.
		/// </summary>
		public static ViewModelLocator Current => _current ?? (_current = new ViewModelLocator());

		private ViewModelLocator()
		{
			Register();
		}

		public void Register()
		{
			SimpleIoc.Default.Register<IMessenger, Messenger>();

			// IWebService is registered only when absent, so an implementation registered in the
			// container before the locator is built is kept.
			if (!SimpleIoc.Default.IsRegistered<IWebService>())
			{
				SimpleIoc.Default.Register<IWebService, WebService>();
			}

			// Each registration maps an interface to a concrete type, or registers a view model
			// under its own type. SimpleIoc builds each one on its first GetInstance and fills
			// constructor parameters from other registrations.
			SimpleIoc.Default.Register<IAggregateService, AggregateService>();
			SimpleIoc.Default.Register<IModelService, DatabaseModelService>();
			SimpleIoc.Default.Register<IUploadService, UploadService>();
			SimpleIoc.Default.Register<ITaskingResponseService, TaskingResponseService>();
			SimpleIoc.Default.Register<IPayloadProvider, PayloadProvider>();
			SimpleIoc.Default.Register<IPayloadService, PayloadService>();
			SimpleIoc.Default.RegisterWithCheck<IPushNotificationService, PushNotificationService>();
			SimpleIoc.Default.Register<IConfigurationService, ConfigurationService>();

			SimpleIoc.Default.Register<LogonViewModel>();
			SimpleIoc.Default.Register<SecondaryLogonViewModel>();
			SimpleIoc.Default.Register<TaskListViewModel>();
			SimpleIoc.Default.Register<SmartFormsViewModel>();
			SimpleIoc.Default.Register<SmartFormsEditViewModel>();
			SimpleIoc.Default.Register<DeviceInfoViewModel>();
			SimpleIoc.Default.Register<TagWriterViewModel>();
			SimpleIoc.Default.Register<WriteTagViewModel>();
			SimpleIoc.Default.Register<ShiftDataViewModel>();
			SimpleIoc.Default.Register<WorkloadOptionsViewModel>();
			SimpleIoc.Default.Register<SmartDocsViewModel>();
			SimpleIoc.Default.Register<EstimotesViewModel>();
			SimpleIoc.Default.Register<IDateTimeProvider, DateTimeProvider>();
			SimpleIoc.Default.Register<IGuidProvider, GuidProvider>();
			SimpleIoc.Default.RegisterWithCheck<IResolver, TermResolver>();

			SimpleIoc.Default.Register<IFilterXmlService, FilterXmlService>();
			SimpleIoc.Default.Register<DOLEntryListViewModel>();
			SimpleIoc.Default.Register<IDOLService, DOLService>();

			SimpleIoc.Default.Register<ICanCheckService, TaskListCanCheckService>();
			SimpleIoc.Default.Register<INextShiftItemService, TaskListNextShiftItemService>();

			SimpleIoc.Default.Register<HomeViewModel>();
			SimpleIoc.Default.Register<RostersViewModel>();
			SimpleIoc.Default.Register<ILookupService, LookupService>();

			SimpleIoc.Default.Register<DateTimeSyncIssueViewModel>();
			SimpleIoc.Default.Register<MockGeoLocationProviderIssueViewModel>();
			SimpleIoc.Default.Register<DarkThemeIssueViewModel>();

			SimpleIoc.Default.Register<IGeoFenceService, GeoFenceService>();
		}

		public LogonViewModel LogonViewModel => GetInstance<LogonViewModel>();

		public SecondaryLogonViewModel SecondaryLogonViewModel => GetInstance<SecondaryLogonViewModel>();

		public ShiftDataViewModel ShiftDataViewModel => GetInstance<ShiftDataViewModel>();

		public TaskListViewModel TaskListViewModel => GetInstance<TaskListViewModel>();

		public ManuallyCompleteShiftViewModel ManuallyCompleteShiftViewModel { get; set; }

		public void Reset()
		{
			// The container is emptied before the singleton is dropped, so the next Current builds
			// a new locator whose Register runs against an empty container.
			SimpleIoc.Default.Reset();
			_current = null;
		}

		public SmartFormsViewModel SmartFormsViewModel => GetInstance<SmartFormsViewModel>();

		public SmartFormsEditViewModel SmartFormsEditViewModel => GetInstance<SmartFormsEditViewModel>();

		public TaskTypeStepViewModel TaskTypeStepViewModel { get; set; }

		public Guid StepXmlId { get; set; }

		public DeviceInfoViewModel DeviceInfoViewModel => GetInstance<DeviceInfoViewModel>();

		public TagWriterViewModel TagWriterViewModel => GetInstance<TagWriterViewModel>();

		public WorkloadOptionsViewModel WorkloadOptionsViewModel => GetInstance<WorkloadOptionsViewModel>();

		public SmartDocsViewModel SmartDocsViewModel => GetInstance<SmartDocsViewModel>();

		public DOLEntryListViewModel DOLEntryListViewModel => GetInstance<DOLEntryListViewModel>();

		public EstimotesViewModel EstimotesViewModel => GetInstance<EstimotesViewModel>();

		public IAggregateService AggregateService => GetInstance<IAggregateService>();

		public RosterViewModel RosterViewModel { get; set; }

		public HomeViewModel HomeViewModel => GetInstance<HomeViewModel>();

		public RostersViewModel RostersViewModel => GetInstance<RostersViewModel>();

		public DateTimeSyncIssueViewModel DateTimeSyncIssueViewModel => GetInstance<DateTimeSyncIssueViewModel>();

		public MockGeoLocationProviderIssueViewModel MockGeoLocationProviderIssueViewModel =>
			GetInstance<MockGeoLocationProviderIssueViewModel>();

		public DarkThemeIssueViewModel DarkThemeIssueViewModel => GetInstance<DarkThemeIssueViewModel>();

		/// <summary>
		/// Every property that reads from the container goes through here. Any failure is passed to
		/// Tag with "GetInstance" and rethrown with throw, which keeps the original stack trace.
		/// </summary>
		private static T GetInstance<T>()
		{
			try
			{
				return SimpleIoc.Default.GetInstance<T>();
			}
			catch (Exception ex)
			{
				ex.Tag("GetInstance");
				throw;
			}
		}

		/// <summary>
		/// Fixed intervals: five minutes here and one minute in GetPerMinuteTimeSpan.
		/// </summary>
		public static TimeSpan GetPeriodicTimeSpan()
		{
			return TimeSpan.FromMinutes(5);
		}

		public static TimeSpan GetPerMinuteTimeSpan()
		{
			return TimeSpan.FromMinutes(1);
		}


	}
	}
