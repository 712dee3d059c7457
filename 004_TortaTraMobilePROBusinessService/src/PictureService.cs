/*
 * Converts a business Picture into PictureData with the static AutoMapper Mapper and sends it to
 * the picture repository for the given contact. It returns the repository's success flag.
 */
using AutoMapper;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Services
{
    /// <summary>
    /// Service over the picture repository; the business picture is mapped to picture data.
    /// </summary>
    public class PictureService : IPictureService
    {
        private readonly IPictureRepository _pictureRepository;

        public PictureService(IPictureRepository pictureRepository)
        {
            this._pictureRepository = pictureRepository;
        }

        public async Task<bool> UpdatePictureAsync(Guid contactId, Picture picture, string accessToken)
        {
            // Mapping runs before the repository call, so a missing Picture-to-PictureData map
            // throws here and nothing is sent.
            var pictureData = Mapper.Map<PictureData>(picture);

            return await _pictureRepository.UpdatePictureAsync(contactId, pictureData, accessToken);
        }
    }
}
