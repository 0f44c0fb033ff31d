/*
 * Routes navigation, alert, push-notification and NFC messages from the MvvmLight messenger to
 * Xamarin.Forms pages, and runs the background timers that poll the current view model. Register
 * subscribes the handlers, and each handler then works on CurrentNavigationPage.CurrentPage and
 * its BindingContext, so CurrentNavigationPage must be set before any message arrives. A
 * navigation either pushes a page onto the current stack or replaces the main page through
 * IMainPageManager after cleaning up every tracked page. A static list of weak page references,
 * kept up to date by the Pushed, Popped and PoppedToRoot events, records which pages still need
 * cleanup. Setting NavigationMessageType starts timers, and each timer stops itself on a later
 * tick once the current navigation type or view model no longer qualifies.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Model.Interfaces;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Providers;
using Quavilix.Sorbet.Providers.Interfaces;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.View.Interfaces;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View
{
	/// <summary>
	/// Each member in the IAggregateService region at the end forwards to the wrapped aggregate
	/// service, so this class can be passed wherever that interface is expected while it adds
	/// navigation and timer handling on top.
	/// </summary>
	public class NavigationManager : IAggregateService
	{
		/// <summary>
		/// Source of the messenger, configuration, analytics and every other service that this
		/// class reads through its forwarding properties.
		/// </summary>
		private readonly IAggregateService _aggregateService;
		private readonly IMainPageManager _mainPageManager;
		private readonly IHapticFeedbackService _hapticFeedbackService;
		private readonly IThemeSetter _themeSetter;
		private readonly ITaskingResponseService _taskingResponseService;
		/// <summary>
		/// Backing field for NavigationMessageType; the setter compares against it so that setting
		/// the same type twice starts nothing.
		/// </summary>
		private NavigationMessageType _navigationMessageType;
		/// <summary>
		/// Backing field for CurrentNavigationPage; its setter moves the navigation event
		/// subscriptions from the old page to the new one.
		/// </summary>
		private NavigationPage _currentNavigationPage;
		/// <summary>
		/// Static, so all instances share one list of pages pushed since the last reset; weak
		/// references let popped or replaced pages be collected even if an entry is missed, and
		/// entries whose target has gone are skipped when cleaning up.
		/// </summary>
		private static List<WeakReference<Page>> Pages = new List<WeakReference<Page>>();
		/// <summary>
		/// True only while Push or PushModal is awaiting its push; both reset it in a finally
		/// block, so it also clears when the push throws.
		/// </summary>
		private static bool _pushInProgress;

		/// <summary>
		/// Stores the services, hooks the scanner attach and detach requests, and restores the last
		/// navigation type from configuration.
		/// </summary>
		public NavigationManager(
			IAggregateService aggregateService,
			IMainPageManager mainPageManager,
			IHapticFeedbackService hapticFeedbackService,
			IThemeSetter themeSetter,
			ITaskingResponseService taskingResponseService)
		{
			_aggregateService = aggregateService;
			_mainPageManager = mainPageManager;
			_hapticFeedbackService = hapticFeedbackService;
			_themeSetter = themeSetter;
			_taskingResponseService = taskingResponseService;

			// The lambdas call the static scanner methods with no page, so they act on whatever
			// page is current when ViewModelLocator raises the event.
			ViewModelLocator.Current.AttachScanEventHandlerEvent += (sender, args) => { AttachScanEventHandler(); };
			ViewModelLocator.Current.DetachScanEventHandlerEvent += (sender, args) => { DetachScanEventHandler(); };

			// Assigning through the property, not the field, writes the value back to
			// ConfigurationService and starts the timers that the restored type needs.
			if (_aggregateService.ModelService.Configuration != null)
			{
				NavigationMessageType = _aggregateService.ModelService.Configuration.NavigationMessageType;
			}
		}

		/// <summary>
		/// Read on each periodic tick; once the current type is anything but TaskList,
		/// WorkloadOptions or Rosters, the tick returns false and the timer stops.
		/// </summary>
		bool KeepPeriodicActionTimerAlive()
		{
			switch (NavigationMessageType)
			{
				case NavigationMessageType.TaskList:
				case NavigationMessageType.WorkloadOptions:
				case NavigationMessageType.Rosters:
					return true;

				default:
					return false;
			}
		}

		/// <summary>
		/// Read on each snail-trail tick; the list covers every type whose setter case starts this
		/// timer, and also Absences, which keeps a running timer alive but is not a setter case
		/// that starts one.
		/// </summary>
		bool KeepSnailTrailTimerAlive()
		{
			switch (NavigationMessageType)
			{
				case NavigationMessageType.TaskList:
				case NavigationMessageType.SmartForms:
				case NavigationMessageType.WorkloadOptions:
				case NavigationMessageType.SmartDocs:
				case NavigationMessageType.Rosters:
				case NavigationMessageType.Home:
				case NavigationMessageType.Absences:
				case NavigationMessageType.Roster:
				case NavigationMessageType.RunSheet_JobCentric:
					return true;

				default:
					return false;
			}
		}

		/// <summary>
		/// Same test as CanPerformPerMinuteAction: the timer keeps running only while the current
		/// page's view model is an IPerMinuteActionHandler with PerMinuteActionEnabled set.
		/// </summary>
		bool KeepPerMinuteActionTimerAlive()
		{
			var currentViewModel = ViewLocator.Current.NavigationManager.CurrentNavigationPage.CurrentPage.BindingContext as IPerMinuteActionHandler;
			return currentViewModel != null && currentViewModel.PerMinuteActionEnabled;
		}

		/// <summary>
		/// Static flags shared by all instances; each is set when its timer starts and cleared by
		/// the timer's own last tick, so a Start call made while the flag is true never creates a
		/// second timer.
		/// </summary>
		public static bool PeriodicActionTimerActive { get; set; }

		public static bool SnailTrailTimerActive { get; set; }

		public static bool PerMinuteActionTimerActive { get; set; }

		/// <summary>
		/// The screen family currently shown; set by the navigation handler after main-page swaps
		/// and a few pushes, and read by the timers to decide whether to keep running.
		/// </summary>
		public NavigationMessageType NavigationMessageType
		{
			get
			{
				return _navigationMessageType;
			}
			set
			{
				// Nothing happens when the value is unchanged, so navigating again to the same
				// type neither rewrites configuration nor tries to start timers.
				if (value != _navigationMessageType)
				{
					_navigationMessageType = value;
					ConfigurationService.NavigationMessageType = value;
					// TaskList, WorkloadOptions and Rosters start both timers; the other listed
					// types start only the snail-trail timer, and types not listed start none,
					// leaving running timers to stop on their next tick.
					switch (_navigationMessageType)
					{
						case NavigationMessageType.TaskList:
						case NavigationMessageType.WorkloadOptions:
						case NavigationMessageType.Rosters:
							StartPeriodicActionTimer();
							StartSnailTrailTimer();
							break;

						case NavigationMessageType.SmartForms:
						case NavigationMessageType.SmartDocs:
						case NavigationMessageType.Home:
						case NavigationMessageType.Roster:
							StartSnailTrailTimer();
							break;

						case NavigationMessageType.RunSheet_JobCentric:
							StartSnailTrailTimer();
							break;
					}
				}
			}
		}

		/// <summary>
		/// Starts the periodic timer unless one is already running; the interval comes from
		/// ViewModelLocator.GetPeriodicTimeSpan.
		/// </summary>
		private void StartPeriodicActionTimer()
		{
			if (!PeriodicActionTimerActive)
			{
				// Device.StartTimer repeats the callback for as long as it returns true, so keepOn
				// both decides whether to repeat and clears the flag on the final tick so a later
				// start can begin a new timer.
				Device.StartTimer(ViewModelLocator.GetPeriodicTimeSpan(), () =>
				{
					// When the periodic action does not run (manager not Active, view model not a
					// periodic handler, or type outside the three polled ones), the tick asks the
					// current view model to upload instead.
					if (!PerformPeriodicAction())
					{
						PerformUpload();
					}

					var keepOn = KeepPeriodicActionTimerAlive();
					if (!keepOn)
					{
						PeriodicActionTimerActive = false;
					}
					return keepOn;
				});
				PeriodicActionTimerActive = true;
			}
		}

		/// <summary>
		/// The interval is read in milliseconds from configuration; zero or a negative value never
		/// starts the timer, and 30000 would tick every 30 seconds.
		/// </summary>
		private void StartSnailTrailTimer()
		{
			if (!SnailTrailTimerActive && ConfigurationService.SnailTrailInterval > 0)
			{
				Device.StartTimer(TimeSpan.FromMilliseconds(ConfigurationService.SnailTrailInterval), () =>
				{
					// An upload request follows each tick where a snail-trail response was raised;
					// a false return, including one caused by an exception, skips the upload for
					// that tick.
					if (RaiseSnailTrailResponse())
					{
						PerformUpload();
					}

					var keepOn = KeepSnailTrailTimerAlive();
					if (!keepOn)
					{
						SnailTrailTimerActive = false;
					}
					return keepOn;
				});
				SnailTrailTimerActive = true;
			}
		}

		/// <summary>
		/// Started only by the RunSheetJob and RunSheet_JobCentric navigations, not by the
		/// NavigationMessageType setter.
		/// </summary>
		private void StartPerMinuteActionTimer()
		{
			if (!PerMinuteActionTimerActive)
			{
				Device.StartTimer(ViewModelLocator.GetPerMinuteTimeSpan(), () =>
				{
					PerformPerMinuteAction();

					var keepOn = KeepPerMinuteActionTimerAlive();
					if (!keepOn)
					{
						PerMinuteActionTimerActive = false;
					}
					return keepOn;
				});
				PerMinuteActionTimerActive = true;
			}
		}

		/// <summary>
		/// Gate for both PerformPeriodicAction and PerformPerMinuteAction; while false, no tick
		/// calls into a view model's periodic or per-minute action.
		/// </summary>
		public static bool Active { get; set; }

		/// <summary>
		/// Static, so it reaches the instance through ViewLocator.Current.NavigationManager and
		/// reads that manager's current page.
		/// </summary>
		public static bool CanPerformPeriodicAction
		{
			get
			{
				return ViewLocator.Current.NavigationManager.CurrentNavigationPage.CurrentPage.BindingContext is IPeriodicActionHandler;
			}
		}

		public static bool CanPerformPerMinuteAction
		{
			get
			{
				var currentViewModel = ViewLocator.Current.NavigationManager.CurrentNavigationPage.CurrentPage.BindingContext as IPerMinuteActionHandler;
				return currentViewModel != null && currentViewModel.PerMinuteActionEnabled;
			}
		}

		/// <summary>
		/// True only when the current view model is an IUploader reporting CanUpload.
		/// </summary>
		public static bool CanPerformUpload
		{
			get
			{
				var currentViewModel = ViewLocator.Current.NavigationManager.CurrentNavigationPage.CurrentPage.BindingContext as IUploader;
				return currentViewModel != null && currentViewModel.CanUpload;
			}
		}

		/// <summary>
		/// Returns true only when the current view model received the call, which tells the
		/// periodic tick not to fall back to an upload.
		/// </summary>
		private bool PerformPeriodicAction()
		{
			if (Active && CanPerformPeriodicAction)
			{
				switch (NavigationMessageType)
				{
					case NavigationMessageType.TaskList:
					case NavigationMessageType.Rosters:
					case NavigationMessageType.WorkloadOptions:
						(CurrentNavigationPage.CurrentPage.BindingContext as IPeriodicActionHandler)?.PerformPeriodicAction();
						return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns true when the per-minute action ran on the current view model; the timer ignores
		/// the result.
		/// </summary>
		private bool PerformPerMinuteAction()
		{
			if (Active && CanPerformPerMinuteAction)
			{
				var currentViewModel = CurrentNavigationPage.CurrentPage.BindingContext as IPerMinuteActionHandler;
				if (currentViewModel != null)
				{
					// A view model that has never run the action still holds DateTime.MinValue, so
					// it is given the current provider time before its first call.
					if (currentViewModel.LastPerMinuteActionDateTime == DateTime.MinValue)
					{
						currentViewModel.LastPerMinuteActionDateTime = DateTimeProvider.DateTime;
					}

					currentViewModel.PerformPerMinuteAction();
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Sends the Upload action message tagged with the view model's runtime type; a context
		/// that passes CanPerformUpload but is not an ExtendedViewModelBase gets no message.
		/// </summary>
		private void PerformUpload()
		{
			if (CanPerformUpload)
			{
				var currentViewModel = ViewLocator.Current.NavigationManager.CurrentNavigationPage.CurrentPage.BindingContext as ExtendedViewModelBase;
				currentViewModel?.SendActionMessage(ActionMessageType.Upload, currentViewModel.GetType());
			}
		}

		/// <summary>
		/// Raises a snail-trail response only when the app is in the foreground or GPS mode is
		/// Active; any exception is tagged and reported as false rather than thrown into the timer.
		/// </summary>
		private bool RaiseSnailTrailResponse()
		{
			try
			{
				if (ModelService.AppInForeground || ModelService.Config.GpsMode == GpsMode.Active)
				{
					_taskingResponseService.RaiseSnailTrailResponse();
					return true;
				}
			}
			catch (Exception ex)
			{
				ex.Tag(nameof(RaiseSnailTrailResponse));
			}
			return false;
		}

		/// <summary>
		/// Each navigation or alert message resets NumberOfBackNavigations to zero and copies the
		/// message's own count into TotalNumberOfBackNavigations.
		/// </summary>
		public int NumberOfBackNavigations { get; set; }
		public int TotalNumberOfBackNavigations { get; set; }

		/// <summary>
		/// Assigning a new page moves the three navigation event subscriptions and clears the
		/// tracked-page list; assigning null only unsubscribes and keeps the list.
		/// </summary>
		public NavigationPage CurrentNavigationPage
		{
			get
			{
				return _currentNavigationPage;
			}
			set
			{
				// Removing the handlers from the old page first stops its later events from
				// changing the static list after it is replaced.
				if (_currentNavigationPage != null)
				{
					_currentNavigationPage.Pushed -= CurrentNavigationPageOnPushed;
					_currentNavigationPage.Popped -= CurrentNavigationPageOnPopped;
					_currentNavigationPage.PoppedToRoot -= CurrentNavigationPageOnPoppedToRoot;
				}
				_currentNavigationPage = value;
				if (_currentNavigationPage != null)
				{
					// Pages tracked for the old stack are dropped without being cleaned up.
					Pages.Clear();
					_currentNavigationPage.Pushed += CurrentNavigationPageOnPushed;
					_currentNavigationPage.Popped += CurrentNavigationPageOnPopped;
					_currentNavigationPage.PoppedToRoot += CurrentNavigationPageOnPoppedToRoot;
				}
			}
		}

		/// <summary>
		/// Records each page pushed onto the current navigation page so it can be cleaned up later.
		/// </summary>
		private static void CurrentNavigationPageOnPushed(object sender, NavigationEventArgs args)
		{
			Pages.Add(new WeakReference<Page>(args.Page));
		}

		/// <summary>
		/// Cleans up the popped page, then removes its list entry.
		/// </summary>
		private void CurrentNavigationPageOnPopped(object sender, NavigationEventArgs args)
		{
			CleanupPage(args.Page);

			Page weakPage;
			// Matches the live target by Equals; SingleOrDefault expects at most one entry per
			// page, and an entry whose page has been collected never matches.
			var weakPageReference = Pages.SingleOrDefault(i =>
				i.TryGetTarget(out weakPage) && weakPage.Equals(args.Page));
			if (weakPageReference != null)
			{
				Pages.Remove(weakPageReference);
			}
		}

		private void CurrentNavigationPageOnPoppedToRoot(object sender, NavigationEventArgs args)
		{
			PoppedToRoot(args.Page);
		}

		/// <summary>
		/// Cleans up every tracked page that is still alive, then resets the list to hold only the
		/// given page, which stays the one page known on the stack.
		/// </summary>
		private void PoppedToRoot(Page page)
		{
			foreach (var weakPage in Pages)
			{
				Page actualPage;
				if (weakPage.TryGetTarget(out actualPage))
				{
					CleanupPage(actualPage);
				}
			}

			Pages.Clear();
			Pages.Add(new WeakReference<Page>(page));
		}

		/// <summary>
		/// Order: the view model unsubscribes, the page tidies itself, a full garbage collection is
		/// forced, and the Appearing and Disappearing handlers are removed so the page no longer
		/// reaches the scanner or the view model through them.
		/// </summary>
		private void CleanupPage(Page p)
		{
			(p.BindingContext as IUnsubscribe)?.Unsubscribe();
			(p as ITidyUp)?.TidyUp();
			GC.Collect();
			DetachPageEvents(p);
		}

		/// <summary>
		/// Removing before adding keeps at most one subscription per handler, so views reused from
		/// ViewLocator can be attached on every navigation without firing twice.
		/// </summary>
		public void AttachPageEvents(Page page)
		{
			page.Appearing -= PageOnAppearing;
			page.Appearing += PageOnAppearing;
			page.Disappearing -= PageOnDisappearing;
			page.Disappearing += PageOnDisappearing;
		}

		private void DetachPageEvents(Page page)
		{
			page.Appearing -= PageOnAppearing;
			page.Disappearing -= PageOnDisappearing;
		}

		public static ContentPage ContentPage { get; set; }

		public static object CurrentBindingContext { get; set; }

		/// <summary>
		/// Subscribes four handlers, each keyed by a MessageToken, so only messages sent with that
		/// token and payload type reach the handler.
		/// </summary>
		public void Register()
		{
			_aggregateService.Messenger.Register<MessageResponse>(
				this,
				MessageToken.Navigation,
				NavigationMessageHandler);

			_aggregateService.Messenger.Register<MessageResponse>(
				this,
				MessageToken.Alert,
				AlertMessageHandler);

			_aggregateService.Messenger.Register<IPushNotification>(
				this,
				MessageToken.PushNotificationAlert,
				PushNotificationHandler);

			_aggregateService.Messenger.Register<NfcResult>(
				this,
				MessageToken.NfcResult,
				NfcResultHandler);
		}

		/// <summary>
		/// Handles one navigation request; async void, so every exception is caught here and turned
		/// into an alert instead of escaping to the caller.
		/// </summary>
		private async void NavigationMessageHandler(MessageResponse messageResponse)
		{
			try
			{
				AnalyticsService.TagEvent($"Navigate To : {messageResponse.NavigationMessageType}",
					new Dictionary<string, string>
					{
						{"Account", CreateAccountValue()}
					});

				// Counters are reset before the switch, so they change even when the requested
				// type has no case.
				NumberOfBackNavigations = 0;
				TotalNumberOfBackNavigations = messageResponse.NumberOfBackNavigations;

				switch (messageResponse.NavigationMessageType)
				{
					// Pops follow one another; each PopAsync raises Popped, which cleans up that
					// page before the next pop starts.
					case NavigationMessageType.GoBack:
						await CurrentNavigationPage.Navigation.PopAsync();
						break;

					case NavigationMessageType.GoBackTwice:
						await CurrentNavigationPage.Navigation.PopAsync();
						await CurrentNavigationPage.Navigation.PopAsync();
						break;

					case NavigationMessageType.GoBackThrice:
						await CurrentNavigationPage.Navigation.PopAsync();
						await CurrentNavigationPage.Navigation.PopAsync();
						await CurrentNavigationPage.Navigation.PopAsync();
						break;

					// Shows the logon view as the main page and rehooks the device info view
					// model; the portrait hook runs only if the page current after ShowMainPage
					// has a LogonViewModel, and the timers stop on their next tick because Logon
					// keeps none alive.
					case NavigationMessageType.Logon:
						AttachPageEvents(ViewLocator.Current.LogonView);
						_mainPageManager.ShowMainPage(ViewLocator.Current.LogonView);
						// ReSharper disable once PossibleNullReferenceException
						ViewModelLocator.Current.DeviceInfoViewModel.AttachEventHandlers();
						var currentViewModel = CurrentNavigationPage.CurrentPage.BindingContext as LogonViewModel;
						// ReSharper disable once PossibleNullReferenceException
						if (currentViewModel != null)
						{
							ViewLocator.Current.LogonView.AttachIsPortrait(currentViewModel);
						}
						NavigationMessageType = NavigationMessageType.Logon;
						break;

					// The main page is replaced before the type is set, so the timers that the
					// setter starts poll the new task list view model, which then gets its
					// PostLogon message.
					case NavigationMessageType.TaskList:
						using (new StopwatchWrapper())
						{
							PerformNavigationToPostLogOnView<TaskListView>(ViewLocator.Current.TaskListView, ViewModelLocator.Current.TaskListViewModel);
							NavigationMessageType = NavigationMessageType.TaskList;
							ViewModelLocator.Current.TaskListViewModel.SendActionMessage<TaskListViewModel>(ActionMessageType.PostLogon);
						}
						break;

					// On UWP the edit view model's EventMode decides the route, matching the edit
					// view that PushForPlatform and PerformNavigationToPostLogOnViewForPlatform
					// pick there.
					case NavigationMessageType.SmartForms:
						// ReSharper disable once PossibleNullReferenceException
						var smartFormsEventMode = ViewModelLocator.Current.SmartFormsViewModel.EventMode;
						if (ClientDevice.OS == OS.UWP)
						{
							smartFormsEventMode = ViewModelLocator.Current.SmartFormsEditViewModel.EventMode;
						}
						switch (smartFormsEventMode)
						{
							case global::Quavilix.Sorbet.ViewModel.EventMode.Post:
							case global::Quavilix.Sorbet.ViewModel.EventMode.PreTaskList:
								// Opened from the task list (Post) or from home (PreTaskList), the
								// forms are pushed on top of the current stack instead of
								// replacing the main page.
								await PushForPlatform(ViewLocator.Current.SmartFormsView, ViewLocator.Current.SmartFormsEditView,
									ViewModelLocator.Current.SmartFormsViewModel, ViewModelLocator.Current.SmartFormsEditViewModel);
								break;

							// PostSave replaces the main page like the default case but sends no
							// PostLogon message.
							case global::Quavilix.Sorbet.ViewModel.EventMode.PostSave:
								PerformNavigationToPostLogOnViewForPlatform<SmartFormsView, SmartFormsEditView>(ViewLocator.Current.SmartFormsView,
									ViewLocator.Current.SmartFormsEditView, ViewModelLocator.Current.SmartFormsViewModel, ViewModelLocator.Current.SmartFormsEditViewModel);
								NavigationMessageType = NavigationMessageType.SmartForms;
								break;

							// Any other mode replaces the main page and sends PostLogon to the
							// view model of the view just shown for this platform.
							default:
								PerformNavigationToPostLogOnViewForPlatform<SmartFormsView, SmartFormsEditView>(ViewLocator.Current.SmartFormsView,
									ViewLocator.Current.SmartFormsEditView, ViewModelLocator.Current.SmartFormsViewModel, ViewModelLocator.Current.SmartFormsEditViewModel);
								NavigationMessageType = NavigationMessageType.SmartForms;
								if (ClientDevice.OS == OS.UWP)
								{
									ViewModelLocator.Current.SmartFormsEditViewModel.SendActionMessage<SmartFormsEditViewModel>(ActionMessageType.PostLogon);
								}
								else
								{
									ViewModelLocator.Current.SmartFormsViewModel.SendActionMessage<SmartFormsViewModel>(ActionMessageType.PostLogon);
								}
								break;
						}
						break;

					// On UWP an edit view model opens the edit view and hides the keyboard; any
					// other context, and every context on other platforms, opens the plain task
					// type view.
					case NavigationMessageType.TaskType:
						if (ClientDevice.OS == OS.UWP)
						{
							if (messageResponse.BindingContext is TaskTypeEditViewModel taskTypeEditViewModel)
							{
								await Push(ViewLocator.Current.TaskTypeEditView, taskTypeEditViewModel);
								KeyboardService.DismissKeyboard();
							}
							else
							{
								await Push(ViewLocator.Current.TaskTypeView, messageResponse.BindingContext);
							}
						}
						else
						{
							await Push(ViewLocator.Current.TaskTypeView, messageResponse.BindingContext);
						}
						break;

					case NavigationMessageType.ManuallyCompleteShift:
						await Push(ViewLocator.Current.ManuallyCompleteShiftView,
							ViewModelLocator.Current.ManuallyCompleteShiftViewModel);
						break;

					case NavigationMessageType.DeviceInfo:
						await Push(ViewLocator.Current.DeviceInfoView);
						break;

					case NavigationMessageType.TagWriter:
						await Push(ViewLocator.Current.TagWriterView, ViewModelLocator.Current.TagWriterViewModel);
						break;

					case NavigationMessageType.WriteTag:
						await Push(ViewLocator.Current.WriteTagView, messageResponse.BindingContext);
						break;

					case NavigationMessageType.SecondaryLogon:
						await Push(ViewLocator.Current.SecondaryLogonView);
						break;

					case NavigationMessageType.ShiftData:
						await Push(ViewLocator.Current.ShiftDataView, ViewModelLocator.Current.ShiftDataViewModel);
						break;

					// Replaces the main page, so the setter starts both the periodic and the
					// snail-trail timers for the workload options view model.
					case NavigationMessageType.WorkloadOptions:
						PerformNavigationToPostLogOnView<WorkloadOptionsView>(ViewLocator.Current.WorkloadOptionsView, ViewModelLocator.Current.WorkloadOptionsViewModel);
						NavigationMessageType = NavigationMessageType.WorkloadOptions;
						break;

					// In Post mode the docs are pushed on top of the current page and
					// NavigationMessageType keeps its old value; otherwise the docs replace the
					// main page.
					case NavigationMessageType.SmartDocs:
						if (ViewModelLocator.Current.SmartDocsViewModel.EventMode == global::Quavilix.Sorbet.ViewModel.EventMode.Post)
						{
							await Push(ViewLocator.Current.SmartDocsView, ViewModelLocator.Current.SmartDocsViewModel);
							return;
						}
						PerformNavigationToPostLogOnView<SmartDocsView>(ViewLocator.Current.SmartDocsView, ViewModelLocator.Current.SmartDocsViewModel);
						NavigationMessageType = NavigationMessageType.SmartDocs;
						break;

					case NavigationMessageType.DOLEntryList:
						await Push(ViewLocator.Current.DOLEntryListView);
						break;

					case NavigationMessageType.DOLEntry:
						await Push(ViewLocator.Current.DOLEntryView, messageResponse.BindingContext);
						break;

					case NavigationMessageType.Estimotes:
						await Push(ViewLocator.Current.EstimotesView);
						break;

					// Makes the task list the main page, sets its type so its timers start, then
					// pushes smart forms on top of it; unlike TaskList, no PostLogon message is
					// sent.
					case NavigationMessageType.TaskListByPassToSmartForms:
						using (new StopwatchWrapper())
						{
							PerformNavigationToPostLogOnView<TaskListView>(ViewLocator.Current.TaskListView, ViewModelLocator.Current.TaskListViewModel);
							NavigationMessageType = NavigationMessageType.TaskList;
							await PushForPlatform(ViewLocator.Current.SmartFormsView, ViewLocator.Current.SmartFormsEditView,
								ViewModelLocator.Current.SmartFormsViewModel, ViewModelLocator.Current.SmartFormsEditViewModel);
						}
						break;

					case NavigationMessageType.SmartDoc:
						await Push(ViewLocator.Current.SmartDocView, messageResponse.BindingContext);
						break;

					case NavigationMessageType.Home:
						PerformNavigationToPostLogOnView<HomeView>(ViewLocator.Current.HomeView, ViewModelLocator.Current.HomeViewModel);
						NavigationMessageType = NavigationMessageType.Home;
						// The Pre mode set by logon is consumed once: the post-logon message is
						// sent and the mode reset to NotSet.
						if (ViewModelLocator.Current.HomeViewModel.EventMode == global::Quavilix.Sorbet.ViewModel.EventMode.Pre)
						{
							ViewModelLocator.Current.HomeViewModel.SendActionMessage<HomeViewModel>(ActionMessageType.PostLogon);
							ViewModelLocator.Current.HomeViewModel.EventMode = global::Quavilix.Sorbet.ViewModel.EventMode.NotSet;
						}
						break;

					// A push, but the type is still set to Rosters, which starts the periodic and
					// snail-trail timers.
					case NavigationMessageType.Rosters:
						await Push(ViewLocator.Current.RostersView);
						NavigationMessageType = global::Quavilix.Sorbet.Model.NavigationMessageType.Rosters;
						break;

					case NavigationMessageType.Roster:
						await Push(ViewLocator.Current.RosterView);
						break;

					case NavigationMessageType.Absences:
						await Push(ViewLocator.Current.AbsencesView, messageResponse.BindingContext);
						break;

					case NavigationMessageType.Absence:
						await Push(ViewLocator.Current.AbsenceView, messageResponse.BindingContext);
						break;

					case NavigationMessageType.TaskTypeReview:
						await Push(ViewLocator.Current.TaskTypeReviewView, messageResponse.BindingContext);
						break;

					// The per-minute timer starts after the push, so its first tick finds the
					// pushed page's view model current; Push swallows its own exceptions, so the
					// timer starts even if the push failed.
					case NavigationMessageType.RunSheetJob:
						await Push(ViewLocator.Current.RunSheetJobView, messageResponse.BindingContext);
						StartPerMinuteActionTimer();
						break;

					case NavigationMessageType.EmployeePaySummary:
						await Push(ViewLocator.Current.EmployeePaySummaryView, messageResponse.BindingContext);
						break;

					// These issue screens replace the main page with no binding context passed, so
					// the view keeps whatever BindingContext it already had.
					case NavigationMessageType.DateTimeSyncIssue:
						PerformNavigationToPostLogOnView<DateTimeSyncIssueView>(ViewLocator.Current.DateTimeSyncIssueView);
						NavigationMessageType = NavigationMessageType.DateTimeSyncIssue;
						break;

					case NavigationMessageType.MockGeoLocationProviderIssue:
						PerformNavigationToPostLogOnView<DateTimeSyncIssueView>(ViewLocator.Current.MockGeoLocationProviderIssueView);
						NavigationMessageType = NavigationMessageType.MockGeoLocationProviderIssue;
						break;

					case NavigationMessageType.VideoCall:
						await Push(ViewLocator.Current.VideoCallView, messageResponse.BindingContext);
						break;

					case NavigationMessageType.ImageCapture:
						await Push(ViewLocator.Current.ImageCaptureView, messageResponse.BindingContext);
						break;

					case NavigationMessageType.FindBluetoothDevices:
						await Push(ViewLocator.Current.FindBluetoothDevicesView, messageResponse.BindingContext);
						break;

					case NavigationMessageType.DarkThemeIssue:
						PerformNavigationToPostLogOnView<DarkThemeIssueView>(ViewLocator.Current.DarkThemeIssueView);
						NavigationMessageType = NavigationMessageType.DarkThemeIssue;
						break;

					case NavigationMessageType.RunSheet_JobCentric:
						await Push(ViewLocator.Current.RunSheet_JobCentricView, messageResponse.BindingContext);
						StartPerMinuteActionTimer();
						break;

					// Same pattern as the task-list bypass, but with home as the new main page.
					case NavigationMessageType.HomeByPassToSmartForms:
						using (new StopwatchWrapper())
						{
							PerformNavigationToPostLogOnView<HomeView>(ViewLocator.Current.HomeView, ViewModelLocator.Current.HomeViewModel);
							NavigationMessageType = NavigationMessageType.Home;
							await PushForPlatform(ViewLocator.Current.SmartFormsView, ViewLocator.Current.SmartFormsEditView,
								ViewModelLocator.Current.SmartFormsViewModel, ViewModelLocator.Current.SmartFormsEditViewModel);
						}
						break;

					case NavigationMessageType.PushNotifications:
						await Push(ViewLocator.Current.PushNotificationsView, messageResponse.BindingContext);
						break;
				}
			}
			catch (TargetInvocationException targetInvocationException)
			{
				// GetBaseException unwraps nested invocation exceptions so the alert shows the
				// innermost message.
				AlertMessageHandler(new MessageResponse(NavigationMessageType.Message, "TargetInvocationException", targetInvocationException.GetBaseException().Message));
			}
			catch (Exception ex)
			{
				AlertMessageHandler(new MessageResponse(NavigationMessageType.Message, "Navigation Message Handler", ex.Message));
			}
		}

		/// <summary>
		/// Pushes the UWP page with its context on UWP and the default page with its context on
		/// every other platform.
		/// </summary>
		private async Task PushForPlatform(Page defaultPage, Page uwpPage, object bindingContext = null, object uwpBindingContext = null)
		{
			if (ClientDevice.OS == OS.UWP)
			{
				await Push(uwpPage, uwpBindingContext);
			}
			else
			{
				await Push(defaultPage, bindingContext);
			}
		}

		/// <summary>
		/// Builds the analytics account value, for example "42 - jsmith" from AccountKey 42 and
		/// Username jsmith; null when there is no model service or no logon.
		/// </summary>
		private string CreateAccountValue()
		{
			if (ModelService?.Logon != null)
			{
				return $"{ModelService.Logon.AccountKey} - {ModelService.Logon.Username}";
			}
			return null;
		}

		/// <summary>
		/// Picks the page and binding context for the platform and forwards them with the matching
		/// page type argument.
		/// </summary>
		private void PerformNavigationToPostLogOnViewForPlatform<DefaultType, UWPType>(Page defaultPage, Page uwpPage, object bindingContext = null, object uwpBindingContext = null)
			where DefaultType : Page, new()
			where UWPType : Page, new()
		{
			if (ClientDevice.OS == OS.UWP)
			{
				PerformNavigationToPostLogOnView<UWPType>(uwpPage, uwpBindingContext);
			}
			else
			{
				PerformNavigationToPostLogOnView<DefaultType>(defaultPage, bindingContext);
			}
		}

		/// <summary>
		/// Replaces the main page: the outgoing page's scanner hook and the device info handlers
		/// are detached first, then tracked pages are cleaned up before the new page is shown.
		/// </summary>
		private void PerformNavigationToPostLogOnView<T>(Page page, object bindingContext = null) where T : Page, new()
		{
			DetachScanEventHandler();
			ViewModelLocator.Current.DeviceInfoViewModel.DetachEventHandlers();
			// Leaving the logon screen, directly or from image capture, clears the logon view
			// model and removes the orientation hook from the logon view.
			if (CurrentNavigationPage.CurrentPage.BindingContext is LogonViewModel logonViewModel)
			{
				logonViewModel.ExecuteInitialClear();
				ViewLocator.Current.LogonView.DetachIsPortrait(logonViewModel);
			}
			if (CurrentNavigationPage.CurrentPage.BindingContext is ImageCaptureViewModel imageCaptureViewModel)
			{
				imageCaptureViewModel.LogonViewModel.ExecuteInitialClear();
				ViewLocator.Current.LogonView.DetachIsPortrait(imageCaptureViewModel.LogonViewModel);
			}
			// Cleans up every tracked page and resets the list to the outgoing page before the new
			// page is shown.
			PoppedToRoot(CurrentNavigationPage.CurrentPage);

			AttachPageEvents(page);
			// A null context leaves the page's existing BindingContext in place.
			if (bindingContext != null)
			{
				page.BindingContext = bindingContext;
			}

			// The new page is added to the list by hand here, because it is shown as the main page
			// rather than pushed.
			_mainPageManager.ShowMainPage(page);
			Pages.Add(new WeakReference<Page>(page));
		}

		/// <summary>
		/// Shows one dialog per alert message and runs the callbacks the message carries; async
		/// void, so failures are only tagged.
		/// </summary>
		private async void AlertMessageHandler(MessageResponse actionResponse)
		{
			try
			{
				AnalyticsService.TagEvent(nameof(AlertMessageHandler), new Dictionary<string, string>
				{
					{ "Title", actionResponse.MessageBoxTitle },
					{ "Message", actionResponse.MessageBoxMessage }
				});

				NumberOfBackNavigations = 0;
				TotalNumberOfBackNavigations = actionResponse.NumberOfBackNavigations;
				SoundFeedbackService.PlaySoundNotification(actionResponse.NotificationType);

				switch (actionResponse.NavigationMessageType)
				{
					// DisplayAlert returns true when the accept button is pressed, which runs
					// OkAction; cancel runs CancelAction; missing button texts fall back to
					// TermValue defaults.
					case NavigationMessageType.OkCancelMessageRequiringResponse:
						var response = await CurrentNavigationPage.CurrentPage.DisplayAlert(
							actionResponse.MessageBoxTitle,
							actionResponse.MessageBoxMessage,
							string.IsNullOrEmpty(actionResponse.OkText) ? TermValue.OkText : actionResponse.OkText,
							string.IsNullOrEmpty(actionResponse.CancelText) ? TermValue.CancelText : actionResponse.CancelText);
						if (response)
						{
							actionResponse.OkAction?.Invoke();
						}
						else
						{
							actionResponse.CancelAction?.Invoke();
						}
						break;

					case NavigationMessageType.OkMessageRequiringResponse:
						await CurrentNavigationPage.CurrentPage.DisplayAlert(
								actionResponse.MessageBoxTitle,
								actionResponse.MessageBoxMessage,
								string.IsNullOrEmpty(actionResponse.OkText) ? TermValue.OkText : actionResponse.OkText);
						actionResponse.OkAction?.Invoke();
						break;
					default:
						await CurrentNavigationPage.CurrentPage.DisplayAlert(
								actionResponse.MessageBoxTitle,
								actionResponse.MessageBoxMessage,
								string.IsNullOrEmpty(actionResponse.OkText) ? TermValue.OkText : actionResponse.OkText);
						break;
				}

				// The theme is set again after every dialog that closes without an exception.
				_themeSetter.SetTheme();
			}
			catch (Exception ex)
			{
				ex.Tag(nameof(AlertMessageHandler));
			}
		}

		/// <summary>
		/// Only a concrete PushNotification is handled; any other IPushNotification is ignored
		/// without error.
		/// </summary>
		private async void PushNotificationHandler(IPushNotification iPushNotification)
		{
			try
			{
				var pushNotification = iPushNotification as PushNotification;
				if (pushNotification != null)
				{
					// Tagging and saving happen for every notification, even one that Process then
					// drops because another is still being shown.
					Tag(pushNotification);
					Save(pushNotification);
					await Process(pushNotification);
				}
			}
			catch (Exception ex)
			{
				ex.Tag(nameof(PushNotificationHandler));
			}
		}

		public bool PushNotificationAlertShown { get; set; }

		/// <summary>
		/// Handles one notification at a time; a notification arriving while the flag is set is
		/// dropped, not queued.
		/// </summary>
		private async Task Process(PushNotification pushNotification)
		{
			if (!PushNotificationAlertShown)
			{
				PushNotificationAlertShown = true;
				try
				{
					switch (pushNotification.GetPushNotificationType())
					{
						case PushNotificationType.RosterChange:
							await ProcessRosterChange(pushNotification);
							break;

						case PushNotificationType.ShiftItem:
							ProcessShiftItem(pushNotification);
							break;

						case PushNotificationType.WorkChange:
							await ProcessWorkChange(pushNotification);
							break;

						case PushNotificationType.AbsenceApproval:
							await ProcessAbsenceApproval(pushNotification);
							break;

						case PushNotificationType.AbsenceRejection:
							await ProcessAbsenceRejection(pushNotification);
							break;

						case PushNotificationType.RunSheetChange:
							await ProcessRunSheetChange(pushNotification);
							break;

						case PushNotificationType.VideoCallRequest:
							await ProcessVideoCallRequest(pushNotification);
							break;

						case PushNotificationType.Message:
							await ProcessMessage(pushNotification);
							break;

						default:
							await ProcessDefault(pushNotification);
							break;
					}

					_themeSetter.SetTheme();
				}
				finally
				{
					// Reset in a finally block so a failure in processing does not block later
					// notifications.
					PushNotificationAlertShown = false;
				}
			}
		}

		/// <summary>
		/// Lets the current view model react if it is a periodic handler, then clears all shown
		/// notifications.
		/// </summary>
		private void ProcessShiftItem(PushNotification pushNotification)
		{
			(CurrentNavigationPage.CurrentPage.BindingContext as IPeriodicActionHandler)?.Notify();
			(SimpleIoc.Default.GetInstance<IPushNotificationDismisser>())?.DismissAll();
		}

		private async Task ProcessDefault(PushNotification pushNotification)
		{
			(SimpleIoc.Default.GetInstance<IPushNotificationDismisser>())?.DismissAll();
			await CurrentNavigationPage.CurrentPage.DisplayAlert(pushNotification.Title, pushNotification.Message, TermValue.OkText);
		}

		/// <summary>
		/// After the alert closes, clearing the tile values on a messages commander drops the tile
		/// values it holds.
		/// </summary>
		private async Task ProcessMessage(PushNotification pushNotification)
		{
			(SimpleIoc.Default.GetInstance<IPushNotificationDismisser>())?.DismissAll();

			await CurrentNavigationPage.CurrentPage.DisplayAlert(pushNotification.Title, pushNotification.Message, TermValue.OkText);
			// ReSharper disable once PossibleNullReferenceException
			var myMessagesViewModel = CurrentNavigationPage.CurrentPage.BindingContext as IMyMessagesCommander;
			if (myMessagesViewModel != null)
			{
				myMessagesViewModel.MyMessagesMetroTileValues = null;
			}
		}

		/// <summary>
		/// The notification is stored only when the current view model can save it.
		/// </summary>
		private void Save(PushNotification pushNotification)
		{
			if (CurrentNavigationPage.CurrentPage.BindingContext is IPushNotificationSaver pushNotificationSaver)
			{
				pushNotificationSaver.Save(pushNotification);
			}
		}

		private void Tag(PushNotification pushNotification)
		{
			AnalyticsService.TagEvent(nameof(Tag), new Dictionary<string, string>
			{
				{ "Title", pushNotification.Title },
				{ "Message", pushNotification.Message },
				{ "Type", pushNotification.Type.ToString() }
			});
		}

		/// <summary>
		/// The roster, absence approval and absence rejection handlers all fall back to flagging a
		/// pending home change; run-sheet and work changes flag their own pending change.
		/// </summary>
		private async Task ProcessRosterChange(PushNotification pushNotification)
		{
			await ProcessWithAction(pushNotification, () =>
			{
				// ReSharper disable once PossibleNullReferenceException
				ConfigurationService.HomeChangePending = true;
			});
		}

		private async Task ProcessRunSheetChange(PushNotification pushNotification)
		{
			await ProcessWithAction(pushNotification, () =>
			{
				// ReSharper disable once PossibleNullReferenceException
				ConfigurationService.RunSheetChangePending = true;
			});
		}

		private async Task ProcessWorkChange(PushNotification pushNotification)
		{
			await ProcessWithAction(pushNotification, () =>
			{
				// ReSharper disable once PossibleNullReferenceException
				ConfigurationService.TaskListChangePending = true;
			});
		}

		private async Task ProcessAbsenceApproval(PushNotification pushNotification)
		{
			await ProcessWithAction(pushNotification, () =>
			{
				// ReSharper disable once PossibleNullReferenceException
				ConfigurationService.HomeChangePending = true;
			});
		}

		private async Task ProcessAbsenceRejection(PushNotification pushNotification)
		{
			await ProcessWithAction(pushNotification, () =>
			{
				// ReSharper disable once PossibleNullReferenceException
				ConfigurationService.HomeChangePending = true;
			});
		}

		/// <summary>
		/// A video call request shows no alert and has no fallback action, so it only downloads
		/// when the current view model can, then dismisses notifications.
		/// </summary>
		private async Task ProcessVideoCallRequest(PushNotification pushNotification)
		{
			await ProcessWithAction(pushNotification, null, false);
		}

		/// <summary>
		/// When the current view model can download this notification type it shows the alert and
		/// downloads; otherwise the fallback action runs; notifications are dismissed after either
		/// path.
		/// </summary>
		private async Task ProcessWithAction(PushNotification pushNotification, Action nonDownloaderAction, bool displayAlert = true)
		{
			try
			{
				if (CurrentNavigationPage.CurrentPage.BindingContext is IDownloader downloader)
				{
					var pushNotificationType = pushNotification.GetPushNotificationType();
					if (downloader.CanDownload(pushNotificationType))
					{
						if (displayAlert)
						{
							await CurrentNavigationPage.CurrentPage.DisplayAlert(pushNotification.Title, pushNotification.Message, "OK");
						}
						using (new IsBusyWrapper(downloader as IBusyHandler))
						{
							downloader.DownloadInProgress = true;
							var downloadResult = await downloader.Download(pushNotificationType, false);
							// Up to four attempts: after the first fails, the second, third and
							// fourth failures set Download1Text, Download2Text and Download3Text;
							// a one second wait follows only the second and third, and the fourth
							// failure ends the loop.
							var downloadRetryCount = 0;
							while (downloadResult == false)
							{
								downloadResult = await downloader.Download(pushNotificationType, false);
								if (downloadResult == false)
								{
									if (downloadRetryCount == 0)
									{
										downloader.DownloadText = TermValue.Download1Text;
										downloadRetryCount = 1;
									}
									else if (downloadRetryCount == 1)
									{
										downloader.DownloadText = TermValue.Download2Text;
										downloadRetryCount = 2;
									}
									else if (downloadRetryCount == 2)
									{
										downloader.DownloadText = TermValue.Download3Text;
										break;
									}
									await Task.Delay(TimeSpan.FromSeconds(1));
								}
							}
							// Cleared once the retries end, whether the download succeeded or not.
							downloader.DownloadInProgress = false;
						}
					}
					else
					{
						// ReSharper disable once PossibleNullReferenceException
						nonDownloaderAction?.Invoke();
					}
				}
				else
				{
					// ReSharper disable once PossibleNullReferenceException
					nonDownloaderAction?.Invoke();
				}
				(SimpleIoc.Default.GetInstance<IPushNotificationDismisser>())?.DismissAll();
			}
			catch (Exception ex)
			{
				ex.Tag(nameof(ProcessWithAction));
			}
		}

		/// <summary>
		/// Haptic feedback fires only when the current view model handles NFC results, just before
		/// the result is handed to it.
		/// </summary>
		private void NfcResultHandler(NfcResult nfcResult)
		{
			// ReSharper disable once PossibleNullReferenceException
			if (CurrentNavigationPage.CurrentPage.BindingContext is INfcResultHandler nfcResultHandler)
			{
				_hapticFeedbackService.Feedback(500);
				nfcResultHandler.HandleNfcResult(nfcResult);
			}
		}

		/// <summary>
		/// Pushes a page onto the current navigation page; exceptions are tagged and not rethrown,
		/// so callers carry on after a failed push.
		/// </summary>
		private async Task Push(Page newContentPage, object bindingContext = null)
		{
			try
			{
				using (new StopwatchWrapper(newContentPage.GetType().ToString()))
				{
					_pushInProgress = true;
					// A null context leaves the page's existing BindingContext in place.
					if (bindingContext != null)
					{
						newContentPage.BindingContext = bindingContext;
					}
					// Handlers are attached before PushAsync so the page's Appearing, raised when
					// it is shown, reaches PageOnAppearing.
					AttachPageEvents(newContentPage);
					await CurrentNavigationPage.PushAsync(newContentPage);
				}
			}
			catch (Exception ex)
			{
				ex.Tag(nameof(Push));
			}
			finally
			{
				_pushInProgress = false;
			}
		}

		/// <summary>
		/// Wraps the page in a new NavigationPage and pushes it modally from the current page's
		/// Navigation; failures are tagged, not rethrown.
		/// </summary>
		private async Task PushModal(Page newContentPage, object bindingContext = null)
		{
			try
			{
				using (new StopwatchWrapper(newContentPage.GetType().ToString()))
				{
					_pushInProgress = true;
					if (bindingContext != null)
					{
						newContentPage.BindingContext = bindingContext;
					}
					AttachPageEvents(newContentPage);
					await CurrentNavigationPage.CurrentPage.Navigation.PushModalAsync(new NavigationPage(newContentPage));
				}
			}
			catch (Exception ex)
			{
				ex.Tag(nameof(PushModal));
			}
			finally
			{
				_pushInProgress = false;
			}
		}

		/// <summary>
		/// Pops the top modal page from the current navigation page; failures are tagged, not
		/// rethrown.
		/// </summary>
		private async Task PopModal()
		{
			try
			{
				await CurrentNavigationPage.Navigation.PopModalAsync();
			}
			catch (Exception ex)
			{
				ex.Tag(nameof(PopModal));
			}
		}

		/// <summary>
		/// A page coming into view gets the scanner hooked to its view model, and the view model
		/// receives an OnAppearing action message.
		/// </summary>
		private void PageOnAppearing(object sender, EventArgs eventArgs)
		{
			var page = sender as Page;
			if (page != null)
			{
				AttachScanEventHandler(page);
				// ReSharper disable once PossibleNullReferenceException
				var commander = page.BindingContext as ExtendedViewModelBase;
				commander?.SendActionMessage(ActionMessageType.OnAppearing);
			}
		}

		/// <summary>
		/// The reverse of PageOnAppearing: the scanner is released from the page's view model and
		/// an IOnDisappearingHandler context is told the page is gone.
		/// </summary>
		private void PageOnDisappearing(object sender, EventArgs eventArgs)
		{
			var page = sender as Page;
			if (page != null)
			{
				DetachScanEventHandler(page);
				// ReSharper disable once PossibleNullReferenceException
				var commander = page.BindingContext as IOnDisappearingHandler;
				commander?.OnDisappearing();
			}
		}

		/// <summary>
		/// With no page given, the current page is used; only an IScanCommander binding context is
		/// handed to the scanner service resolved from SimpleIoc.
		/// </summary>
		public static void AttachScanEventHandler(Page page = null)
		{
			if (page == null)
			{
				page = ViewLocator.Current.NavigationManager.CurrentNavigationPage.CurrentPage;
			}
			// ReSharper disable once PossibleNullReferenceException
			var scanCommander = page.BindingContext as IScanCommander;
			if (scanCommander != null)
			{
				var hardwareButtonCommandService = SimpleIoc.Default.GetInstance<IScannerService>();
				hardwareButtonCommandService?.AttachScanEventHandler(scanCommander);
			}
		}

		/// <summary>
		/// Mirror of AttachScanEventHandler, releasing the same IScanCommander from the scanner
		/// service.
		/// </summary>
		public static void DetachScanEventHandler(Page page = null)
		{
			if (page == null)
			{
				page = ViewLocator.Current.NavigationManager.CurrentNavigationPage.CurrentPage;
			}
			// ReSharper disable once PossibleNullReferenceException
			var scanCommander = page.BindingContext as IScanCommander;
			if (scanCommander != null)
			{
				var hardwareButtonCommandService = SimpleIoc.Default.GetInstance<IScannerService>();
				hardwareButtonCommandService?.DetachScanEventHandler(scanCommander);
			}
		}

		#region IAggregateService members
		/// <summary>
		/// Each property reads straight through to the wrapped service on every access; names such
		/// as ModelService and ConfigurationService used in this class resolve here.
		/// </summary>
		public IMessenger Messenger => _aggregateService.Messenger;
		public IClientDevice ClientDevice => _aggregateService.ClientDevice;
		public IModelService ModelService => _aggregateService.ModelService;
		public IPushNotificationRegistrar PushNotificationRegistrar => _aggregateService.PushNotificationRegistrar;
		public ITextToSpeechService TextToSpeechService => _aggregateService.TextToSpeechService;
		public IExtendedDelayedActionService DelayedActionService => _aggregateService.DelayedActionService;
		public IExtendedGeoLocationProvider GeoLocationProvider => _aggregateService.GeoLocationProvider;
		public IPushNotificationDismisser PushNotificationDismisser => _aggregateService.PushNotificationDismisser;
		public IKeyboardService KeyboardService => _aggregateService.KeyboardService;
		public IExtendedCameraService CameraService => _aggregateService.CameraService;
		public IWebService WebService => _aggregateService.WebService;
		public IScannerService ScannerService => _aggregateService.ScannerService;
		public IPayloadService PayloadService => _aggregateService.PayloadService;
		public IAnalyticsService AnalyticsService => _aggregateService.AnalyticsService;
		public IDOLService DOLService => _aggregateService.DOLService;
		public ISoundFeedbackService SoundFeedbackService => _aggregateService.SoundFeedbackService;
		public IEstimoteService EstimoteService => _aggregateService.EstimoteService;
		public IImageGalleryService ImageGalleryService => _aggregateService.ImageGalleryService;
		public ILocationStateService LocationStateService => _aggregateService.LocationStateService;
		public IConfigurationService ConfigurationService => _aggregateService.ConfigurationService;
		public ICanCheckService CanCheckService => _aggregateService.CanCheckService;
		public INextShiftItemService NextShiftItemService => _aggregateService.NextShiftItemService;
		public IAppStoreService AppStoreService => _aggregateService.AppStoreService;
		public IUploadService UploadService => _aggregateService.UploadService;
		public ITaskingResponseService TaskingResponseService => _aggregateService.TaskingResponseService;
		public INfcProvider NfcProvider => _aggregateService.NfcProvider;
		public INfcWriter NfcWriter => _aggregateService.NfcWriter;
		public IExternalCommunicationService ExternalCommunicationService => _aggregateService.ExternalCommunicationService;
		public IHapticFeedbackService HapticFeedbackService => _aggregateService.HapticFeedbackService;
		public IShiftItemReminderHandler ShiftItemReminderHandler => _aggregateService.ShiftItemReminderHandler;
		public IFilterXmlService FilterXmlService => _aggregateService.FilterXmlService;
		public IFacialRecognitionService FacialRecognitionService => _aggregateService.FacialRecognitionService;
		public IDownloadService DownloadService => _aggregateService.DownloadService;
		public INfcReader NfcReader => _aggregateService.NfcReader;
		public ILookupService LookupService => _aggregateService.LookupService;
		public IApplicationCacheService ApplicationCacheService => _aggregateService.ApplicationCacheService;
		public IColorService ColorService => _aggregateService.ColorService;
		public IVideoGalleryService VideoGalleryService => _aggregateService.VideoGalleryService;
		public IContactCreationService ContactCreationService => _aggregateService.ContactCreationService;
		public IVideoCallService VideoCallService => _aggregateService.VideoCallService;
		public IDateTimeSyncService DateTimeSyncService => _aggregateService.DateTimeSyncService;
		public IExtendedPermissionRequester PermissionRequester => _aggregateService.PermissionRequester;
		public IToolbarService ToolbarService => _aggregateService.ToolbarService;
		public IBluetoothService BluetoothService => _aggregateService.BluetoothService;
		public IThemeService ThemeService => _aggregateService.ThemeService;
		public IDateTimeProvider DateTimeProvider => _aggregateService.DateTimeProvider;
		public IGeoFenceService GeoFenceService => _aggregateService.GeoFenceService;
		#endregion
	}
}
