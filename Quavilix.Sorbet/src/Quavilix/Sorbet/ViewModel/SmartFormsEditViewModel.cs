/*
 * Extends the smart-forms list with an Add command that toggles a template-picker popup and a
 * second, lazily filled list of template task types. Row layout for that list is computed per
 * client OS from the item count and the column count. BlankTaskType supplies one editable task
 * type that is created on first access and cached. Refresh clears both lists, and on UWP first
 * resets the model's task types, so the getters rebuild both lists from ModelService when they are
 * next read.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using Mango.Domain.Xml;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Handlers;


namespace Quavilix.Sorbet.ViewModel
{
    public class SmartFormsEditViewModel : SmartFormsViewModel, IAddCommander
    {
        #region Members

        private ObservableCollection<TaskTypeViewModel> _templateTaskTypes;

        private bool _popupShown;
        private TaskTypeViewModel _blankTaskType;
        #endregion

        #region Constructors

        public SmartFormsEditViewModel(IAggregateService aggregateService)
            : base(aggregateService)
        {
        }

        #endregion

        #region Public Properties

        public bool PopupShown
        {
            get { return _popupShown; }
            set
            {
                if (_popupShown != value)
                {
                    _popupShown = value;
                    RaisePropertyChanged("PopupShown");
                }
            }
        }

        #endregion

        #region Commands

        public ICommand PerformAdd
        {
            get
            {
                // A new command is built on every read, and it is enabled only while
                // ConfigurationService.SmartFormDesigner is true.
                return CreateCommand(ExecuteAdd, () => CanExecuteAdd);
            }
        }

        public bool CanExecuteAdd
        {
            get { return ConfigurationService.SmartFormDesigner; }
        }

        /// <summary>
        /// The method awaits nothing and only flips the popup flag, so each Add alternately opens
        /// and closes the template picker.
        /// </summary>
        public async void ExecuteAdd()
        {
            PopupShown = !PopupShown;
        }

        public string AddCommandText
        {
            get { return TermValue.AddCommandText; }
        }

        public string AddCommandImage
        {
            get { return Images.CommandImage.Add; }
        }

        public string PleaseSelectATemplateText
        {
            get { return TermValue.PleaseSelectATemplateText; }
        }

        public ObservableCollection<TaskTypeViewModel> TemplateTaskTypes
        {
            // Each read calls PopulateTemplateTaskTypes, which only fills an empty collection, so
            // repeated reads do not add duplicates; after the property is set to null, the next
            // read creates a new collection and fills it again.
            get
            {
                if (_templateTaskTypes == null)
                {
                    _templateTaskTypes = new ObservableCollection<TaskTypeViewModel>();
                }

                PopulateTemplateTaskTypes();

                return _templateTaskTypes;
            }
            set
            {
                if (_templateTaskTypes != value)
                {
                    _templateTaskTypes = value;
                    RaisePropertyChanged("TemplateTaskTypes");
                    // The list height is derived from the item count, so it is re-announced
                    // whenever the collection is replaced.
                    this.RaisePropertyChanged<double>(() => TemplateTaskTypeListViewHeight);
                }
            }
        }

        private void PopulateTemplateTaskTypes()
        {
            if (_templateTaskTypes.Count == 0 && ModelService.TemplateTaskTypes.Count > 0)
            {
                // Items are added in Title order; an empty model list leaves the collection empty,
                // and the next read tries to fill it again.
                foreach (var taskType in ModelService.TemplateTaskTypes.OrderBy(tasktype => tasktype.Title))
                {
                    // Template-origin task types get editable view models only on UWP with the
                    // designer flag set; every other case gets the plain view model.
                    if (taskType.Origin == OriginType.Template && ClientDevice.OS == OS.UWP && ConfigurationService.SmartFormDesigner)
                    {
                        var taskTypeEditViewModel = taskType.CreateViewModelForEdit(AggregateService, this);
                        _templateTaskTypes.Add(taskTypeEditViewModel);
                    }
                    else
                    {
                        _templateTaskTypes.Add(taskType.CreateViewModel(AggregateService, this));
                    }
                }
            }
        }

        public double TemplateTaskTypeListViewHeight
        {
            // Phones use the row-based height, with WindowsPhone capped at 194, and a single item
            // on WindowsPhone, Android or iOS yields -1 instead of a computed height. Other
            // platforms get a fixed 134. Example: WindowsPhone with 5 templates gives ceil(5/2)=3
            // rows × 48.5 = 145.5, which is under the cap.
            get
            {
                double height = -1;
                switch (ClientDevice.OS)
                {
                    case OS.WindowsPhone:
                    case OS.Android:
                    case OS.iOS:
                    case OS.UWP:
                        // Computing this reads TemplateTaskTypes, which can trigger population of
                        // the list.
                        var dynamicHeight = GetDynamicHeight();

                        switch (ClientDevice.OS)
                        {
                            case OS.WindowsPhone:
                                var maxHeight = 194;
                                height = Math.Min(dynamicHeight, maxHeight);
                                if (TemplateTaskTypes.Count == 1)
                                {
                                    height = -1;
                                }
                                break;
                            case OS.UWP:
                                height = dynamicHeight;
                                break;
                            default:
                                height = dynamicHeight;
                                if (TemplateTaskTypes.Count == 1)
                                {
                                    height = -1;
                                }
                                break;
                        }
                        break;
                    default:
                        height = 134;
                        break;
                }
                return height;
            }
        }

        private double GetDynamicHeight()
        {
            // The 48.5 row height applies to WindowsPhone and iOS; Android uses 64 and UWP uses
            // 125.
            double rowHeight = 48.5;
            switch (ClientDevice.OS)
            {
                case OS.Android:
                    rowHeight = 64;
                    break;
                case OS.UWP:
                    rowHeight = 125;
                    break;
            }
            // The row count is the item count divided by the columns, rounded up. Example: UWP
            // with 7 templates gives ceil(7/3)=3 rows × 125 = 375.
            return Math.Ceiling((TemplateTaskTypes.Count / (double)TemplateTaskTypeListViewColumnCount)) * rowHeight;
        }

        public int TemplateTaskTypeListViewColumnCount
        {
            get
            {
                if (ClientDevice.OS == OS.UWP)
                {
                    return 3;
                }

                return 2;
            }
        }

        public TaskTypeViewModel BlankTaskType
        {
            get
            {
                if (_blankTaskType == null)
                {
                    // Built with a fresh Guid, DesignerMode.Base and Guid.Empty. Neither Reset nor
                    // Refresh clears this cache, so the same instance is returned for the life of
                    // this view model.
                    _blankTaskType = ModelService.CreateTaskType(Guid.NewGuid(), DesignerMode.Base, Guid.Empty).CreateViewModelForEdit(AggregateService, this);
                }
                return _blankTaskType;
            }
        }
        #endregion

        #region Overriden Methods

        public override void Refresh()
        {
            try
            {
                // The action runs before RefreshWithAction raises its notifications, so the title
                // and toolbar observe the cleared lists.
                RefreshWithAction(() =>
                {
                    if (ClientDevice.OS == OS.UWP)
                    {
                        ModelService.ResetTaskTypes();
                    }
                    MainTaskTypes = null;
                    // Setting the list to null raises TemplateTaskTypes and the height change; the
                    // next read of TemplateTaskTypes rebuilds it.
                    TemplateTaskTypes = null;
                });
            }
            catch (Exception exception)
            {
                exception.Tag();
            }

        }

        public override void Reset()
        {
            base.Reset();
            // The base Reset clears MainTaskTypes; this override also drops the template list so
            // that it is rebuilt too.
            TemplateTaskTypes = null;
        }

        #endregion

       
    }
}
