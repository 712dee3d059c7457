namespace TortaTra.Mobile.PRO.Business.Models
{
    /// <summary>
    /// A company invited to a project, with its postal address.
    /// </summary>
    public class InvitedCompanyInfo
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string Address { get; set; }

        public string City { get; set; }

        public string Postcode { get; set; }
    }
}
