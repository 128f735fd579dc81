using System;
using UnityEngine;

namespace Assets.Scripts.Components.Settings
{
    /// <summary>
    /// View setting the overscan ratio of the screen.
    /// </summary>
    public class OverscanConfigurationComponent : MonoBehaviour
    {
        public void SetRatio(float ratio)
        {
            throw new NotImplementedException();
        }

        public void ResetRatio()
        {
            throw new NotImplementedException();
        }

        public void SaveOverscanConfiguration()
        {
            throw new NotImplementedException();
        }
    }
}
