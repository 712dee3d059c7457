/*
 * Forwards every product request to the web API client, IApiConnectService, with the arguments in
 * the same order and the replies unchanged, nulls included. Mapping to business models and null
 * handling happen in ProductService. No method here adds caching, retries or error handling, so
 * API exceptions surface through the awaited tasks.
 */
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.External.Interfaces;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using TortaTra.Mobile.PRO.Data.Models.Response;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Services.Repositories
{
    /// <summary>
    /// Product data from the web API, passed through to <see cref="IApiConnectService"/>.
    /// </summary>
    public class ProductRepository : IProductRepository
    {
        /// <summary>
        /// Set once in the constructor, where the null initializer is replaced, and shared by every
        /// method.
        /// </summary>
        private readonly IApiConnectService _apiConnectService = null;

        public ProductRepository(IApiConnectService apiConnectService)
        {
            _apiConnectService = apiConnectService;
        }

        /// <summary>
        /// Only the search takes a CancellationToken, which is passed on so a caller can cancel at
        /// the API call. contactId and workplaceId may be null here.
        /// </summary>
        public async Task<SearchResultData<ProductData>> SearchProductsAsync(string searchTerm, int pageIndex, int pageSize, bool includeExpired, Guid? contactId, int? workplaceId, CancellationToken cancellationToken)
        {
            return await _apiConnectService.SearchProductsAsync(searchTerm, pageIndex, pageSize, includeExpired, contactId, workplaceId, cancellationToken);
        }

        /// <summary>
        /// The barcode lookup sends no access token and no contact.
        /// </summary>
        public async Task<SearchResultData<ProductData>> GetProductByBarcodeAsync(string barcode)
        {
            return await _apiConnectService.GetProductByBarcodeAsync(barcode);
        }

        public async Task<ProductData> GetProductInfoAsync(Guid contactId, int productDistributorId)
        {
            // The info request is mapped onto the API's lookup by product distributor id.
            return await _apiConnectService.GetProductByProductDistributorIdAsync(contactId, productDistributorId);
        }

        public async Task<AccountData> GetProductSupplierAsync(int productDistributorId)
        {
            return await _apiConnectService.GetProductSupplierAsync(productDistributorId);
        }

        public async Task<IEnumerable<AccountData>> GetProductDealersAsync(int productDistributorId)
        {
            // A null reply passes through unchanged; ProductService turns it into an empty list.
            return await _apiConnectService.GetProductDealersAsync(productDistributorId);
        }

        public async Task<IEnumerable<DocumentData>> GetProductDocumentsAsync(int productDistributorId)
        {
            return await _apiConnectService.GetProductDocumentsAsync(productDistributorId);
        }

        public async Task<IEnumerable<NonComplianceDetailsData>> GetNonComplianceDetailsForProductAsync(int productDistributorId, Guid contactId, CountryIndex languageCode, string accessToken, int? projectId)
        {
            // languageCode and the optional projectId go to the API as given. The reply is a list
            // of details whose Items are flattened by ProductService.
            return await _apiConnectService.GetNonComplianceDetailsForProductAsync(productDistributorId, contactId, languageCode, accessToken, projectId);
        }

        public async Task<bool> CheckProductInProjectAsync(int productDistributorId, int projectId, string accessToken)
        {
            return await _apiConnectService.CheckProductInProjectAsync(productDistributorId, projectId, accessToken);
        }

        public async Task<bool> AddProductsToProjectAsync(Guid contactId, int projectId, IEnumerable<int> productDistributorIds, bool fromScan, string accessToken)
        {
            // productDistributorIds is passed on as the same reference; no copy is taken here.
            return await _apiConnectService.AddProductsToProjectAsync(contactId, projectId, productDistributorIds, fromScan, accessToken);
        }

        public async Task<bool> RemoveProductFromProjectAsync(Guid contactId, int projectId, int productDistributorId, string accessToken)
        {
            return await _apiConnectService.RemoveProductFromProjectAsync(contactId, projectId, productDistributorId, accessToken);
        }

        public async Task<IEnumerable<ProductDeliveryCompanyData>> GetProductDeliveryCompaniesForProjectAsync(int productDistributorId, int projectId, string accessToken)
        {
            return await _apiConnectService.GetProductDeliveryCompaniesForProjectAsync(productDistributorId, projectId, accessToken);
        }

        public async Task<int> CreateTempProductAsync(Guid contactId, int projectId, string barcode, string productName, string supplierName, string accessToken)
        {
            // Returns the API's int unchanged.
            return await _apiConnectService.CreateTempProductAsync(contactId, projectId, barcode, productName, supplierName, accessToken);
        }

        public async Task<bool> UploadTempProductPhotoAsync(int tempProductId, int photoIndex, Stream stream, string accessToken)
        {
            // The stream belongs to the caller, ProductService, which opens and disposes it. It
            // must stay open until this task completes.
            return await _apiConnectService.UploadTempProductPhotoAsync(tempProductId, photoIndex, stream, accessToken);
        }
    }
}
