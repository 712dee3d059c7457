/*
 * Shows a remote picture given by a name and a URL, both set from ImageParameter in ConfigureView,
 * and shares it through the share service as a Uri. The page needs no login and has an empty
 * title.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Application.Interfaces.Sharing;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.ViewModels.Base;

namespace TortaTra.Mobile.PRO.ViewModels.Images
{
    public class ImageViewModel : ViewModelBase, IParameterizedViewModel<ImageParameter>
    {
        private readonly IShareService _shareService;
        private string _imageName;
        private string _imageUrl;
        public string ImageName
        {
            get => _imageName;
            set => SetProperty(ref _imageName,value);
        }
        public string ImageUrl
        {
            get => _imageUrl; 
            set => SetProperty(ref _imageUrl,value);
        }

        public override string PageTitle => string.Empty;
        public override bool RequiresAuthentication => false;

        /// <summary>
        /// Each read of this property builds a new command instance.
        /// </summary>
        public ICommand SharePictureCommand
        {
            get
            {
                return new AsyncCommand(SharePictureAsync);
            }
        }

        public ImageViewModel(IShareService shareService)
        {
            _shareService = shareService;
        }

        public void ConfigureView(ImageParameter imageParameter)
        {
            ImageName = imageParameter.Name;
            ImageUrl = imageParameter.Url;
        }


        private async Task SharePictureAsync()
        {
            // This check runs before the busy check, so a missing name or URL throws even while
            // another share is still running.
            if (string.IsNullOrEmpty(ImageName) || string.IsNullOrEmpty(ImageUrl))
            {
                throw new ArgumentNullException();
            }

            if (IsBusy)
            {
                return;
            }

            IsBusy = true;

            try
            {
                // The Uri constructor throws for a string that is not a valid absolute URI, and
                // the finally block still clears IsBusy.
                var url = new Uri(ImageUrl);
                await _shareService.ShareImageAsync(url, ImageName);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
