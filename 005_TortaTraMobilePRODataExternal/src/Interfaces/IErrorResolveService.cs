/*
 * Maps ErrorCode values to messages and raw integer codes to a nullable ErrorCode.
 */
using TortaTra.Mobile.PRO.Core.Enums;

namespace TortaTra.Mobile.PRO.Data.External.Interfaces
{
    public interface IErrorResolveService
    {
        string GetErrorMessageByCode(ErrorCode errorCode);
        ErrorCode? ParseErrorCode(int errorCodeNumber);
    }
}
