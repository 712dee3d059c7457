using System;
using TortaTra.Mobile.PRO.Data.Models.Entities;

namespace TortaTra.Mobile.PRO.Data.Models.Response
{
	public class LoginResultData
	{
		/// <summary>
		/// Valid authentication token.
		/// </summary>
		public string AccessToken { get; set; }

		/// <summary>
		/// Current logged in user.
		/// </summary>
		public UserData User { get; set; }

		/// <summary>
		/// Stays Guid.Empty when the reply carries no value for it.
		/// </summary>
		public Guid UniqueUserGuid { get; set; }
	}
}
