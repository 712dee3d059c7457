/*
 * Holds a name and a URL string for an image.
 */
namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class ImageParameter
    {
        public string Name { get; set; }
        public string Url { get; set; }
    }
}
