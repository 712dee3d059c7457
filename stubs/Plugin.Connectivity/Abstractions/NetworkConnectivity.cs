// Stands in for Xam.Plugin.Connectivity's connectivity implementation and its
// ConnectivityChangedEventArgs (namespace Plugin.Connectivity.Abstractions), which are not served.
// Callers read IsConnected and subscribe to ConnectivityChanged, whose args carry IsConnected.
using System;
using System.Net.NetworkInformation;

namespace Plugin.Connectivity.Abstractions
{
    /// <summary>
    /// Reports whether this machine has a network connection, and when that changes.
    /// </summary>
    public class NetworkConnectivity
    {
        public NetworkConnectivity()
        {
            NetworkChange.NetworkAvailabilityChanged += (sender, e) =>
                ConnectivityChanged?.Invoke(this, new ConnectivityChangedEventArgs { IsConnected = e.IsAvailable });
        }

        /// <summary>
        /// True while a network interface other than loopback or a tunnel is up.
        /// </summary>
        public bool IsConnected => NetworkInterface.GetIsNetworkAvailable();

        /// <summary>
        /// Raised when the machine's network comes up or goes down.
        /// </summary>
        public event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;
    }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public bool IsConnected { get; set; }
    }
}
