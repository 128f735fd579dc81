using System;

namespace Assets.Scripts.Helpers.BlurayHelpers
{
    /// <summary>
    /// Reads the playlists of a Blu-ray structure.
    /// </summary>
    public class MplsHelper
    {
        public int MovieDurationInSecondRoundedToUpperMinute { get; private set; }

        /// <summary>
        /// The stream file and the time inside it for a time over the whole disc.
        /// </summary>
        public MplsInformationFromGlobalTimer GetFileAndTimer(string discFolder, int globalSeconds)
        {
            throw new NotImplementedException();
        }
    }
}
