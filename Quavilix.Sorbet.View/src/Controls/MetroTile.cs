/*
 * Draws a tile as a transparent button laid over an image. Its text, image and font size are
 * worked out by ShowValue from _valueIndex, which is either -1 or an index into MetroTileValues.
 * StartAnimation, called from outside, shows a value for a while and then goes back to the tile's
 * own content. A tap either runs Command or starts a one-second step timer through the values. The
 * static AnimationInProgress flag is shared by every tile, and _countingDown belongs to one tile.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace Quavilix.Sorbet.View.Controls
{
    /// <summary>
    /// A home-screen tile: a button, showing the tile's text, over an image. A dynamic tile steps through
    /// its MetroTileValues when HomeView asks it to animate. A tile with a TimerElapsedCommand
    /// counts down through its values when tapped and runs that command at the end (the SOS tile);
    /// any other tile runs Command at once.
    /// </summary>
    public class MetroTile : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(MetroTile), null, propertyChanged: OnContentChanged);

        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(string), typeof(MetroTile), null, propertyChanged: OnContentChanged);

        public static readonly BindableProperty MetroTileValuesProperty =
            BindableProperty.Create(nameof(MetroTileValues), typeof(List<MetroTileValue>), typeof(MetroTile), null, propertyChanged: OnMetroTileValuesChanged);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(MetroTile), null);

        public static readonly BindableProperty TimerElapsedCommandProperty =
            BindableProperty.Create(nameof(TimerElapsedCommand), typeof(ICommand), typeof(MetroTile), null);

        public static readonly BindableProperty IsDynamicProperty =
            BindableProperty.Create(nameof(IsDynamic), typeof(bool), typeof(MetroTile), true);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(MetroTile), 18d, propertyChanged: OnContentChanged);

        /// <summary>
        /// Shared by all tiles, so only one tile animates at a time.
        /// </summary>
        public static bool AnimationInProgress { get; set; }

        /// <summary>
        /// How long an animated value stays shown, and how long the pause is before the caller's
        /// callback runs.
        /// </summary>
        private static readonly TimeSpan ValueDuration = TimeSpan.FromSeconds(3);
        private static readonly TimeSpan CountDownStep = TimeSpan.FromSeconds(1);

        private readonly Button _button;
        private readonly Image _image;
        /// <summary>
        /// -1 means the tile's own Text and Source. Any other value is a position in
        /// MetroTileValues.
        /// </summary>
        private int _valueIndex = -1;
        private bool _countingDown;

        public MetroTile()
        {
            _image = new Image { HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center };
            // The button is added to the grid after the image and is transparent, so it lies on
            // top and catches every tap while the image shows through.
            _button = new Button { BackgroundColor = Color.Transparent };
            _button.Command = new Command(OnTapped);

            var grid = new Grid();
            grid.Children.Add(_image);
            grid.Children.Add(_button);
            Content = grid;

            // Property callbacks do not fire for defaults, so this first call applies the default
            // font size of 18.
            ShowValue();
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string Source
        {
            get => (string)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public List<MetroTileValue> MetroTileValues
        {
            get => (List<MetroTileValue>)GetValue(MetroTileValuesProperty);
            set => SetValue(MetroTileValuesProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        public ICommand TimerElapsedCommand
        {
            get => (ICommand)GetValue(TimerElapsedCommandProperty);
            set => SetValue(TimerElapsedCommandProperty, value);
        }

        public bool IsDynamic
        {
            get => (bool)GetValue(IsDynamicProperty);
            set => SetValue(IsDynamicProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }

        /// <summary>
        /// These styles go straight to the inner controls and are not bindable properties.
        /// </summary>
        public Style ButtonStyle
        {
            get => _button.Style;
            set => _button.Style = value;
        }

        public Style ImageStyle
        {
            get => _image.Style;
            set => _image.Style = value;
        }

        /// <summary>
        /// Shows the tile's next value for a while, then its own text and image again, and hands
        /// back to the caller through callback (run once, by a timer).
        /// </summary>
        public void StartAnimation(Func<bool> callback)
        {
            var values = MetroTileValues;
            if (values == null || values.Count == 0)
            {
                // A tile with no values shows no change and leaves AnimationInProgress untouched.
                // The callback still runs after ValueDuration, so the caller's cycle goes on.
                Device.StartTimer(ValueDuration, callback);
                return;
            }

            AnimationInProgress = true;
            // Example: from -1 with 3 values, the index becomes (−1 + 1) % 3 = 0.
            _valueIndex = (_valueIndex + 1) % values.Count;
            ShowValue();

            // Timeline: the value shows for 3 s, then the own content comes back, and the callback
            // runs 3 s after that, 6 s after the start in all.
            Device.StartTimer(ValueDuration, () =>
            {
                _valueIndex = -1;
                ShowValue();
                AnimationInProgress = false;
                Device.StartTimer(ValueDuration, callback);
                // Returning false stops this timer; whether the callback's own timer repeats
                // depends on what the callback returns.
                return false;
            });
        }

        private void OnTapped()
        {
            // With no TimerElapsedCommand, a tap is a plain command tap and needs no count-down
            // state.
            if (TimerElapsedCommand == null)
            {
                if (Command != null && Command.CanExecute(null))
                {
                    Command.Execute(null);
                }
                return;
            }

            // A second tap during the count-down changes nothing.
            if (_countingDown)
            {
                return;
            }

            _countingDown = true;
            // The first value shows at once, on the tap itself.
            _valueIndex = 0;
            ShowValue();
            Device.StartTimer(CountDownStep, () =>
            {
                var count = MetroTileValues?.Count ?? 0;
                // Example with 3 values: the tap shows index 0, the tick at 1 s shows index 1, the
                // tick at 2 s shows index 2, and the tick at 3 s goes back to the own content and
                // runs the command. With no values, the command runs after 1 s.
                if (_valueIndex + 1 < count)
                {
                    _valueIndex++;
                    ShowValue();
                    return true;
                }

                _countingDown = false;
                _valueIndex = -1;
                ShowValue();
                if (TimerElapsedCommand != null && TimerElapsedCommand.CanExecute(null))
                {
                    TimerElapsedCommand.Execute(null);
                }
                return false;
            });
        }

        /// <summary>
        /// Index -1 shows the tile's own text and image; otherwise the value at the index: an image
        /// value replaces the image, any other value the text (a count-down as the time left).
        /// </summary>
        private void ShowValue()
        {
            var text = Text;
            var image = Source;
            var fontSize = FontSize;

            var values = MetroTileValues;
            if (_valueIndex >= 0 && values != null && _valueIndex < values.Count)
            {
                var value = values[_valueIndex];
                switch (value.Type)
                {
                    case MetroTileValueType.Image:
                        // An image value carries the file name in its Text, and the tile's text
                        // stays as it is.
                        image = value.Text;
                        break;

                    case MetroTileValueType.CountDown:
                        var left = value.EndDateTime - DateTime.Now;
                        // Example: 26 h 5 min left gives "PreText 26:05", because whole hours are
                        // counted past 24. The text is computed only when ShowValue runs and is
                        // not refreshed in between.
                        text = left > TimeSpan.Zero
                            ? $"{value.PreText} {(int)left.TotalHours:00}:{left.Minutes:00}"
                            : value.PostText;
                        break;

                    default:
                        text = value.Text;
                        break;
                }

                // A value's own positive font size overrides the tile's for as long as that value
                // is shown.
                if (value.FontSize > 0)
                {
                    fontSize = value.FontSize;
                }
            }

            _button.Text = text;
            _button.FontSize = fontSize;
            // A null or empty name clears the image instead of loading a file.
            _image.Source = string.IsNullOrEmpty(image) ? null : ImageSource.FromFile(image);
        }

        private static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            ((MetroTile)bindable).ShowValue();
        }

        private static void OnMetroTileValuesChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var tile = (MetroTile)bindable;
            // Resetting the index keeps a position from the old list from being used with the new
            // list.
            tile._valueIndex = -1;
            tile.ShowValue();
        }
    }
}
