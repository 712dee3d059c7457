using TortaTra.Mobile.PRO.Core.Enums;
using System;

namespace TortaTra.Mobile.PRO.Business.Models
{
    /// <summary>
    /// A new project as the create form fills it in; mapped by name to the creation data sent to
    /// the server. ParentProjectId and ProjectType place it in the project hierarchy.
    /// </summary>
    public class Project
    {
        public string Name { get; set; }

        public string ProjectIdName { get; set; }

        public string Email { get; set; }

        public string PhoneNumber { get; set; }

        public string Address { get; set; }

        public string PostalCode { get; set; }

        public string City { get; set; }

        public DateTime StartDate { get; set; }

        public DateTime EstimatedEndDate { get; set; }

        public string ResponsibleName { get; set; }

        public string ResponsibleEmail { get; set; }

        public string ResponsiblePhoneNumber { get; set; }

        public ProjectDataType ProjectType { get; set; }

        public int ParentProjectId { get; set; }
    }
}
