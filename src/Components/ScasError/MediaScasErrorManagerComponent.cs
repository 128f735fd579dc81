using System;
using System.Collections;
using System.Collections.Generic;
using Valvatro.Api.Common;
using UnityEngine;

namespace Assets.Scripts.Components.ScasError
{
    /// <summary>
    /// Keeps the list and the count of the media whose identification failed.
    /// </summary>
    public class MediaScasErrorManagerComponent : MonoBehaviour
    {
        public IEnumerator UpdateMediaScasErrorCount(Action<bool> onCompleted)
        {
            throw new NotImplementedException();
        }

        public IEnumerator RemoveListOfMediaScasError(List<MediaScas> mediaScasErrors)
        {
            throw new NotImplementedException();
        }
    }
}
