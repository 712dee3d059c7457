using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.Models.Entities.Base;
using TortaTra.Mobile.PRO.Data.Models.Enums;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Interfaces.Services
{
    /// <summary>
    /// Projects of a user and everything a project holds: suppliers, documents, products,
    /// pictures, locations and deliveries.
    /// </summary>
    public interface IProjectService
    {
        Task<IEnumerable<ContractorMainInfo>> GetProjectSuppliersAsync(Guid userId, int projectId, bool includeAddress, bool includeChildren, string accessToken);
        Task<IEnumerable<Document>> GetProjectDocumentsAsync(int projectId, string accessToken);
        Task<IEnumerable<Document>> GetProjectSDSDocumentsAsync(int projectId, string accessToken);
        Task<IEnumerable<ProjectProduct>> GetProjectProductsAsync(Guid contactId, int projectId, string accessToken);

        /// <summary>
        /// One page of the projects under parentId, or of the top level when it is null.
        /// </summary>
        Task<PagedList<ProjectMainInfo>> GetUserProjectsAsync(Guid contactId, int pageStart, string accessToken, string searchTerm = null, int? parentId = null, ProjectHierarchyOrderByEnum orderBy = ProjectHierarchyOrderByEnum.Name, bool isDescendingOrder = false);
        Task<IEnumerable<ProjectLocationInfo>> GetUserProjectsLocationsAsync(Guid contactId, ProjectDataType projectDataType, string accessToken);
        Task<IEnumerable<Picture>> GetProjectPicturesAsync(int projectId, string accessToken);
        Task<IEnumerable<int>> GetProjectPictureIdsAsync(int projectId, string accessToken);

        /// <summary>
        /// Returns the id of the new project.
        /// </summary>
        Task<int> CreateProjectAsync(Project project, Guid contactId, string accessToken);
        Task<bool> RemovePictureFromProjectAsync(int pictureId, int projectId, string accessToken);

        /// <summary>
        /// Uploads the picture file at filePath and returns the new picture id.
        /// </summary>
        Task<int?> AddPictureToProjectAsync(int projectId, string photoName, string photoDescription, string photoExtension, bool isPrivate, string filePath, Guid contactId, string accessToken);

        /// <summary>
        /// The caller owns imageStream and disposes it.
        /// </summary>
        Task<int?> AddPictureToProjectAsync(int projectId, string photoName, string photoDescription, string photoExtension, bool isPrivate, Stream imageStream, Guid contactId, string accessToken);
        Task<Picture> GetProjectPictureAsync(int pictureId, string accessToken);
        Task<Responsible> GetProjectResponsibleAsync(int projectId, string accessToken);
        Task<AddressModel> GetProjectAddressAsync(int projectId, string accessToken);
        Task<IEnumerable<ProductDeliveryCompany>> GetAllDeliveryCompaniesForProjectAsync(int projectId, string accessToken);
        Task<IEnumerable<ProjectLocationInfo>> GetProjectLocationsAsync(int projectId, string accessToken);
        Task<ProjectInfo> GetProjectInfoAsync(Guid userId, int projectId, string accessToken);
    }
}
