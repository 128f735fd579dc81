namespace Assets.Scripts.Business
{
    /// <summary>
    /// A stored login for a network share.
    /// </summary>
    public class Credential
    {
        public string User { get; set; }

        public string CryptedPassword { get; set; }
    }
}
