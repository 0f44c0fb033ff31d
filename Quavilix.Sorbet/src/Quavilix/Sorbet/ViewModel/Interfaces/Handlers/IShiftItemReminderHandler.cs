/*
 * Adds or removes a Model.ShiftItemReminder through a matching pair of void methods.
 */
namespace Quavilix.Sorbet.ViewModel.Interfaces.Handlers
{
    public interface IShiftItemReminderHandler
    {
        void Add(Model.ShiftItemReminder shiftItemReminder);

        void Remove(Model.ShiftItemReminder shiftItemReminder);
    }
}
