/*
 * Builds the visual tree for one row of the rosters page in code: a ViewCell holding a
 * three-column grid whose elements bind to properties of the row's item. LoadDataTemplate creates
 * the cell and its name scope, then lays out three columns. The left column shows roster type and
 * download status, the middle column shows text details, status and notes, and the right column
 * holds command images. Once all children are added, the grid becomes the cell's view. Colors and
 * converters come from static resources through ProvideStaticResource, which searches the passed
 * element chain and then the page held in parentValues. Bindings are built as BindingExtension
 * objects and turned into BindingBase values by ToBinding once their path and converter are set.
 */
namespace Quavilix.Sorbet.View
{
    public partial class RostersView : global::Xamarin.Forms.TabbedPage
    {
        private sealed partial class RosterCellTemplate
        {
            /// <summary>
            /// The page the rows belong to: static resources not found on a row's own elements are
            /// looked up on it next, then in the application resources.
            /// </summary>
            private readonly object[] parentValues;

            /// <summary>
            /// Stores the page as the only fixed lookup parent; ProvideStaticResource appends it
            /// after each call's element chain, so a row's own elements are searched before the
            /// page.
            /// </summary>
            internal RosterCellTemplate(RostersView page)
            {
                parentValues = new object[] { page };
            }

            /// <summary>
            /// Builds a new, independent cell tree with its own name scope on each call, so no
            /// element or binding is shared between cells. Binding paths such as "IsFake" or
            /// "Status" carry no source, so they resolve against the cell's binding context, that
            /// is, against whatever object the cell is given as its item.
            /// </summary>
            internal global::System.Object LoadDataTemplate()
            {
                global::Xamarin.Forms.ViewCell viewCell = new global::Xamarin.Forms.ViewCell();
                global::Xamarin.Forms.Internals.NameScope nameScope = new global::Xamarin.Forms.Internals.NameScope();
                // The scope is attached before any resource lookup because every
                // ProvideStaticResource call passes it on to the value target provider as the
                // scope for name references.
                global::Xamarin.Forms.Internals.NameScope.SetNameScope(viewCell, nameScope);

                global::Xamarin.Forms.Grid mainGrid = new global::Xamarin.Forms.Grid();
                mainGrid.Padding = new global::Xamarin.Forms.Thickness(5.0, 15.0, 5.0, 15.0);
                mainGrid.RowSpacing = 3.0;
                // This lookup runs with the parents [mainGrid, viewCell, page]: the two elements
                // given here followed by the page from parentValues. The cast to Color throws if
                // the resource found under the key is not a Color.
                mainGrid.BackgroundColor = (global::Xamarin.Forms.Color)ProvideStaticResource("ListViewItemBackgroundColor", global::Xamarin.Forms.VisualElement.BackgroundColorProperty, nameScope, 46, 39, mainGrid, viewCell);

                global::Xamarin.Forms.TapGestureRecognizer rosterTapGesture = new global::Xamarin.Forms.TapGestureRecognizer();
                // The whole row is tappable: the recognizer sits on the grid, and its command
                // comes from the item's PerformRosterTapped property.
                rosterTapGesture.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, ToBinding(new global::Xamarin.Forms.Xaml.BindingExtension { Path = "PerformRosterTapped" }));
                mainGrid.GestureRecognizers.Add(rosterTapGesture);

