/*
 * Shows a set of location models as pins on a map and frames the view around them. Assigning the
 * bindable Locations property triggers LocationsChanged, which rebuilds the pins from scratch and
 * then recenters the map. CenterOnLocations takes the bounding box of all coordinates and uses
 * CalcDistance to size the visible radius. Separately, the constructor asks for location
 * permission and turns on the user marker only if permission is granted.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using TortaTra.Mobile.PRO.Application.Interfaces.Permissions;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.DependencyResolution;
using TortaTra.Mobile.PRO.Extensions;
using System;

namespace TortaTra.Mobile.PRO.Views.Maps
{
    public class MapView : Map
    {
        private readonly IPermissionService _permissionService;

        public static readonly BindableProperty LocationsProperty =
                BindableProperty.Create(nameof(Locations), typeof(IEnumerable<LocationModel>),
                    typeof(MapView), propertyChanged: LocationsChanged, defaultBindingMode: BindingMode.OneWay);

        private const double EarthRadiusInKilometers = 6367.0;

        public IEnumerable<LocationModel> Locations
        {
            // GetValue here is an extension from TortaTra.Mobile.PRO.Extensions.
            get => this.GetValue<IEnumerable<LocationModel>>(LocationsProperty);
            set => base.SetValue(LocationsProperty, value);
        }

        public MapView()
        {
            _permissionService = DependencyResolver.Resolve<IPermissionService>();

            // The permission result arrives on a continuation, which may not run on the UI thread.
            // That is why setting IsShowingUser is marshalled back to the main thread.
            _permissionService.GetLocationPermissionAsync().ContinueWith(task =>
            {
                if (task.Result)
                {
                    Device.BeginInvokeOnMainThread(() => IsShowingUser = true);
                }
            });

            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
        }

        public static void LocationsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (!(bindable is MapView mapView))
                return;

            // Pins are cleared before the null or empty check, so old pins disappear even when
            // Locations becomes empty. Returning early on empty also keeps Min and Max in
            // CenterOnLocations from running on an empty list, which would throw.
            mapView.Pins.Clear();

            if (mapView.Locations == null || !mapView.Locations.Any())
                return;

            foreach (var locationModel in mapView.Locations)
                mapView.AddPin(locationModel);

            mapView.CenterOnLocations();
        }

        public void AddPin(LocationModel locationModel, string pinLabel = null)
        {
            // When pinLabel is null, the pin label falls back to the model's Address.
            Pins.Add(new Pin
            {
                Position = new Position(locationModel.Latitude, locationModel.Longitude),
                Label = pinLabel ?? locationModel.Address
            });
        }

        public void CenterOnLocation(LocationModel locationModel)
        {
            // The Distance constructor takes meters, so this shows a 100 m radius around the
            // point.
            MoveToRegion(MapSpan.FromCenterAndRadius(new Position(locationModel.Latitude, locationModel.Longitude), new Distance(100)));
        }

        private void CenterOnLocations()
        {
            List<double> latitudes = new List<double>();
            List<double> longitudes = new List<double>();

            foreach (var locationModel in Locations)
            {
                latitudes.Add(locationModel.Latitude);
                longitudes.Add(locationModel.Longitude);
            }

            var minLatitude = latitudes.Min();
            var maxLatitude = latitudes.Max();


            var minLongitude = longitudes.Min();
            var maxLongitude = longitudes.Max();

            // The center is the midpoint of the bounding box. For example, latitudes 10 and 20
            // give a center latitude of 15.
            var centerLatitude = (minLatitude + maxLatitude) / 2;
            var centerLongitude = (minLongitude + maxLongitude) / 2;

            var distance = CalcDistance(minLatitude, minLongitude, maxLatitude, maxLongitude);

            // The radius is 0.7 times the corner-to-corner distance. For example, a 10 km diagonal
            // gives a 7 km radius.
            MoveToRegion(MapSpan.FromCenterAndRadius(new Position(centerLatitude, centerLongitude), Distance.FromKilometers(distance * 0.7)));
        }

        private double ToRadian(double val)
        {
            return (Math.PI / 180) * val;
        }

        private double DiffRadian(double val1, double val2)
        {
            return ToRadian(val2) - ToRadian(val1);
        }

        private double CalcDistance(double lat1, double lng1, double lat2, double lng2)
        {
            // This is the haversine formula, and its result is in kilometers. Math.Min(1, …) keeps
            // the Asin argument within its domain when rounding pushes it slightly above 1.
            return 2 * EarthRadiusInKilometers * Math.Asin(Math.Min(1, Math.Sqrt(
                Math.Pow(Math.Sin(DiffRadian(lat1, lat2) / 2.0), 2.0) +
                        Math.Cos(ToRadian(lat1)) * Math.Cos(ToRadian(lat2)) *
                        Math.Pow(Math.Sin(DiffRadian(lng1, lng2) / 2.0), 2.0))));
        }
    }
}
