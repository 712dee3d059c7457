/*
 * Project id read from the JSON key ID, together with its name.
 */
using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
    public class ProjectIdData
    {
        [JsonProperty("ID")]
        public int Id { get; set; }
        public string Name { get; set; }
    }
}
