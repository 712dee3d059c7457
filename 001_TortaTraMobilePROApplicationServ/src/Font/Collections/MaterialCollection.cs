using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using System.Collections.Generic;
using System.Linq;

namespace TortaTra.Mobile.PRO.Application.Services.Font.Collections
{
    /// <summary>
    /// The icons of the Material Icons font (materialicons.ttf) that the app shows, each keyed by
    /// the icon's name in the font, in alphabetical order.
    /// </summary>
    public static class MaterialCollection
    {
        public static IEnumerable<IIcon> Icons { get; } = new[]
        {
            "account_circle", "add", "call", "camera_alt", "card_travel", "cast", "category", "check",
            "check_box", "check_box_outline_blank", "close", "delete", "edit", "email", "event",
            "favorite", "favorite_border", "filter_list", "find_in_page", "flash_off", "flash_on",
            "folder", "folder_shared", "help_outline", "info", "keyboard_arrow_left",
            "keyboard_arrow_right", "language", "layers", "location_on", "lock", "mail_outline",
            "more_vert", "not_interested", "photo_camera", "pin_drop", "playlist_add",
            "playlist_add_check", "remove_red_eye", "search", "send", "settings", "share", "warning"
        }.Select(key => (IIcon)new MaterialIcon(key)).ToList();
    }

    /// <summary>
    /// An icon of the Material Icons font.
    /// </summary>
    public class MaterialIcon : IIcon
    {
        public MaterialIcon(string key)
        {
            Key = key;
        }

        public string Key { get; }
    }
}
