/*
 * Edits one Absence for the absence page and submits it as a change request. The constructor
 * builds five visual element view models: From date, From part-day, To date, To part-day and
 * description. Only the two date pickers are seeded from the absence. A handler copies the From
 * date into the To date until the To date has been set. ExecuteDone checks connectivity first.
 * ProcessAbsenceChange then copies the editor values back into the shared Absence, posts it, and
 * reports success or each error by alert. The same instance also backs a list row, with tap
 * navigation and a toggle between delete and no change.
 */
#region
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Task = System.Threading.Tasks.Task;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Mango.Domain.Xml;
using Newtonsoft.Json;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Model.Interfaces;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;
using Quavilix.Sorbet.ViewModel.Interfaces.Commanders;
using Quavilix.Sorbet.ViewModel.Interfaces.Providers;
#endregion

namespace Quavilix.Sorbet.ViewModel
{
  public class AbsenceViewModel : ExtendedViewModelBase, IToggleStateCommander, IDoneCommander, IViewTitleProvider
  {
    #region Constructors and Destructors
    public AbsenceViewModel(Absence absence, IAggregateService aggregateService)
      : base(aggregateService)
    {
      _absence = absence;

      // Set up the From visual elements
      var dateTimeVisualElementFrom = new DateTimeVisualElement
      {
        Prompt       = TermValue.FromPrefixText,
        Type         = DateTimePickerType.Date,
        DefaultValue = absence.From
      };

      FromDateTimeVisualElementViewModel = new VisualElementViewModel(dateTimeVisualElementFrom,
        new VisualElementBase(),
        aggregateService);

      // Both part-day lists hold every AbsencePartDayInfo value, in the order Enum.GetValues
      // returns them. They are built as separate lists, so the From and To choices stay
      // independent.
      var from = new ListVisualElement
      {
        Style  = ListStyle.ComboBox,
        Values = Enum.GetValues(typeof(AbsencePartDayInfo)).Cast<AbsencePartDayInfo>().Select(CreateValuePair).ToList()
      };

      FromPickerVisualElementViewModel = new VisualElementViewModel(from, new VisualElementBase(), aggregateService);

      // Set up the To visual elements
      var dateTimeVisualElementTo = new DateTimeVisualElement
      {
        Prompt       = TermValue.ToPrefixText,
        Type         = DateTimePickerType.Date,
        DefaultValue = absence.To
      };

      ToDateTimeVisualElementViewModel = new VisualElementViewModel(dateTimeVisualElementTo,
        new VisualElementBase(),
        aggregateService);

      var to = new ListVisualElement
      {
        Style  = ListStyle.ComboBox,
        Values = Enum.GetValues(typeof(AbsencePartDayInfo)).Cast<AbsencePartDayInfo>().Select(CreateValuePair).ToList()
      };

      ToPickerVisualElementViewModel = new VisualElementViewModel(to, new VisualElementBase(), aggregateService);

      // Set up the description visual element
      var textBoxVisualElement = new TextBoxVisualElement
      {
        Prompt = TermValue.AbsenceDescriptionText
      };

      DescriptionTextBoxVisualElementViewModel = new VisualElementViewModel(textBoxVisualElement,
        new VisualElementBase(),
        aggregateService);

      // Removing before adding keeps exactly one subscription of this handler. On a freshly built
      // element the removal does nothing.
      FromDateTimeVisualElementViewModel.PropertyChanged -= FromDateTimeVisualElementViewModelOnPropertyChanged;
      FromDateTimeVisualElementViewModel.PropertyChanged += FromDateTimeVisualElementViewModelOnPropertyChanged;
    }
    #endregion

    #region Methods
    /// <summary>
    /// Mirrors the From date into the To picker only while the To date has not been set. For
    /// example, the user picks 10 March as From with To untouched, and To also shows 10 March. Once
    /// DateValueSet is true on the To element, later From changes no longer carry over.
    /// </summary>
    void FromDateTimeVisualElementViewModelOnPropertyChanged(object             sender,
                                                             PropertyChangedEventArgs propertyChangedEventArgs)
    {
      var visualElementViewModel = sender as VisualElementViewModel;

      if (visualElementViewModel is null) return;
      // Other property changes on the From element, such as focus or prompt updates, must not
      // overwrite the To date.
      if (propertyChangedEventArgs.PropertyName != "DateValue") return;
      if (ToDateTimeVisualElementViewModel.DateValueSet) return;

      // Update the To value to match
      ToDateTimeVisualElementViewModel.DateValue = visualElementViewModel.DateValue;
    }

