/*
 * Keeps a map control centred on, and pinned at, the coordinates of a bound visual element view
 * model. When the binding context becomes such a view model, the view subscribes to its property
 * changes and draws the pin. Later latitude or longitude changes redraw the pin through the same
 * routine.
 */
using System.ComponentModel;
using Quavilix.Sorbet;
using Quavilix.Sorbet.View.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

// ReSharper disable once CheckNamespace
namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapVisualElementView
    {
        public MapVisualElementView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext is ViewModel.VisualElementViewModel viewModel)
            {
                // Removing the handler before adding it keeps a single subscription when the same
                // view model is bound again, so each change redraws only once.
                viewModel.PropertyChanged -= VisualElementOnPropertyChanged;
                viewModel.PropertyChanged += VisualElementOnPropertyChanged;

                PopulatePin(viewModel.Latitude, viewModel.Longitude);
            }
        }

        void VisualElementOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (BindingContext is ViewModel.VisualElementViewModel viewModel)
            {
                switch (e.PropertyName)
                {
                    // Only coordinate changes redraw the pin, so a changed Title or Prompt shows
                    // up only at the next coordinate change or rebind.
                    case nameof(viewModel.Latitude):
                    case nameof(viewModel.Longitude):
                        PopulatePin(viewModel.Latitude, viewModel.Longitude);
                        break;
                }
            }
        }

        void PopulatePin(double latitude, double longitude)
        {
            try
            {
                if (BindingContext is ViewModel.VisualElementViewModel viewModel)
                {
                    var position = new Position(latitude, longitude);
                    // Centres the view on the point with a radius of 0.1 miles.
                    MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMiles(0.1)));
                    // Clearing first leaves the new pin as the only one on the map.
                    MyMap.Pins.Clear();

                    var pin = new Pin
                    {
                        Label = viewModel.Title,
                        Position = position,
                        Address = viewModel.Prompt
                    };
                    MyMap.Pins.Add(pin);
                }
            }
            catch (System.Exception x)
            {
                // nothing we can do...
                x.Tag(nameof(PopulatePin));
                // Any failure while moving the map or adding the pin hides the map, and the
                // exception does not leave this handler.
                MyMap.IsVisible = false;
            }
        }
    }
}
