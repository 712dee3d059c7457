/*
 * Serves project data to the business layer by calling the project repository and turning its data
 * entities into business models with AutoMapper's static Mapper. Every method goes through the
 * project repository, and only the product query also reads the favorites repository, to flag
 * favorite products. The document, SDS document, product, user location, picture and picture id
 * queries replace a null repository result with an empty list; the other queries map whatever
 * comes back. The caller's access token is passed unchanged to the repository on each call, and no
 * state is kept beyond the two repositories.
 */
using AutoMapper;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using TortaTra.Mobile.PRO.Data.Models.Entities.Base;
using TortaTra.Mobile.PRO.Data.Models.Enums;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using TortaTra.Mobile.PRO.Core.Enums;

namespace TortaTra.Mobile.PRO.Business.Services
{
    public class ProjectService : IProjectService
    {
        private readonly IProjectRepository _projectRepository;
        /// <summary>
        /// Used only by GetProjectProductsAsync, to read the contact's favorite products.
        /// </summary>
        private readonly IFavoritesRepository _favoritesRepository;

        public ProjectService(IProjectRepository projectRepository, IFavoritesRepository favoritesRepository)
        {
            this._projectRepository = projectRepository;
            this._favoritesRepository = favoritesRepository;
        }

        /// <summary>
        /// Get the suppliers from a given project
        /// </summary>
        /// <param name="userId">Active user ID</param>
        /// <param name="projectId">Project ID</param>
        public async Task<IEnumerable<ContractorMainInfo>> GetProjectSuppliersAsync(Guid userId, int projectId, bool includeAddress, bool includeChildren, string accessToken)
        {
            // No null substitution here, unlike the document queries, so the mapped list reflects
            // whatever the repository returns.
            var data = await _projectRepository.GetProjectSuppliersAsync(userId, projectId, includeAddress, accessToken);
            var retData = Mapper.Map<List<ContractorMainInfo>>(data);

            return retData;
        }

        /// <summary>
        /// Get all documents from a given project
        /// </summary>
        /// <param name="projectId">Project ID</param>
        public async Task<IEnumerable<Document>> GetProjectDocumentsAsync(int projectId, string accessToken)
        {
            var data = await _projectRepository.GetProjectDocumentsAsync(projectId, accessToken);

            // A null result becomes an empty list, so callers get an empty collection instead of
            // depending on how the mapper treats a null source.
            if (data == null)
            {
                data = new List<DocumentData>();
            }

            var retData = Mapper.Map<List<Document>>(data);

            return retData;
        }

        /// <summary>
        /// Get project specific SDS documents from a given project
        /// </summary>
        public async Task<IEnumerable<Document>> GetProjectSDSDocumentsAsync(int projectId, string accessToken)
        {
            var data = await _projectRepository.GetProjectSDSDocumentsAsync(projectId, accessToken);

            // Same null-to-empty rule as the general document query, applied to the SDS list.
            if(data == null)
            {
                data = new List<DocumentData>();
            }

            var retData = Mapper.Map<List<Document>>(data);

            return retData;
        }

        /// <summary>
        /// Get the products for a given project
        /// </summary>
        /// <param name="projectId">Project ID</param>
        public async Task<IEnumerable<ProjectProduct>> GetProjectProductsAsync(Guid contactId, int projectId, string accessToken)
        {
            var data = await _projectRepository.GetProjectProductsAsync(contactId, projectId, accessToken);

            if (data == null)
            {
                data = new List<ProjectProductData>();
            }

            // Mapping into a List rather than an IEnumerable is what lets the favorite loop below
            // use Find and update the mapped items in place.
            var retData = Mapper.Map<List<ProjectProduct>>(data);

            // Favorites are fetched per contact, not per project, so they can include products
            // that are not in this project; those find no match and are skipped.
            var favoriteProducts = await _favoritesRepository.GetAllFavoriteProductsForUserAsync(contactId, accessToken);

            if(favoriteProducts?.Results != null && retData != null)
            {
                foreach (var favoriteProduct in favoriteProducts.Results)
                {
                    // Matching is by ProductDistributorId, and Find returns only the first match,
                    // so if two project products share an id only the first is flagged. Example:
                    // products with ids 5, 7 and 9 and favorites 7 and 12 leave only the product
                    // with id 7 marked, while the others keep the IsFavorite value they were
                    // mapped with.
                    if (retData.Any(p => p.ProductDistributorId == favoriteProduct.ProductDistributorId))
                    {
                        var product = retData.Find(p => p.ProductDistributorId == favoriteProduct.ProductDistributorId);

                        if(product != null)
                        {
                            product.IsFavorite = true;
                        }
                    }
                }
            }            

            return retData;
        }

        /// <summary>
        /// Get all projects for a given user account
        /// </summary>
        public async Task<PagedList<ProjectMainInfo>> GetUserProjectsAsync(Guid contactId, int pageNumber, string accessToken, string searchTerm = null, int? projectId = null, ProjectHierarchyOrderByEnum orderBy = ProjectHierarchyOrderByEnum.Name, bool isDescendingOrder = false)
        {
            var data = await _projectRepository.GetUserProjectsAsync(contactId, pageNumber, accessToken, searchTerm, projectId, orderBy, isDescendingOrder);
            // The repository result and its Items are dereferenced without a null check, so both
            // are expected to be set. Only entries whose Type is Project are kept, while the total
            // handed to the PagedList below is still the repository's TotalItemsCount, counted
            // before this filter.
            data.Items = data.Items.Where(pd => pd.Type == ProjectDataType.Project).ToList();
            var retData = new PagedList<ProjectMainInfo>(Mapper.Map<List<ProjectMainInfo>>(data.Items), data.TotalItemsCount);

            return retData;
        }

