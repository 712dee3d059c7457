/*
 * Shows the supplier account of a product. ConfigureView stores the product distributor id, and
 * OnViewAppearing fetches the account for that id and exposes it through Account. ShowData and
 * NoManufacturerDataAvailable tell the view whether to show the account or a no-data state. A null
 * result and a failed fetch both set the no-data state. ConfigureView must run before the view
 * appears, or the fetch uses the default id 0.
 */
using System;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Services.Documents;
using TortaTra.Mobile.PRO.ViewModels.Base;
using TortaTra.Mobile.PRO.ViewModels.Interfaces;

namespace TortaTra.Mobile.PRO.ViewModels.Products
{
    // Inside this namespace a bare Account is the namespace ViewModels.Account.
    using Account = TortaTra.Mobile.PRO.Business.Models.Account;

    public class ProductManufacturerViewModel : ViewModelBase, IParameterizedViewModel<int>
    {
        private readonly IProductService _productService;
        private readonly IDocumentService _documentService;
        private int _productDistributorId;
        private bool _noManufacturerDataAvailable;
        private bool _showData;
        private Account _account;

        public override string PageTitle => Resources.Resources.Manufacturer;
        public override bool RequiresAuthentication => false;

        public bool ShowData
        {
            get { return _showData; }
            set { SetProperty(ref _showData, value); }
        }

        public bool NoManufacturerDataAvailable
        {
            get { return _noManufacturerDataAvailable; }
            set { SetProperty(ref _noManufacturerDataAvailable, value); }
        }

        public Account Account
        {
            get { return _account; }
            set { SetProperty(ref _account, value); }
        }

        public ProductManufacturerViewModel(IProductService productService, IDocumentService documentService)
        {
            _productService = productService;
            _documentService = documentService;
        }

        public void ConfigureView(int id)
        {
            _productDistributorId = id;
        }

        public override async void OnViewAppearing(object sender, EventArgs e)
        {
            // Account is set only after a successful, non-null fetch. A null result or an
            // exception leaves it null, so the next appearance fetches again.
            if (this.Account != null) return;

            IsBusy = true;

            try
            {
                var account = await _productService.GetProductSupplierAsync(_productDistributorId);

                if (account == null)
                {
                    NoManufacturerDataAvailable = true;
                    // Returning here still runs the finally block, so IsBusy is cleared.
                    return;
                }

                this.Account = account;
                ShowData = true;
                // Clears a no-data state left by an earlier failed or empty appearance.
                NoManufacturerDataAvailable = false;
            }
            catch (Exception)
            {
                // Any failure is shown the same way as a missing supplier.
                NoManufacturerDataAvailable = true;
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
