// Stand-in for Telerik UI for Xamarin's RadDataSource: a collection of items carrying the group
// descriptors that a RadListView showing it groups them by.
using System.Collections.ObjectModel;

namespace Telerik.XamarinForms.Common.Data
{
    public class RadDataSource : ObservableCollection<object>
    {
        public ObservableCollection<GroupDescriptorBase> GroupDescriptors { get; } = new ObservableCollection<GroupDescriptorBase>();
    }
}
