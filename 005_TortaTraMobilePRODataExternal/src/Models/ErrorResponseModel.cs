/*
 * Reads the error body's Message field as an integer error code.
 */
using Newtonsoft.Json;

namespace TortaTra.Mobile.PRO.Data.External.Models
{
    public class ErrorResponseModel
    {
        [JsonProperty("Message")]
        public int ErrorCode { get; set; }
    }
}
