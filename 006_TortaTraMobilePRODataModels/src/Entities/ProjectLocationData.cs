/*
 * Location entry that implements IProjectLocationData, so code typed to that interface can read
 * Coordinates and FullAddress. The other fields carry a parent id, a type, a distance and an
 * access flag.
 */
using System;
using Newtonsoft.Json;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.Models.Interfaces;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
    public class ProjectLocationData : IProjectLocationData
    {
        public int Id { get; set; }
        public int ParentId { get; set; }
        public string Name { get; set; }
        public ProjectDataType Type { get; set; }
        public GeoAddressData Coordinates { get; set; }
        public string FullAddress { get; set; }
        public double Distance { get; set; }
        public bool IsNotAccessibleByUser { get; set; }
    }
}
