using System;
using System.Collections;
using Assets.Scripts.Helpers.PlayerHelpers;
using UnityEngine;

namespace Assets.Scripts.Components.Playback
{
    /// <summary>
    /// Popup asking the playback options of a media.
    /// </summary>
    public class AskPlaybackOptionsComponent : MonoBehaviour
    {
        public PlayBackInformation CurrentPlayBackInformation { get; set; }

        public IEnumerator Init()
        {
            throw new NotImplementedException();
        }

        public IEnumerator WaitForClose()
        {
            throw new NotImplementedException();
        }
    }
}
