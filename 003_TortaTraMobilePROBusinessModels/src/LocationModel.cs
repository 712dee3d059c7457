namespace TortaTra.Mobile.PRO.Business.Models
{
    /// <summary>
    /// A point shown as a pin on a map, with the address it stands for.
    /// </summary>
    public class LocationModel
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public string Address { get; set; }
    }
}
