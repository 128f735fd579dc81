using Assets.Scripts.Components.Auth;
using Valvatro.Api.Common.Results;

namespace Assets.Scripts.Business.Auth
{
    /// <summary>
    /// Data the authentication steps share.
    /// </summary>
    public class AuthSequenceContext
    {
        public ConnectErrorEnum CurrentConnectError { get; set; }

        public Configuration Configuration { get; set; }

        /// <summary>
        /// Collection picked in the connect view.
        /// </summary>
        public Collection SelectedManualCollection { get; set; }

        /// <summary>
        /// The media server's answer to the alive request.
        /// </summary>
        public IsAliveResult IsAliveInformation { get; set; }

        public CheckDatabaseResult CheckDatabaseResult { get; set; }
    }
}
