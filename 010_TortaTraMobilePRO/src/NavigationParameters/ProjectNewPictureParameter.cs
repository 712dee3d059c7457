/*
 * Carries an ImageInfo, a title and description for that image, and a nullable project id.
 */
using TortaTra.Mobile.PRO.Application.Models.UserInterface;

namespace TortaTra.Mobile.PRO.NavigationParameters
{
    public class ProjectNewPictureParameter
    {
        public ImageInfo ImageInfo { get; set; }
        public string ImageTitle { get; set; }
        public string ImageDescription { get; set; }
        public int? ProjectId { get; set; }
    }
}
