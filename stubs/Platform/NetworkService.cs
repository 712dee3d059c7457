// Stand-in for the phone's platform (the Android/iOS head): its network address.
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using TortaTra.Mobile.PRO.Application.Interfaces.Network;

namespace TortaTra.Mobile.PRO.Platform
{
    /// <summary>
    /// This machine's IPv4 address on its first working network, or the loopback address when it
    /// has none.
    /// </summary>
    internal sealed class NetworkService : INetworkService
    {
        public string GetCurrentIpAddress() =>
            (NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                .Select(a => a.Address)
                .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? IPAddress.Loopback).ToString();
    }
}
