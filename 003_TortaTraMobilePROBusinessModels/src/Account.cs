/*
 * Plain data holder for a company account: contact details, map coordinates, the responsible
 * person's details, a logo string and a favorite flag. The only computed member is
 * ResponsibleName; every other member is a settable auto-property with no checks.
 */
namespace TortaTra.Mobile.PRO.Business.Models {
    public class Account {
        public string AccountId { get; set; }
        public string Name { get; set; }
        public Coordinates Coordinates { get; set; }
        public string City { get; set; }
        public string Address { get; set; }
        public string Email { get; set; }
        public string Website { get; set; }
        public string ResponsibleFirstName { get; set; }
        public string ResponsibleLastName { get; set; }
        public string ResponsibleMobile { get; set; }
        public string ResponsibleEmail { get; set; }
        public string Description { get; set; }
        public string Logo { get; set; }
        /// <summary>
        /// Built fresh on each read by joining first and last name with one space. C# turns null
        /// into an empty string here, so a missing first name gives a leading space and two nulls
        /// give " ".
        /// </summary>
        public string ResponsibleName => ResponsibleFirstName + " " + ResponsibleLastName;
        public bool IsFavorite { get; set; }
    }
}
