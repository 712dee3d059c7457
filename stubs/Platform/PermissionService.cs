// Stand-in for the phone's platform (the Android/iOS head): its permission prompts.
using System;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Application.Interfaces.Permissions;

namespace TortaTra.Mobile.PRO.Platform
{
    /// <summary>
    /// Asks the user for a permission; the user answers as the host set in
    /// PhonePlatform.PermissionsGranted.
    /// </summary>
    internal sealed class PermissionService : IPermissionService
    {
        public Task<bool> GetCameraAccessPermissionAsync() => Ask("camera");

        public Task<bool> GetLocationPermissionAsync() => Ask("location");

        private static Task<bool> Ask(string permission)
        {
            var granted = PhonePlatform.PermissionsGranted;
            Console.WriteLine($"[permission] {permission}: {(granted ? "granted" : "denied")}");
            return Task.FromResult(granted);
        }
    }
}
