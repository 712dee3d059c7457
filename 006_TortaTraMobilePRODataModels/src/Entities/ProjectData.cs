using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.Models.Interfaces;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
    /// <summary>
    /// One row of the project hierarchy; Type tells a project from its sub-projects and other
    /// rows. A document row carries its path in Data.
    /// </summary>
    public class ProjectData : IProjectLocationData
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string ProjectIds { get; set; }

        public ProjectDataType Type { get; set; }

        public GeoAddressData Coordinates { get; set; }

        public string FullAddress { get; set; }

        public bool IsNotAccessibleByUser { get; set; }

        public bool IsImported { get; set; }

        public int SubprojectsCount { get; set; }

        public string Data { get; set; }
    }
}
