using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Application.Models.UserInterface
{
    /// <summary>
    /// A picture taken or picked on the device: the file it was saved to, or only its image
    /// source when it came from the gallery.
    /// </summary>
    public class ImageInfo
    {
        public ImageSource ImageSource { get; set; }

        public string FilePath { get; set; }
    }
}
