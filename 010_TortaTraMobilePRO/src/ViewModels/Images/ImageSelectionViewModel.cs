/*
 * Shows one picture, taken from either a file path or an in-memory image source, and lets the user
 * share or delete it. ConfigureView must run first, because it fills ImagePath and the name and
 * message key that both commands read later. Sharing passes the image to the share service
 * according to its runtime type. Deleting removes nothing here: after the user confirms, it sends
 * a message under the caller's key and pops the page, so the caller can act on it. Both commands
 * check IsBusy, so taps are ignored while one of them is running.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.Messaging;
using TortaTra.Mobile.PRO.Application.Interfaces.Sharing;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using Xamarin.Forms;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;

namespace TortaTra.Mobile.PRO.ViewModels.Images
{
    public class ImageSelectionViewModel : ViewModelBase, IParameterizedViewModel<ImageSelectionParameter>
    {
        /// <summary>
        /// Message key supplied by the navigating caller. DeleteImageAsync sends under this key,
        /// and when the key is null or whitespace the delete is confirmed but then does nothing.
        /// </summary>
        private string _deleteOperationMessageKey;
        private string _imageName;
        private readonly IShareService _shareService;
        private readonly IMessagingService _messagingService;
        private readonly INavigationService _navigationService;
        /// <summary>
        /// Typed as object because it holds either a string file path or an image source, and
        /// ShareImageAsync branches on which one it gets.
        /// </summary>
        private object _imagePath;
        public override string PageTitle => Resources.Resources.PictureOverview;
        public object ImagePath
        {
            get => _imagePath;
            set => SetProperty(ref _imagePath, value);
        }
        
        public ICommand ShareImageCommand { get; set; }
        public ICommand DeleteImageCommand { get; set; }

        public ImageSelectionViewModel(
            IShareService shareService,
            IMessagingService messagingService,
            INavigationService navigationService)
        {
            _shareService = shareService;
            _messagingService = messagingService;
            _navigationService = navigationService;

            ShareImageCommand = new AsyncCommand(ShareImageAsync);
            DeleteImageCommand = new AsyncCommand(DeleteImageAsync);
        }

        public void ConfigureView(ImageSelectionParameter imageSelectionParameter)
        {
            // A non-blank path wins. If a parameter carries both a path and a source, the path is
            // shown, and the source is used only when the path is null, empty or whitespace.
            if (!string.IsNullOrWhiteSpace(imageSelectionParameter.ImagePath))
            {
                ImagePath = imageSelectionParameter.ImagePath;
            }
            else
            {
                ImagePath = imageSelectionParameter.ImageSource;
            }

            _deleteOperationMessageKey = imageSelectionParameter.DeleteOperationMessageKey;
            _imageName = imageSelectionParameter.ImageName;
        }

        private async Task DeleteImageAsync()
        {
            if (IsBusy)
            {
                return;
            }

            // The confirmation dialog runs before IsBusy is set, so cancelling it leaves the view
            // model idle.
            if (
                !await App.DisplayConfirmationAlertAsync(Resources.Resources.Delete,
                    Resources.Resources.ConfirmImageDeletion, Resources.Resources.OK, Resources.Resources.Cancel))
            {
                return;
            }

            IsBusy = true;

            try
            {
                // Returning here still runs the finally block, so IsBusy is reset.
                if (string.IsNullOrWhiteSpace(_deleteOperationMessageKey))
                {
                    return;
                }

                // The true payload reports the deletion to whatever subscribed to this key, and
                // the page is popped only after the message is sent.
                _messagingService.Send(this, _deleteOperationMessageKey, true);
                await _navigationService.PopAsync();
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task ShareImageAsync()
        {
            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                // Any other ImagePath value, including null, shares nothing and only resets
                // IsBusy.
                if (ImagePath is StreamImageSource streamImageSource)
                {
                    await _shareService.ShareImageAsync(streamImageSource,
                        _imageName);
                }
                else if (ImagePath is string filePath)
                {
                    await _shareService.ShareImageAsync(filePath, _imageName);
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
