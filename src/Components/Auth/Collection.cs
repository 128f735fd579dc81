using Valvatro.Api.Common.Results;

namespace Assets.Scripts.Components.Auth
{
    /// <summary>
    /// A collection the user can connect to.
    /// </summary>
    public class Collection
    {
        public string Id { get; set; }

        public string Alias { get; set; }

        public CollectionInitType Type { get; set; }

        /// <summary>
        /// What the choice lists show.
        /// </summary>
        public override string ToString()
        {
            return Alias;
        }

        /// <summary>
        /// A collection the server knows.
        /// </summary>
        public static Collection From(CollectionInfo collectionInfo)
        {
            return new Collection
            {
                Id = collectionInfo.Collection,
                Alias = collectionInfo.Alias,
                Type = CollectionInitType.Cloud
            };
        }
    }
}
