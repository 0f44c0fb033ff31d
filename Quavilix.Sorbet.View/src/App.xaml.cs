/*
 * Builds the application's root navigation page and tracks the app's lifecycle. On a fresh start
 * the constructor picks the first view from the stored configuration and device checks. If a
 * navigation page already exists, it reuses that page. SetCurrentNavigationPage and ShowMainPage
 * both wrap a page in a NavigationPage from CreateNavigationPage and record its binding context in
 * the static NavigationManager.CurrentBindingContext, which the constructor and OnStart read
 * later. OnStart, OnSleep and OnResume start or stop geolocation, flip the navigation and
 * foreground flags, and pass lifecycle events to the current view model.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalaSoft.MvvmLight.Ioc;
using Acr.UserDialogs;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.ViewModel;
using Quavilix.Sorbet.ViewModel.Interfaces;
using Syncfusion.Licensing;

namespace Quavilix.Sorbet.View
{
    public partial class App : Application, IMainPageManager
    {
        /// <summary>
        /// Set by the constructor: New when it builds the navigation page here, Resumed when it
        /// reuses a page that already exists.
        /// </summary>
        public StartUpType StartUpType { get; set; }

        public App(INavigationPermissionProvider navigationPermissionProvider = null)
        {
            try
            {
                // License registration, XAML loading and FlowListView setup all run before any
                // view is wrapped or assigned as MainPage below.
                SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
                InitializeComponent();
                DLToolkit.Forms.Controls.FlowListView.Init();

                if (navigationPermissionProvider != null)
                {
                    // The request is started on a worker task and not awaited, so the constructor
                    // goes on building the page while access is being requested.
                    Task.Run(async () => { await navigationPermissionProvider.RequestAccess(); });
                }

                // The latest App instance is registered. A later instance replaces an earlier one
                // as the IMainPageManager.
                if (SimpleIoc.Default.IsRegistered<IMainPageManager>())
                {
                    SimpleIoc.Default.Unregister<IMainPageManager>();
                }
                SimpleIoc.Default.Register<IMainPageManager>(() => { return this; });

                // The navigation manager lives beyond this App instance, so a page that is still
                // present means the app is being rebuilt rather than started fresh.
                if (ViewLocator.Current.NavigationManager.CurrentNavigationPage == null)
                {
                    StartUpType = StartUpType.New;

                    ViewLocator.Current.NavigationManager.Register();

                    // Each check below overwrites NavigationMessageType, so the last one that
                    // matches wins. For example, an outdated task version together with automatic
                    // date/time turned off ends as DateTimeSyncIssue, and an enabled mock location
                    // provider overrides both.
                    if (ViewModelLocator.Current.AggregateService.ModelService.Configuration != null)
                    {
                        // The outdated-task-version check does not run on UWP.
                        if (ViewModelLocator.Current.AggregateService.ClientDevice.OS != OS.UWP)
                        {
                            if (ViewModelLocator.Current.AggregateService.ModelService.AnyNonCurrentVersionTaskTypes)
                            {
                                ViewModelLocator.Current.AggregateService.ConfigurationService.NavigationMessageType = NavigationMessageType.Logon;
                            }
                        }

                        if (!ViewModelLocator.Current.AggregateService.DateTimeSyncService.IsAutoDateTimeEnabled)
                        {
                            ViewModelLocator.Current.AggregateService.ConfigurationService.NavigationMessageType = NavigationMessageType.DateTimeSyncIssue;
                        }

                        if (!ViewModelLocator.Current.AggregateService.DateTimeSyncService.IsAutoTimeZoneEnabled)
                        {
                            ViewModelLocator.Current.AggregateService.ConfigurationService.NavigationMessageType = NavigationMessageType.DateTimeSyncIssue;
                        }

                        if (ViewModelLocator.Current.AggregateService.GeoLocationProvider.MockProviderEnabled)
                        {
                            ViewModelLocator.Current.AggregateService.ConfigurationService.NavigationMessageType = NavigationMessageType.MockGeoLocationProviderIssue;
                        }

                        // An outdated task version is stored as Logon, which has no case of its
                        // own, so it falls through to the logon view.
                        switch (ViewModelLocator.Current.AggregateService.ConfigurationService.NavigationMessageType)
                        {
                            case NavigationMessageType.TaskList:
                                {
                                    SetCurrentNavigationPage(ViewLocator.Current.TaskListView, ViewModelLocator.Current.TaskListViewModel);
                                    break;
                                }

                            case NavigationMessageType.WorkloadOptions:
                                {
                                    SetCurrentNavigationPage(ViewLocator.Current.WorkloadOptionsView, ViewModelLocator.Current.WorkloadOptionsViewModel);
                                    break;
                                }

                            case NavigationMessageType.SmartDocs:
                                {
                                    SetCurrentNavigationPage(ViewLocator.Current.SmartDocsView, ViewModelLocator.Current.SmartDocsViewModel);
                                    break;
                                }

                            case NavigationMessageType.Home:
                                {
                                    // The home view reopens after logon (Post), so NavigationManager's
                                    // once-only post-logon step (Pre) does not run again.
                                    ViewModelLocator.Current.HomeViewModel.EventMode = EventMode.Post;
                                    SetCurrentNavigationPage(ViewLocator.Current.HomeView, ViewModelLocator.Current.HomeViewModel);
                                    break;
                                }

                            case NavigationMessageType.SmartForms:
                                {
                                    // Pre is set on SmartFormsViewModel even when UWP opens the
                                    // edit view, which is bound to SmartFormsEditViewModel.
                                    ViewModelLocator.Current.SmartFormsViewModel.EventMode = EventMode.Pre;
                                    if (ViewModelLocator.Current.AggregateService.ClientDevice.OS == OS.UWP)
                                    {
                                        SetCurrentNavigationPage(ViewLocator.Current.SmartFormsEditView, ViewModelLocator.Current.SmartFormsEditViewModel);
                                    }
                                    else
                                    {
                                        SetCurrentNavigationPage(ViewLocator.Current.SmartFormsView, ViewModelLocator.Current.SmartFormsViewModel);
                                    }
                                    break;
                                }

                            case NavigationMessageType.DateTimeSyncIssue:
                                {
                                    SetCurrentNavigationPage(ViewLocator.Current.DateTimeSyncIssueView, ViewModelLocator.Current.DateTimeSyncIssueViewModel);
                                    break;
                                }

                            case NavigationMessageType.MockGeoLocationProviderIssue:
                                {
                                    SetCurrentNavigationPage(ViewLocator.Current.MockGeoLocationProviderIssueView, ViewModelLocator.Current.MockGeoLocationProviderIssueViewModel);
                                    break;
                                }

                            case NavigationMessageType.DarkThemeIssue:
                                {
                                    SetCurrentNavigationPage(ViewLocator.Current.DarkThemeIssueView, ViewModelLocator.Current.DarkThemeIssueViewModel);
                                    break;
                                }

                            default:
                                {
                                    SetCurrentNavigationPage(ViewLocator.Current.LogonView, ViewModelLocator.Current.LogonViewModel);
                                    break;
                                }
                        }
                    }
                    else
                    {
                        // Without a configuration the logon view is wrapped directly, so its page
                        // events are not attached, no binding context is set and
                        // CurrentBindingContext keeps its old value.
                        ViewLocator.Current.NavigationManager.CurrentNavigationPage = CreateNavigationPage(ViewLocator.Current.LogonView);
                    }
                }
                else
                {
                    StartUpType = StartUpType.Resumed;
                    // A reused page can come back without a BindingContext, so the last view model
                    // recorded in the static CurrentBindingContext is put back on it.
                    if (NavigationManager.CurrentBindingContext != null && ViewLocator.Current.NavigationManager.CurrentNavigationPage.BindingContext == null)
                    {
                        ViewLocator.Current.NavigationManager.CurrentNavigationPage.BindingContext = NavigationManager.CurrentBindingContext;
                    }
                }

                // MainPage is assigned only after every branch above has set
                // CurrentNavigationPage.
                MainPage = ViewLocator.Current.NavigationManager.CurrentNavigationPage;
            }
            catch (Exception ex)
            {
                // The exception is tagged, and the exception chosen by FindMeaningfulException is
                // thrown in its place, so construction fails.
                ex.Tag();
                throw ex.FindMeaningfulException();
            }
        }

        /// <summary>
        /// Events are attached and the binding context is set on the root page before it is
        /// wrapped. CurrentBindingContext is updated last so lifecycle handlers can later reach
        /// this view model.
        /// </summary>
        private static void SetCurrentNavigationPage(Page root, object bindingContext)
        {
            ViewLocator.Current.NavigationManager.AttachPageEvents(root);
            root.BindingContext = bindingContext;
            ViewLocator.Current.NavigationManager.CurrentNavigationPage = CreateNavigationPage(root);
            NavigationManager.CurrentBindingContext = bindingContext;
        }

        private static NavigationPage CreateNavigationPage(Page root)
        {
            var navigationPage = new NavigationPage(root);

            // Only UWP and iOS get the themed bar background and white bar text. Any other
            // platform keeps the NavigationPage defaults.
            switch (Device.RuntimePlatform)
            {
                case Device.UWP:
                case Device.iOS:
                    {
                        navigationPage.BarBackgroundColor = Color.FromHex(AppThemeColorService.Color);
                        navigationPage.BarTextColor = Color.White;
                        break;
                    }
            }

            return navigationPage;
        }

        public static void PerformAutoLogin()
        {
            // Logon runs only when account key, username and password are all non-empty. If any
            // one is null or empty, nothing happens.
            if (!string.IsNullOrEmpty(ViewModelLocator.Current.AggregateService.ModelService.Logon.AccountKey)
                && !string.IsNullOrEmpty(ViewModelLocator.Current.AggregateService.ModelService.Logon.Username)
                && !string.IsNullOrEmpty(ViewModelLocator.Current.AggregateService.ModelService.Logon.Password))
            {
                ViewModelLocator.Current.LogonViewModel.AccountKey = ViewModelLocator.Current.AggregateService.ModelService.Logon.AccountKey;
                ViewModelLocator.Current.LogonViewModel.Username = ViewModelLocator.Current.AggregateService.ModelService.Logon.Username;
                ViewModelLocator.Current.LogonViewModel.Password = ViewModelLocator.Current.AggregateService.ModelService.Logon.Password;
                // The stored credentials are copied into LogonViewModel first, because
                // PerformLogon is executed with a null parameter.
                ViewModelLocator.Current.LogonViewModel.PerformLogon.Execute(null);
            }
        }

        protected override void OnStart()
        {
            try
            {
                // The steps are the reverse of OnSleep: geolocation starts first, then navigation
                // and the foreground flag are turned on.
                ViewModelLocator.Current.AggregateService.GeoLocationProvider.Start();

                NavigationManager.Active = true;

                ViewModelLocator.Current.AggregateService.ModelService.AppInForeground = true;

                // Only a view model that implements IAppStoreServiceInvoker gets the app store
                // call. Any other binding context is left alone.
                if (NavigationManager.CurrentBindingContext != null)
                {
                    if (NavigationManager.CurrentBindingContext is IAppStoreServiceInvoker appStoreServiceInvoker)
                    {
                        appStoreServiceInvoker.InvokeAppStoreService();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is tagged but not rethrown, so a failure here does not stop the
                // app from starting.
                ex.Tag();
            }
        }

        protected override void OnSleep()
        {
            // Navigation and the foreground flag are turned off before geolocation is stopped.
            NavigationManager.Active = false;

            ViewModelLocator.Current.AggregateService.ModelService.AppInForeground = false;

            ViewModelLocator.Current.AggregateService.GeoLocationProvider.Stop();

            // Unlike OnStart, this reads ViewLocator.Current.BindingContext, not
            // NavigationManager.CurrentBindingContext.
            if (ViewLocator.Current.BindingContext != null)
            {
                // The as-cast gives null for any view model not derived from
                // ExtendedViewModelBase, so only those view models receive OnSleep.
                if (ViewLocator.Current.BindingContext as ExtendedViewModelBase is var baseVm && baseVm != null)
                {
                    baseVm.SendActionMessage(ActionMessageType.OnSleep, baseVm.GetType());
                }
            }
        }

        protected override void OnResume()
        {
            // This repeats the steps of OnStart but skips the app store call and is not wrapped in
            // a try block.
            ViewModelLocator.Current.AggregateService.GeoLocationProvider.Start();

            NavigationManager.Active = true;

            ViewModelLocator.Current.AggregateService.ModelService.AppInForeground = true;

            if (ViewLocator.Current.BindingContext != null)
            {
                // As in OnSleep, only an ExtendedViewModelBase binding context is sent OnResume,
                // tagged with its own runtime type.
                if (ViewLocator.Current.BindingContext as ExtendedViewModelBase is var baseVm && baseVm != null)
                {
                    baseVm.SendActionMessage(ActionMessageType.OnResume, baseVm.GetType());
                }
            }
        }

        /// <summary>
        /// Unlike SetCurrentNavigationPage, page events are not attached here. The binding context
        /// is taken from the page as it already is, so the caller must set it before calling.
        /// </summary>
        public void ShowMainPage(Page mainPage)
        {
            // A new NavigationPage replaces the root, so the previous navigation stack is dropped.
            ViewLocator.Current.NavigationManager.CurrentNavigationPage = CreateNavigationPage(mainPage);
            NavigationManager.CurrentBindingContext = mainPage.BindingContext;
            MainPage = ViewLocator.Current.NavigationManager.CurrentNavigationPage;
        }
    }
}