        /// <summary>
        /// Get all projects locations for a given user account
        /// </summary>
        public async Task<IEnumerable<ProjectLocationInfo>> GetUserProjectsLocationsAsync(Guid contactId, ProjectDataType projectDataType, string accessToken)
        {
            var data = await _projectRepository.GetUserProjectsLocationsAsync(contactId, projectDataType, accessToken);

            if(data == null)
            {
                data = new List<ProjectLocationData>();
            }

            var retData = Mapper.Map<List<ProjectLocationInfo>>(data);

            return retData;
        }

        /// <summary>
        /// Get pictures for a given project
        /// </summary>
        public async Task<IEnumerable<Picture>> GetProjectPicturesAsync(int projectId, string accessToken)
        {
            var data = await _projectRepository.GetProjectPicturesAsync(projectId, accessToken);

            if(data == null)
            {
                data = new List<PictureData>();
            }

            var retData = Mapper.Map<List<Picture>>(data);

            return retData;
        }

        /// <summary>
        /// Get project picture ids for a given project id
        /// </summary>
        public async Task<IEnumerable<int>> GetProjectPictureIdsAsync(int projectId, string accessToken)
        {
            // Picture ids are returned as they come, without mapping; a null result becomes an
            // empty list.
            var data = await _projectRepository.GetProjectPictureIdsAsync(projectId, accessToken);
            if (data == null)
            {
                data = new List<int>();
            }

            return data;
        }

        /// <summary>
        /// Create a new project for a given account
        /// </summary>
        public async Task<int> CreateProjectAsync(Project project, Guid contactId, string accessToken)
        {
            // The business Project is mapped to the repository's creation entity, and the integer
            // the repository returns is passed straight back.
            var projectData = Mapper.Map<ProjectCreationData>(project);
            return await _projectRepository.CreateProjectAsync(projectData, contactId, accessToken);
        }

        public async Task<bool> RemovePictureFromProjectAsync(int pictureId, int projectId, string accessToken)
        {
            return await _projectRepository.RemovePictureFromProjectAsync(pictureId, projectId, accessToken);
        }

        /// <summary>
        /// Add picture (from the phone) to a project
        /// </summary>
        public async Task<int?> AddPictureToProjectAsync(int projectId, string photoName, string photoDescription, string photoExtension, bool rotate, string filePath, Guid contactId, string accessToken)
        {
            // FileMode.Open needs the file to exist, and File.Open throws if it does not. The
            // stream is disposed once the awaited repository call completes, so the repository has
            // to finish reading it before its task ends.
            using (var imageStream = System.IO.File.Open(filePath, System.IO.FileMode.Open))
            {
                return await _projectRepository.AddPictureToProjectAsync(projectId, photoName, photoDescription, photoExtension, rotate, imageStream, contactId, accessToken);
            }
        }

        /// <summary>
        /// With this overload the caller keeps ownership of imageStream, which is not disposed
        /// here.
        /// </summary>
        public async Task<int?> AddPictureToProjectAsync(int projectId, string photoName, string photoDescription, string photoExtension, bool rotate, System.IO.Stream imageStream, Guid contactId, string accessToken)
        {
            return await _projectRepository.AddPictureToProjectAsync(projectId, photoName, photoDescription, photoExtension, rotate, imageStream, contactId, accessToken);
        }


        /// <summary>
        /// Get project picture
        /// </summary>
        public async Task<Picture> GetProjectPictureAsync(int pictureId, string accessToken)
        {
            // Single-item queries like this one map the result directly, with no null
            // substitution.
            var data = await _projectRepository.GetProjectPictureAsync(pictureId, accessToken);

            return Mapper.Map<Picture>(data);
        }

        /// <summary>
        /// Get project owner
        /// </summary>
        public async Task<Responsible> GetProjectResponsibleAsync(int projectId, string accessToken)
        {
            var data = await _projectRepository.GetProjectResponsibleAsync(projectId, accessToken);

            return Mapper.Map<Responsible>(data);
        }

        /// <summary>
        /// Get project address
        /// </summary>
        public async Task<AddressModel> GetProjectAddressAsync(int projectId, string accessToken)
        {
            var data = await _projectRepository.GetProjectAddressAsync(projectId, accessToken);

            return Mapper.Map<AddressModel>(data);
        }
        /// <summary>
        /// Get All Delivery Companies for a project
        /// </summary>
        public async Task<IEnumerable<ProductDeliveryCompany>> GetAllDeliveryCompaniesForProjectAsync(int projectId, string accessToken)
        {
            var data = await _projectRepository.GetAllDeliveryCompaniesForProjectAsync(projectId, accessToken);

            return Mapper.Map<IEnumerable<ProductDeliveryCompany>>(data);
        }        

        /// <summary>
        /// Unlike GetUserProjectsLocationsAsync, which is keyed by contact and data type, this
        /// takes a single project id and does not replace a null result with an empty list.
        /// </summary>
        public async Task<IEnumerable<ProjectLocationInfo>> GetProjectLocationsAsync(int projectId, string accessToken)
        {
            var data = await _projectRepository.GetProjectLocationsAsync(projectId, accessToken);

            return Mapper.Map<IEnumerable<ProjectLocationInfo>>(data);
        }

        public async Task<ProjectInfo> GetProjectInfoAsync(Guid userId, int projectId, string accessToken)
        {
            var data = await _projectRepository.GetProjectInfoAsync(userId, projectId, accessToken);

            return Mapper.Map<ProjectInfo>(data);
        }
    }
}
