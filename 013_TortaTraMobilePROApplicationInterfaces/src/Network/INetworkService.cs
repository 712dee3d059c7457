namespace TortaTra.Mobile.PRO.Application.Interfaces.Network
{
    /// <summary>
    /// The device's network address, sent with the user's consents.
    /// </summary>
    public interface INetworkService
    {
        string GetCurrentIpAddress();
    }
}
