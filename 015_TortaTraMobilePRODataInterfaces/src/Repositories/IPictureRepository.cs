using TortaTra.Mobile.PRO.Data.Models.Entities;
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Interfaces.Repositories
{
    /// <summary>
    /// Project pictures' details on the web API.
    /// </summary>
    public interface IPictureRepository
    {
        Task<bool> UpdatePictureAsync(Guid contactId, PictureData picture, string accessToken);
    }
}
