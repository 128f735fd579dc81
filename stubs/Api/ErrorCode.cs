// Stand-in for the server API library: the error codes of server and cloud calls.
namespace Valvatro.Api.Common
{
    /// <summary>
    /// Result code of a server or cloud call. The four spellings of success are one value.
    /// </summary>
    public enum ErrorCode
    {
        NoError = 0,
        OK = 0,
        Ok = 0,
        None = 0,
        Failed,
        GenericError,
        Timeout,
        InvalidToken,
        LoginFailed,
        AdminRightsNeeded,
        Exist,
        CantDeleteCollection,
        EmailAlreadyExists,
        PendingUserAlready,
        PendingUserExists,
        TryThresholdReached,
        WrongActivationCode,
        NasFileMoveBasicError,
        NasInvalidHostname,
        NasItemNotSupported,
        NasDiskNotFoundOrAccessDenied,
        NasFileMoveError
    }
}
