// Stand-in for Telerik UI for Xamarin's group descriptors: each one turns an item into the key of
// the group the item belongs to. RadListView and RadDataSource group their items with them.
using System;
using System.Reflection;

namespace Telerik.XamarinForms.Common.Data
{
    public enum SortOrder
    {
        Ascending,
        Descending
    }

    /// <summary>
    /// The base of the group descriptors: gives an item's group key, and the order of the groups.
    /// </summary>
    public abstract class GroupDescriptorBase
    {
        public SortOrder SortOrder { get; set; } = SortOrder.Ascending;

        public abstract object GetKey(object item);
    }

    /// <summary>
    /// Groups by whatever KeyExtractor returns for an item.
    /// </summary>
    public class DelegateGroupDescriptor : GroupDescriptorBase
    {
        public Func<object, object> KeyExtractor { get; set; }

        public override object GetKey(object item)
        {
            return KeyExtractor?.Invoke(item);
        }
    }

    /// <summary>
    /// Groups by the value of the item's public property named PropertyName (null when the item
    /// has no such property).
    /// </summary>
    public class PropertyGroupDescriptor : GroupDescriptorBase
    {
        public string PropertyName { get; set; }

        public override object GetKey(object item)
        {
            if (item == null || string.IsNullOrEmpty(PropertyName))
            {
                return null;
            }

            var property = item.GetType().GetRuntimeProperty(PropertyName);
            return property?.GetValue(item);
        }
    }
}
