// Stand-in for the phone's platform (the Android/iOS head): its toasts and snackbars.
using System;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;

namespace TortaTra.Mobile.PRO.Platform
{
    /// <summary>
    /// Toasts and snackbars, shown among the phone's alerts as notices.
    /// </summary>
    internal sealed class AlertService : IAlertService
    {
        private readonly Alerts _alerts;

        public AlertService(Alerts alerts)
        {
            _alerts = alerts;
        }

        public void DisplayShortAlert(string message) => _alerts.Notice(message, null, null);

        public void DisplayLongAlert(string message) => _alerts.Notice(message, null, null);

        public void DisplaySnackbar(string message, string actionText = null, Action action = null) =>
            _alerts.Notice(message, actionText, action);

        public void DisplayIndefiniteSnackbar(string message) => _alerts.Notice(message, null, null);
    }
}
