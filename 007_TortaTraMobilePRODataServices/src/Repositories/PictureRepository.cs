/*
 * Updates a picture's name and description through the injected API connection service on behalf
 * of a contact.
 */
using TortaTra.Mobile.PRO.Data.External.Interfaces;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Services.Repositories
{
    /// <summary>
    /// Servicio de cliente para los procedimientos relacionados con las imágenes de un elemento.
    /// </summary>
    public class PictureRepository : IPictureRepository
    {
        private readonly IApiConnectService _apiConnectService = null;

        public PictureRepository(IApiConnectService apiConnectService)
        {
            _apiConnectService = apiConnectService;
        }

        public async Task<bool> UpdatePictureAsync(Guid contactId, PictureData picture, string accessToken)
        {
            if (picture == null)
            {
                throw new ArgumentNullException(nameof(picture));
            }

            // Name and Description are checked in that order, and whitespace-only text counts as
            // missing. A picture named "  " therefore throws here before any service call, and the
            // exception's parameter name is just Name or Description.
            if (string.IsNullOrWhiteSpace(picture.Name))
            {
                throw new ArgumentNullException(nameof(picture.Name));
            }

            if (string.IsNullOrWhiteSpace(picture.Description))
            {
                throw new ArgumentNullException(nameof(picture.Description));
            }

            // Only the Id, Name and Description of the picture are sent, and its other fields are
            // ignored.
            bool result = await _apiConnectService.UpdatePictureInfoAsync(contactId, picture.Id, picture.Name, picture.Description, accessToken);

            return result;
        }
    }
}
