/*
 * Data-layer source behind IProductService: the same product calls, returning data records such as
 * ProductData, AccountData and DocumentData where the service returns models. Search, barcode
 * lookup and the product detail, supplier, dealer and document reads take no access token; the
 * non-compliance details and every call that touches a project do.
 */
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using TortaTra.Mobile.PRO.Data.Models.Response;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Interfaces.Repositories
{
    /// <summary>
    /// Product data from the web API: search, scan lookup, details, documents, dealers and a
    /// product's place in projects.
    /// </summary>
    public interface IProductRepository
    {
        /// <summary>
        /// contactId is nullable and no access token or favourites flag is taken, unlike
        /// IProductService.SearchProductsAsync; the cancellation token has no default here.
        /// </summary>
        Task<SearchResultData<ProductData>> SearchProductsAsync(string searchTerm, int pageIndex, int pageSize, bool includeExpired, Guid? contactId, int? workplaceId, CancellationToken cancellationToken);
        Task<SearchResultData<ProductData>> GetProductByBarcodeAsync(string barcode);
        Task<ProductData> GetProductInfoAsync(Guid contactId, int productDistributorId);
        Task<AccountData> GetProductSupplierAsync(int productDistributorId);
        Task<IEnumerable<AccountData>> GetProductDealersAsync(int productDistributorId);
        Task<IEnumerable<DocumentData>> GetProductDocumentsAsync(int productDistributorId);
        /// <summary>
        /// languageCode is a CountryIndex, not a language string; projectId may be null.
        /// </summary>
        Task<IEnumerable<NonComplianceDetailsData>> GetNonComplianceDetailsForProductAsync(int productDistributorId, Guid contactId, CountryIndex languageCode, string accessToken, int? projectId);
        Task<bool> CheckProductInProjectAsync(int productDistributorId, int projectId, string accessToken);
        Task<bool> AddProductsToProjectAsync(Guid contactId, int projectId, IEnumerable<int> productDistributorIds, bool fromScan, string accessToken);
        Task<bool> RemoveProductFromProjectAsync(Guid contactId, int projectId, int productDistributorId, string accessToken);
        Task<IEnumerable<ProductDeliveryCompanyData>> GetProductDeliveryCompaniesForProjectAsync(int productDistributorId, int projectId, string accessToken);
        Task<int> CreateTempProductAsync(Guid contactId, int projectId, string barcode, string productName, string supplierName, string accessToken);
        /// <summary>
        /// Takes an open Stream where IProductService.UploadTempProductPhotoAsync takes a file
        /// path.
        /// </summary>
        Task<bool> UploadTempProductPhotoAsync(int tempProductId, int photoIndex, Stream stream, string accessToken);
    }
}
