using System;
using Assets.Scripts.Components.Menu;

namespace Assets.Scripts.Components.Synopsis
{
    /// <summary>
    /// Playback half of the synopsis page.
    /// </summary>
    public partial class SynopsisComponent
    {
        /// <summary>
        /// Set once the page is shown and can start playback.
        /// </summary>
        public bool IsReady { get; private set; }

        GlobalSynopsisComponent GlobalSynopsisComponent
        {
            get { return GetComponent<GlobalSynopsisComponent>(); }
        }

        public void OnPlayPress()
        {
            throw new NotImplementedException();
        }
    }
}
