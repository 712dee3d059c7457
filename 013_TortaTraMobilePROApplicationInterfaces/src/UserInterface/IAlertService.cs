using System;

namespace TortaTra.Mobile.PRO.Application.Interfaces.UserInterface
{
    /// <summary>
    /// Short messages shown over the app: toasts, and snackbars with an optional action.
    /// </summary>
    public interface IAlertService
    {
        void DisplayShortAlert(string message);
        void DisplayLongAlert(string message);
        void DisplaySnackbar(string message, string actionText = null, Action action = null);
        void DisplayIndefiniteSnackbar(string message);
    }
}
