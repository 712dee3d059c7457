using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Core.Enums;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Interfaces.Services
{
    /// <summary>
    /// Product search, scan lookup, product details and a product's place in projects, mapped to
    /// business models.
    /// </summary>
    public interface IProductService
    {
        /// <summary>
        /// One page of the search. markFavorites flags the user's favourite products in the page,
        /// which needs the access token; the search itself does not.
        /// </summary>
        Task<SearchResult<Product>> SearchProductsAsync(string searchTerm, int pageIndex, int pageSize, bool includeExpired, Guid contactId, string accessToken, int? workplaceId = null, CancellationToken cancellationToken = default, bool markFavorites = false);
        Task<SearchResult<Product>> GetProductByBarcodeAsync(string barcode);
        Task<Product> GetProductInfoAsync(Guid contactId, int productDistributorId);
        Task<Account> GetProductSupplierAsync(int productDistributorId);
        Task<IEnumerable<Account>> GetProductDealersAsync(int productDistributorId);
        Task<IEnumerable<Document>> GetProductDocumentsAsync(int productDistributorId);

        /// <summary>
        /// Every reason the product breaks the filters, one description for each item.
        /// </summary>
        Task<IEnumerable<DeviationDescription>> GetNonComplianceDetailsForProductAsync(int productDistributorId, Guid contactId, CountryIndex languageCode, string accessToken, int? projectId);
        Task<bool> CheckProductInProjectAsync(int productDistributorId, int projectId, string accessToken);
        Task<bool> AddProductsToProjectAsync(Guid contactId, int projectId, IEnumerable<int> productDistributorIds, bool fromScan, string accessToken);
        Task<bool> RemoveProductFromProjectAsync(Guid contactId, int projectId, int productDistributorId, string accessToken);
        Task<IEnumerable<ProductDeliveryCompany>> GetProductDeliveryCompaniesForProjectAsync(int productDistributorId, int projectId, string accessToken);

        /// <summary>
        /// Returns the temp product id that UploadTempProductPhotoAsync takes.
        /// </summary>
        Task<int> CreateTempProductAsync(Guid contactId, int projectId, string barcode, string productName, string supplierName, string accessToken);

        /// <summary>
        /// Uploads the picture file at filePath.
        /// </summary>
        Task<bool> UploadTempProductPhotoAsync(int tempProductId, int photoIndex, string filePath, string accessToken);
    }
}
