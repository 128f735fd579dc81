using Assets.Scripts.Components.Menu;
using Assets.Scripts.Controllers.Applications;
using UnityEngine;

namespace Assets.Scripts.Components.Synopsis
{
    /// <summary>
    /// Playback half of the synopsis page.
    /// </summary>
    public partial class SynopsisComponent
    {
        /// <summary>
        /// True once the page shows its media (faded in) and can start playback.
        /// </summary>
        public bool IsReady
        {
            get { return Media != null && GetComponent<CanvasGroup>().alpha > 0; }
        }

        GlobalSynopsisComponent GlobalSynopsisComponent
        {
            get { return GetComponent<GlobalSynopsisComponent>(); }
        }

        /// <summary>
        /// Plays the page's media through the play overlay.
        /// </summary>
        public void OnPlayPress()
        {
            ValvatroController.Instance.PlaySelectedMedia(Media, GetCurrentlySelectedButton());
        }
    }
}