                // Six auto-height rows: rows 0 to 3 hold the detail labels, row 4 the status line
                // and row 5 the notes. Each row is as tall as its tallest content.
                for (int row = 0; row < 6; row++)
                {
                    mainGrid.RowDefinitions.Add(new global::Xamarin.Forms.RowDefinition { Height = global::Xamarin.Forms.GridLength.Auto });
                }
                // Columns 0 and 2 size to their content, and the star column 1 takes all the width
                // left after those two.
                mainGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Auto });
                mainGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Star });
                mainGrid.ColumnDefinitions.Add(new global::Xamarin.Forms.ColumnDefinition { Width = global::Xamarin.Forms.GridLength.Auto });

                // Roster type column
                global::Xamarin.Forms.StackLayout rosterTypePanel = new global::Xamarin.Forms.StackLayout();
                global::Xamarin.Forms.Grid.SetRow(rosterTypePanel, 0);
                global::Xamarin.Forms.Grid.SetColumn(rosterTypePanel, 0);
                // Spanning rows 0 to 4 centres the type panel against the detail and status rows
                // but not against the notes row in row 5.
                global::Xamarin.Forms.Grid.SetRowSpan(rosterTypePanel, 5);
                rosterTypePanel.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                rosterTypePanel.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;

                global::Xamarin.Forms.StackLayout downloadStatusPanel = new global::Xamarin.Forms.StackLayout();
                global::Xamarin.Forms.Xaml.BindingExtension downloadStatusBinding = new global::Xamarin.Forms.Xaml.BindingExtension();
                // The converter is resolved once, when the cell is built. The trailing arguments
                // are the binding, the element it sits on and each ancestor up to the cell,
                // nearest first; ProvideStaticResource puts the page after them.
                downloadStatusBinding.Converter = ProvideConverter("RosterDownloadStatusToBackgroundColorConverter", nameScope, 69, 54, downloadStatusBinding, downloadStatusPanel, rosterTypePanel, mainGrid, viewCell);
                downloadStatusBinding.Path = "DownloadStatus";
                // The binding is created only now, after Converter and Path are set, because
                // ToBinding reads the extension's settings at the moment it is called.
                downloadStatusPanel.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, ToBinding(downloadStatusBinding));
                global::Xamarin.Forms.Xaml.BindingExtension downloadStatusVisibleBinding = new global::Xamarin.Forms.Xaml.BindingExtension();
                downloadStatusVisibleBinding.Converter = ProvideConverter("BooleanToInvertedBooleanConverter", nameScope, 70, 54, downloadStatusVisibleBinding, downloadStatusPanel, rosterTypePanel, mainGrid, viewCell);
                downloadStatusVisibleBinding.Path = "IsFake";
                // This visibility and the opacity of the image and of several labels below all
                // bind to IsFake, so one change of that item property updates each of them.
                downloadStatusPanel.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, ToBinding(downloadStatusVisibleBinding));
                downloadStatusPanel.VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;

                global::Xamarin.Forms.Image rosterTypeImage = new global::Xamarin.Forms.Image();
                rosterTypeImage.SetBinding(global::Xamarin.Forms.Image.SourceProperty, ToBinding(new global::Xamarin.Forms.Xaml.BindingExtension { Path = "RosterTypeImage" }));
                rosterTypeImage.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                rosterTypeImage.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
                global::Xamarin.Forms.Xaml.BindingExtension rosterTypeImageOpacityBinding = new global::Xamarin.Forms.Xaml.BindingExtension();
                // The element chain goes one level deeper here (image, download panel, type panel,
                // grid, cell) because the image is nested inside the download panel.
                rosterTypeImageOpacityBinding.Converter = ProvideConverter("BooleanToInvertedOpacityConverter", nameScope, 75, 52, rosterTypeImageOpacityBinding, rosterTypeImage, downloadStatusPanel, rosterTypePanel, mainGrid, viewCell);
                rosterTypeImageOpacityBinding.Path = "IsFake";
                rosterTypeImage.SetBinding(global::Xamarin.Forms.VisualElement.OpacityProperty, ToBinding(rosterTypeImageOpacityBinding));
                downloadStatusPanel.Children.Add(rosterTypeImage);
                // A StackLayout is vertical unless told otherwise, so the download panel with its
                // image sits above the location label added next.
                rosterTypePanel.Children.Add(downloadStatusPanel);

                global::Xamarin.Forms.Label locationSinLabel = new global::Xamarin.Forms.Label();
                locationSinLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, ToBinding(new global::Xamarin.Forms.Xaml.BindingExtension { Path = "LocationSin" }));
                global::Xamarin.Forms.Xaml.BindingExtension locationSinVisibleBinding = new global::Xamarin.Forms.Xaml.BindingExtension();
                // Whether the label shows is decided by the converter from the item's Type value,
                // not by LocationSin itself.
                locationSinVisibleBinding.Converter = ProvideConverter("RosterTypeToBooleanConverter", nameScope, 79, 48, locationSinVisibleBinding, locationSinLabel, rosterTypePanel, mainGrid, viewCell);
                locationSinVisibleBinding.Path = "Type";
                locationSinLabel.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, ToBinding(locationSinVisibleBinding));
                // The font is set through SetValue on FontProperty with the shared Fonts.SmallFont
                // rather than through a resource lookup.
                locationSinLabel.SetValue(global::Xamarin.Forms.Label.FontProperty, global::Quavilix.Sorbet.View.Fonts.SmallFont);
                locationSinLabel.TextColor = (global::Xamarin.Forms.Color)ProvideStaticResource("TextColor", global::Xamarin.Forms.Label.TextColorProperty, nameScope, 81, 48, locationSinLabel, rosterTypePanel, mainGrid, viewCell);
                locationSinLabel.VerticalOptions = global::Xamarin.Forms.LayoutOptions.Center;
                locationSinLabel.HorizontalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
                locationSinLabel.LineBreakMode = global::Xamarin.Forms.LineBreakMode.WordWrap;
                global::Xamarin.Forms.Xaml.BindingExtension locationSinOpacityBinding = new global::Xamarin.Forms.Xaml.BindingExtension();
                locationSinOpacityBinding.Converter = ProvideConverter("BooleanToInvertedOpacityConverter", nameScope, 85, 48, locationSinOpacityBinding, locationSinLabel, rosterTypePanel, mainGrid, viewCell);
                locationSinOpacityBinding.Path = "IsFake";
                locationSinLabel.SetBinding(global::Xamarin.Forms.VisualElement.OpacityProperty, ToBinding(locationSinOpacityBinding));
                rosterTypePanel.Children.Add(locationSinLabel);
                mainGrid.Children.Add(rosterTypePanel);

                // Roster details column
                global::Xamarin.Forms.Label locationNameLabel = CreateDetailLabel(0, "LocationName", global::Quavilix.Sorbet.View.Fonts.LargeFont, global::Xamarin.Forms.LayoutOptions.Start, nameScope, 91, 44, 93, 44, mainGrid, viewCell);
                mainGrid.Children.Add(locationNameLabel);

                global::Xamarin.Forms.Label locationTownLabel = CreateDetailLabel(1, "LocationTown", global::Quavilix.Sorbet.View.Fonts.SmallFont, global::Xamarin.Forms.LayoutOptions.End, nameScope, 98, 44, 100, 44, mainGrid, viewCell);
                mainGrid.Children.Add(locationTownLabel);

                global::Xamarin.Forms.Label serviceNameLabel = CreateDetailLabel(2, "ServiceNameText", global::Quavilix.Sorbet.View.Fonts.SmallFont, global::Xamarin.Forms.LayoutOptions.End, nameScope, 105, 44, 107, 44, mainGrid, viewCell);
                mainGrid.Children.Add(serviceNameLabel);

                global::Xamarin.Forms.Label dateTimeDurationLabel = CreateDetailLabel(3, "DateTimeDurationText", global::Quavilix.Sorbet.View.Fonts.SmallFont, global::Xamarin.Forms.LayoutOptions.End, nameScope, 112, 44, 114, 44, mainGrid, viewCell);
                mainGrid.Children.Add(dateTimeDurationLabel);

                // The status label is built inline because, unlike the detail labels, its text
                // color and its background both come from converters on Status rather than from
                // the "TextColor" resource.
                global::Xamarin.Forms.Label rosterStatusLabel = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(rosterStatusLabel, 4);
                global::Xamarin.Forms.Grid.SetColumn(rosterStatusLabel, 1);
                rosterStatusLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, ToBinding(new global::Xamarin.Forms.Xaml.BindingExtension { Path = "RosterStatusText" }));
                rosterStatusLabel.SetValue(global::Xamarin.Forms.Label.FontProperty, global::Quavilix.Sorbet.View.Fonts.SmallFont);
                global::Xamarin.Forms.Xaml.BindingExtension rosterStatusTextColorBinding = new global::Xamarin.Forms.Xaml.BindingExtension();
                rosterStatusTextColorBinding.Converter = ProvideConverter("RosterStatusToTextColorConverter", nameScope, 119, 44, rosterStatusTextColorBinding, rosterStatusLabel, mainGrid, viewCell);
                rosterStatusTextColorBinding.Path = "Status";
                rosterStatusLabel.SetBinding(global::Xamarin.Forms.Label.TextColorProperty, ToBinding(rosterStatusTextColorBinding));
                rosterStatusLabel.VerticalOptions = global::Xamarin.Forms.LayoutOptions.End;
                global::Xamarin.Forms.Xaml.BindingExtension rosterStatusOpacityBinding = new global::Xamarin.Forms.Xaml.BindingExtension();
                rosterStatusOpacityBinding.Converter = ProvideConverter("BooleanToInvertedOpacityConverter", nameScope, 121, 44, rosterStatusOpacityBinding, rosterStatusLabel, mainGrid, viewCell);
                rosterStatusOpacityBinding.Path = "IsFake";
                rosterStatusLabel.SetBinding(global::Xamarin.Forms.VisualElement.OpacityProperty, ToBinding(rosterStatusOpacityBinding));
                global::Xamarin.Forms.Xaml.BindingExtension rosterStatusBackgroundBinding = new global::Xamarin.Forms.Xaml.BindingExtension();
                rosterStatusBackgroundBinding.Converter = ProvideConverter("RosterStatusToBackgroundColorConverter", nameScope, 122, 44, rosterStatusBackgroundBinding, rosterStatusLabel, mainGrid, viewCell);
                rosterStatusBackgroundBinding.Path = "Status";
                // Text color and background bind to the same Status path through different
                // converters, so a status change restyles both at once.
                rosterStatusLabel.SetBinding(global::Xamarin.Forms.VisualElement.BackgroundColorProperty, ToBinding(rosterStatusBackgroundBinding));
                mainGrid.Children.Add(rosterStatusLabel);

                // The notes panel carries its own tap recognizer, bound to PerformDisplayNotes,
                // inside the grid that already carries the row tap.
                global::Xamarin.Forms.StackLayout notesPanel = new global::Xamarin.Forms.StackLayout();
                global::Xamarin.Forms.Grid.SetRow(notesPanel, 5);
                global::Xamarin.Forms.Grid.SetColumn(notesPanel, 1);
                global::Xamarin.Forms.Xaml.BindingExtension notesOpacityBinding = new global::Xamarin.Forms.Xaml.BindingExtension();
                notesOpacityBinding.Converter = ProvideConverter("BooleanToInvertedOpacityConverter", nameScope, 126, 50, notesOpacityBinding, notesPanel, mainGrid, viewCell);
                notesOpacityBinding.Path = "IsFake";
                notesPanel.SetBinding(global::Xamarin.Forms.VisualElement.OpacityProperty, ToBinding(notesOpacityBinding));
                global::Xamarin.Forms.TapGestureRecognizer notesTapGesture = new global::Xamarin.Forms.TapGestureRecognizer();
                notesTapGesture.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, ToBinding(new global::Xamarin.Forms.Xaml.BindingExtension { Path = "PerformDisplayNotes" }));
                notesPanel.GestureRecognizers.Add(notesTapGesture);

                global::Xamarin.Forms.Label noteTitleLabel = new global::Xamarin.Forms.Label();
                noteTitleLabel.SetBinding(global::Xamarin.Forms.Label.TextProperty, ToBinding(new global::Xamarin.Forms.Xaml.BindingExtension { Path = "NoteTitle" }));
                noteTitleLabel.SetValue(global::Xamarin.Forms.Label.FontProperty, global::Quavilix.Sorbet.View.Fonts.SmallFont);
                noteTitleLabel.TextColor = (global::Xamarin.Forms.Color)ProvideStaticResource("TextColor", global::Xamarin.Forms.Label.TextColorProperty, nameScope, 129, 48, noteTitleLabel, notesPanel, mainGrid, viewCell);
                // TailTruncation keeps the note title to one line and cuts long text at its end.
                noteTitleLabel.LineBreakMode = global::Xamarin.Forms.LineBreakMode.TailTruncation;
                noteTitleLabel.VerticalOptions = global::Xamarin.Forms.LayoutOptions.End;
                noteTitleLabel.FontAttributes = global::Xamarin.Forms.FontAttributes.Bold;
                notesPanel.Children.Add(noteTitleLabel);
                mainGrid.Children.Add(notesPanel);

                // Command column
                global::Xamarin.Forms.Image toggleStateImage = new global::Xamarin.Forms.Image();
                // The toggle image and the smart docs panel both occupy column 2 across all six
                // rows. Which one is seen depends on their separate IsVisible bindings,
                // ShowToggleStateCommandImage and ShowSmartDocsThemeImage.
                global::Xamarin.Forms.Grid.SetRow(toggleStateImage, 0);
                global::Xamarin.Forms.Grid.SetColumn(toggleStateImage, 2);
                global::Xamarin.Forms.Grid.SetRowSpan(toggleStateImage, 6);
                toggleStateImage.VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
                toggleStateImage.SetBinding(global::Xamarin.Forms.Image.SourceProperty, ToBinding(new global::Xamarin.Forms.Xaml.BindingExtension { Path = "ToggleStateCommandImage" }));
                toggleStateImage.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, ToBinding(new global::Xamarin.Forms.Xaml.BindingExtension { Path = "ShowToggleStateCommandImage" }));
                global::Xamarin.Forms.Xaml.BindingExtension toggleStateOpacityBinding = new global::Xamarin.Forms.Xaml.BindingExtension();
                toggleStateOpacityBinding.Converter = ProvideConverter("BooleanToOpacityConverter", nameScope, 144, 44, toggleStateOpacityBinding, toggleStateImage, mainGrid, viewCell);
                // The string "0.5" reaches the converter as its ConverterParameter, alongside the
                // CanExecuteToggleState value.
                toggleStateOpacityBinding.ConverterParameter = "0.5";
                toggleStateOpacityBinding.Path = "CanExecuteToggleState";
                toggleStateImage.SetBinding(global::Xamarin.Forms.VisualElement.OpacityProperty, ToBinding(toggleStateOpacityBinding));
                global::Xamarin.Forms.TapGestureRecognizer toggleStateTapGesture = new global::Xamarin.Forms.TapGestureRecognizer();
                toggleStateTapGesture.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, ToBinding(new global::Xamarin.Forms.Xaml.BindingExtension { Path = "PerformToggleState" }));
                toggleStateImage.GestureRecognizers.Add(toggleStateTapGesture);
                mainGrid.Children.Add(toggleStateImage);

                global::Xamarin.Forms.StackLayout smartDocsPanel = new global::Xamarin.Forms.StackLayout();
                // This color is read from AppTheme.Color once, while the cell is built; unlike the
                // resource lookups, it is not searched for in the page or application resources.
                smartDocsPanel.BackgroundColor = global::Quavilix.Sorbet.View.AppTheme.Color;
                global::Xamarin.Forms.Grid.SetRow(smartDocsPanel, 0);
                global::Xamarin.Forms.Grid.SetColumn(smartDocsPanel, 2);
                global::Xamarin.Forms.Grid.SetRowSpan(smartDocsPanel, 6);
                smartDocsPanel.VerticalOptions = global::Xamarin.Forms.LayoutOptions.CenterAndExpand;
                smartDocsPanel.SetBinding(global::Xamarin.Forms.VisualElement.IsVisibleProperty, ToBinding(new global::Xamarin.Forms.Xaml.BindingExtension { Path = "ShowSmartDocsThemeImage" }));
                global::Xamarin.Forms.Xaml.BindingExtension smartDocsOpacityBinding = new global::Xamarin.Forms.Xaml.BindingExtension();
                // The element chain is the binding, the panel, the grid and the cell; the image
                // inside the panel is not yet part of it.
                smartDocsOpacityBinding.Converter = ProvideConverter("BooleanToOpacityConverter", nameScope, 156, 50, smartDocsOpacityBinding, smartDocsPanel, mainGrid, viewCell);
                smartDocsOpacityBinding.ConverterParameter = "0.5";
                smartDocsOpacityBinding.Path = "CanExecuteSmartDocs";
                smartDocsPanel.SetBinding(global::Xamarin.Forms.VisualElement.OpacityProperty, ToBinding(smartDocsOpacityBinding));

                global::Xamarin.Forms.Image smartDocsImage = new global::Xamarin.Forms.Image();
                smartDocsImage.SetBinding(global::Xamarin.Forms.Image.SourceProperty, ToBinding(new global::Xamarin.Forms.Xaml.BindingExtension { Path = "SmartDocsThemeImage" }));
                global::Xamarin.Forms.TapGestureRecognizer smartDocsTapGesture = new global::Xamarin.Forms.TapGestureRecognizer();
                smartDocsTapGesture.SetBinding(global::Xamarin.Forms.TapGestureRecognizer.CommandProperty, ToBinding(new global::Xamarin.Forms.Xaml.BindingExtension { Path = "PerformSmartDocs" }));
                // A fixed CommandParameter tells PerformSmartDocs that the tap came from the parent
                // rosters list and not from another screen that uses the same command.
                smartDocsTapGesture.CommandParameter = global::Quavilix.Sorbet.ViewModel.CommandOrigin.Parent;
                smartDocsImage.GestureRecognizers.Add(smartDocsTapGesture);
                smartDocsPanel.Children.Add(smartDocsImage);
                mainGrid.Children.Add(smartDocsPanel);

                // The grid becomes the cell's content only after all its children are added. The
                // returned object is the ViewCell itself, not the grid.
                viewCell.View = mainGrid;
                return viewCell;
            }

            /// <summary>
            /// Builds one middle-column label. Its text binds to textPath, its TextColor comes from
            /// the "TextColor" resource, and its opacity comes from IsFake through
            /// BooleanToInvertedOpacityConverter. The lookup parents are the label, mainGrid and
            /// viewCell, then the page. The two position pairs go unchanged to the text-color
            /// lookup and the converter lookup. The caller must still add the returned label to
            /// mainGrid.
            /// </summary>
            private global::Xamarin.Forms.Label CreateDetailLabel(int row, string textPath, global::Xamarin.Forms.Font font, global::Xamarin.Forms.LayoutOptions verticalOptions, global::Xamarin.Forms.Internals.INameScope nameScope, int textColorLine, int textColorPosition, int opacityLine, int opacityPosition, global::Xamarin.Forms.Grid mainGrid, global::Xamarin.Forms.ViewCell viewCell)
            {
                global::Xamarin.Forms.Label label = new global::Xamarin.Forms.Label();
                global::Xamarin.Forms.Grid.SetRow(label, row);
                global::Xamarin.Forms.Grid.SetColumn(label, 1);
                label.SetBinding(global::Xamarin.Forms.Label.TextProperty, ToBinding(new global::Xamarin.Forms.Xaml.BindingExtension { Path = textPath }));
                label.SetValue(global::Xamarin.Forms.Label.FontProperty, font);
                label.TextColor = (global::Xamarin.Forms.Color)ProvideStaticResource("TextColor", global::Xamarin.Forms.Label.TextColorProperty, nameScope, textColorLine, textColorPosition, label, mainGrid, viewCell);
                label.VerticalOptions = verticalOptions;
                global::Xamarin.Forms.Xaml.BindingExtension opacityBinding = new global::Xamarin.Forms.Xaml.BindingExtension();
                opacityBinding.Converter = ProvideConverter("BooleanToInvertedOpacityConverter", nameScope, opacityLine, opacityPosition, opacityBinding, label, mainGrid, viewCell);
                opacityBinding.Path = "IsFake";
                label.SetBinding(global::Xamarin.Forms.VisualElement.OpacityProperty, ToBinding(opacityBinding));
                return label;
            }

            /// <summary>
            /// Turns a configured extension into a BindingBase. No service provider is passed, so
            /// the binding is built from the extension's own settings, such as Path, Converter and
            /// ConverterParameter, and those must all be set before this call.
            /// </summary>
            private static global::Xamarin.Forms.BindingBase ToBinding(global::Xamarin.Forms.Xaml.BindingExtension bindingExtension)
            {
                return ((global::Xamarin.Forms.Xaml.IMarkupExtension<global::Xamarin.Forms.BindingBase>)bindingExtension).ProvideValue(null);
            }

            /// <summary>
            /// Looks up a converter by key like any static resource, but gives the runtime property
            /// of BindingExtension.Converter as the target, so the value target provider reports
            /// that property as the one being set. The result is cast to IValueConverter, which
            /// throws if the resource under the key is some other kind of object.
            /// </summary>
            private global::Xamarin.Forms.IValueConverter ProvideConverter(string key, global::Xamarin.Forms.Internals.INameScope nameScope, int lineNumber, int linePosition, params object[] elements)
            {
                object converterProperty = global::System.Reflection.RuntimeReflectionExtensions.GetRuntimeProperty(typeof(global::Xamarin.Forms.Xaml.BindingExtension), "Converter");
                return (global::Xamarin.Forms.IValueConverter)ProvideStaticResource(key, converterProperty, nameScope, lineNumber, linePosition, elements);
            }

            /// <summary>
            /// Resolves one static resource for a single property assignment. It builds the parent
            /// chain, wraps it with the target property and name scope in a value target provider,
            /// and registers that provider together with the type-resolver and position services.
            /// It then asks a StaticResourceExtension for the key. Each call builds fresh
            /// providers, so nothing is kept between lookups.
            /// </summary>
            private object ProvideStaticResource(string key, object targetProperty, global::Xamarin.Forms.Internals.INameScope nameScope, int lineNumber, int linePosition, params object[] elements)
            {
                // The parents are the call's elements followed by parentValues. For example, four
                // elements plus the one page give an array of 4 + 1 = 5, with the elements at
                // indices 0 to 3 and the page at 4, so the nearest element comes first and the
                // page last.
                object[] parents = new object[elements.Length + parentValues.Length];
                global::System.Array.Copy(elements, 0, parents, 0, elements.Length);
                global::System.Array.Copy(parentValues, 0, parents, elements.Length, parentValues.Length);

                // The same provider is registered below as both IProvideValueTarget and
                // IReferenceProvider, so the target property and the name scope are reported from
                // one object.
                global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider valueTargetProvider = new global::Xamarin.Forms.Xaml.Internals.SimpleValueTargetProvider(parents, targetProperty, nameScope);

                global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver namespaceResolver = new global::Xamarin.Forms.Xaml.Internals.XmlNamespaceResolver();
                // The empty prefix maps to the forms namespace and "x" maps to the XAML namespace.
                // The three clr-namespace prefixes map to namespaces of this view assembly and of
                // the view-model assembly.
                namespaceResolver.Add("", "http://xamarin.com/schemas/2014/forms");
                namespaceResolver.Add("x", "http://schemas.microsoft.com/winfx/2009/xaml");
                namespaceResolver.Add("local", "clr-namespace:Quavilix.Sorbet.View;assembly=Quavilix.Sorbet.View");
                namespaceResolver.Add("controls", "clr-namespace:Quavilix.Sorbet.View.Controls;assembly=Quavilix.Sorbet.View");
                namespaceResolver.Add("viewModel", "clr-namespace:Quavilix.Sorbet.ViewModel;assembly=Quavilix.Sorbet");

                global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider serviceProvider = new global::Xamarin.Forms.Xaml.Internals.XamlServiceProvider();
                serviceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IProvideValueTarget), valueTargetProvider);
                serviceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IReferenceProvider), valueTargetProvider);
                // Types resolve against the assembly that contains RosterCellTemplate, so the "local" and
                // "controls" prefixes point at that assembly.
                serviceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IXamlTypeResolver), new global::Xamarin.Forms.Xaml.Internals.XamlTypeResolver(namespaceResolver, global::System.Reflection.IntrospectionExtensions.GetTypeInfo(typeof(global::Quavilix.Sorbet.View.RostersView.RosterCellTemplate)).Assembly));
                // The position pair lets a failed lookup report where it came from; it plays no
                // part in choosing the resource.
                serviceProvider.Add(typeof(global::Xamarin.Forms.Xaml.IXmlLineInfoProvider), new global::Xamarin.Forms.Xaml.Internals.XmlLineInfoProvider(new global::Xamarin.Forms.Xaml.XmlLineInfo(lineNumber, linePosition)));

                global::Xamarin.Forms.Xaml.StaticResourceExtension staticResource = new global::Xamarin.Forms.Xaml.StaticResourceExtension { Key = key };
                // The key is set before ProvideValue runs. If no parent and no application
                // resource holds the key, the extension throws rather than returning a default.
                return staticResource.ProvideValue(serviceProvider);
            }
        }
    }
}
