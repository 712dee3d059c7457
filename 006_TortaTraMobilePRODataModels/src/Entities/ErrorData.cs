using System;

namespace TortaTra.Mobile.PRO.Data.Models.Entities
{
    /// <summary>
    /// Error report posted to the logging service.
    /// </summary>
    public class ErrorData
    {
        public string Application { get; set; }
        public string Message { get; set; }
        public string Type { get; set; }
        public string InnerException { get; set; }
        public string StackTrace { get; set; }
        public DateTime OccuredOn { get; set; }
    }
}
