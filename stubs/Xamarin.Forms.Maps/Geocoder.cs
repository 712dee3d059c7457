// Stands in for Xamarin.Forms.Maps' Geocoder, which is not served. MappingService asks it for the
// positions of a street address. On a phone the device's geocoding service answers; this machine
// has none, so every address yields no position (MappingService then returns no locations).
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Forms.Maps
{
    /// <summary>
    /// Turns a street address into the positions it may stand for.
    /// </summary>
    public class Geocoder
    {
        public Task<IEnumerable<Position>> GetPositionsForAddressAsync(string address)
            => Task.FromResult(Enumerable.Empty<Position>());
    }
}
