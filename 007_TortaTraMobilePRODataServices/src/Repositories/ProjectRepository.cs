/*
 * Forwards each project request to the web API client, IApiConnectService, with the arguments in
 * order and the replies unchanged. It covers a project's suppliers, documents, products, pictures,
 * locations and details, plus project creation. Nothing is cached or checked here, so nulls and
 * exceptions from the API reach the caller as they are.
 */
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.External.Interfaces;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using TortaTra.Mobile.PRO.Data.Models.Entities.Base;
using TortaTra.Mobile.PRO.Data.Models.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Services.Repositories
{
    /// <summary>
    /// Project data from the web API, passed through to <see cref="IApiConnectService"/>.
    /// </summary>
    public class ProjectRepository : IProjectRepository
    {
        /// <summary>
        /// Assigned once in the constructor and used by every method.
        /// </summary>
        private readonly IApiConnectService _apiConnectService = null;

        public ProjectRepository(IApiConnectService apiConnectService)
        {
            _apiConnectService = apiConnectService;
        }

        public async Task<IEnumerable<SupplierData>> GetProjectSuppliersAsync(Guid userId, int projectId, bool includeAddress, string accessToken)
        {
            // The API method name carries no Async suffix. includeAddress is passed through
            // untouched.
            return await _apiConnectService.GetProjectSuppliers(userId, projectId, includeAddress, accessToken);
        }

        public async Task<IEnumerable<DocumentData>> GetProjectDocumentsAsync(int projectId, string accessToken)
        {
            return await _apiConnectService.GetProjectDocumentsAsync(projectId, accessToken);
        }

        public async Task<IEnumerable<DocumentData>> GetProjectSDSDocumentsAsync(int projectId, string accessToken)
        {
            // This is a separate API call from GetProjectDocumentsAsync; both take only the
            // project id and token.
            return await _apiConnectService.GetProjectSDSDocumentsAsync(projectId, accessToken);
        }

        public async Task<IEnumerable<ProjectProductData>> GetProjectProductsAsync(Guid contactId, int projectId, string accessToken)
        {
            return await _apiConnectService.GetProjectProductsAsync(contactId, projectId, accessToken);
        }

        public async Task<PagedList<ProjectData>> GetUserProjectsAsync(Guid contactId, int pageNumber, string accessToken, string searchTerm, int? projectId, ProjectHierarchyOrderByEnum orderBy, bool isDescendingOrder)
        {
            // Fetches one page of the hierarchy. pageNumber, searchTerm, the optional projectId,
            // the sort column and the direction all go to GetProjectHierarchyLevel in this order.
            // The reply is a PagedList of ProjectData rows, which may be projects or other row
            // types.
            return await _apiConnectService.GetProjectHierarchyLevel(contactId, pageNumber, accessToken, searchTerm, projectId, orderBy, isDescendingOrder);
        }

        public async Task<IEnumerable<ProjectLocationData>> GetUserProjectsLocationsAsync(Guid contactId, ProjectDataType projectDataType, string accessToken)
        {
            // There are two location reads: this one by contact and ProjectDataType, and
            // GetProjectLocationsAsync by a single project id.
            return await _apiConnectService.GetUserProjectsLocationsAsync(contactId, projectDataType, accessToken);
        }

        public async Task<IEnumerable<PictureData>> GetProjectPicturesAsync(int projectId, string accessToken)
        {
            return await _apiConnectService.GetProjectPicturesAsync(projectId, accessToken);
        }

        public async Task<IEnumerable<int>> GetProjectPictureIdsAsync(int projectId, string accessToken)
        {
            // Returns only picture ids; GetProjectPictureAsync fetches one picture by its id.
            return await _apiConnectService.GetProjectPictureIdsAsync(projectId, accessToken);
        }

        public async Task<int> CreateProjectAsync(ProjectCreationData projectCreationData, Guid contactId, string accessToken)
        {
            // The creation data is sent as given, including ParentProjectId, and the API's int
            // result is passed back unchanged.
            return await _apiConnectService.CreateProjectAsync(projectCreationData, contactId, accessToken);
        }

        public async Task<bool> RemovePictureFromProjectAsync(int pictureId, int projectId, string accessToken)
        {
            // The argument order is pictureId then projectId, unlike most methods here, which lead
            // with the project id.
            return await _apiConnectService.RemovePictureFromProjectAsync(pictureId, projectId, accessToken);
        }

        public async Task<int?> AddPictureToProjectAsync(int projectId, string photoName, string photoDescription, string photoExtension, bool rotate, Stream imageStream, Guid contactId, string accessToken)
        {
            // The extension, the rotate flag and the stream go to the API as given. The stream is
            // not disposed here, so the caller keeps ownership and must keep it open until the
            // task completes. The result is an int? and may be null.
            return await _apiConnectService.AddPictureToProjectAsync(projectId, photoName, photoDescription, photoExtension, rotate, imageStream, contactId, accessToken);
        }

        public async Task<PictureData> GetProjectPictureAsync(int pictureId, string accessToken)
        {
            return await _apiConnectService.GetProjectPictureAsync(pictureId, accessToken);
        }

        public async Task<ResponsibleData> GetProjectResponsibleAsync(int projectId, string accessToken)
        {
            // The responsible person and the address come from separate calls keyed by project id.
            return await _apiConnectService.GetProjectResponsibleAsync(projectId, accessToken);
        }

        public async Task<AddressData> GetProjectAddressAsync(int projectId, string accessToken)
        {
            return await _apiConnectService.GetProjectAddressAsync(projectId, accessToken);
        }

        public async Task<IEnumerable<ProductDeliveryCompanyData>> GetAllDeliveryCompaniesForProjectAsync(int projectId, string accessToken)
        {
            return await _apiConnectService.GetAllDeliveryCompaniesForProjectAsync(projectId, accessToken);
        }

        public async Task<IEnumerable<ProjectLocationData>> GetProjectLocationsAsync(int projectId, string accessToken)
        {
            return await _apiConnectService.GetProjectLocationsAsync(projectId, accessToken);
        }

        public async Task<ProjectInfoData> GetProjectInfoAsync(Guid userId, int projectId, string accessToken)
        {
            // Takes userId as well as the project id, as GetProjectSuppliersAsync does.
            return await _apiConnectService.GetProjectInfoAsync(userId, projectId, accessToken);
        }
    }
}
