/*
 * Builds request URIs for a remote API under one configured base URL and hands each one, sometimes
 * with a body model, to an injected request service, returning whatever that service yields. Each
 * method composes path segments and query values from its arguments and calls one request verb:
 * HeadAsync for yes/no checks, GetDataAsync for typed reads, PostDataAsync, PutDataAsync or
 * DeleteDataAsync for changes. The only state is the two injected dependencies; nothing is cached
 * between calls. No call order is enforced, though UploadTempProductPhotoAsync takes an int
 * temp-product id of the kind CreateTempProductAsync returns.
 */
using TortaTra.Mobile.PRO.Core.Configuration;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.External.Interfaces;
using TortaTra.Mobile.PRO.Data.External.Models;
using TortaTra.Mobile.PRO.Data.External.RequestModels;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using TortaTra.Mobile.PRO.Data.Models.Entities.Base;
using TortaTra.Mobile.PRO.Data.Models.Enums;
using TortaTra.Mobile.PRO.Data.Models.Response;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.External.Services
{
    /// <summary>
    /// Stateless apart from its dependencies, so one instance can serve any number of calls; each
    /// method returns the request service's result unchanged.
    /// </summary>
    public class ApiConnectService : IApiConnectService
    {
        /// <summary>
        /// Source of the base URL; it is read again on every request, not captured at construction.
        /// </summary>
        private readonly IConfiguration _configuration;
        /// <summary>
        /// Performs every HTTP exchange. Two PostDataAsync call shapes appear here: (uri, body,
        /// third argument, token) and (uri, token, PostObject parts).
        /// </summary>
        private readonly IRequestService _requestService;

        /// <summary>
        /// Expression-bodied, so each access walks Infrastructure.AppAndRegistrationApi.BaseUrl
        /// afresh. A changed configuration value shows up in the next URI built.
        /// </summary>
        private string _appAndRegistrationApi => _configuration.Infrastructure.AppAndRegistrationApi.BaseUrl;

        public ApiConnectService(IConfiguration configuration, IRequestService requestService)
        {
            _configuration = configuration;
            _requestService = requestService;
        }

        /// <summary>
        /// The result is the bool from HeadAsync, so the answer rests on the HEAD response alone,
        /// with no body read.
        /// </summary>
        public async Task<bool> UserHasAppSubscriptionAsync(Guid contactId, string accessToken)
        {
            // A Guid interpolates in its default 36-character hyphenated form, which becomes the
            // path segment.
            var uri = new Uri($"{ _appAndRegistrationApi }/users/{ contactId }/app-subscription");
            return await _requestService.HeadAsync(uri, accessToken);
        }

        public async Task<ContactData> GetContactByIdAsync(Guid contactGuid, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/contacts/{ contactGuid }");
            // withLogs is a named argument, so the parameters between the token and it keep their
            // defaults.
            return await _requestService.GetDataAsync<ContactData>(uri, accessToken, withLogs: true);
        }
        
        public async Task<IEnumerable<ContactData>> SearchContactsByUsernameAsync(string username, string accessToken)
        {
            // Uri.EscapeDataString throws on null, hence the empty-string fallback. A null
            // username sends "username=" with no value, and "a b&c" becomes "a%20b%26c" so it
            // cannot split the query.
            var uri = new Uri(_appAndRegistrationApi + "/contacts?username=" + Uri.EscapeDataString(username ?? string.Empty));
            return await _requestService.GetDataAsync<IEnumerable<ContactData>>(uri, accessToken, withLogs: true);
        }

        public async Task<SearchResultData<ProductData>> SearchProductsAsync(string searchTerm, int pageIndex, int pageSize, bool includeExpired, Guid? contactId, int? workplaceId, CancellationToken cancellationToken = default)
        {
            // A null Guid? or int? interpolates as an empty string, so missing filters still
            // appear as "ContactId=" and "ProjectId=". The bool renders as "True" or "False".
            // workplaceId is sent under the ProjectId key.
            var uri = new Uri($"{ _appAndRegistrationApi }/products?searchTerm={ Uri.EscapeDataString(searchTerm ?? string.Empty) }&pageIndex={ pageIndex }&pageSize={ pageSize }&IncludeExpired={ includeExpired }&ContactId={ contactId }&ProjectId={ workplaceId }");
            // Passes null where the other reads pass an access token. This is the only method that
            // forwards a CancellationToken, so callers can abandon a search in flight.
            return await _requestService.GetDataAsync<SearchResultData<ProductData>>(uri, null, cancellationToken, withLogs: true);
        }

        public async Task<SearchResultData<ProductData>> GetAllFavoriteProductsForUserAsync(Guid contactId, string accessToken)
        {
            // Takes no paging arguments, unlike SearchFavoriteProductsAsync, yet deserializes into
            // the same SearchResultData wrapper.
            var uri = new Uri($"{ _appAndRegistrationApi }/users/{ contactId }/favorite-products");
            return await _requestService.GetDataAsync<SearchResultData<ProductData>>(uri, accessToken, withLogs: true);
        }

        public async Task<SearchResultData<ProductData>> SearchFavoriteProductsAsync(Guid contactId, string searchTerm, int pageIndex, int pageSize, string accessToken)
        {
            // The same route as GetAllFavoriteProductsForUserAsync, narrowed by an escaped search
            // term and paging values passed through unchanged.
            var uri = new Uri($"{ _appAndRegistrationApi }/users/{contactId }/favorite-products?searchTerm={ Uri.EscapeDataString(searchTerm ?? string.Empty) }&pageIndex={ pageIndex }&pageSize={ pageSize }");
            return await _requestService.GetDataAsync<SearchResultData<ProductData>>(uri, accessToken, withLogs: true);
        }

        public async Task<bool> AddProductToFavoritesAsync(Guid contactId, int productDistributorId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/users/{ contactId }/favorite-products/{ productDistributorId }");
            // Adds a favorite with the body slot and third slot both null, so the path identifies
            // the product on its own.
            return await _requestService.PostDataAsync(uri, null, null, accessToken);
        }

        public async Task<bool> RemoveProductFromFavoritesAsync(Guid contactId, int productDistributorId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/users/{ contactId }/favorite-products/{ productDistributorId }");
            // Shares its URI with AddProductToFavoritesAsync, and only the verb differs. The bool
            // is the request service's result.
            return await _requestService.DeleteDataAsync(uri, accessToken);
        }

        public async Task<SearchResultData<AccountData>> SearchFavoriteCompaniesAsync(Guid contactId, string searchTerm, int pageIndex, int pageSize, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/users/{ contactId }/favorite-companies?searchTerm={ Uri.EscapeDataString(searchTerm ?? string.Empty) }&pageIndex={ pageIndex }&pageSize={ pageSize }");
            // Paging values go through unchanged. For example, pageIndex 2 and pageSize 10 become
            // "pageIndex=2&pageSize=10", whatever indexing the API uses.
            return await _requestService.GetDataAsync<SearchResultData<AccountData>>(uri, accessToken, withLogs: true);
        }

        public async Task<bool> AddCompanyToFavoritesAsync(Guid contactId, Guid companyId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/users/{ contactId }/favorite-companies/{ companyId }");
            // Uses the (uri, token, parts) overload with an empty PostObject array, unlike the
            // product favorite, which uses the body-first overload with nulls.
            return await _requestService.PostDataAsync(uri, accessToken, Array.Empty<PostObject>());
        }

        public async Task<bool> RemoveCompanyFromFavoritesAsync(Guid contactId, Guid companyId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/users/{ contactId }/favorite-companies/{ companyId }");
            return await _requestService.DeleteDataAsync(uri, accessToken);
        }

        public async Task<SearchResultData<ProductData>> GetProductByBarcodeAsync(string barcode)
        {
            // The barcode is concatenated as given into a path segment ahead of "/scan", with no
            // escaping. A scan is deserialized as a search result, not a single product.
            var uri = new Uri(_appAndRegistrationApi + "/products/" + barcode + "/scan");
            return await _requestService.GetDataAsync<SearchResultData<ProductData>>(uri, withLogs: true);
        }

        public async Task<ProductData> GetProductByProductDistributorIdAsync(Guid contactId, int productDistributorId)
        {
            // Sends no access token; contactId travels only as a query value.
            var uri = new Uri($"{_appAndRegistrationApi}/products/{productDistributorId}?contactId={contactId}");
            return await _requestService.GetDataAsync<ProductData>(uri, withLogs: true);
        }

        public async Task<IEnumerable<DocumentData>> GetProductDocumentsAsync(int productDistributorId)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/products/{ productDistributorId }/documents");
            // A token-less read keyed only by the product distributor id.
            return await _requestService.GetDataAsync<IEnumerable<DocumentData>>(uri, withLogs: true);
        }

        public async Task<AccountData> GetProductSupplierAsync(int productDistributorId)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/products/{ productDistributorId }/supplier");
            // The one product read that passes withLogs: false; its siblings pass true.
            return await _requestService.GetDataAsync<AccountData>(uri, withLogs: false);
        }

        public async Task<List<AccountData>> GetProductDealersAsync(int productDistributorId)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/products/{ productDistributorId }/wholesalers");
            // The "wholesalers" route is deserialized into a concrete List, not an IEnumerable.
            return await _requestService.GetDataAsync<List<AccountData>>(uri, withLogs: true);
        }

        public async Task<int> CreateTempProductAsync(Guid contactId, int projectId, string barcode, string productName, string supplierName, string accessToken)
        {
            // The barcode is stored in the GTIN field of the creation model.
            var tempProduct = new TempProductCreateModel
            {
                ContactId = contactId,
                GTIN = barcode,
                ProductName = productName,
                SupplierName = supplierName,
                ProjectId = projectId
            };

            var uri = new Uri($"{ _appAndRegistrationApi }/temp-products");
            // The generic PostDataAsync<int> deserializes the response as the new temp product's
            // id.
            return await _requestService.PostDataAsync<int>(uri, tempProduct, null, accessToken);
        }

        public async Task<bool> UploadTempProductPhotoAsync(int tempProductId, int photoIndex, Stream stream, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/temp-products/{ tempProductId }/photos");
            // photoIndex occupies the body slot and the stream the third slot, the same slot that
            // other body-first posts leave null.
            return await _requestService.PostDataAsync(uri, photoIndex, stream, accessToken);
        }

        public async Task<IEnumerable<SupplierData>> GetProjectSuppliers(Guid userId, int projectId, bool includeAddress, string accessToken)
        {
            // The user id goes in the query. includeAddress is taken but does not reach the URI.
            var uri = new Uri($"{ _appAndRegistrationApi }/project/{ projectId }/suppliers?userId={ userId }");
            return await _requestService.GetDataAsync<IEnumerable<SupplierData>>(uri, accessToken, withLogs: true);
        }

        public async Task<IEnumerable<DocumentData>> GetProjectDocumentsAsync(int projectId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/projects/{ projectId }/documents");
            // Returns all project documents; GetProjectSDSDocumentsAsync calls the same route with
            // a type filter.
            return await _requestService.GetDataAsync<IEnumerable<DocumentData>>(uri, accessToken, withLogs: true);
        }

        public async Task<IEnumerable<DocumentData>> GetProjectSDSDocumentsAsync(int projectId, string accessToken)
        {
            // Identical to GetProjectDocumentsAsync except for the fixed "type=1" query value.
            var uri = new Uri($"{ _appAndRegistrationApi }/projects/{ projectId }/documents?type=1");
            return await _requestService.GetDataAsync<IEnumerable<DocumentData>>(uri, accessToken, withLogs: true);
        }
        
        public async Task<IEnumerable<ProjectProductData>> GetProjectProductsAsync(Guid contactId, int projectId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/projects/{ projectId }/products?contactId={ contactId }");
            // contactId is sent as a query value alongside the project in the path.
            return await _requestService.GetDataAsync<IEnumerable<ProjectProductData>>(uri, accessToken, withLogs: true);
        }

        public async Task<PagedList<ProjectData>> GetProjectHierarchyLevel(Guid contactId, int pageNumber, string accessToken, string searchTerm = null, int? projectId = null, ProjectHierarchyOrderByEnum orderBy = ProjectHierarchyOrderByEnum.Name, bool isDescendingOrder = false)
        {
            // Reads through a POST: the criteria travel as a body, not a query string.
            var uri = new Uri(_appAndRegistrationApi + $"/users/projects");

            // An anonymous object, so each property name as written here is the name handed to the
            // request service. locationTypeId, withEndProducts, showCompleted and showProducts are
            // fixed, and a null searchTerm is sent as "".
            var content = new
            {
                contactId = contactId,
                projectId = projectId,
                locationTypeId = 0,
                searchTerm = searchTerm ?? "",
                withEndProducts = false,
                orderBy = orderBy,
                isDescendingOrder = isDescendingOrder,
                showCompleted = false,
                showProducts = false,
                skip = (pageNumber - 1) * 20,
                take = 20
            };

            // ConfigureAwait(false) stops this method's continuation from resuming on the caller's
            // synchronization context. It is the only call here that does so.
            return await _requestService.PostDataAsync<PagedList<ProjectData>>(uri, content, null, accessToken).ConfigureAwait(false);
        }

        public async Task<IEnumerable<ProjectLocationData>> GetUserProjectsLocationsAsync(Guid contactId, ProjectDataType projectDataType, string accessToken)
        {
            // workplaceHeadersType is fixed at 0. The enum is cast to int, so its number is sent,
            // not its name.
            var uri = new Uri($"{_appAndRegistrationApi}/users/{contactId}/project-locations?workplaceHeadersType=0&workplaceDataType={(int)projectDataType}");
            return await _requestService.GetDataAsync<IEnumerable<ProjectLocationData>>(uri, accessToken, withLogs: true);

        }

        public async Task<bool> AddProductsToProjectAsync(Guid contactId, int projectId, IEnumerable<int> productDistributorIds, bool fromScan, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/projects/{ projectId }/products");

            // Several ids go in one request body together with the fromScan flag.
            var addProductsToProjectRequestModel = new AddProductsToProjectModel
            {
                ContactId = contactId,
                FromScan = fromScan,
                ProductDistributorIds = productDistributorIds
            };

            return await _requestService.PostDataAsync(uri, addProductsToProjectRequestModel, null, accessToken);
        }

        public async Task<int> CreateProjectAsync(ProjectCreationData projectCreationData, Guid contactId, string accessToken)
        {
            // The project body is posted as given, and the response is read as the created
            // project's int id.
            var uri = new Uri($"{ _appAndRegistrationApi }/projects?contactId={ contactId }");
            return await _requestService.PostDataAsync<int>(uri, projectCreationData, null, accessToken);
        }

        public async Task<IEnumerable<PictureData>> GetProjectPicturesAsync(int projectId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/projects/{ projectId }/photos");
            // Returns full picture data for a project; GetProjectPictureIdsAsync returns only ids,
            // for fetching pictures one by one with GetProjectPictureAsync.
            return await _requestService.GetDataAsync<IEnumerable<PictureData>>(uri, accessToken, withLogs: true);
        }

        public async Task<PictureData> GetProjectPictureAsync(int pictureId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/photos/{ pictureId }");
            return await _requestService.GetDataAsync<PictureData>(uri, accessToken, withLogs: true);
        }

        public async Task<IEnumerable<int>> GetProjectPictureIdsAsync(int projectId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/projects/{ projectId }/photo-ids");
            return await _requestService.GetDataAsync<IEnumerable<int>>(uri, accessToken, withLogs: true);
        }

        public async Task<int> AddPictureToProjectAsync(int projectId, string photoName, string photoDescription, string photoExtension, bool rotate, Stream stream, Guid contactId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/projects/{ projectId }/photos");

            // The metadata model carries the rotate flag and extension. The image bytes stay in
            // the stream.
            var addPhotoToProjectModel = new AddPhotoToProjectModel
            {
                ContactId = contactId,
                PhotoDescription = photoDescription,
                PhotoExtension = photoExtension,
                PhotoName = photoName,
                Rotate = rotate
            };
            // Both the stream and the model are wrapped as PostObject parts for the parts
            // overload.
            var photoStream = new PostObject(stream);
            var photoModel = new PostObject(addPhotoToProjectModel);

            // The parts are passed stream first, then metadata, and that order reaches the request
            // service. The int result is read as the new picture id.
            return await _requestService.PostDataAsync<int>(uri, accessToken, photoStream, photoModel);
        }

        public async Task<bool> RemovePictureFromProjectAsync(int pictureId, int projectId, string accessToken)
        {
            // Both ids appear in the path, with the project first, while the parameters list the
            // picture first.
            var uri = new Uri($"{ _appAndRegistrationApi }/projects/{ projectId }/photos/{ pictureId }");
            return await _requestService.DeleteDataAsync(uri, accessToken);
        }

        public async Task<bool> UpdatePictureInfoAsync(Guid contactId, int pictureId, string pictureName, string pictureDescription, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/photos/{ pictureId }");

            // The update body holds the contact id so the change is tied to a user, plus the new
            // name and description.
            var postObject = new PostObject(new UpdatePictureInfoRequestModel
            {
                ContactId = contactId,
                Description = pictureDescription,
                Name = pictureName
            });

            // The only PUT here; the picture is addressed by the same route as
            // GetProjectPictureAsync.
            return await _requestService.PutDataAsync(uri, accessToken, postObject);
        }

        public async Task<IEnumerable<NonComplianceDetailsData>> GetNonComplianceDetailsForProductAsync(int productDistributorId, Guid contactId, CountryIndex languageCode, string accessToken, int? projectId = null)
        {
            // Two interpolated strings are concatenated. A null projectId leaves "projectId="
            // empty, and the language enum is sent as its int value.
            var uri = new Uri($"{ _appAndRegistrationApi }/products/{ productDistributorId }/non-compliance?" + $"contactId={ contactId }&projectId={ projectId }&languageCode={ (int)languageCode }");

            return await _requestService.GetDataAsync<IEnumerable<NonComplianceDetailsData>>(uri, accessToken, withLogs: true);
        }

        public async Task<bool> CheckProductInProjectAsync(int productDistributorId, int projectId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/products/{ productDistributorId }/projects/{ projectId }");
            // Membership is answered by HEAD, as in UserHasAppSubscriptionAsync, so no body is
            // read.
            return await _requestService.HeadAsync(uri, accessToken);
        }

        public async Task<IEnumerable<ProjectData>> GetProductProjectsAsync(int productDistributorId, int checkedProjectId, string accessToken)
        {
            // checkedProjectId goes as a query value on a product-scoped list of projects.
            var uri = new Uri($"{ _appAndRegistrationApi }/products/{ productDistributorId }/projects?checkedProjectId={ checkedProjectId }");
            return await _requestService.GetDataAsync<IEnumerable<ProjectData>>(uri, accessToken, withLogs: true);
        }

        public async Task<ResponsibleData> GetProjectResponsibleAsync(int projectId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/projects/{ projectId }/responsible");
            return await _requestService.GetDataAsync<ResponsibleData>(uri, accessToken, withLogs: true);
        }

        public async Task<AddressData> GetProjectAddressAsync(int projectId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/projects/{ projectId }/address");
            return await _requestService.GetDataAsync<AddressData>(uri, accessToken, withLogs: true);
        }

        public async Task<IEnumerable<ProductDeliveryCompanyData>> GetProductDeliveryCompaniesForProjectAsync(int productDistributorId, int projectId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/products/{ productDistributorId }/projects/{ projectId }/companies");
            // Scoped to one product within the project; GetAllDeliveryCompaniesForProjectAsync
            // drops the product segment to cover the whole project.
            return await _requestService.GetDataAsync<IEnumerable<ProductDeliveryCompanyData>>(uri, accessToken, withLogs: true);
        }

        public async Task<IEnumerable<ProductDeliveryCompanyData>> GetAllDeliveryCompaniesForProjectAsync(int projectId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/projects/{ projectId }/companies");
            return await _requestService.GetDataAsync<IEnumerable<ProductDeliveryCompanyData>>(uri, accessToken, withLogs: true);
        }

        public async Task<IEnumerable<SupplierData>> SearchSuppliersAsync(int projectId, string searchTerm, int pageNumber, int pageSize, Guid? userId,  string accessToken)
        {
            // The search term is escaped and a null userId interpolates as empty, giving
            // "userId=". Paging here uses pageNumber, not pageIndex.
            var uri = new Uri($"{ _appAndRegistrationApi }/suppliers/search?projectId={projectId}&searchTerm={Uri.EscapeDataString(searchTerm ?? string.Empty)}&pageNumber={pageNumber}&pageSize={pageSize}&userId={userId}");
            return await _requestService.GetDataAsync<IEnumerable<SupplierData>>(uri, accessToken, withLogs: true);
        }

        public async Task<bool> InviteSupplierAsync(int supplierOrganizationElementId, Guid? userId, int projectId, string email, string accessToken)
        {
            // All inputs travel in the query. Only the email is escaped, with a null email sent as
            // empty, and the POST carries an empty parts array.
            var uri = new Uri($"{ _appAndRegistrationApi }/project/{ projectId }/suppliers?&userId={ userId }&supplierOrganizationElementId={ supplierOrganizationElementId }&supplierCompanyEmail={ Uri.EscapeDataString(email ?? string.Empty) }");
            // The generic overload reads the response body as a bool, unlike the non-generic posts
            // that return the service's own success flag.
            return await _requestService.PostDataAsync<bool>(uri, accessToken, Array.Empty<PostObject>());
        }

        public async Task<IEnumerable<AccountData>> GetCompaniesByBarcodeAsync(string barcode, Guid? contactId, string accessToken)
        {
            // The barcode is interpolated without escaping, and a null contactId leaves
            // "contactId=" empty.
            var uri = new Uri($"{ _appAndRegistrationApi }/companies?barcode={ barcode }&contactId={ contactId }");
            return await _requestService.GetDataAsync<IEnumerable<AccountData>>(uri, accessToken, withLogs: true);
        }

        public async Task<SimpleCompany> GetCompanyForContactIdAsync(Guid? contactId, string accessToken)
        {
            // A null contactId interpolates as empty, so the path becomes "/companies//company".
            var uri = new Uri($"{ _appAndRegistrationApi }/companies/{ contactId }/company");
            return await _requestService.GetDataAsync<SimpleCompany>(uri, accessToken, withLogs: true);
        }

        public async Task<IEnumerable<ProjectLocationData>> GetProjectLocationsAsync(int projectId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/projects/{ projectId }/project-locations");
            // Returns locations for one project, while GetUserProjectsLocationsAsync covers a
            // user's projects.
            return await _requestService.GetDataAsync<IEnumerable<ProjectLocationData>>(uri, accessToken, withLogs: true);
        }

        public async Task<ProjectInfoData> GetProjectInfoAsync(Guid userId, int projectId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/projects/{ projectId }/information?userId={ userId }");
            return await _requestService.GetDataAsync<ProjectInfoData>(uri, accessToken, withLogs: true);
        }

        public async Task<string> GetProjectIds(Guid userId, int projectId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/projects/{ projectId }/reference-numbers?userId={ userId }");
            // The response is deserialized as a single string, not a list.
            return await _requestService.GetDataAsync<string>(uri, accessToken, withLogs: true);
        }

        public async Task<bool> RemoveProductFromProjectAsync(Guid contactId, int projectId, int productDistributorId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/users/{ contactId }/projects/{ projectId }/products/{ productDistributorId }");
            // The user id is part of the path here, unlike the project-level routes that take
            // contactId in the query.
            return await _requestService.DeleteDataAsync(uri, accessToken);
        }

        public async Task<InvitedCompanyInfoData> GetInvitedCompanyInfoAsync(int projectId, int invitedCompanyId, string accessToken)
        {
            var uri = new Uri($"{ _appAndRegistrationApi }/projects/{ projectId }/invited-companies/{ invitedCompanyId }/info");
            // Both the project id and the invited company id are path segments.
            return await _requestService.GetDataAsync<InvitedCompanyInfoData>(uri, accessToken, withLogs: true);
        }

        public async Task<CheckAppVersionData> CheckAppVersion(string device, string version)
        {
            // Sends no access token. device and version are interpolated without escaping.
            var uri = new Uri($"{ _appAndRegistrationApi }/app-versions?device={device}&appVersion={version}");
            return await _requestService.GetDataAsync<CheckAppVersionData>(uri, withLogs: true);
        }
    }
}
