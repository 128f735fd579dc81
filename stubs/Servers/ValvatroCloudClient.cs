// Stand-in for the vendor cloud (accounts, licence tokens, trailers, support): licence and token calls always refuse.
using System;
using System.Collections;
using System.IO;
using System.Text.RegularExpressions;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// The vendor cloud's calls. Each yields once, then calls back. Support and sign-in calls succeed;
    /// a mail change waits for its validation code; no trailer is ever found; licence and token calls refuse, so the user stays in trial.
    /// </summary>
    public static class ValvatroCloudClient
    {
        private const int MaxValidationTries = 3;

        private static string _pendingMail;
        private static string _pendingCode;
        private static int _pendingTries;

        public static IEnumerator ContactSupport(Action<ContactSupportResult> onResult)
        {
            return Answer(new ContactSupportResult(), onResult);
        }

        /// <summary>Signs an account in with its e-mail and password; the answer holds the account's key.</summary>
        public static IEnumerator SignIn(string email, string password, Action<AuthResult> onResult)
        {
            return Answer(new AuthResult { Key = Guid.NewGuid() }, onResult);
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

        /// <summary>
        /// A well-formed address gets a pending change: a four-digit code is "mailed" to it (written to
        /// cloud-mail.txt in the server's data folder) and the answer is PendingUserAlready.
        /// </summary>
        public static IEnumerator ChangeMail(string newMail, Action<ErrorCodeResult> onResult)
        {
            if (newMail == null || !Regex.IsMatch(newMail, @"^[^@\s]+@[^@\s]+\.[^@\s]+$"))
                return Answer(new ErrorCodeResult { ErrorCode = ErrorCode.GenericError }, onResult);
            _pendingMail = newMail;
            _pendingCode = new System.Random().Next(0, 10000).ToString("0000");
            _pendingTries = 0;
            Directory.CreateDirectory(ServerStore.DataFolder);
            File.WriteAllText(Path.Combine(ServerStore.DataFolder, "cloud-mail.txt"), newMail + " " + _pendingCode);
            return Answer(new ErrorCodeResult { ErrorCode = ErrorCode.PendingUserAlready }, onResult);
        }

        /// <summary>The pending change's code confirms it (the account takes the new address); the third wrong code ends it.</summary>
        public static IEnumerator ValidationCode(string newMail, string code, Action<ValidationCodeResult> onResult)
        {
            var result = new ValidationCodeResult();
            if (_pendingMail == null || newMail != _pendingMail)
                result.ErrorCode = ErrorCode.Failed;
            else if (code != _pendingCode)
            {
                _pendingTries++;
                result.ErrorCode = _pendingTries >= MaxValidationTries ? ErrorCode.TryThresholdReached : ErrorCode.WrongActivationCode;
                if (_pendingTries >= MaxValidationTries) _pendingMail = null;
            }
            else
            {
                _pendingMail = null;
                ServerStore.Run(s => s.Account.Email = newMail);
            }
            return Answer(result, onResult);
        }

        public static IEnumerator CancelChangeMail(Action<ErrorCodeResult> onResult)
        {
            _pendingMail = null;
            return Answer(new ErrorCodeResult(), onResult);
        }

        private static IEnumerator Answer<T>(T result, Action<T> onResult)
        {
            yield return null;
            if (onResult != null) onResult(result);
        }
    }
}
