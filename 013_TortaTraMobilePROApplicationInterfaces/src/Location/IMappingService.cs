using TortaTra.Mobile.PRO.Business.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Application.Interfaces.Location
{
    /// <summary>
    /// Finds the positions of a street address.
    /// </summary>
    public interface IMappingService
    {
        Task<IEnumerable<LocationModel>> GeocodeStreetAddressAsync(string address);
    }
}
