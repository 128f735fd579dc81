using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Helpers.Soundtrack
{
    /// <summary>
    /// Plays the soundtrack of the selected item.
    /// </summary>
    public class SoundtrackHelperComponent : MonoBehaviour
    {
        public void FindIdAndLaunchSoundtrack()
        {
            throw new NotImplementedException();
        }

        public IEnumerator SetVolumeSoundtrack()
        {
            throw new NotImplementedException();
        }
    }
}
