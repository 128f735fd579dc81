using System;
using Valvatro.Api.Common;
using UnityEngine;

namespace Assets.Scripts.Components.Subtitles
{
    /// <summary>
    /// The subtitle search and download view.
    /// </summary>
    public class DownloadSubtitleComponent : MonoBehaviour
    {
        public void SetSourceButton(Button source)
        {
            throw new NotImplementedException();
        }
    }
}
