// Stand-in for Xamarin.Forms.Maps' Map: with no map tiles to draw, it shows the region it is
// moved to and each of its pins as text. Built from Xamarin.Forms views.
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;

namespace Xamarin.Forms.Maps
{
    public class Map : ContentView
    {
        public static readonly BindableProperty MapTypeProperty =
            BindableProperty.Create(nameof(MapType), typeof(MapType), typeof(Map), MapType.Street,
                propertyChanged: (bindable, oldValue, newValue) => ((Map)bindable).ShowRegion());

        /// <summary>
        /// The stand-in has no location of its own to show; Quavilix.Sorbet.View sets this to false.
        /// </summary>
        public static readonly BindableProperty IsShowingUserProperty =
            BindableProperty.Create(nameof(IsShowingUser), typeof(bool), typeof(Map), false);

        private readonly Label _region = new Label();
        private readonly StackLayout _pins = new StackLayout();

        public Map()
        {
            Pins.CollectionChanged += (sender, e) => ShowPins();
            Content = new StackLayout { Children = { _region, _pins } };
            ShowRegion();
        }

        public MapType MapType
        {
            get => (MapType)GetValue(MapTypeProperty);
            set => SetValue(MapTypeProperty, value);
        }

        public bool IsShowingUser
        {
            get => (bool)GetValue(IsShowingUserProperty);
            set => SetValue(IsShowingUserProperty, value);
        }

        public ObservableCollection<Pin> Pins { get; } = new ObservableCollection<Pin>();

        /// <summary>
        /// The region last moved to; null until MoveToRegion is called.
        /// </summary>
        public MapSpan VisibleRegion { get; private set; }

        public void MoveToRegion(MapSpan mapSpan)
        {
            VisibleRegion = mapSpan;
            ShowRegion();
        }

        private void ShowRegion()
        {
            _region.Text = VisibleRegion == null
                ? $"{MapType} map"
                : string.Format(CultureInfo.InvariantCulture, "{0} map centred on {1:F6}, {2:F6}, radius {3:F0} m",
                    MapType, VisibleRegion.Center.Latitude, VisibleRegion.Center.Longitude, VisibleRegion.Radius.Meters);
        }

        private void ShowPins()
        {
            _pins.Children.Clear();
            foreach (var pin in Pins.ToList())
            {
                _pins.Children.Add(new Label
                {
                    Text = string.Format(CultureInfo.InvariantCulture, "Pin: {0} ({1:F6}, {2:F6})",
                        pin.Label, pin.Position.Latitude, pin.Position.Longitude)
                });

                if (!string.IsNullOrEmpty(pin.Address))
                {
                    _pins.Children.Add(new Label { Text = pin.Address });
                }
            }
        }
    }
}
