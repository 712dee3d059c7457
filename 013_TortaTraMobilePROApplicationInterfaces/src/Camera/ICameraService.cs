using TortaTra.Mobile.PRO.Application.Models.UserInterface;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Application.Interfaces.Camera
{
    /// <summary>
    /// The device camera; a cancelled capture gives null.
    /// </summary>
    public interface ICameraService
    {
        Task<ImageInfo> TakePictureAsync(string imageName = null);
    }
}
