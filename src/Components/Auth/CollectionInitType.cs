namespace Assets.Scripts.Components.Auth
{
    /// <summary>
    /// State of a collection offered on the connect screen.
    /// </summary>
    public enum CollectionInitType
    {
        /// <summary>
        /// Known to the server.
        /// </summary>
        Cloud,

        /// <summary>
        /// Made on this client; connecting creates it on the server.
        /// </summary>
        ToInit,

        /// <summary>
        /// Made on this client from a V3 collection; connecting migrates it.
        /// </summary>
        V3Migration,

        /// <summary>
        /// Its database was initialised during this sequence.
        /// </summary>
        Initialized
    }
}
