/*
 * Central place where caught errors become user messages and log entries, plus default handling of
 * connectivity changes. Both HandleExceptionAsync overloads first check connectivity; when the
 * device is offline they show a reconnect snackbar and return without logging. Each instance hooks
 * the plugin's process-wide ConnectivityChanged event in its constructor. A caller can take over
 * those notifications with SubscribeForConnectivityChanges. Otherwise the built-in handler
 * re-initializes the app on reconnect and warns on disconnect. The static _lastKnownStatus holds
 * the previous event's value so that a reconnect can be detected.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Authentication;
using TortaTra.Mobile.PRO.Application.Interfaces.UserInterface;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Core.Configuration;
using TortaTra.Mobile.PRO.Core.Exceptions;
using System;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Resources;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Application = Xamarin.Forms.Application;

namespace TortaTra.Mobile.PRO.Services.ErrorHandling
{
    public class ExceptionHandlingService : IExceptionHandlingService
    {
        /// <summary>
        /// Static, so it is shared by all instances. Because it starts as false, the first
        /// "connected" event handled by default re-initializes the app.
        /// </summary>
        private static bool _lastKnownStatus = false;

        private readonly INavigationService _navigationService;
        private readonly IAlertService _alertService;
        private readonly ILogService _logService;
        private readonly IConfiguration _configuration;
        private readonly IAuthService _authService;

        #region IExceptionHandlingService

        /// <summary>
        /// Null when the configuration or its Infrastructure section is null; it is passed to the
        /// log service as it is.
        /// </summary>
        private string _applicationName => _configuration?.Infrastructure?.ApplicationName;

        #endregion

        /// <summary>
        /// Holds one subscriber at a time; a new subscription replaces the previous one.
        /// </summary>
        private Action<bool> _handleConnectivityChangedAction;

        public ExceptionHandlingService(
            INavigationService navigationService,
            IAlertService alertService,
            ILogService logService,
            IConfiguration configuration,
            IAuthService authService)
        {
            _navigationService = navigationService;
            _alertService = alertService;
            _logService = logService;
            _configuration = configuration;
            _authService = authService;
            CrossConnectivity.Current.ConnectivityChanged += Current_ConnectivityChanged;
        }

        #region IExceptionHandlingService

        /// <summary>
        /// Order of handling: offline exits first. A token failure logs out and restarts the app
        /// without showing or logging anything. User exceptions get a modal alert, and anything
        /// else gets a snackbar. Only the last two branches reach the logging step. The outer catch
        /// keeps this handler from ever throwing back to its caller.
        /// </summary>
        public async Task HandleExceptionAsync(Exception exception)
        {
            try
            {
                if (AlertIfNoConnectionAvailable())
                    return;

                if (exception is TokenAcquiringException)
                {
                    _authService.Logout();
                    _navigationService.ReInitializeApp();
                    return;
                }

                if (exception is AppUserException appUserException)
                {
                    var alertMessage = Resources.Resources.ErrorOccurred;
                    // An empty or null friendly message falls back to the generic text, so the
                    // alert never shows a blank body.
                    if (!string.IsNullOrEmpty(appUserException.UserFriendlyMessage))
                        alertMessage = appUserException.UserFriendlyMessage;

                    await App.DisplayAlertAsync(Resources.Resources.ErrorOccurred, alertMessage, Resources.Resources.Cancel);
                }
                else
                {
                    // Server returns an error containing 5043 when a project with the same ProjectId already exists.
                    const int DuplicatedDbIdError = 5043;
                    // This is a plain substring test on the message, so any message containing the
                    // digits 5043, for example "code 15043", also gets the duplicated-project
                    // text.
                    if(exception.Message.Contains(DuplicatedDbIdError.ToString())) {
                        _alertService.DisplayIndefiniteSnackbar(Resources.Resources.DuplicatedProjectIdError);
                    } else {
                        _alertService.DisplayIndefiniteSnackbar(Resources.Resources.ErrorOccurred);
                    }                    
                }
                try
                {
                    // Add entry to error log if allowed.
                    await _logService.LogErrorAsync(_applicationName, exception);
                }
                catch
                {
                    // ignored
                }
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Unlike the exception overload, this one logs before showing the generic snackbar, and it
        /// has no type-specific messages.
        /// </summary>
        public async Task HandleExceptionAsync(string message, string type, string innerException)
        {
            try
            {
                if (AlertIfNoConnectionAvailable())
                    return;

                // Add entry to error log if allowed.
                try
                {
                    await _logService.LogErrorAsync(_applicationName, message, type, innerException);
                }
                catch
                {
                    // ignored
                }

                _alertService.DisplayIndefiniteSnackbar(Resources.Resources.ErrorOccurred);
            }
            catch
            {
                // ignored
            }
        }

        #region SubscribeToConnectivityChanges

        /// <summary>
        /// Used for controlling connectivity.
        /// </summary>
        public void SubscribeForConnectivityChanges(Action<bool> connectivityChangedAction)
        {
            // While this is set, Current_ConnectivityChanged calls the action instead of the
            // built-in reconnect and disconnect handling.
            _handleConnectivityChangedAction = connectivityChangedAction;
        }

        #endregion

        #region Unsubscribe

        /// <summary>
        /// Using this method, you can unsubscribe from connectivity changes.
        /// </summary>
        public void UnsubscribeFromConnectivityChanges()
        {
            _handleConnectivityChangedAction = null;
        }

        #endregion

        #endregion

        #region Methods

        /// <summary>
        /// The last status is stored after either branch runs, so HandleConnectivityChanged
        /// compares the new state against the previous event.
        /// </summary>
        private void Current_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            if (_handleConnectivityChangedAction != null)
            {
                _handleConnectivityChangedAction?.Invoke(e.IsConnected);
            }
            else
            {
                HandleConnectivityChanged(e.IsConnected);
            }
            _lastKnownStatus = e.IsConnected;
        }

        /// <summary>
        /// When the plugin is not supported on the platform, this returns false and callers carry
        /// on as if online.
        /// </summary>
        private bool AlertIfNoConnectionAvailable()
        {
            if (!CrossConnectivity.IsSupported || CrossConnectivity.Current.IsConnected)
                return false;

            _alertService.DisplayIndefiniteSnackbar(Resources.Resources.YouHaveNoConnectionPleaseReconnectAndTryAgain);
            return true;
        }

        /// <summary>
        /// Trace: previous false and now true re-initializes the app; true followed by true does
        /// nothing; every false shows the lost-connection snackbar again.
        /// </summary>
        private void HandleConnectivityChanged(bool isConnected)
        {
            if (isConnected && !_lastKnownStatus)
            {
                _navigationService.ReInitializeApp();
            }
            else if (!isConnected)
            {
                _alertService.DisplayIndefiniteSnackbar(Resources.Resources.YouHaveLostYourConnectionPleaseReconnect);
            }
        }

        #endregion
    }
}
