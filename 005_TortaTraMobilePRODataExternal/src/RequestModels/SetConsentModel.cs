/*
 * Carries a user name, full name, email, IP address and consented versions;
 * UserConsentApiService.SetConsentAsync fills it and posts it as the body.
 */
using TortaTra.Mobile.PRO.Data.Models.Entities;
using System.Collections.Generic;

namespace TortaTra.Mobile.PRO.Data.External.RequestModels
{
    public class SetConsentModel
    {
        public string UserName { get; set; }

        public string FullName { get; set; }

        public string Email { get; set; }

        public string IpAddress { get; set; }

        public IEnumerable<VersionConsentData> VersionIds { get; set; }
    }
}
