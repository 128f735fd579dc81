using System.Collections;

namespace Assets.Scripts.Business.Auth
{
    /// <summary>
    /// One step of the authentication sequence; DoWork sets context.CurrentConnectError.
    /// </summary>
    public interface IAuthStep
    {
        IEnumerator DoWork(AuthSequenceContext context);

        /// <summary>
        /// Text shown while the step runs.
        /// </summary>
        string GetMessage(AuthSequenceContext context);
    }
}
