namespace Assets.Scripts.Business.Results
{
    /// <summary>
    /// A player found on the network.
    /// </summary>
    public class Player4KInfoResult
    {
        /// <summary>
        /// IPv4 address, its four bytes packed in machine order.
        /// </summary>
        public uint Ip { get; set; }

        public string Name { get; set; }

        public string PlayerModel { get; set; }
    }
}
