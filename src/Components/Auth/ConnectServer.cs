using Assets.Scripts.Business.Results;

namespace Assets.Scripts.Components.Auth
{
    /// <summary>
    /// A media server chosen on the connect screen.
    /// </summary>
    public class ConnectServer
    {
        public string Name { get; set; }

        /// <summary>
        /// Whether this client can work with the server.
        /// </summary>
        public Compatibility IsJoinable { get; set; }
    }
}
