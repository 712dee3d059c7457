/*
 * Opens a fixed URL through the device service when executed. The URL is set once in the
 * constructor, and the command parameter is ignored.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Device;
using System;
using System.Windows.Input;

namespace TortaTra.Mobile.PRO.Commands
{
    public class UrlCommand : ICommand
    {
        private readonly IDeviceService _deviceService;
        private readonly string _urlToOpen;

        public UrlCommand(IDeviceService deviceService, string urlToOpen)
        {
            _deviceService = deviceService;
            _urlToOpen = urlToOpen;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            // A null, empty or whitespace-only URL makes the command unavailable, but Execute
            // itself does not repeat this check.
            return !String.IsNullOrWhiteSpace(_urlToOpen);
        }
        public void Execute(object parameter)
        {
            _deviceService.OpenUrl(_urlToOpen);
        }
    }
}
