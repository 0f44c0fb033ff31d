/*
 * Chooses the row template for a task list item from its ShiftItemBaseViewModel call type, child
 * flag, expected call time and notes flag. Check calls and shift ends map to one template each.
 * Checkpoints and smart forms branch on whether the item is a child and whether CallTimeExpected
 * is DateTime.MinValue, which marks it as unscheduled. Any other item type or call type gets
 * ErrorDataTemplate.
 */
using Quavilix.Sorbet.Model;
using Quavilix.Sorbet.ViewModel;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    public class TaskListDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate CheckCallDataTemplate { get; set; }
        
        //Begin Public Task
        public DataTemplate ParentShiftItemDataTemplate { get; set; }

        public DataTemplate ParentShiftItemWithNotesDataTemplate { get; set; }

        public DataTemplate ParentUnscheduledShiftItemDataTemplate { get; set; }

        public DataTemplate ParentUnscheduledShiftItemWithNotesDataTemplate { get; set; }

        public DataTemplate ChildCheckpointDataTemplate { get; set; }

        public DataTemplate ChildUnscheduledCheckpointDataTemplate { get; set; }

        public DataTemplate ChildTaskTypeDataTemplate { get; set; }

        public DataTemplate ChildUnscheduledTaskTypeDataTemplate { get; set; }
        //End Public Task

        public DataTemplate ShiftEndDataTemplate { get; set; }

        public DataTemplate ErrorDataTemplate { get; set; }
        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // A null item or any other type leaves Task null, and the method returns
            // ErrorDataTemplate.
            ShiftItemBaseViewModel Task = item as ShiftItemBaseViewModel;
            if (Task != null)
            {
                switch (Task.CallType)
                {
                    case CallType.CheckCall:
                        return this.CheckCallDataTemplate;
                    case CallType.Checkpoint:
                    case CallType.SmartForm:
                        // Checkpoints and smart forms share this branch. For children, the call
                        // type then picks between the two sets of templates.
                        if (Task.IsChild)
                        {
                            // A child smart form with a real expected time gets
                            // ChildTaskTypeDataTemplate; with DateTime.MinValue it gets
                            // ChildUnscheduledTaskTypeDataTemplate.
                            if (Task.CallTimeExpected != DateTime.MinValue)
                            {
                                // A scheduled child checkpoint gets ChildCheckpointDataTemplate.
                                return Task.CallType == CallType.SmartForm ? this.ChildTaskTypeDataTemplate : this.ChildCheckpointDataTemplate;
                            }
                            else
                            {
                                // An unscheduled child checkpoint gets
                                // ChildUnscheduledCheckpointDataTemplate.
                                return Task.CallType == CallType.SmartForm ? this.ChildUnscheduledTaskTypeDataTemplate: this.ChildUnscheduledCheckpointDataTemplate;
                            }                          
                        }
                        else
                        {
                            // For a parent, the unscheduled test runs before the notes test, so an
                            // unscheduled parent gets ParentUnscheduledShiftItemDataTemplate
                            // whatever CanExecuteDisplayNotes says.
                            if (Task.CallTimeExpected == DateTime.MinValue)
                            {
                                return this.ParentUnscheduledShiftItemDataTemplate;
                            }
                            else if (Task.CanExecuteDisplayNotes)
                            {
                                // For example, a parent smart form expected at 09:00 with
                                // CanExecuteDisplayNotes true lands here.
                                return this.ParentShiftItemWithNotesDataTemplate;
                            }
                            else
                            {
                                return this.ParentShiftItemDataTemplate;
                            }
                        }
                    case CallType.ShiftEnd:
                        return this.ShiftEndDataTemplate;
                    // Any other call type breaks out of the switch and gets the error template.
                    default:
                        break;
                }
            }
            // This is reached for non-task items and for call types the switch does not handle.
            return this.ErrorDataTemplate;
        }
    }
}
