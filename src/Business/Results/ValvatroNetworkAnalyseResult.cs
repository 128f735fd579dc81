namespace Assets.Scripts.Business.Results
{
    /// <summary>
    /// A player's JSON answer to the discovery broadcast.
    /// </summary>
    public class ValvatroNetworkAnalyseResult
    {
        public string IpAdress { get; set; }

        public string FriendlyName { get; set; }

        public string ModelName { get; set; }
    }
}
