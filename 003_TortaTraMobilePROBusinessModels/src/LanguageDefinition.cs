/*
 * Holds a display name and a culture identifier, plus a flag marking the selected language.
 */
namespace TortaTra.Mobile.PRO.Business.Models
{
    public class LanguageDefinition
    {
        public string Name { get; set; }

        public string CultureIdentifier { get; set; }

        public bool IsSelected { get; set; }
    }
}
