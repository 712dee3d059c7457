/*
 * Carries a sequence of LocationModel items and an address string, AddressToGeocode.
 */
using System.Collections.Generic;
using TortaTra.Mobile.PRO.Business.Models;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class MapParameter
    {
        public IEnumerable<LocationModel> Locations { get; set; }
        public string AddressToGeocode { get; set; }
    }
}
