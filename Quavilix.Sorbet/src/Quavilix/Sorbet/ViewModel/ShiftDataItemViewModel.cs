// ReSharper disable ExplicitCallerInfoArgument

using System;
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.Service.Interfaces;

namespace Quavilix.Sorbet.ViewModel
{
    public class ShiftDataItemViewModel : ExtendedViewModelBase
    {
        private readonly ShiftDataItem _shiftDataItem;

        private Logon _logon;

        public ShiftDataItemViewModel(
            ShiftDataItem shiftDataItem,
            IAggregateService aggregateService
            ) : base(aggregateService)
        {
            _shiftDataItem = shiftDataItem;
        }

        /// <summary>
        /// Loads the logon on first use and caches it; a null result is not cached, so every later
        /// access queries ModelService again.
        /// </summary>
        public Logon Logon => _logon ?? (_logon = ModelService.GetLogon(_shiftDataItem.LogonId));

        public string LogonName
        {
            get
            {
                if (Logon == null)
                {
                    return string.Empty;
                }
                return Logon.Name;
            }
        }

        public string Text
        {
            get
            {
                var startTime = _shiftDataItem.StartDateTime.ToString("HH:mm");

                // DateTime.MaxValue marks a shift that is still running: a shift starting at 08:05
                // with that end and 3 tasks shows "08:05 - ", then the ongoing text, then "(3
                // tasks)".
                var endTime = _shiftDataItem.EndDateTime == DateTime.MaxValue ? TermValue.EndDateTimeOnGoingText : _shiftDataItem.EndDateTime.ToString("HH:mm");
                
                var numberOfTasks = _shiftDataItem.NumberOfTasks;

                // Only exactly one task uses the singular; 0 gives "(0 tasks)".
                var numberOfTasksText = $"({numberOfTasks} {(numberOfTasks == 1 ? "task" : "tasks")})";

                return $"{startTime} - {endTime} {numberOfTasksText}";
            }
        }

        /// <summary>
        /// The selected colour is used only when the logon exists and is flagged Current; a missing
        /// logon counts as unselected.
        /// </summary>
        public string BackgroundColour
        {
            get
            {
                if (Logon == null)
                {
                    return TermValue.UnselectedBackgroundColour;
                }
                if (!Logon.Current)
                {
                    return TermValue.UnselectedBackgroundColour;
                }
                return TermValue.SelectedBackgroundColour;
            }
        }
    }
}
