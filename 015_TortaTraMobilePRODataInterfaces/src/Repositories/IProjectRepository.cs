/*
 * Data-layer source behind IProjectService, returning records such as SupplierData, DocumentData
 * and PictureData where the service returns models. Every call carries an access token.
 */
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using TortaTra.Mobile.PRO.Data.Models.Entities.Base;
using TortaTra.Mobile.PRO.Data.Models.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Interfaces.Repositories
{
    /// <summary>
    /// Project data from the web API: the user's project hierarchy and each project's suppliers,
    /// documents, products, pictures, locations and deliveries.
    /// </summary>
    public interface IProjectRepository
    {
        /// <summary>
        /// Has no includeChildren flag, which IProjectService.GetProjectSuppliersAsync adds, and
        /// returns SupplierData rather than ContractorMainInfo.
        /// </summary>
        Task<IEnumerable<SupplierData>> GetProjectSuppliersAsync(Guid userId, int projectId, bool includeAddress, string accessToken);
        Task<IEnumerable<DocumentData>> GetProjectDocumentsAsync(int projectId, string accessToken);
        Task<IEnumerable<DocumentData>> GetProjectSDSDocumentsAsync(int projectId, string accessToken);
        Task<IEnumerable<ProjectProductData>> GetProjectProductsAsync(Guid contactId, int projectId, string accessToken);

        /// <summary>
        /// One page of the hierarchy under projectId, or of the top level when it is null.
        /// </summary>
        Task<PagedList<ProjectData>> GetUserProjectsAsync(Guid contactId, int pageNumber, string accessToken, string searchTerm, int? projectId, ProjectHierarchyOrderByEnum orderBy, bool isDescendingOrder);
        /// <summary>
        /// Keyed by contact and a ProjectDataType rather than by one project, as
        /// GetProjectLocationsAsync below is.
        /// </summary>
        Task<IEnumerable<ProjectLocationData>> GetUserProjectsLocationsAsync(Guid contactId, ProjectDataType projectDataType, string accessToken);
        Task<IEnumerable<PictureData>> GetProjectPicturesAsync(int projectId, string accessToken);
        /// <summary>
        /// Only the ids, beside GetProjectPicturesAsync, which returns the full PictureData
        /// records.
        /// </summary>
        Task<IEnumerable<int>> GetProjectPictureIdsAsync(int projectId, string accessToken);
        /// <summary>
        /// Takes ProjectCreationData where IProjectService.CreateProjectAsync takes a Project
        /// model.
        /// </summary>
        Task<int> CreateProjectAsync(ProjectCreationData projectCreationData, Guid contactId, string accessToken);
        Task<bool> RemovePictureFromProjectAsync(int pictureId, int projectId, string accessToken);
        /// <summary>
        /// The only picture upload here: it takes a Stream and a rotate flag where IProjectService
        /// also offers a file-path overload and has an isPrivate flag in the same position.
        /// </summary>
        Task<int?> AddPictureToProjectAsync(int projectId, string photoName, string photoDescription, string photoExtension, bool rotate, Stream imageStream, Guid contactId, string accessToken);
        Task<PictureData> GetProjectPictureAsync(int pictureId, string accessToken);
        Task<ResponsibleData> GetProjectResponsibleAsync(int projectId, string accessToken);
        /// <summary>
        /// Returns AddressData where IProjectService.GetProjectAddressAsync returns AddressModel.
        /// </summary>
        Task<AddressData> GetProjectAddressAsync(int projectId, string accessToken);
        Task<IEnumerable<ProductDeliveryCompanyData>> GetAllDeliveryCompaniesForProjectAsync(int projectId, string accessToken);
        Task<IEnumerable<ProjectLocationData>> GetProjectLocationsAsync(int projectId, string accessToken);
        Task<ProjectInfoData> GetProjectInfoAsync(Guid userId, int projectId, string accessToken);
    }
}