    /// <summary>
    /// The key is the enum name, so PopulateAbsence can turn it back into the same value with
    /// Enum.TryParse. The value is the text shown in the combo box.
    /// </summary>
    ValuePair CreateValuePair(AbsencePartDayInfo absencePartDayInfo)
    {
      var valuePair = new ValuePair
      {
        Key   = absencePartDayInfo.ToString(),
        Value = absencePartDayInfo.GetPartDayOptionInfoText()
      };

      return valuePair;
    }


    #region Commands

    #region ToggleState
    /// <summary>
    /// Writes straight through to the shared Absence and hands it to ModelService.Update on every
    /// set. This includes the sets made by ExecuteToggleState.
    /// </summary>
    public AbsenceChangeType AbsenceChangeType
    {
      get => _absence.AbsenceChangeType;
      set
      {
        _absence.AbsenceChangeType = value;

        ModelService.Update(_absence);
      }
    }

    public Absence Absence => _absence;

    public string FromPrefixText => TermValue.FromPrefixText;


    public string FromText
    {
      get
      {
        var partDayOptionInfoText = _absence.FromPartDayOption.GetPartDayOptionInfoText();

        // The short date follows the current culture. TermValue.AbsenceFromText receives the date
        // as argument 0 and the part-day text as argument 1.
        return string.Format(TermValue.AbsenceFromText, _absence.From.ToShortDateString(), partDayOptionInfoText);
      }
    }


    public string ToPrefixText => TermValue.ToPrefixText;

    public string ToText
    {
      get
      {
        var partDayOptionInfoText = _absence.ToPartDayOption.GetPartDayOptionInfoText();

        return string.Format(TermValue.AbsenceToText, _absence.To.ToShortDateString(), partDayOptionInfoText);
      }
    }

    public string AbsenceStatusText => _absence.AbsenceStatus.ToString();

    public string AbsenceStatusDetailText => _absence.AbsenceStatusDetail;

    /// <summary>
    /// The switch has only a discard arm, so every absence type maps to the holiday icon.
    /// </summary>
    public string AbsenceTypeImage => _absence.AbsenceType switch
    {
      _ => Images.Icon.AbsenceType.Holiday,
    };

    public string DescriptionText => _absence.Description;

    /// <summary>
    /// The absences lists hold no placeholder rows, so this stays false unless set; the rows and
    /// the absence page fade a fake one.
    /// </summary>
    public bool IsFake { get; set; }

    /// <summary>
    /// Tapping a row of the absences list opens that absence on the absence page.
    /// </summary>
    public ICommand PerformAbsenceTapped => CreateCommand(ExecuteAbsenceTapped, () => CanExecuteAbsenceTapped);
    /// <summary>
    /// Fake rows cannot be tapped.
    /// </summary>
    public bool CanExecuteAbsenceTapped => !IsFake;
    /// <summary>
    /// Passes this view model itself as the navigation payload, so the absence page edits the same
    /// Absence instance as the row.
    /// </summary>
    public void ExecuteAbsenceTapped() => SendNavigationMessage(NavigationMessageType.Absence, this);

    public ICommand PerformToggleState => CreateCommand(ExecuteToggleState, () => CanExecuteToggleState);
    /// <summary>
    /// Toggling is blocked only for completed absences. Every other status allows it.
    /// </summary>
    public bool CanExecuteToggleState => _absence.AbsenceStatus == AbsenceStatus.Completed ? false : true;

    public void ExecuteToggleState()
    {
      // Flips between NotSet and Delete. Any other change type is left as it is, but the image
      // change is still raised.
      switch (AbsenceChangeType)
      {
        case AbsenceChangeType.NotSet:
          AbsenceChangeType = AbsenceChangeType.Delete;

          break;

        case AbsenceChangeType.Delete:
          AbsenceChangeType = AbsenceChangeType.NotSet;

          break;
      }

      // Raise the event to make sure that all bindings get updated.
      RaisePropertyChanged(() => ToggleStateCommandImage);
    }

    public string ToggleStateCommandText => _absence.AbsenceStatus.ToString();

    /// <summary>
    /// Built from the lower-cased change type name. For example, Delete gives
    /// "commandimage_delete.png", so the image file names must follow that pattern.
    /// </summary>
    public string ToggleStateCommandImage => $"commandimage_{AbsenceChangeType.ToString().ToLower()}.png";
    #endregion


    public string AbsenceTitle => string.Format(TermValue.AbsenceTitle, _absence.AbsenceType.ToString());
    public ICommand PerformDone => CreateCommand(ExecuteDone, () => CanExecuteDone);
    public bool CanExecuteDone => true;

