/*
 * Fetches details of one invited company within a project by forwarding the project id, the
 * invited company id and the access token to the injected API connection service. The result is
 * returned as the service produced it, with no checks or reshaping here.
 */
using System;
using System.Threading.Tasks;
using TortaTra.Mobile.PRO.Data.External.Interfaces;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using TortaTra.Mobile.PRO.Data.Models.Response;

namespace TortaTra.Mobile.PRO.Data.Services.Repositories
{
    /// <summary>
    /// Servicio de cliente para los procedimientos relacionados con las invitaciones.
    /// </summary>
    public class InvitedCompanyRepository : IInvitedCompanyRepository
    {
        private readonly IApiConnectService _apiConnectService = null;

        public InvitedCompanyRepository(IApiConnectService apiConnectService)
        {
            _apiConnectService = apiConnectService;
        }

        public async Task<InvitedCompanyInfoData> GetInvitedCompanyInfoAsync(int projectId, int invitedCompanyId, string accessToken)
        {
            return await _apiConnectService.GetInvitedCompanyInfoAsync(projectId, invitedCompanyId, accessToken);
        }
    }
}
