/*
 * Geocodes a free-text street address with the Xamarin.Forms.Maps geocoder and returns one
 * location model per position it finds.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Interfaces.Location;
using TortaTra.Mobile.PRO.Business.Models;
using Xamarin.Forms.Maps;

namespace TortaTra.Mobile.PRO.Application.Services.Location
{
    public class MappingService : IMappingService
    {
        /// <summary>
        /// Geocodes the street address asynchronous.
        /// </summary>
        /// <param name="address">The address.</param>
        /// <returns></returns>
        public async Task<IEnumerable<LocationModel>> GeocodeStreetAddressAsync(string address)
        {
            // An ambiguous address may yield several positions.
            IEnumerable<Position> positions = await new Geocoder()
              .GetPositionsForAddressAsync(address);

            var locationModels = new List<LocationModel>();

            foreach (var position in positions)
            {
                // Each model stores the caller's input text as its Address, so all matches share
                // it.
                var locationModel = new LocationModel()
                {
                    Latitude = position.Latitude,
                    Longitude = position.Longitude,
                    Address = address
                };

                locationModels.Add(locationModel);
            }

            // Empty when no positions were found.
            return locationModels;
        }
    }
}
