/*
 * Business-side product operations. Lookups go through the product repository and come back as
 * business models via the static AutoMapper Mapper, while project membership and temporary product
 * calls return the repository's values unchanged. The favourites repository is consulted only by
 * the search, to flag products the contact has marked. List reads that may come back null are
 * replaced with empty lists before mapping. Temporary product photos are read from a local file
 * that this service opens and closes.
 */
using AutoMapper;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Services
{
    /// <summary>
    /// Service over the product and favourites repositories; results are mapped to business
    /// models through the static AutoMapper Mapper.
    /// </summary>
    public class ProductService : IProductService
    {
        private readonly IProductRepository _productRepository;
        /// <summary>
        /// Read only by SearchProductsAsync, and only when markFavorites is set.
        /// </summary>
        private readonly IFavoritesRepository _favoritesRepository;

        public ProductService(IProductRepository productRepository, IFavoritesRepository favoritesRepository)
        {
            this._productRepository = productRepository;
            this._favoritesRepository = favoritesRepository;
        }

        /// <summary>
        /// Search products, one page at a time
        /// </summary>
        public async Task<SearchResult<Product>> SearchProductsAsync(string searchTerm, int pageIndex, int pageSize, bool includeExpired, Guid contactId, string accessToken, int? workplaceId = null, CancellationToken cancellationToken = default, bool markFavorites = false)
        {
            // accessToken is not passed to the search; it is used only for the favourites lookup
            // below. The Guid contactId converts implicitly to the repository's nullable
            // parameter.
            var data = await _productRepository.SearchProductsAsync(searchTerm, pageIndex, pageSize, includeExpired, contactId, workplaceId, cancellationToken);

            var retData = Mapper.Map<SearchResult<Product>>(data);

            // The favourites round trip is made only when it is asked for and the page has
            // results. The retData?. check also covers a null mapping result.
            if (markFavorites && retData?.Results != null)
            {
                var favoriteProducts = await _favoritesRepository.GetAllFavoriteProductsForUserAsync(contactId, accessToken);

                if (favoriteProducts?.Results != null)
                {
                    foreach (var favoriteProduct in favoriteProducts.Results)
                    {
                        // Matching is by ProductDistributorId, and FirstOrDefault flags only the
                        // first match. For example, a page with ids 5, 7 and 8 and favourites 7
                        // and 12 ends with only product 7 flagged, because 12 is not on this page.
                        // Each favourite scans the whole page, so the work grows with favourites
                        // times page size.
                        var product = retData.Results.FirstOrDefault(p => p.ProductDistributorId == favoriteProduct.ProductDistributorId);

                        if (product != null)
                        {
                            product.IsFavorite = true;
                        }
                    }
                }
            }

            return retData;
        }

        /// <summary>
        /// Get the products with a given barcode
        /// </summary>
        public async Task<SearchResult<Product>> GetProductByBarcodeAsync(string barcode)
        {
            // The barcode goes to the repository as given. The reply is a search result, so more
            // than one product can come back for one barcode.
            var data = await _productRepository.GetProductByBarcodeAsync(barcode);

            return Mapper.Map<SearchResult<Product>>(data);
        }

        /// <summary>
        /// Get product details
        /// </summary>
        public async Task<Product> GetProductInfoAsync(Guid contactId, int productDistributorId)
        {
            var data = await _productRepository.GetProductInfoAsync(contactId, productDistributorId);

            return Mapper.Map<Product>(data);
        }

        /// <summary>
        /// Get the supplier of a product
        /// </summary>
        public async Task<Account> GetProductSupplierAsync(int productDistributorId)
        {
            var data = await _productRepository.GetProductSupplierAsync(productDistributorId);

            return Mapper.Map<Account>(data);
        }

        /// <summary>
        /// Get the dealers of a product
        /// </summary>
        public async Task<IEnumerable<Account>> GetProductDealersAsync(int productDistributorId)
        {
            var data = await _productRepository.GetProductDealersAsync(productDistributorId);

            // A null reply becomes an empty list, so callers get an empty sequence rather than
            // null and can enumerate it without checking.
            if (data == null)
            {
                data = new List<AccountData>();
            }

            return Mapper.Map<List<Account>>(data);
        }

        /// <summary>
        /// Get the documents of a product
        /// </summary>
        public async Task<IEnumerable<Document>> GetProductDocumentsAsync(int productDistributorId)
        {
            var data = await _productRepository.GetProductDocumentsAsync(productDistributorId);

            // Documents follow the same null-to-empty rule as dealers.
            if (data == null)
            {
                data = new List<DocumentData>();
            }

            return Mapper.Map<List<Document>>(data);
        }

        /// <summary>
        /// The items of every non-compliance detail, in order, one description each
        /// </summary>
        public async Task<IEnumerable<DeviationDescription>> GetNonComplianceDetailsForProductAsync(int productDistributorId, Guid contactId, CountryIndex languageCode, string accessToken, int? projectId)
        {
            var data = await _productRepository.GetNonComplianceDetailsForProductAsync(productDistributorId, contactId, languageCode, accessToken, projectId);

            if (data == null)
            {
                data = new List<NonComplianceDetailsData>();
            }

            // Details whose Items is null are skipped instead of making SelectMany throw. For
            // example, details holding 2 items, null and 3 items give 5 descriptions, in that
            // order.
            var items = data.Where(d => d.Items != null).SelectMany(d => d.Items);

            // Mapper receives the lazy query, so the filtering and flattening run during mapping,
            // not before it.
            return Mapper.Map<List<DeviationDescription>>(items);
        }

        public async Task<bool> CheckProductInProjectAsync(int productDistributorId, int projectId, string accessToken)
        {
            return await _productRepository.CheckProductInProjectAsync(productDistributorId, projectId, accessToken);
        }

        public async Task<bool> AddProductsToProjectAsync(Guid contactId, int projectId, IEnumerable<int> productDistributorIds, bool fromScan, string accessToken)
        {
            return await _productRepository.AddProductsToProjectAsync(contactId, projectId, productDistributorIds, fromScan, accessToken);
        }

        public async Task<bool> RemoveProductFromProjectAsync(Guid contactId, int projectId, int productDistributorId, string accessToken)
        {
            return await _productRepository.RemoveProductFromProjectAsync(contactId, projectId, productDistributorId, accessToken);
        }

        /// <summary>
        /// Get the companies that deliver a product to a project
        /// </summary>
        public async Task<IEnumerable<ProductDeliveryCompany>> GetProductDeliveryCompaniesForProjectAsync(int productDistributorId, int projectId, string accessToken)
        {
            var data = await _productRepository.GetProductDeliveryCompaniesForProjectAsync(productDistributorId, projectId, accessToken);

            // Unlike dealers and documents, a null reply is not replaced with an empty list before
            // mapping.
            return Mapper.Map<IEnumerable<ProductDeliveryCompany>>(data);
        }

        public async Task<int> CreateTempProductAsync(Guid contactId, int projectId, string barcode, string productName, string supplierName, string accessToken)
        {
            return await _productRepository.CreateTempProductAsync(contactId, projectId, barcode, productName, supplierName, accessToken);
        }

        /// <summary>
        /// The file is open only while it uploads
        /// </summary>
        public async Task<bool> UploadTempProductPhotoAsync(int tempProductId, int photoIndex, string filePath, string accessToken)
        {
            // FileMode.Open requires the file to exist, so a missing path throws before any upload
            // starts. The using disposes the stream once the awaited upload completes, whether it
            // succeeds or throws.
            using (var imageStream = System.IO.File.Open(filePath, System.IO.FileMode.Open))
            {
                return await _productRepository.UploadTempProductPhotoAsync(tempProductId, photoIndex, imageStream, accessToken);
            }
        }
    }
}
