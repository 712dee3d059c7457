using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Application.Interfaces.Permissions
{
    /// <summary>
    /// Asks the user for the device permissions the app needs; true when granted.
    /// </summary>
    public interface IPermissionService
    {
        Task<bool> GetCameraAccessPermissionAsync();
        Task<bool> GetLocationPermissionAsync();
    }
}
