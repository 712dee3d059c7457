/*
 * Carries the new project's form values to the creation call. Its fields match the business
 * Project model one for one by name and type, so a by-name map fills every field.
 */
using System;
using TortaTra.Mobile.PRO.Core.Enums;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
    /// <summary>
    /// Body of the project creation call; ParentProjectId places a sub-project under its parent.
    /// </summary>
    public class ProjectCreationData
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
        /// <summary>
        /// If left unset, this stays 0, the int default.
        /// </summary>
        public int ParentProjectId { get; set; }
    }
}
