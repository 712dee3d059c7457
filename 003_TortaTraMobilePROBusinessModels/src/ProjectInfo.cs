namespace TortaTra.Mobile.PRO.Business.Models
{
    /// <summary>
    /// Project summary with its postal address, as shown on the project details and selection
    /// views.
    /// </summary>
    public class ProjectInfo
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Address { get; set; }

        public string City { get; set; }

        public string Postcode { get; set; }
    }
}
