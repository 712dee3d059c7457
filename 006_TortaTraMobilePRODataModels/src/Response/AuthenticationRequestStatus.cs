using System.Runtime.Serialization;

namespace TortaTra.Mobile.PRO.Data.Models.Response
{
	/// <summary>
	/// Error codes resulted from request to HTTP-API.
	/// </summary>
    [DataContract]
	public enum AuthenticationRequestStatus
	{
		/// <summary>
		/// Request successfull.
		/// </summary>
		Ok = 0,
		/// <summary>
		/// Invalid username or password
		/// </summary>     
		AuthenticationFailed = 1,
		/// <summary>
		/// Token created by this application has expired
		/// </summary>     
		TokenExpired = 2,
		/// <summary>
		/// Application did not pass token in request.
		/// </summary>     
		TokenNotProvided = 3,
		/// <summary>
		/// Server failed to respond to request.
		/// </summary>     
		ServerFailed = 4,
		/// <summary>
		/// Backend service failed to find token provided to application in cache
		/// </summary>     
		NoSuchToken = 5,
        /// <summary>
        /// ContactId could not be found based on the uniqueUserGuid
        /// </summary>     
        ContactIdMissingOrWrong = 6
    }
}
