using TortaTra.Mobile.PRO.Business.Models;
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Interfaces.Services
{
    /// <summary>
    /// Project pictures' own details.
    /// </summary>
    public interface IPictureService
    {
        /// <summary>
        /// Saves the picture's name and description.
        /// </summary>
        Task<bool> UpdatePictureAsync(Guid contactId, Picture picture, string accessToken);
    }
}
