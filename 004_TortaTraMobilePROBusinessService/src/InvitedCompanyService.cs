/*
 * Fetches one invited company of a project from the repository. It maps the result to
 * InvitedCompanyInfo, the id, name and postal address model, through the static AutoMapper Mapper.
 */
using AutoMapper;
using TortaTra.Mobile.PRO.Business.Interfaces.Services;
using TortaTra.Mobile.PRO.Business.Models;
using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Services
{
    /// <summary>
    /// Service over the invited company repository; results are mapped to business models.
    /// </summary>
    public class InvitedCompanyService : IInvitedCompanyService
    {
        private readonly IInvitedCompanyRepository _invitedCompanyRepository;

        public InvitedCompanyService(IInvitedCompanyRepository invitedCompanyRepository)
        {
            this._invitedCompanyRepository = invitedCompanyRepository;
        }

        public async Task<InvitedCompanyInfo> GetInvitedCompanyInfoAsync(int projectId, int invitedCompanyId, string accessToken)
        {
            var data = await _invitedCompanyRepository.GetInvitedCompanyInfoAsync(projectId, invitedCompanyId, accessToken);

            // Whatever the repository returns, including null, goes straight to Mapper. The map
            // from the repository's type to InvitedCompanyInfo must be configured before this
            // runs.
            return Mapper.Map<InvitedCompanyInfo>(data);
        }
    }
}
