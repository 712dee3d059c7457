/*
 * Contract for any type with coordinates and a full address; ProjectLocationData implements it.
 */
using TortaTra.Mobile.PRO.Data.Models.Entities;

namespace TortaTra.Mobile.PRO.Data.Models.Interfaces
{
    public interface IProjectLocationData
    {
        GeoAddressData Coordinates { get; set; }
        string FullAddress { get; set; }
    }
}
