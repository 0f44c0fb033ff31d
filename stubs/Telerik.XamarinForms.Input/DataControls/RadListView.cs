// Stand-in for Telerik UI for Xamarin's RadListView: shows ItemsSource through its item template,
// grouped by its group descriptors under tappable, collapsible group headers, with pull to refresh.
// Built from Xamarin.Forms views (RefreshView, ScrollView, StackLayout).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Telerik.XamarinForms.Common.Data;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace Telerik.XamarinForms.DataControls
{
    /// <summary>
    /// Lays out rows in a StackLayout inside a ScrollView inside a RefreshView, and Rebuild clears
    /// and recreates every row whenever the items, a watched collection, a template, the header
    /// style, ItemSize or a descriptor changes. Items are grouped by the key from the first
    /// descriptor, and a group keeps its open or closed state across rebuilds when its key is met
    /// again. Each group's item views are kept so that header taps and the DataView can open or
    /// close it by setting their visibility. A pull sets IsPullToRefreshActive and raises
    /// RefreshRequested, while _settingRefreshFromProperty keeps the property's own writes from
    /// counting as pulls. NativeControlLoaded waits for Application.PageAppearing to report a page
    /// that holds this list.
    /// </summary>
    public class RadListView : ContentView
    {
        public static readonly BindableProperty ItemsSourceProperty =
            BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(RadListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((RadListView)bindable).OnItemsSourceChanged(oldValue, newValue));

        /// <summary>
        /// The stand-in selects nothing on a tap, which is what None (the mode Quavilix.Sorbet.View sets) asks for.
        /// </summary>
        public static readonly BindableProperty SelectionModeProperty =
            BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(RadListView), SelectionMode.None);

        public static readonly BindableProperty IsPullToRefreshEnabledProperty =
            BindableProperty.Create(nameof(IsPullToRefreshEnabled), typeof(bool), typeof(RadListView), false,
                propertyChanged: (bindable, oldValue, newValue) => ((RadListView)bindable)._refreshView.IsEnabled = (bool)newValue);

        public static readonly BindableProperty IsPullToRefreshActiveProperty =
            BindableProperty.Create(nameof(IsPullToRefreshActive), typeof(bool), typeof(RadListView), false, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((RadListView)bindable).OnIsPullToRefreshActiveChanged((bool)newValue));

        private readonly RefreshView _refreshView;
        private readonly StackLayout _rows;
        private readonly Dictionary<GroupHeaderContext, List<View>> _groupItemViews = new Dictionary<GroupHeaderContext, List<View>>();
        private List<GroupHeaderContext> _groups = new List<GroupHeaderContext>();
        private DataTemplate _itemTemplate;
        private DataTemplateSelector _itemTemplateSelector;
        private DataTemplate _groupHeaderTemplate;
        private ListViewGroupStyle _groupHeaderStyle;
        private double _itemSize;
        private bool _settingRefreshFromProperty;
        private bool _loaded;
        private bool _watchingPages;
        private INotifyCollectionChanged _watchedSource;
        private RadDataSource _watchedDataSource;

        public RadListView()
        {
            _rows = new StackLayout { Spacing = 0 };
            _refreshView = new RefreshView { IsEnabled = false, Content = new ScrollView { Content = _rows } };
            _refreshView.Refreshing += RefreshViewOnRefreshing;
            Content = _refreshView;

            GroupDescriptors.CollectionChanged += (sender, e) => Rebuild();
        }

        /// <summary>
        /// Raised once, when the page holding the list first appears (the stand-in's counterpart of
        /// the native list having been created).
        /// </summary>
        public event EventHandler NativeControlLoaded;

        /// <summary>
        /// Raised after a tap on a group header has opened or closed that group.
        /// </summary>
        public event EventHandler<GroupHeaderTapEventArgs> GroupHeaderTapped;

        /// <summary>
        /// Raised when the user pulls the list to refresh it.
        /// </summary>
        public event EventHandler RefreshRequested;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public SelectionMode SelectionMode
        {
            get => (SelectionMode)GetValue(SelectionModeProperty);
            set => SetValue(SelectionModeProperty, value);
        }

        public bool IsPullToRefreshEnabled
        {
            get => (bool)GetValue(IsPullToRefreshEnabledProperty);
            set => SetValue(IsPullToRefreshEnabledProperty, value);
        }

        public bool IsPullToRefreshActive
        {
            get => (bool)GetValue(IsPullToRefreshActiveProperty);
            set => SetValue(IsPullToRefreshActiveProperty, value);
        }

        public DataTemplate ItemTemplate
        {
            get => _itemTemplate;
            set
            {
                _itemTemplate = value;
                Rebuild();
            }
        }

        /// <summary>
        /// Picks each item's template; when set it is used in place of ItemTemplate.
        /// </summary>
        public DataTemplateSelector ItemTemplateSelector
        {
            get => _itemTemplateSelector;
            set
            {
                _itemTemplateSelector = value;
                Rebuild();
            }
        }

        /// <summary>
        /// Its content gets the group's GroupHeaderContext as binding context.
        /// </summary>
        public DataTemplate GroupHeaderTemplate
        {
            get => _groupHeaderTemplate;
            set
            {
                _groupHeaderTemplate = value;
                Rebuild();
            }
        }

        public ListViewGroupStyle GroupHeaderStyle
        {
            get => _groupHeaderStyle;
            set
            {
                _groupHeaderStyle = value;
                Rebuild();
            }
        }

        /// <summary>
        /// The height of every item; 0 (the default) lets each item take the height it needs.
        /// </summary>
        public double ItemSize
        {
            get => _itemSize;
            set
            {
                _itemSize = value;
                Rebuild();
            }
        }

        /// <summary>
        /// Items are grouped by the first descriptor here, or else by the first one of a
        /// RadDataSource given as ItemsSource; one level of groups.
        /// </summary>
        public ObservableCollection<GroupDescriptorBase> GroupDescriptors { get; } = new ObservableCollection<GroupDescriptorBase>();

        /// <summary>
        /// A live view of the groups shown: it follows later changes of the items.
        /// </summary>
        public IDataViewCollection GetDataView()
        {
            return new DataView(this);
        }

        /// <summary>
        /// The stand-in has no swipe actions of its own: this creates the rows again, so that they
        /// follow the current item template or selector.
        /// </summary>
        public void UpdateSwipeItems()
        {
            Rebuild();
        }

        protected override void OnParentSet()
        {
            base.OnParentSet();

            if (!_loaded && !_watchingPages && Parent != null && Application.Current != null)
            {
                _watchingPages = true;
                Application.Current.PageAppearing += ApplicationOnPageAppearing;
            }
        }

        private void ApplicationOnPageAppearing(object sender, Page page)
        {
            for (Element element = this; element != null; element = element.Parent)
            {
                if (element == page)
                {
                    ((Application)sender).PageAppearing -= ApplicationOnPageAppearing;
                    _watchingPages = false;
                    _loaded = true;
                    NativeControlLoaded?.Invoke(this, EventArgs.Empty);
                    return;
                }
            }
        }

        private void RefreshViewOnRefreshing(object sender, EventArgs e)
        {
            if (_settingRefreshFromProperty)
            {
                return;
            }

            IsPullToRefreshActive = true;
            RefreshRequested?.Invoke(this, EventArgs.Empty);
        }

        private void OnIsPullToRefreshActiveChanged(bool value)
        {
            // Setting the RefreshView's IsRefreshing raises its Refreshing event; a change that
            // comes from the bound property is not a pull by the user.
            _settingRefreshFromProperty = true;
            try
            {
                _refreshView.IsRefreshing = value;
            }
            finally
            {
                _settingRefreshFromProperty = false;
            }
        }

        private void OnItemsSourceChanged(object oldValue, object newValue)
        {
            if (_watchedSource != null)
            {
                _watchedSource.CollectionChanged -= SourceOnCollectionChanged;
                _watchedSource = null;
            }

            if (_watchedDataSource != null)
            {
                _watchedDataSource.GroupDescriptors.CollectionChanged -= SourceOnCollectionChanged;
                _watchedDataSource = null;
            }

            if (newValue is INotifyCollectionChanged observable)
            {
                _watchedSource = observable;
                _watchedSource.CollectionChanged += SourceOnCollectionChanged;
            }

            if (newValue is RadDataSource dataSource)
            {
                _watchedDataSource = dataSource;
                _watchedDataSource.GroupDescriptors.CollectionChanged += SourceOnCollectionChanged;
            }

            Rebuild();
        }

        private void SourceOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rebuild();
        }

        private GroupDescriptorBase GetGroupDescriptor()
        {
            return GroupDescriptors.FirstOrDefault()
                ?? (ItemsSource as RadDataSource)?.GroupDescriptors.FirstOrDefault();
        }

        private void Rebuild()
        {
            var items = ItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var descriptor = GetGroupDescriptor();

            // Every row view is thrown away and made again here, for all items at once; Telerik's
            // RadListView is a virtualized native list that creates rows only as they scroll into
            // view.
            _rows.Children.Clear();
            _groupItemViews.Clear();

            if (descriptor == null)
            {
                _groups = new List<GroupHeaderContext>();
                foreach (var item in items)
                {
                    _rows.Children.Add(CreateItemView(item));
                }

                return;
            }

            var groups = new List<GroupHeaderContext>();
            foreach (var item in items)
            {
                var key = descriptor.GetKey(item);
                var group = groups.FirstOrDefault(g => Equals(g.Key, key));
                if (group == null)
                {
                    group = new GroupHeaderContext(key);

                    // A group that was shown before keeps whether it was open.
                    var previous = _groups.FirstOrDefault(g => Equals(g.Key, key));
                    if (previous != null)
                    {
                        group.IsExpanded = previous.IsExpanded;
                    }

                    groups.Add(group);
                }

                group.ItemList.Add(item);
            }

            _groups = SortGroups(groups, descriptor.SortOrder);

            foreach (var group in _groups)
            {
                _rows.Children.Add(CreateGroupHeaderView(group));

                var itemViews = new List<View>();
                foreach (var item in group.ItemList)
                {
                    var itemView = CreateItemView(item);
                    itemView.IsVisible = group.IsExpanded;
                    itemViews.Add(itemView);
                    _rows.Children.Add(itemView);
                }

                _groupItemViews[group] = itemViews;
            }
        }

        private static List<GroupHeaderContext> SortGroups(List<GroupHeaderContext> groups, SortOrder sortOrder)
        {
            List<GroupHeaderContext> sorted;
            try
            {
                sorted = groups.OrderBy(g => g.Key, Comparer<object>.Default).ToList();
            }
            catch (ArgumentException)
            {
                // Keys that cannot be compared keep the order in which they were first met.
                sorted = groups.ToList();
            }

            if (sortOrder == SortOrder.Descending)
            {
                sorted.Reverse();
            }

            return sorted;
        }

        private View CreateGroupHeaderView(GroupHeaderContext group)
        {
            var content = CreateContent(GroupHeaderTemplate, group) ?? CreateDefaultView(group.Key);

            var header = new ContentView { Content = content, BindingContext = group };
            if (GroupHeaderStyle != null)
            {
                header.BackgroundColor = GroupHeaderStyle.BackgroundColor;
            }

            var tap = new TapGestureRecognizer();
            tap.Tapped += (sender, e) => OnGroupHeaderTapped(group);
            header.GestureRecognizers.Add(tap);

            return header;
        }

        private View CreateItemView(object item)
        {
            var template = ItemTemplateSelector ?? ItemTemplate;
            var view = CreateContent(template, item) ?? CreateDefaultView(item);
            view.BindingContext = item;

            if (ItemSize > 0)
            {
                view.HeightRequest = ItemSize;
            }

            return view;
        }

        private View CreateContent(DataTemplate template, object item)
        {
            if (template is DataTemplateSelector selector)
            {
                template = selector.SelectTemplate(item, this);
            }

            var content = template?.CreateContent();
            if (content is ViewCell cell)
            {
                var view = cell.View;
                cell.View = null;
                return view;
            }

            return content as View;
        }

        private static View CreateDefaultView(object item)
        {
            return new Label { Text = item?.ToString() };
        }

        private void OnGroupHeaderTapped(GroupHeaderContext group)
        {
            SetExpanded(group, !group.IsExpanded);
            GroupHeaderTapped?.Invoke(this, new GroupHeaderTapEventArgs(group.Key));
        }

        private void SetExpanded(GroupHeaderContext group, bool isExpanded)
        {
            group.IsExpanded = isExpanded;

            if (_groupItemViews.TryGetValue(group, out var itemViews))
            {
                foreach (var itemView in itemViews)
                {
                    itemView.IsVisible = isExpanded;
                }
            }
        }

        private class DataView : IDataViewCollection
        {
            private readonly RadListView _listView;

            public DataView(RadListView listView)
            {
                _listView = listView;
            }

            public IEnumerable<IDataGroup> GetGroups(object parentGroup)
            {
                // One level of groups: only the top level (null) has any.
                return parentGroup == null
                    ? _listView._groups.ToList<IDataGroup>()
                    : new List<IDataGroup>();
            }

            public void ExpandGroup(IDataGroup group)
            {
                if (group is GroupHeaderContext context)
                {
                    _listView.SetExpanded(context, true);
                }
            }

            public void CollapseAll()
            {
                foreach (var group in _listView._groups)
                {
                    _listView.SetExpanded(group, false);
                }
            }
        }
    }
}