    #region DONE
    /// <summary>
    /// The busy wrapper's scope covers the offline return and both catch blocks, so it is disposed
    /// on every path. As an async void command handler, it catches here everything
    /// ProcessAbsenceChange throws. Nothing propagates to the caller.
    /// </summary>
    public async void ExecuteDone()
    {
      using (new IsBusyWrapper(this))
      {
        try
        {
          // Check if we're online / offline

          if (ClientDevice.IsConnected is false)
          {
            SendAlertMessage(NavigationMessageType.Absence,
              TermValue.AbsenceNoConnectivityTitle,
              TermValue.AbsenceNoConnectivityMessage);

            return;
          }

          // Runs only when online, so an offline tap leaves the Absence untouched.
          await ProcessAbsenceChange();
        }
        catch (JsonSerializationException exception)
        {
          // The JSON case must come before the general catch to get its own error texts. The
          // general catch shows the exception message under the no-connectivity title.
          exception.Tag();

          SendAlertMessage(NavigationMessageType.Absence, TermValue.AbsenceErrorTitle, TermValue.AbsenceErrorMessage);
        }
        catch (Exception exception)
        {
          exception.Tag();

          SendAlertMessage(NavigationMessageType.Absence, TermValue.AbsenceNoConnectivityTitle, exception.Message);
        }
      }
    }


    /// <summary>
    /// Sends a single-absence change marked Request.
    /// </summary>
    async Task ProcessAbsenceChange()
    {
      // Need to fetch the values from the visual element viewmodels.

      PopulateAbsence();

      // Create an absencechange
      var absenceChange = new AbsenceChange
      {
        Absences         = new List<Absence> {_absence},
        AbsenceChangeType = AbsenceChangeType.Request
      };


      // Process the absence change

      var absenceChangeResults = await WebService.PostAbsenceChange(ModelService.Logon, absenceChange);

      // All returns true for an empty result list, so a response with no results counts as
      // success.
      var success = absenceChangeResults.All(absenceChangeResult => absenceChangeResult.Success);

      if (success)
      {
        SendAlertMessage(TermValue.AbsenceChangeSuccessTitle,
          TermValue.AbsenceChangeSuccessMessage,
          () =>
          {
            // On confirming the success alert, the page goes back first and then the absences list
            // is told to download again.
            SendNavigationMessage(NavigationMessageType.GoBack);

            SendActionMessage<AbsencesViewModel>(ActionMessageType.Download);
          });
      }
      else
      {
        // Shows one alert per error string across all results. For example, two results with two
        // errors each raise four alerts.
        foreach (var result in absenceChangeResults)
        {
          foreach (var error in result.Errors)
          {
            SendAlertMessage(NavigationMessageType.Absence, TermValue.AbsenceChangeFailureTitle, error);
          }
        }
      }
    }

    /// <summary>
    /// Mutates the shared Absence before the post is made. A failed post therefore still leaves the
    /// local model with the edited values and Requested status.
    /// </summary>
    void PopulateAbsence()
    {
      _absence.From = FromDateTimeVisualElementViewModel.DateValue;
      // If a key does not parse, the existing part-day option is kept instead of being
      // overwritten.
      if (Enum.TryParse(FromPickerVisualElementViewModel.ValuePair.Key,
        out AbsencePartDayInfo fromAbsencePartDayInfo))
        _absence.FromPartDayOption = fromAbsencePartDayInfo;

      _absence.To = ToDateTimeVisualElementViewModel.DateValue;
      if (Enum.TryParse(ToPickerVisualElementViewModel.ValuePair.Key,
        out AbsencePartDayInfo toAbsencePartDayInfo))
        _absence.ToPartDayOption = toAbsencePartDayInfo;

      _absence.Description = DescriptionTextBoxVisualElementViewModel.StringValue;
      _absence.AbsenceStatus = AbsenceStatus.Requested;
    }
    #endregion


    public string DoneCommandText => TermValue.DoneCommandText;
    public string DoneCommandImage => Images.CommandImage.Done;
    #endregion


    #region IViewTitleProvider
    public string ViewTitle => string.Format(TermValue.AbsenceViewTitle, _absence.AbsenceType.ToString());
    #endregion
    #endregion
    #region IAbsenceViewModel
    /// <summary>
    /// The caller's Absence instance, edited in place by the AbsenceChangeType setter and
    /// PopulateAbsence. The rest of the app sees these edits without a copy.
    /// </summary>
    readonly Absence _absence;
    #endregion


    #region Properties
    /// <summary>
    /// Assigned in the constructor. PopulateAbsence reads the current values of these editors when
    /// Done is executed.
    /// </summary>
    public VisualElementViewModel FromDateTimeVisualElementViewModel { get; set; }
    public VisualElementViewModel FromPickerVisualElementViewModel { get; set; }
    public VisualElementViewModel ToDateTimeVisualElementViewModel { get; set; }
    public VisualElementViewModel ToPickerVisualElementViewModel { get; set; }
    public VisualElementViewModel DescriptionTextBoxVisualElementViewModel { get; set; }
    #endregion
  }
}
