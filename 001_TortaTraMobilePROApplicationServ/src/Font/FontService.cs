/*
 * Supplies fixed details of the Material Icons font file and finds icons by key in a static
 * collection.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Font;
using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using TortaTra.Mobile.PRO.Application.Services.Font.Collections;
using System.Linq;

namespace TortaTra.Mobile.PRO.Application.Services.Font
{
    public class FontService : IFontService
    {
        public string FindPathForFont()
        {
            return "/Assets/Fonts/materialicons.ttf#Material Icons";
        }
        public string FindNameForFont()
        {
            return "MaterialIcons-Regular";
        }
        public string FindNameFileForFont()
        {
            return "materialicons.ttf";
        }

        public IIcon FindIconForKey(string iconKey)
        {
            // This is a substring match, so the first icon whose key contains the text wins. For
            // example, "add" can return an "add_alert" entry listed earlier. Returns null when
            // nothing matches.
            return MaterialCollection.Icons.FirstOrDefault(x => x.Key.Contains(iconKey));
        }
    }
}
