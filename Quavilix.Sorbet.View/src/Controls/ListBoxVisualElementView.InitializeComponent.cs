/*
 * Builds a bordered list control stacking seven list variants, all bound to ValuePairs.
 */
using DLToolkit.Forms.Controls;

using Quavilix.Sorbet.ViewModel;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View.Controls
{
    public partial class ListBoxVisualElementView : Frame
    {
        /// <summary>
        /// Each variant's visibility converts ListViewType using its own enum parameter.
        /// </summary>
        private void InitializeComponent()
        {
            this.SetBinding(Frame.BackgroundColorProperty, new Binding(nameof(VisualElementViewModel.IsValidWithoutWarning), BindingMode.Default, (IValueConverter)Application.Current.Resources["BooleanToColorConverter"], Application.Current.Resources["ErrorBackgroundColor"]));
            this.Padding = new Thickness(2);
            this.SetBinding(Frame.IsVisibleProperty, nameof(VisualElementViewModel.CanShow));

            Frame border = new Frame();
            border.Padding = new Thickness(1);
            border.BackgroundColor = Color.White;

            StackLayout mainLayout = new StackLayout();
            mainLayout.SetBinding(Frame.IsVisibleProperty, nameof(VisualElementViewModel.CanShow));
            mainLayout.BackgroundColor = (Color)Application.Current.Resources["BackgroundColor"];

            StackLayout linearLayout = new StackLayout();
            linearLayout.Orientation = StackOrientation.Horizontal;

            StackLayout controlLayout = new StackLayout();
            controlLayout.HorizontalOptions = LayoutOptions.FillAndExpand;

            StackLayout linearLayoutTitleSmallGrey = new StackLayout();

            Label labelTitleSmallGrey = new Label();
            labelTitleSmallGrey.SetBinding(Label.TextProperty, nameof(VisualElementViewModel.Title));
            labelTitleSmallGrey.Font = Fonts.MediumFont;
            labelTitleSmallGrey.SetBinding(Label.IsVisibleProperty, nameof(VisualElementViewModel.Title), BindingMode.Default, (IValueConverter)Application.Current.Resources["PopulatedStringToBooleanConverter"]);
            labelTitleSmallGrey.FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold");

            labelTitleSmallGrey.SetBinding(Label.TextColorProperty, new Binding(nameof(VisualElementViewModel.Title), BindingMode.Default, (IValueConverter)Application.Current.Resources["PopulatedStringToColorConverter"], Color.Red));

            linearLayoutTitleSmallGrey.Children.Add(labelTitleSmallGrey);

            Label labelPromptSmallGrey = new Label();
            labelPromptSmallGrey.SetBinding(Label.TextProperty, nameof(VisualElementViewModel.Prompt));
            labelPromptSmallGrey.Font = Fonts.SmallFont;
            labelPromptSmallGrey.SetBinding(Label.IsVisibleProperty, nameof(VisualElementViewModel.Prompt), BindingMode.Default, (IValueConverter)Application.Current.Resources["PopulatedStringToBooleanConverter"]);
            labelPromptSmallGrey.FontAttributes = (FontAttributes)new FontAttributesConverter().ConvertFromInvariantString("Bold");

            linearLayoutTitleSmallGrey.Children.Add(labelPromptSmallGrey);

            controlLayout.Children.Add(linearLayoutTitleSmallGrey);

            StackLayout listLayout = new StackLayout();

            SorbetListView listBoxList = new SorbetListView();
            listBoxList.SetBinding(Xamarin.Forms.ItemsView<Cell>.ItemsSourceProperty, nameof(VisualElementViewModel.ValuePairs));
            listBoxList.VerticalOptions = LayoutOptions.Start;
            listBoxList.HorizontalOptions = LayoutOptions.FillAndExpand;
            listBoxList.Style = ((Style)Application.Current.Resources["ListBoxVisualElementListViewStyle"]);
            listBoxList.SetBinding(SorbetListView.ItemClickCommandProperty, nameof(VisualElementViewModel.PerformItemTapped));

            listBoxList.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("ListViewType", BindingMode.Default, (IValueConverter)Application.Current.Resources["ListViewTypeToBooleanConverter"], ListViewType.ListBoxList));
            listBoxList.SetBinding(Xamarin.Forms.ListView.SelectedItemProperty, nameof(VisualElementViewModel.SelectedValuePair), BindingMode.TwoWay);

            listBoxList.ItemTemplate = new DataTemplate(() =>
                {
                    ContentView control = new ContentView();
                    Grid nameGrid = new Grid();
                    ColumnDefinition nameColDef1 = new ColumnDefinition();

                    nameColDef1.Width = new GridLength(1, GridUnitType.Auto);
                    nameGrid.ColumnDefinitions.Add(nameColDef1);
                    ColumnDefinition nameColDef2 = new ColumnDefinition();

                    nameColDef2.Width = new GridLength(1, GridUnitType.Star);
                    nameGrid.ColumnDefinitions.Add(nameColDef2);
                    Label valueLabel = new Label();

                    valueLabel.Style = (Style)Application.Current.Resources["InformationContainerStyle"];
                    valueLabel.SetBinding(Label.TextProperty, nameof(ValuePairViewModel.Value));
                    nameGrid.Children.Add(valueLabel, 0, 0);
                    control.Content = nameGrid;

                    return new ViewCell { View = control };
                });
            listLayout.Children.Add(listBoxList);

            SorbetListView listBoxListView = new SorbetListView();
            listBoxListView.SetBinding(Xamarin.Forms.ItemsView<Cell>.ItemsSourceProperty, nameof(VisualElementViewModel.ValuePairs));
            listBoxListView.VerticalOptions = LayoutOptions.Start;
            listBoxListView.HorizontalOptions = LayoutOptions.FillAndExpand;
            listBoxListView.Style = ((Style)Application.Current.Resources["ListBoxVisualElementListViewStyle"]);
            listBoxListView.SetBinding(SorbetListView.ItemClickCommandProperty, nameof(VisualElementViewModel.PerformItemTapped));
            listBoxListView.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("ListViewType", BindingMode.Default, (IValueConverter)Application.Current.Resources["ListViewTypeToBooleanConverter"], ListViewType.ListBoxListView));
            listBoxListView.ItemTemplate = new DataTemplate(() =>
                {
                    ContentView control = new ContentView();
                    Grid nameGrid = new Grid();
                    ColumnDefinition nameColDef1 = new ColumnDefinition();

                    nameColDef1.Width = new GridLength(1, GridUnitType.Auto);
                    nameGrid.ColumnDefinitions.Add(nameColDef1);
                    ColumnDefinition nameColDef2 = new ColumnDefinition();

                    nameColDef2.Width = new GridLength(1, GridUnitType.Star);
                    nameGrid.ColumnDefinitions.Add(nameColDef2);
                    Label valueLabel = new Label();

                    valueLabel.Style = (Style)Application.Current.Resources["InformationContainerStyle"];
                    valueLabel.SetBinding(Label.TextProperty, nameof(ValuePairViewModel.Value));
                    nameGrid.Children.Add(valueLabel, 0, 0);
                    control.Content = nameGrid;
                    return new ViewCell { View = control };
                });
            listBoxListView.SetValue(Xamarin.Forms.ListView.HasUnevenRowsProperty, (bool)new OnPlatform<bool>
            {
                iOS = false,
                Android = true,
            });

            listLayout.Children.Add(listBoxListView);

            FlowListView flowListViewList = new FlowListView();

            flowListViewList.SetBinding(FlowListView.FlowColumnCountProperty, "ListBoxVisualElementListViewColumnCount");
            flowListViewList.SeparatorVisibility = SeparatorVisibility.None;
            flowListViewList.HasUnevenRows = true;
            flowListViewList.SetBinding(FlowListView.FlowItemsSourceProperty, nameof(VisualElementViewModel.ValuePairs));
            flowListViewList.VerticalOptions = LayoutOptions.Start;
            flowListViewList.HorizontalOptions = LayoutOptions.FillAndExpand;
            flowListViewList.SetBinding(Xamarin.Forms.VisualElement.HeightRequestProperty, "ListBoxVisualElementListViewHeight");

            flowListViewList.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("ListViewType", BindingMode.Default, (IValueConverter)Application.Current.Resources["ListViewTypeToBooleanConverter"], ListViewType.FlowListView));
            flowListViewList.FlowColumnTemplate = new DataTemplate(() =>
                {
                    ContentView control = new ContentView();
                    Grid nameGrid = new Grid();
                    ColumnDefinition nameColDef1 = new ColumnDefinition();

                    nameColDef1.Width = new GridLength(1, GridUnitType.Auto);
                    nameGrid.ColumnDefinitions.Add(nameColDef1);

                    Label valueLabel = new Label();

                    valueLabel.Style = (Style)Application.Current.Resources["InformationContainerStyle"];
                    valueLabel.SetBinding(Label.TextProperty, "Text");
                    nameGrid.Children.Add(valueLabel, 0, 0);
                    control.Content = nameGrid;

                    return control;
                });
            listLayout.Children.Add(flowListViewList);

            ListView listBoxListViewWithLeftColumn = new ListView();
            listBoxListViewWithLeftColumn.SetBinding(Xamarin.Forms.ItemsView<Cell>.ItemsSourceProperty, nameof(VisualElementViewModel.ValuePairs));
            listBoxListViewWithLeftColumn.VerticalOptions = LayoutOptions.Start;
            listBoxListViewWithLeftColumn.HorizontalOptions = LayoutOptions.FillAndExpand;
            listBoxListViewWithLeftColumn.Style = ((Style)Application.Current.Resources["ListBoxVisualElementListViewStyle"]);

            listBoxListViewWithLeftColumn.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("ListViewType", BindingMode.Default, (IValueConverter)Application.Current.Resources["ListViewTypeToBooleanConverter"], ListViewType.ListBoxListViewWithLeftColumn));
            listBoxListViewWithLeftColumn.SetBinding(Xamarin.Forms.ListView.SelectedItemProperty, nameof(VisualElementViewModel.SelectedValuePair), BindingMode.TwoWay);
            listBoxListViewWithLeftColumn.ItemTemplate = new DataTemplate(() =>
                {
                    ContentView control = new ContentView();
                    Grid nameGrid = new Grid();
                    ColumnDefinition nameColDef1 = new ColumnDefinition();

                    nameColDef1.Width = new GridLength(1, GridUnitType.Auto);
                    nameGrid.ColumnDefinitions.Add(nameColDef1);
                    ColumnDefinition nameColDef2 = new ColumnDefinition();

                    nameColDef2.Width = new GridLength(1, GridUnitType.Star);
                    nameGrid.ColumnDefinitions.Add(nameColDef2);
                    ColumnDefinition nameColDef3 = new ColumnDefinition();

                    nameColDef3.Width = new GridLength(1, GridUnitType.Star);
                    nameGrid.ColumnDefinitions.Add(nameColDef3);
                    Label valueLabel = new Label();

                    valueLabel.Style = (Style)Application.Current.Resources["InformationContainerStyle"];
                    valueLabel.SetBinding(Label.TextProperty, nameof(ValuePairViewModel.Value));
                    nameGrid.Children.Add(valueLabel, 0, 0);
                    control.Content = nameGrid;

                    return new ViewCell { View = control };
                });
            listLayout.Children.Add(listBoxListViewWithLeftColumn);

            ListView listBoxListViewWithBigLeftColumn = new ListView();
            listBoxListViewWithBigLeftColumn.SetBinding(Xamarin.Forms.ItemsView<Cell>.ItemsSourceProperty, nameof(VisualElementViewModel.ValuePairs));
            listBoxListViewWithBigLeftColumn.VerticalOptions = LayoutOptions.Start;
            listBoxListViewWithBigLeftColumn.HorizontalOptions = LayoutOptions.FillAndExpand;
            listBoxListViewWithBigLeftColumn.Style = ((Style)Application.Current.Resources["ListBoxVisualElementListViewStyle"]);
            listBoxListViewWithBigLeftColumn.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("ListViewType", BindingMode.Default, (IValueConverter)Application.Current.Resources["ListViewTypeToBooleanConverter"], ListViewType.ListBoxListViewWithBigLeftColumn));
            listBoxListViewWithBigLeftColumn.SetBinding(Xamarin.Forms.ListView.SelectedItemProperty, nameof(VisualElementViewModel.SelectedValuePair), BindingMode.TwoWay);
            listBoxListViewWithBigLeftColumn.ItemTemplate = new DataTemplate(() =>
                {
                    ContentView control = new ContentView();
                    Grid nameGrid = new Grid();
                    ColumnDefinition nameColDef1 = new ColumnDefinition();

                    nameColDef1.Width = new GridLength(20, GridUnitType.Absolute);
                    nameGrid.ColumnDefinitions.Add(nameColDef1);

                    ColumnDefinition nameColDef2 = new ColumnDefinition();

                    nameColDef2.Width = new GridLength(1, GridUnitType.Star);
                    nameGrid.ColumnDefinitions.Add(nameColDef2);
                    Label valueLabel = new Label();

                    valueLabel.Style = (Style)Application.Current.Resources["InformationContainerStyle"];
                    valueLabel.SetBinding(Label.TextProperty, nameof(ValuePairViewModel.Value));
                    nameGrid.Children.Add(valueLabel, 0, 0);
                    control.Content = nameGrid;

                    return new ViewCell { View = control };
                });
            listLayout.Children.Add(listBoxListViewWithBigLeftColumn);

            SorbetListView secondaryListBoxList = new SorbetListView();
            secondaryListBoxList.SetBinding(Xamarin.Forms.ItemsView<Cell>.ItemsSourceProperty, nameof(VisualElementViewModel.ValuePairs));
            secondaryListBoxList.VerticalOptions = LayoutOptions.Start;
            secondaryListBoxList.HorizontalOptions = LayoutOptions.FillAndExpand;
            secondaryListBoxList.Style = ((Style)Application.Current.Resources["ListBoxVisualElementListViewStyle"]);
            secondaryListBoxList.SetBinding(SorbetListView.ItemClickCommandProperty, nameof(VisualElementViewModel.PerformItemTapped));
            secondaryListBoxList.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("ListViewType", BindingMode.Default, (IValueConverter)Application.Current.Resources["ListViewTypeToBooleanConverter"], ListViewType.SecondaryListBoxList));
            secondaryListBoxList.SetBinding(Xamarin.Forms.ListView.SelectedItemProperty, nameof(VisualElementViewModel.SelectedValuePair), BindingMode.TwoWay);
            secondaryListBoxList.ItemTemplate = new DataTemplate(() =>
                {
                    ContentView control = new ContentView();
                    Grid nameGrid = new Grid();
                    ColumnDefinition nameColDef1 = new ColumnDefinition();

                    nameColDef1.Width = new GridLength(1, GridUnitType.Auto);
                    nameGrid.ColumnDefinitions.Add(nameColDef1);
                    ColumnDefinition nameColDef2 = new ColumnDefinition();

                    nameColDef2.Width = new GridLength(1, GridUnitType.Star);
                    nameGrid.ColumnDefinitions.Add(nameColDef2);
                    Label valueLabel = new Label();

                    valueLabel.Style = (Style)Application.Current.Resources["InformationContainerStyle"];
                    valueLabel.SetBinding(Label.TextProperty, nameof(ValuePairViewModel.Value));
                    nameGrid.Children.Add(valueLabel, 0, 0);
                    control.Content = nameGrid;

                    return new ViewCell { View = control };
                });
            listLayout.Children.Add(secondaryListBoxList);

            DragDropListView dragDropListBoxList = new DragDropListView();
            dragDropListBoxList.SetBinding(Xamarin.Forms.ItemsView<Cell>.ItemsSourceProperty, nameof(VisualElementViewModel.ValuePairs));
            dragDropListBoxList.VerticalOptions = LayoutOptions.Start;
            dragDropListBoxList.HorizontalOptions = LayoutOptions.FillAndExpand;
            dragDropListBoxList.Style = ((Style)Application.Current.Resources["ListBoxVisualElementListViewStyle"]);
            dragDropListBoxList.SetBinding(Xamarin.Forms.VisualElement.IsVisibleProperty, new Binding("ListViewType", BindingMode.Default, (IValueConverter)Application.Current.Resources["ListViewTypeToBooleanConverter"], ListViewType.DragDropListView));
            dragDropListBoxList.SetBinding(Xamarin.Forms.ListView.SelectedItemProperty, nameof(VisualElementViewModel.SelectedValuePair), BindingMode.TwoWay);
            dragDropListBoxList.ItemTemplate = new DataTemplate(() =>
                {
                    ContentView control = new ContentView();
                    Grid nameGrid = new Grid();
                    ColumnDefinition nameColDef1 = new ColumnDefinition();

                    nameColDef1.Width = new GridLength(1, GridUnitType.Auto);
                    nameGrid.ColumnDefinitions.Add(nameColDef1);
                    ColumnDefinition nameColDef2 = new ColumnDefinition();

                    nameColDef2.Width = new GridLength(1, GridUnitType.Star);
                    nameGrid.ColumnDefinitions.Add(nameColDef2);
                    Label valueLabel = new Label();

                    valueLabel.Style = (Style)Application.Current.Resources["InformationContainerStyle"];
                    valueLabel.SetBinding(Label.TextProperty, nameof(ValuePairViewModel.Value));
                    nameGrid.Children.Add(valueLabel, 0, 0);
                    control.Content = nameGrid;

                    return new ViewCell { View = control };
                });
            listLayout.Children.Add(dragDropListBoxList);

            controlLayout.Children.Add(listLayout);
            linearLayout.Children.Add(controlLayout);
            mainLayout.Children.Add(linearLayout);
            border.Content = mainLayout;
            this.Content = border;
        }
    }
}
