using TortaTra.Mobile.PRO.Data.Models.Entities;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.Interfaces.Repositories
{
    /// <summary>
    /// Companies invited to a project, on the web API.
    /// </summary>
    public interface IInvitedCompanyRepository
    {
        Task<InvitedCompanyInfoData> GetInvitedCompanyInfoAsync(int projectId, int invitedCompanyId, string accessToken);
    }
}
