namespace TortaTra.Mobile.PRO.Application.Models.ViewModels
{
    /// <summary>
    /// What the project details tab shows: the project and the person responsible for it.
    /// </summary>
    public class ProjectDetailsModel
    {
        public int Id { get; set; }

        public string Name { get; set; }

        public string ProjectIds { get; set; }

        public string Postcode { get; set; }

        public string Address { get; set; }

        public string City { get; set; }

        public string ResponsibleName { get; set; }

        public string ResponsibleEmail { get; set; }
    }
}
