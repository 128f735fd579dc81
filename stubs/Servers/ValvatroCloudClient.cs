// Stand-in for the vendor cloud (accounts, licence tokens, trailers, support): licence and token calls always refuse.
using System;
using System.Collections;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// The vendor cloud's calls. Each yields once, then calls back. Support, sign-in and mail calls
    /// succeed; no trailer is ever found; licence and token calls refuse, so the user stays in trial.
    /// </summary>
    public static class ValvatroCloudClient
    {
        public static IEnumerator ContactSupport(Action<ContactSupportResult> onResult)
        {
            return Answer(new ContactSupportResult(), onResult);
        }

        public static IEnumerator SaveDatabaseInCloud(string authKey, string collection, Action<SaveDatabaseInCloudResult> onResult)
        {
            return Answer(new SaveDatabaseInCloudResult(), onResult);
        }

        public static IEnumerator GetValvatroTrailer(Button button, Action<GetValvatroTrailerResult> onResult)
        {
            return Answer(new GetValvatroTrailerResult { ErrorCode = ErrorCode.Failed, ElementInQueueToGenerate = -1 }, onResult);
        }

        public static IEnumerator GetTokens(Action<TokensResult> onResult)
        {
            return Answer(new TokensResult { ErrorCode = ErrorCode.Failed, Tokens = new TokenInfo[0] }, onResult);
        }

        public static IEnumerator ActivateToken(string authKey, string token, string deviceId, Action<ErrorCodeResult> onResult)
        {
            return Answer(new ErrorCodeResult { ErrorCode = ErrorCode.InvalidToken }, onResult);
        }

        public static IEnumerator ReleaseToken(string token, Action<ErrorCodeResult> onResult)
        {
            return Answer(new ErrorCodeResult { ErrorCode = ErrorCode.InvalidToken }, onResult);
        }

        public static IEnumerator ChangeMail(string newMail, Action<ErrorCodeResult> onResult)
        {
            return Answer(new ErrorCodeResult(), onResult);
        }

        public static IEnumerator ValidationCode(string newMail, string code, Action<ValidationCodeResult> onResult)
        {
            return Answer(new ValidationCodeResult(), onResult);
        }

        public static IEnumerator CancelChangeMail(Action<ErrorCodeResult> onResult)
        {
            return Answer(new ErrorCodeResult(), onResult);
        }

        private static IEnumerator Answer<T>(T result, Action<T> onResult)
        {
            yield return null;
            if (onResult != null) onResult(result);
        }
    }
}
