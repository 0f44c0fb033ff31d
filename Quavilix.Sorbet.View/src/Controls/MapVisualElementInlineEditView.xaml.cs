/*
 * Shows a map with one pin for the VisualElementViewModel bound as this frame's context. When the
 * context is set, it hooks the model's property changes and places the pin; later Latitude or
 * Longitude changes place it again. Each placement recenters the map and replaces any earlier pin,
 * and a failure hides the map.
 */
using System;
using System.ComponentModel;
using Quavilix.Sorbet.Service;
using Quavilix.Sorbet.View;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using Map = Xamarin.Forms.Maps.Map;

namespace Quavilix.Sorbet.View.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MapVisualElementInlineEditView:Frame
    {
        public MapVisualElementInlineEditView()
        {
            InitializeComponent();
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            var model = BindingContext as VisualElementViewModel;
            if (model != null)
            {
                // Removing before adding keeps a single handler when the same model is bound
                // again, so one coordinate change repins once.
                model.PropertyChanged -= VisualElementOnPropertyChanged;
                model.PropertyChanged += VisualElementOnPropertyChanged;
                PopulatePin(model.Latitude, model.Longitude);
            }
        }

        void VisualElementOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var model = BindingContext as VisualElementViewModel;
            if (model != null)
            {
                switch (e.PropertyName)
                {
                    case nameof(model.Latitude):
                    case nameof(model.Longitude):
                        PopulatePin(model.Latitude, model.Longitude);
                        break;
                }
            }
        }

        void PopulatePin(double latitude, double longitude)
        {
            try
            {
                var model = BindingContext as VisualElementViewModel;
                if (model != null)
                {
                    var position = new Position(latitude, longitude);
                    // A 0.1-mile radius around the point makes the visible region about 0.2 miles
                    // across.
                    MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMiles(0.1)));
                    // Clearing first keeps exactly one pin on the map.
                    MyMap.Pins.Clear();
                    MyMap.Pins.Add(new Xamarin.Forms.Maps.Pin()
                    {
                        Label = model.Title,
                        Position = position,
                        Address = model.Prompt
                    });
                }
            }
            catch (Exception ex)
            {
                ex.Tag(nameof(PopulatePin));
                // Nothing in this view makes the map visible again, even after a later successful
                // placement.
                MyMap.IsVisible = false;
            }
        }
    }
}
