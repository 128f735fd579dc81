using System;
using UnityEngine;

namespace Assets.Scripts.Components.VirtualRemote
{
    /// <summary>
    /// On-screen remote of the player device.
    /// </summary>
    public class VirtualRemoteComponent : MonoBehaviour
    {
        public void HideOrShow(bool hide)
        {
            throw new NotImplementedException();
        }
    }
}
