/*
 * Shows a map of the locations passed in a MapParameter and can add the results of geocoding a
 * street address. When the combined list is empty, it sets NoLocationsAvailable.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Location;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.Resources;
using System.Collections.Generic;
using System.Linq;

namespace TortaTra.Mobile.PRO.ViewModels.Map
{
    public class MapViewModel : ViewModelBase, IParameterizedViewModel<MapParameter>
    {
        private readonly IMappingService _mappingService;
        private IEnumerable<LocationModel> _locations;
        private bool _noLocationsAvailable;

        public override string PageTitle => Resources.Resources.Location;
        public override bool RequiresAuthentication => false;

        public IEnumerable<LocationModel> Locations
        {
            get => _locations;
            set => SetProperty(ref _locations, value);
        }

        public bool NoLocationsAvailable
        {
            get => _noLocationsAvailable;
            set => SetProperty(ref _noLocationsAvailable, value);
        }

        public MapViewModel(IMappingService mappingService)
        {
            _mappingService = mappingService;
        }

        public async void ConfigureView(MapParameter mapViewParameter)
        {
            // The given locations go into a new list, or an empty list when none were passed.
            // Geocoded results can then be appended without changing the caller's sequence.
            var locations = mapViewParameter.Locations?.ToList() ?? new List<LocationModel>();

            // Geocoding runs only for a non-blank address. IsBusy is cleared in finally even if
            // the geocoding call throws.
            if (!string.IsNullOrWhiteSpace(mapViewParameter.AddressToGeocode))
            {
                IsBusy = true;
                try
                {
                    var geocodedAddressLocations = await _mappingService.GeocodeStreetAddressAsync(mapViewParameter.AddressToGeocode);
                    locations.AddRange(geocodedAddressLocations);
                }
                finally
                {
                    IsBusy = false;
                }
            }

            Locations = locations;

            // For example, no passed locations and a blank address give an empty list, so the flag
            // becomes true. Otherwise the flag is left as it is.
            if (!Locations.Any()) NoLocationsAvailable = true;
        }
    }
}
