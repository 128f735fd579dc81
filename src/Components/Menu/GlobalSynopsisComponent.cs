using System;
using Valvatro.Api.Common;
using UnityEngine;

namespace Assets.Scripts.Components.Menu
{
    /// <summary>
    /// The media details panel shared by the synopsis and season pages.
    /// </summary>
    public class GlobalSynopsisComponent : MonoBehaviour
    {
        public Media Media { get; set; }

        public void Refresh()
        {
            throw new NotImplementedException();
        }
    }
}
