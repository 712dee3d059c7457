/*
 * Holds an image's path, name and Xamarin.Forms ImageSource, together with a string key,
 * DeleteOperationMessageKey.
 */
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class ImageSelectionParameter
    {
        public string ImagePath { get; set; }
        public string DeleteOperationMessageKey { get; set; }
        public string ImageName { get; set; }
        public ImageSource ImageSource { get; set; }
    }
}
