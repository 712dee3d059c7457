/*
 * Name, email and mobile of a responsible person, each a plain string under its default JSON name.
 */
using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
    public class ResponsibleData
    {
        public string ResponsibleName { get; set; }

        public string ResponsibleEmail { get; set; }

        public string ResponsibleMobile { get; set; } 
    }
}
