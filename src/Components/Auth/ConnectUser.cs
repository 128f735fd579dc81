namespace Assets.Scripts.Components.Auth
{
    /// <summary>
    /// An account chosen on the connect screen.
    /// </summary>
    public class ConnectUser
    {
        public string Email { get; set; }

        public string AuthKey { get; set; }
    }
}
