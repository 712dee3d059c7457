using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.Models.Interfaces;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
    /// <summary>
    /// Row of the project hierarchy or of a product's projects; Type tells projects from other
    /// rows. For a document row, Data and Name each hold two parts joined by '|'.
    /// </summary>
    public class ProjectData : IProjectLocationData
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public ProjectDataType Type { get; set; }
        public string Data { get; set; }
        public string ProjectIds { get; set; }
        public GeoAddressData Coordinates { get; set; }
        public string FullAddress { get; set; }
        public bool IsNotAccessibleByUser { get; set; }
        public bool IsImported { get; set; }
        public int SubprojectsCount { get; set; }
    }
}
