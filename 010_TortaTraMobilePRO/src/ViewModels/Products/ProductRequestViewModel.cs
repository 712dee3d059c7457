/*
 * Offers two ways forward when a product is wanted: open the scan page, or open the request form
 * and pass it any scanned search result this view model was given.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Device;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using Xamarin.Forms;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
    public class ProductRequestViewModel : ViewModelBase, IParameterizedViewModel<string>
    {
        private string _searchResultFromScan;

        private readonly INavigationService _navigationService;
        private readonly IDeviceService _deviceService;

        public override string PageTitle => Resources.Resources.FindProduct;

        public Command NavigateToScanCommand => new Command(RedirectToScanPage);

        public Command NavigateToFormCommand => new Command(RedirectToFormPage);

        public override string BackButtonTitle => Resources.Resources.Back;

        public ProductRequestViewModel(INavigationService navigationService,
            IDeviceService deviceService)
        {
            _navigationService = navigationService;
            _deviceService = deviceService;
        }

        /// <summary>
        /// async void because it is bound to a Command, so no caller observes an exception thrown
        /// after the await.
        /// </summary>
        public async void RedirectToScanPage()
        {
            await _navigationService.NavigateToAsync<Scan.ScanViewModel>(true);
        }

        public async void RedirectToFormPage()
        {
            // Hands the stored scan text to the form view model as its string parameter; the text
            // is null unless ConfigureView received a value.
            await _navigationService.NavigateToAsync<ProductRequestFormViewModel, string>(_searchResultFromScan, false);
        }

        /// <summary>
        /// A null argument keeps the previous value.
        /// </summary>
        public void ConfigureView(string searchResultFromScan)
        {
            if (searchResultFromScan != null)
            {
                _searchResultFromScan = searchResultFromScan;
            }
        }
    }
}
