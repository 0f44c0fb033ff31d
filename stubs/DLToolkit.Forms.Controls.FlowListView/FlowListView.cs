// Stand-in for DLToolkit's FlowListView: a Xamarin.Forms ListView that shows FlowItemsSource in
// rows of FlowColumnCount columns, each item drawn by FlowColumnTemplate.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using Xamarin.Forms;

namespace DLToolkit.Forms.Controls
{
    public class FlowListView : ListView
    {
        public static readonly BindableProperty FlowItemsSourceProperty =
            BindableProperty.Create(nameof(FlowItemsSource), typeof(IEnumerable), typeof(FlowListView), null,
                propertyChanged: (bindable, oldValue, newValue) => ((FlowListView)bindable).OnFlowItemsSourceChanged(oldValue, newValue));

        public static readonly BindableProperty FlowColumnCountProperty =
            BindableProperty.Create(nameof(FlowColumnCount), typeof(int), typeof(FlowListView), 1,
                propertyChanged: (bindable, oldValue, newValue) => ((FlowListView)bindable).BuildRows());

        private DataTemplate _flowColumnTemplate;

        public FlowListView()
        {
            // A tap belongs to the item views inside a row, not to the row as a whole.
            SelectionMode = ListViewSelectionMode.None;
            ItemTemplate = new DataTemplate(() => new FlowRowCell(this));
        }

        public IEnumerable FlowItemsSource
        {
            get => (IEnumerable)GetValue(FlowItemsSourceProperty);
            set => SetValue(FlowItemsSourceProperty, value);
        }

        /// <summary>
        /// Items per row; less than 1 counts as 1.
        /// </summary>
        public int FlowColumnCount
        {
            get => (int)GetValue(FlowColumnCountProperty);
            set => SetValue(FlowColumnCountProperty, value);
        }

        /// <summary>
        /// Draws one item; its content gets the item as binding context.
        /// </summary>
        public DataTemplate FlowColumnTemplate
        {
            get => _flowColumnTemplate;
            set
            {
                _flowColumnTemplate = value;
                BuildRows();
            }
        }

        /// <summary>
        /// The stand-in has no platform renderer to register, so there is nothing to set up.
        /// </summary>
        public static void Init()
        {
        }

        private int ColumnCount => FlowColumnCount < 1 ? 1 : FlowColumnCount;

        private void OnFlowItemsSourceChanged(object oldValue, object newValue)
        {
            if (oldValue is INotifyCollectionChanged oldObservable)
            {
                oldObservable.CollectionChanged -= FlowItemsSourceOnCollectionChanged;
            }

            if (newValue is INotifyCollectionChanged newObservable)
            {
                newObservable.CollectionChanged += FlowItemsSourceOnCollectionChanged;
            }

            BuildRows();
        }

        private void FlowItemsSourceOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BuildRows();
        }

        private void BuildRows()
        {
            var items = FlowItemsSource?.Cast<object>().ToList() ?? new List<object>();
            var rows = new List<List<object>>();
            for (var index = 0; index < items.Count; index += ColumnCount)
            {
                rows.Add(items.Skip(index).Take(ColumnCount).ToList());
            }

            ItemsSource = rows;
        }

        internal View CreateItemView(object item)
        {
            var content = FlowColumnTemplate?.CreateContent();
            var view = content as View ?? (content as ViewCell)?.View ?? new Label { Text = item?.ToString() };
            view.BindingContext = item;
            return view;
        }

        /// <summary>
        /// One row: a grid of ColumnCount equal columns, holding the row's items in order.
        /// </summary>
        private class FlowRowCell : ViewCell
        {
            private readonly FlowListView _owner;
            private readonly Grid _grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };

            public FlowRowCell(FlowListView owner)
            {
                _owner = owner;
                View = _grid;
            }

            protected override void OnBindingContextChanged()
            {
                base.OnBindingContextChanged();

                _grid.Children.Clear();
                _grid.ColumnDefinitions.Clear();
                for (var column = 0; column < _owner.ColumnCount; column++)
                {
                    _grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                }

                if (BindingContext is IEnumerable<object> rowItems)
                {
                    var column = 0;
                    foreach (var item in rowItems)
                    {
                        _grid.Children.Add(_owner.CreateItemView(item), column++, 0);
                    }
                }
            }
        }
    }
}
