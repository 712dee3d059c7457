/*
 * Implements MSAL's IAccount and fills itself from an AuthenticationResult. Environment and
 * HomeAccountId come from the result's Account. Then ParseIdToken base64url-decodes the ID token
 * payload and parses it as JSON to get Username and Name.
 */
using System;
using Microsoft.Identity.Client;
using Newtonsoft.Json.Linq;
using System.Linq;
using System.Text;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
	public class UserData : IAccount
	{
        public UserData()
        {
        }

        public UserData(AuthenticationResult authenticationResult)
        {
            if (authenticationResult == null)
            {
                throw new ArgumentNullException(nameof(authenticationResult));
            }

            if (authenticationResult.Account == null)
            {
                throw new ArgumentNullException(nameof(authenticationResult.Account));
            }

            Environment = authenticationResult.Account.Environment;
            HomeAccountId = authenticationResult.Account.HomeAccountId;

            JObject claimsParsedFromIdTokenDic = this.ParseIdToken(authenticationResult.IdToken);

            // get user name from idToken
            this.Username = claimsParsedFromIdTokenDic["emails"]?.Values<string>()?.FirstOrDefault();

            // The JObject indexer returns null when there is no name claim, so ToString would
            // throw here. The emails lookup above uses ?. and leaves Username null in that case.
            this.Name = claimsParsedFromIdTokenDic["name"].ToString();
        }

        private JObject ParseIdToken(string idToken)
        {
            // A JWT has the form header.payload.signature, so index 1 is the payload. A token
            // without a dot throws IndexOutOfRangeException.
            idToken = idToken.Split('.')[1];
            idToken = this.Base64UrlDecode(idToken);
            JObject claimsParsedFromIdTokenDic = JObject.Parse(idToken);
            return claimsParsedFromIdTokenDic;
        }

        private string Base64UrlDecode(string s)
        {
            s = s.Replace('-', '+').Replace('_', '/');
            // Pads the string to a multiple of four. Length 10 gives (4 - 2) % 4 = 2 '=' signs;
            // length 12 gives (4 - 0) % 4 = 0.
            s = s.PadRight(s.Length + (4 - s.Length % 4) % 4, '=');
            var byteArray = Convert.FromBase64String(s);
            var decoded = Encoding.UTF8.GetString(byteArray, 0, byteArray.Count());
            return decoded;
        }

        public string Username { get; set; }

        public string Environment { get; set; }

        public AccountId HomeAccountId { get; set; }

        public string Name { get; set; }
	}
}
