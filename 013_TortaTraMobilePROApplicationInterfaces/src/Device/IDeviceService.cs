using System;

namespace TortaTra.Mobile.PRO.Application.Interfaces.Device
{
    /// <summary>
    /// The main thread, and links handed to the device's other apps (browser, dialer, mail).
    /// </summary>
    public interface IDeviceService
    {
        void InvokeOnUIThread(Action action);
        void OpenUrl(string url);
        void NavigateToCallPhoneNumber(string phoneNumber);
        void NavigateToSendEmail(string emailAddress, string subject = null, string body = null);
    }
}
