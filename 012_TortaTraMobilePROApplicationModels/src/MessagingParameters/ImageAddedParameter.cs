using TortaTra.Mobile.PRO.Application.Models.UserInterface;

namespace TortaTra.Mobile.PRO.Application.Models.MessagingParameters
{
    /// <summary>
    /// A picture uploaded to a project; PictureId is the id the server gave it.
    /// </summary>
    public class ImageAddedParameter
    {
        public ImageInfo ImageInfo { get; set; }

        public string ImageTitle { get; set; }

        public string ImageDescription { get; set; }

        public int ProjectId { get; set; }

        public int PictureId { get; set; }
    }
}
