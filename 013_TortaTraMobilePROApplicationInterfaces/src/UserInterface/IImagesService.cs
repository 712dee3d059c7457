using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Application.Interfaces.UserInterface
{
    /// <summary>
    /// The app's bundled icon images.
    /// </summary>
    public interface IImagesService
    {
        Task<ImageSource> GetImageSourceAsync(AppIcon appIcon);
    }
}
