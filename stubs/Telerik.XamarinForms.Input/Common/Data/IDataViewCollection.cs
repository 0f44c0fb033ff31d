// Stand-in for Telerik UI for Xamarin's data view: the groups a RadListView currently shows, and
// expanding or collapsing them.
using System.Collections.Generic;

namespace Telerik.XamarinForms.Common.Data
{
    /// <summary>
    /// One group of a data view.
    /// </summary>
    public interface IDataGroup
    {
        object Key { get; }
    }

    public interface IDataViewCollection
    {
        /// <summary>
        /// The groups under parentGroup; null gives the top-level groups.
        /// </summary>
        IEnumerable<IDataGroup> GetGroups(object parentGroup);

        void ExpandGroup(IDataGroup group);

        void CollapseAll();
    }
}
