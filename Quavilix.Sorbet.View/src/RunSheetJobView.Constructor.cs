/*
 * Builds the job page and, in code, the cell template used for each job item in a list. The
 * constructor makes the view model the binding context before loading the XAML, then subscribes to
 * the header's back-button event. CreateJobItemCell lays out a grid of caption/value label pairs,
 * a stack of command rows and a spacer, using CreateJobItemCommand and CreateJobItemLabel for the
 * pieces. FindJobItemResource supplies the colors and the opacity converter. The cell grid and
 * every label bind opacity to the item's IsFake through that one converter.
 */
using Old = Quavilix.Sorbet.MangoModel;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel;
using Syncfusion.Pdf;
using Syncfusion.SfPdfViewer.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    // [XamlCompilation] stands on the piece in RunSheetJobView.xaml.cs.
    public partial class RunSheetJobView : TidyTabbedPage
    {
        bool _loading = false;

        public RunSheetJobView(RunSheetJobViewModel runSheetJobViewModel)
        {
            // Assigned before InitializeComponent, so the elements the XAML creates get this view
            // model as their inherited binding context when they are added.
            BindingContext = runSheetJobViewModel;

            InitializeComponent();

            // NavigationHeader is a named XAML element, so it can only be used after
            // InitializeComponent has run.
            NavigationHeader.BackButtonTapped += navigation_clicked;
        }

        /// <summary>
        /// Looks in the page's own resources first, then in the application's, and returns null if
        /// neither has the key. Callers unbox color results straight to Color, so every color key
        /// they pass must exist in one of the two dictionaries.
        /// </summary>
        object FindJobItemResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;

            return null;
        }

        /// <summary>
        /// All paths bound here resolve against each list item's binding context, not the page's
        /// view model.
        /// </summary>
        ViewCell CreateJobItemCell()
        {
            var converter = (IValueConverter)FindJobItemResource("BooleanToInvertedOpacityConverter");

            var grid = new Grid
            {
                RowSpacing = 3,
                BackgroundColor = (Color)FindJobItemResource("ListViewItemBackgroundColor")
            };
            grid.SetBinding(VisualElement.OpacityProperty, new Binding("IsFake", converter: converter));

            // Ten auto-height rows match the row indices 0 to 9 used below: eight label rows, the
            // command stack in row 8 and the spacer in row 9.
            for (int row = 0; row < 10; row++)
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Even rows hold captions in SubTextColor and the odd row after each holds its value
            // in TextColor.
            grid.Children.Add(CreateJobItemLabel(0, 0, "NameLabelText", Fonts.MediumFont, "SubTextColor", converter));
            grid.Children.Add(CreateJobItemLabel(1, 0, "NameText", Fonts.MediumFont, "TextColor", converter));
            grid.Children.Add(CreateJobItemLabel(2, 0, "CommentsLabelText", Fonts.MediumFont, "SubTextColor", converter));
            grid.Children.Add(CreateJobItemLabel(3, 0, "CommentsText", Fonts.MediumFont, "TextColor", converter));
            grid.Children.Add(CreateJobItemLabel(4, 0, "StartDateTimeLabelText", Fonts.MediumFont, "SubTextColor", converter));
            grid.Children.Add(CreateJobItemLabel(5, 0, "StartDateTimeText", Fonts.MediumFont, "TextColor", converter));
            grid.Children.Add(CreateJobItemLabel(6, 0, "EndDateTimeLabelText", Fonts.MediumFont, "SubTextColor", converter));
            grid.Children.Add(CreateJobItemLabel(7, 0, "EndDateTimeText", Fonts.MediumFont, "TextColor", converter));

            // Each command row binds its own visibility, so only the commands whose flag is true
            // for this item show in the stack.
            var commands = new StackLayout();
            Grid.SetRow(commands, 8);
            Grid.SetColumn(commands, 0);
            commands.Children.Add(CreateJobItemCommand(
                "ShiftItemViewModel.IsSmartFormShiftItem",
                "PerformOpenTaskType",
                Images.SmartFormsCommandImage,
                "SmartFormLabelText",
                "OpenTaskTypeCommandText",
                converter));
            commands.Children.Add(CreateJobItemCommand(
                "ShiftItemViewModel.IsSmartDocShiftItem",
                "PerformOpenSmartDoc",
                Images.SmartDocsCommandImage,
                "SmartDocLabelText",
                "OpenSmartDocCommandText",
                converter));
            // Unlike the two rows above, this one takes its command and its text from
            // ShiftItemViewModel.
            commands.Children.Add(CreateJobItemCommand(
                "ShiftItemViewModel.IsCheckpointShiftItem",
                "ShiftItemViewModel.PerformDisplayPopup",
                Images.CreateCheckpointTagCommandImage,
                "CheckpointLabelText",
                "ShiftItemViewModel.CheckpointName",
                converter));
            grid.Children.Add(commands);

            var spacer = new SpacerBoxView();
            Grid.SetRow(spacer, 9);
            grid.Children.Add(spacer);

            return new ViewCell { View = grid };
        }

        /// <summary>
        /// Builds a two-by-two grid. The icon spans both rows of the auto-width first column, and
        /// the caption sits over the larger text in the star-width second column.
        /// </summary>
        Grid CreateJobItemCommand(string visiblePath, string commandPath, string image, string labelPath, string textPath, IValueConverter converter)
        {
            var grid = new Grid();
            grid.SetBinding(VisualElement.IsVisibleProperty, visiblePath);
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            // Attached to the whole grid, so a tap on the icon or on either label runs the bound
            // command.
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
            grid.GestureRecognizers.Add(tap);

            var icon = new StackLayout
            {
                BackgroundColor = AppTheme.Color,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0),
                Padding = new Thickness(6)
            };
            Grid.SetRow(icon, 0);
            Grid.SetColumn(icon, 0);
            Grid.SetRowSpan(icon, 2);
            icon.Children.Add(new SorbetImage
            {
                Source = image,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center
            });
            grid.Children.Add(icon);

            grid.Children.Add(CreateJobItemLabel(0, 1, labelPath, Fonts.MediumFont, "SubTextColor", converter));
            grid.Children.Add(CreateJobItemLabel(1, 1, textPath, Fonts.LargeFont, "TextColor", converter));

            return grid;
        }

        /// <summary>
        /// Places the label at the given cell and binds its text to the given path. The colorKey is
        /// resolved through FindJobItemResource, and the label's opacity is bound to IsFake with
        /// the shared converter.
        /// </summary>
        Label CreateJobItemLabel(int row, int column, string path, Font font, string colorKey, IValueConverter converter)
        {
            var label = new Label
            {
                Font = font,
                TextColor = (Color)FindJobItemResource(colorKey),
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetRow(label, row);
            Grid.SetColumn(label, column);
            label.SetBinding(Label.TextProperty, path);
            label.SetBinding(VisualElement.OpacityProperty, new Binding("IsFake", converter: converter));
            return label;
        }
    }
}
