/*
 * Declares the asynchronous calls the app makes to a remote API for contacts, products, favorites,
 * projects, pictures, suppliers, companies and the app version check. Most members take a
 * caller-supplied access token, while the product lookups by barcode, id and search, product
 * documents, supplier, dealers and the version check take none. Products are addressed by an int
 * productDistributorId, contacts by Guid, and projects and pictures by int ids.
 */
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using TortaTra.Mobile.PRO.Data.Models.Entities.Base;
using TortaTra.Mobile.PRO.Data.Models.Enums;
using TortaTra.Mobile.PRO.Data.Models.Response;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.External.Interfaces
{
    public interface IApiConnectService
    {
        Task<bool> UserHasAppSubscriptionAsync(Guid contactId, string accessToken);
        Task<ContactData> GetContactByIdAsync(Guid contactGuid, string accessToken);
        Task<IEnumerable<ContactData>> SearchContactsByUsernameAsync(string username, string accessToken);


        /// <summary>
        /// Returns a SearchResultData wrapper rather than a single ProductData, so a barcode can
        /// come back as a result set.
        /// </summary>
        Task<SearchResultData<ProductData>> GetProductByBarcodeAsync(string barcode);

        /// <summary>
        /// The only member that accepts a CancellationToken. Paging uses pageIndex and pageSize;
        /// contactId and workplaceId are nullable, so the search can be run with neither.
        /// </summary>
        Task<SearchResultData<ProductData>> SearchProductsAsync(string searchTerm, int pageIndex, int pageSize, bool includeExpired, Guid? contactId, int? workplaceId, CancellationToken cancellationToken);
        /// <summary>
        /// Takes no paging arguments, unlike SearchFavoriteProductsAsync below.
        /// </summary>
        Task<SearchResultData<ProductData>> GetAllFavoriteProductsForUserAsync(Guid contactId, string accessToken);
        Task<SearchResultData<ProductData>> SearchFavoriteProductsAsync(Guid contactId, string searchTerm, int pageIndex, int pageSize, string accessToken);
        Task<SearchResultData<AccountData>> SearchFavoriteCompaniesAsync(Guid contactId, string searchTerm, int pageIndex, int pageSize, string accessToken);
        /// <summary>
        /// Favorite products are keyed by the int productDistributorId, while favorite companies
        /// below are keyed by a Guid companyId.
        /// </summary>
        Task<bool> AddProductToFavoritesAsync(Guid contactId, int productDistributorId, string accessToken);
        Task<bool> RemoveProductFromFavoritesAsync(Guid contactId, int productDistributorId, string accessToken);
        Task<bool> AddCompanyToFavoritesAsync(Guid contactId, Guid companyId, string accessToken);
        Task<bool> RemoveCompanyFromFavoritesAsync(Guid contactId, Guid companyId, string accessToken);
        Task<IEnumerable<DocumentData>> GetProductDocumentsAsync(int productDistributorId);
        Task<ProductData> GetProductByProductDistributorIdAsync(Guid contactId, int productDistributorId);
        Task<AccountData> GetProductSupplierAsync(int productDistributorId);

        Task<List<AccountData>> GetProductDealersAsync(int productDistributorId);

        /// <summary>
        /// Yields an int; the photo upload below identifies its product by an int tempProductId and
        /// picks the photo with photoIndex.
        /// </summary>
        Task<int> CreateTempProductAsync(Guid contactId, int projectId, string barcode, string productName, string supplierName, string accessToken);
        Task<bool> UploadTempProductPhotoAsync(int tempProductId, int photoIndex, Stream stream, string accessToken);

        Task<IEnumerable<SupplierData>> GetProjectSuppliers(Guid userId, int projectId, bool includeAddress, string accessToken);
        Task<IEnumerable<DocumentData>> GetProjectDocumentsAsync(int projectId, string accessToken);
        Task<IEnumerable<DocumentData>> GetProjectSDSDocumentsAsync(int projectId, string accessToken);
        Task<IEnumerable<ProjectProductData>> GetProjectProductsAsync(Guid contactId, int projectId, string accessToken);
        /// <summary>
        /// Paged by pageNumber only; the page size is not a parameter. Optional searchTerm and
        /// projectId default to null, ordering defaults to Name ascending.
        /// </summary>
        Task<PagedList<ProjectData>> GetProjectHierarchyLevel(Guid contactId, int pageNumber, string accessToken, string searchTerm = null, int? projectId = null, ProjectHierarchyOrderByEnum orderBy = ProjectHierarchyOrderByEnum.Name, bool isDescendingOrder = false);
        
        Task<IEnumerable<ProjectLocationData>> GetUserProjectsLocationsAsync(Guid contactId, ProjectDataType projectDataType, string accessToken);

        /// <summary>
        /// Adds several products in one call from a sequence of productDistributorIds; fromScan is
        /// a flag passed along with them.
        /// </summary>
        Task<bool> AddProductsToProjectAsync(Guid contactId, int projectId, IEnumerable<int> productDistributorIds, bool fromScan, string accessToken);
        /// <summary>
        /// Returns an int; the creation details travel in one ProjectCreationData object rather
        /// than as separate parameters.
        /// </summary>
        Task<int> CreateProjectAsync(ProjectCreationData projectCreationData, Guid contactId, string accessToken);


        /// <summary>
        /// Pictures can be fetched as full PictureData objects for a project, singly by pictureId,
        /// or as a list of ids only.
        /// </summary>
        Task<IEnumerable<PictureData>> GetProjectPicturesAsync(int projectId, string accessToken);
        Task<PictureData> GetProjectPictureAsync(int pictureId, string accessToken);
        Task<IEnumerable<int>> GetProjectPictureIdsAsync(int projectId, string accessToken);

        Task<bool> RemovePictureFromProjectAsync(int pictureId, int projectId, string accessToken);
        Task<bool> UpdatePictureInfoAsync(Guid contactId, int pictureId, string pictureName, string pictureDescription, string accessToken);
        /// <summary>
        /// The image arrives as a Stream with its name, description and extension as separate
        /// strings; rotate is a flag sent with it, and the result is an int.
        /// </summary>
        Task<int> AddPictureToProjectAsync(int projectId, string photoName, string photoDescription, string photoExtension, bool rotate, Stream stream, Guid contactId, string accessToken);

        /// <summary>
        /// languageCode is a CountryIndex enum value, not a string, and projectId is an optional
        /// trailing parameter that defaults to null.
        /// </summary>
        Task<IEnumerable<NonComplianceDetailsData>> GetNonComplianceDetailsForProductAsync(int productDistributorId, Guid contactId, CountryIndex languageCode, string accessToken, int? projectId = null);
        Task<bool> CheckProductInProjectAsync(int productDistributorId, int projectId, string accessToken);

        Task<IEnumerable<ProjectData>> GetProductProjectsAsync(int productDistributorId, int checkedProjectId, string accessToken);

        Task<ResponsibleData> GetProjectResponsibleAsync(int projectId, string accessToken);
        Task<AddressData> GetProjectAddressAsync(int projectId, string accessToken);

        /// <summary>
        /// Narrows delivery companies to one product within the project, where the next member
        /// takes only the project id.
        /// </summary>
        Task<IEnumerable<ProductDeliveryCompanyData>> GetProductDeliveryCompaniesForProjectAsync(int productDistributorId,int projectId,  string accessToken);
        Task<IEnumerable<ProductDeliveryCompanyData>> GetAllDeliveryCompaniesForProjectAsync(int projectId, string accessToken);


        /// <summary>
        /// Paged by pageNumber and pageSize; userId is nullable.
        /// </summary>
        Task<IEnumerable<SupplierData>> SearchSuppliersAsync(int projectId, string searchTerm, int pageNumber, int pageSize, Guid? userId, string accessToken);

        Task<bool> InviteSupplierAsync(int supplierOrganizationElementId, Guid? userId, int projectId, string email, string accessToken);

        Task<IEnumerable<AccountData>> GetCompaniesByBarcodeAsync(string barcode, Guid? contactId, string accessToken);

        /// <summary>
        /// contactId is nullable here, unlike in the contact lookups above.
        /// </summary>
        Task<SimpleCompany> GetCompanyForContactIdAsync(Guid? contactId, string accessToken);

        Task<IEnumerable<ProjectLocationData>> GetProjectLocationsAsync(int projectId, string accessToken);

        Task<ProjectInfoData> GetProjectInfoAsync(Guid userId, int projectId, string accessToken);
        /// <summary>
        /// Returns the ids as one string rather than a collection.
        /// </summary>
        Task<string> GetProjectIds(Guid userId, int projectId, string accessToken);

        Task<bool> RemoveProductFromProjectAsync(Guid contactId, int projectId, int productDistributorId, string accessToken);

        Task<InvitedCompanyInfoData> GetInvitedCompanyInfoAsync(int projectId, int invitedCompanyId, string accessToken);
        /// <summary>
        /// Takes the device and version as strings and no access token.
        /// </summary>
        Task<CheckAppVersionData> CheckAppVersion(string device, string version);
    }
}
