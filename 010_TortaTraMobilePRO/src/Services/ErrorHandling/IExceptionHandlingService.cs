using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Services.ErrorHandling
{
    /// <summary>
    /// Handles the app's errors in one place and reports connectivity changes.
    /// </summary>
    public interface IExceptionHandlingService
    {
        Task HandleExceptionAsync(Exception exception);

        void SubscribeForConnectivityChanges(Action<bool> connectivityChangedAction);

        void UnsubscribeFromConnectivityChanges();
    }
}
