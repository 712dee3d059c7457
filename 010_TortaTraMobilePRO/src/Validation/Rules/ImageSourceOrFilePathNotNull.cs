/*
 * Passes an ImageInfo with a FilePath or an ImageSource set, either one being enough. A null
 * ImageInfo, or one where both are null, fails. An empty FilePath string still passes, because
 * only null is tested.
 */
using TortaTra.Mobile.PRO.Application.Models.UserInterface;

namespace TortaTra.Mobile.PRO.Validation.Rules
{
    public class ImageSourceOrFilePathNotNull : IValidationRule<ImageInfo>
    {
        public string ValidationMessage { get; set; }

        public bool Check(ImageInfo value)
        {
            if (value == null)
            {
                return false;
            }

            if (value.FilePath != null)
            {
                return true;
            }

            if (value.ImageSource != null)
            {
                return true;
            }

            return false;
        }
    }
}
