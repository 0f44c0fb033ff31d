// Stand-in for Telerik UI for Xamarin's list view helper types: the item cell, the group header's
// binding context, the group header tap arguments and the group header style.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Telerik.XamarinForms.Common.Data;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls.ListView
{
    /// <summary>
    /// The cell an item template returns; RadListView shows its View for the item.
    /// </summary>
    public class ListViewTemplateCell : ViewCell
    {
    }

    /// <summary>
    /// The binding context of a group header: the group's key, its items, and whether it is open.
    /// </summary>
    public class GroupHeaderContext : IDataGroup, INotifyPropertyChanged
    {
        private bool _isExpanded = true;

        internal GroupHeaderContext(object key)
        {
            Key = key;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public object Key { get; }

        public IEnumerable<object> Items => ItemList;

        public bool IsExpanded
        {
            get => _isExpanded;
            internal set
            {
                if (_isExpanded != value)
                {
                    _isExpanded = value;
                    OnPropertyChanged();
                }
            }
        }

        internal List<object> ItemList { get; } = new List<object>();

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    public class GroupHeaderTapEventArgs : EventArgs
    {
        internal GroupHeaderTapEventArgs(object key)
        {
            Key = key;
        }

        /// <summary>
        /// The tapped group's key: the same object as that group's Key in the data view.
        /// </summary>
        public object Key { get; }
    }

    /// <summary>
    /// Style of list view parts; RadListView paints a group header's background with it.
    /// </summary>
    public class ItemStyle : BindableObject
    {
        public static readonly BindableProperty BackgroundColorProperty =
            BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(ItemStyle), Color.Default);

        public Color BackgroundColor
        {
            get => (Color)GetValue(BackgroundColorProperty);
            set => SetValue(BackgroundColorProperty, value);
        }
    }

    public class ListViewGroupStyle : ItemStyle
    {
    }
}
