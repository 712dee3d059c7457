/*
 * Maps API error codes to user-facing resource strings and turns raw integers into defined
 * ErrorCode values, returning null when either lookup has no answer.
 */
using System;
using TortaTra.Mobile.PRO.Core.Enums;
using TortaTra.Mobile.PRO.Data.External.Interfaces;

namespace TortaTra.Mobile.PRO.Data.External.Services
{
    public class ErrorResolveService : IErrorResolveService
    {
        public string GetErrorMessageByCode(ErrorCode errorCode)
        {
            switch (errorCode)
            {
                case ErrorCode.ProjectWithThisIdAlreadyExist:
                    return Resources.Resources.ProjectWithThisIdAlreadyExist;
                case ErrorCode.ThisSDSDoesNotExistsYouCanScanANew:
                    return Resources.Resources.YouScannedACompanyWithoutAnOfficialGTINNumber;
                // Null means there is no friendly text, so ValidateResponse in RequestService
                // throws a plain Exception carrying the code.
                default:
                    return null;
            }
        }

        public ErrorCode? ParseErrorCode(int errorCodeNumber)
        {
            // Enum.TryParse on a numeric string succeeds even for numbers that match no defined
            // member, so those are turned away by IsDefined.
            if (!Enum.TryParse(errorCodeNumber.ToString(), out ErrorCode errorCode) || !Enum.IsDefined(typeof(ErrorCode), errorCode))
                return null;

            return errorCode;
        }
    }
}
