/*
 * Shows the message for a scan that could not be accepted and lets the user return to scanning
 * with the same context. ConfigureView takes an InvalidScanResultParameter, shows its message and
 * keeps the selection mode, selected products and project id. NavigateToScanCommand later packs
 * those three values into a ScanParameter and opens ScanViewModel. ConfigureView has to run before
 * the command; otherwise the scan page gets a null product list, a null project id and the default
 * selection mode.
 */
using TortaTra.Mobile.PRO.Application.Interfaces.Device;
using TortaTra.Mobile.PRO.Application.Models.Enums;
using TortaTra.Mobile.PRO.Commands;
using TortaTra.Mobile.PRO.NavigationParameters;
using TortaTra.Mobile.PRO.Services;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using TortaTra.Mobile.PRO.Entities;

namespace TortaTra.Mobile.PRO.ViewModels.Scan
{
    public class InvalidScanResultViewModel : ViewModelBase, IParameterizedViewModel<InvalidScanResultParameter>
    {
        #region Properties

        public sealed override string PageTitle => Resources.Resources.InvalidBarcodeFormatPage;

        public sealed override string BackButtonTitle => Resources.Resources.Back;

        public sealed override bool RequiresAuthentication => false;

        /// <summary>
        /// Bound text for the page. It is set only from the parameter in ConfigureView.
        /// </summary>
        public string ScanResultMessage
        {
            get => _scanResultMessage;
            set => this.SetProperty(ref _scanResultMessage, value);
        }

        public ICommand NavigateToScanCommand { get; set; }
        #endregion // Properties

        #region Data Members

        private readonly INavigationService _navigationService;
        private readonly IDeviceService _deviceService;

        private string _scanResultMessage;

        /// <summary>
        /// Scan context that this page does not use itself. It only holds these values between
        /// ConfigureView and NavigateToScanAsync, and a null project id is passed on as null.
        /// </summary>
        private int? _projectId;
        private ProductsSelectionMode _productsSelectionMode;
        private IList<MessagedObservableProduct> _selectedProducts;
        #endregion // Data Members

        #region Constructor
        public InvalidScanResultViewModel(INavigationService navigationService, IDeviceService deviceService)
        {
            _navigationService = navigationService;
            _deviceService = deviceService;
            // Created once here, so the bound command instance stays the same for the life of the
            // view model.
            NavigateToScanCommand = new AsyncCommand(NavigateToScanAsync);
        }

        public void ConfigureView(InvalidScanResultParameter invalidScanResultParameter)
        {
            ScanResultMessage = invalidScanResultParameter.ScanResultMessage;
            
            _productsSelectionMode = invalidScanResultParameter.SelectionMode;
            // The list reference obtained here is the one put into the ScanParameter, so no
            // separate list is built on this page.
            _selectedProducts = invalidScanResultParameter.SelectedProducts;
            _projectId = invalidScanResultParameter.ProjectId;
        }

        #endregion

        #region Methods

        private async Task NavigateToScanAsync()
        {
            // Rebuilds the scan parameters from the values stored by ConfigureView. This returns
            // the scan page the same selection mode, products and project it was given before.
            var scanParameters = new ScanParameter()
            {
                ProductsSelectionMode = _productsSelectionMode,
                SelectedProducts = _selectedProducts,
                ProjectId = _projectId
            };
            await _navigationService.NavigateToAsync<ScanViewModel, ScanParameter>(scanParameters, true);
        }
        #endregion
    }
}
