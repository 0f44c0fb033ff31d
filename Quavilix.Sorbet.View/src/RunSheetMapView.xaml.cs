/*
 * Shows the job bound as this page's BindingContext on a map whenever the page appears, centring
 * on its coordinates and placing a single labelled pin. Any exception while placing the pin is
 * tagged and the map is hidden. Event-handler wiring is passed on to the same job view model.
 */
using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using Quavilix.Sorbet.View.Controls;
using Quavilix.Sorbet.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace Quavilix.Sorbet.View
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class RunSheetMapView : TidyContentPage
    {
        public RunSheetMapView()
        {
            InitializeComponent();
       }

        protected override void OnAppearing(object sender, EventArgs eventArgs)
        {
            base.OnAppearing(sender, eventArgs);

            try
            {
               PlacePin();
            }
            catch (Exception ex)
            {
                ex.Tag();
                // The exception goes no further than OnAppearing, so the page still shows, just
                // without the map.
                MyMap.IsVisible = false;
            }
        }

        void PlacePin()
        {
           // If BindingContext is null or not a RunSheetJobViewModel, nothing changes and the map
           // keeps its previous region and pins.
           var job = BindingContext as RunSheetJobViewModel;

           if (job != null)
           {
               var latitude = job.Latitude;
               var longitude = job.Longitude;

               var position = new Position(latitude, longitude);

               // Centre on the site
                MyMap.MoveToRegion(MapSpan.FromCenterAndRadius(position, Distance.FromMiles(0.1)));

               // remove any existing pins.
               MyMap.Pins.Clear();

                // add site position
                var pin = new Pin
                {
                    Label = job.SiteText,
                    Position = position,
                    Address = job.AddressText
                };
                // Because the pins were cleared first, each appearance leaves exactly one pin, for
                // the current job.
                MyMap.Pins.Add(pin);

            }
        }

        protected override void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Override base method; nothing is handled here.
        }

        protected override void AttachPropertyChanged()
        {
            var job = BindingContext as RunSheetJobViewModel;

            // The null-conditional call makes this a no-op when there is no job view model, and
            // the same holds on detach.
            job?.AttachEventHandlers();
        }

        protected override void DetachPropertyChanged()
        {
            var job = BindingContext as RunSheetJobViewModel;

            job?.DetachEventHandlers();
        }
    }
}
