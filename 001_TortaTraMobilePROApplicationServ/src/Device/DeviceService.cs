/*
 * Wraps Xamarin.Forms Device to queue work on the main thread and to open URIs in the platform's
 * handler apps. The URL, phone and email methods throw ArgumentNullException on null or whitespace
 * input before building a Uri.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Device;
using System;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.Application.Services.Device
{
    public class DeviceService : IDeviceService
    {
        public void InvokeOnUIThread(Action action)
        {
            // Queues the action and returns without waiting for it to run.
            global::Xamarin.Forms.Device.BeginInvokeOnMainThread(action);
        }

        public void OpenUrl(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                throw new ArgumentNullException(nameof(url));

            global::Xamarin.Forms.Device.OpenUri(new Uri(url));
        }

        public void NavigateToCallPhoneNumber(string phoneNumber)
        {
            if (string.IsNullOrWhiteSpace(phoneNumber))
                throw new ArgumentNullException(nameof(phoneNumber));

            global::Xamarin.Forms.Device.OpenUri(new Uri("tel:" + phoneNumber));
        }

        public void NavigateToSendEmail(string emailAddress, string subject, string body)
        {
            if (string.IsNullOrWhiteSpace(emailAddress))
                throw new ArgumentNullException(nameof(emailAddress));

            // Builds the whole mailto string first and escapes it afterwards, so a subject of "Hi
            // there" becomes "Hi%20there" while the "?" and "&" separators are left intact.
            global::Xamarin.Forms.Device.OpenUri(new Uri(Uri.EscapeUriString("mailto:" + emailAddress + "?subject=" + subject + "&body=" + body)));
        }
    }
}
