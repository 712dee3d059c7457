using System.Threading.Tasks;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Application.Interfaces.Media
{
    /// <summary>
    /// The device's picture gallery; closing the picker without a choice gives null.
    /// </summary>
    public interface IMediaService
    {
        Task<StreamImageSource> PickPictureAsync();
    }
}
