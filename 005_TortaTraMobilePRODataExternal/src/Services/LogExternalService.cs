/*
 * Reports errors by posting an ErrorData record to the logging service's /log/error endpoint
 * through the request service, and returns the post's success flag. One overload fills the record
 * from an Exception, including its stack trace and type name. The other takes the text fields
 * directly and leaves the stack trace unset. Both stamp OccuredOn with local time.
 */
using TortaTra.Mobile.PRO.Core.Configuration;
using TortaTra.Mobile.PRO.Data.External.Interfaces;
using TortaTra.Mobile.PRO.Data.Models.Entities;
using System;
using System.Threading.Tasks;

namespace TortaTra.Mobile.PRO.Data.External.Services
{
    public class LogExternalService : ILogExternalService
    {
        private readonly IRequestService _requestService;
        private readonly IConfiguration _configuration;

        public LogExternalService(IRequestService requestService, IConfiguration configuration)
        {
            _requestService = requestService;
            _configuration = configuration;
        }

        public async Task<bool> LogErrorAsync(string applicationName, Exception exception)
        {
            if (exception is null)
                throw new ArgumentNullException(nameof(exception));

            Uri requestUri = new Uri(_configuration.Infrastructure.LoggingServiceUrl + $"/log/error");

            // Only the first inner exception's message is kept, not deeper ones.
            ErrorData errorData = new ErrorData
            {
                Application = applicationName,
                InnerException = exception.InnerException?.Message,
                Message = exception.Message,
                OccuredOn = DateTime.Now,
                StackTrace = exception.StackTrace,
                Type = exception.GetType().Name
            };

            // ErrorData is not a string, so this binds to the object-body overload, with no access
            // token.
            return await _requestService.PostDataAsync(requestUri, errorData);
        }

        /// <summary>
        /// No argument is checked here, so null fields are posted as they are.
        /// </summary>
        public async Task<bool> LogErrorAsync(string applicationName, string message, string type, string innerException)
        {
            Uri requestUri = new Uri(_configuration.Infrastructure.LoggingServiceUrl + $"/log/error");

            ErrorData errorData = new ErrorData
            {
                Application = applicationName,
                InnerException = innerException,
                Message = message,
                OccuredOn = DateTime.Now,
                Type = type,
            };

            return await _requestService.PostDataAsync(requestUri, errorData);
        }
    }
}
