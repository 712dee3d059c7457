// Stand-in for the phone's platform (the Android/iOS head): the system's styles.
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace TortaTra.Mobile.PRO.Platform
{
    /// <summary>
    /// The resources a phone lends every Application (its styles); none are defined here.
    /// </summary>
    internal sealed class SystemResourcesProvider : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }
}
