// Stands in for Xam.Plugin.Connectivity's CrossConnectivity (namespace Plugin.Connectivity), which
// is not served. The app reads IsSupported, Current.IsConnected and Current.ConnectivityChanged
// (InitialViewModel, ExceptionHandlingService); here they report this machine's network state.
using System;
using Plugin.Connectivity.Abstractions;

namespace Plugin.Connectivity
{
    /// <summary>
    /// Gives the app its one connectivity monitor.
    /// </summary>
    public static class CrossConnectivity
    {
        private static readonly Lazy<NetworkConnectivity> _current = new Lazy<NetworkConnectivity>(() => new NetworkConnectivity());

        /// <summary>
        /// This machine's network state can always be read.
        /// </summary>
        public static bool IsSupported => true;

        public static NetworkConnectivity Current => _current.Value;
    }
}
