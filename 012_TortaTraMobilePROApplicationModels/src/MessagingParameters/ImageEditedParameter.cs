using TortaTra.Mobile.PRO.Application.Models.UserInterface;

namespace TortaTra.Mobile.PRO.Application.Models.MessagingParameters
{
    /// <summary>
    /// A new picture after editing, with its title and description.
    /// </summary>
    public class ImageEditedParameter
    {
        public ImageInfo ImageInfo { get; set; }

        public string ImageTitle { get; set; }

        public string ImageDescription { get; set; }
    }
}
