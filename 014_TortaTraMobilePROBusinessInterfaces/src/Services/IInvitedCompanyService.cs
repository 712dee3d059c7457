using TortaTra.Mobile.PRO.Business.Models;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Business.Interfaces.Services
{
    /// <summary>
    /// Companies invited to a project.
    /// </summary>
    public interface IInvitedCompanyService
    {
        Task<InvitedCompanyInfo> GetInvitedCompanyInfoAsync(int projectId, int invitedCompanyId, string accessToken);
    }
}
