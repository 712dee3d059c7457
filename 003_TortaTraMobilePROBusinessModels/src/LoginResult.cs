/*
 * Bundles an access token string, the UserAccount and a user Guid.
 */
using System;

namespace TortaTra.Mobile.PRO.Business.Models
{
    public class LoginResult
    {
        public string AccessToken { get; set; }
        public UserAccount User { get; set; }

        public Guid UniqueUserGuid { get; set; }
    }
}
