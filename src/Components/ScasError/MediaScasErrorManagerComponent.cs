using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Business;
using Valvatro.Api.Common;
using Valvatro.Api.Common.Results;
using UnityEngine;

namespace Assets.Scripts.Components.ScasError
{
    /// <summary>
    /// Keeps the list and the count of the media whose identification failed.
    /// </summary>
    public class MediaScasErrorManagerComponent : MonoBehaviour
    {
        /// <summary>
        /// The number of identification errors, as the server last told it.
        /// </summary>
        public int MediaScasErrorCount { get; private set; }

        public IEnumerator UpdateMediaScasErrorCount(Action<bool> onCompleted)
        {
            CountMediaScasErrorResult result = null;
            yield return ValvatroClient.CountScasMediaError(k => result = k);
            var success = result != null && result.ErrorCode == ErrorCode.None;
            if (success)
            {
                MediaScasErrorCount = result.CountMedias;
            }
            if (onCompleted != null) onCompleted(success);
        }

        /// <summary>
        /// Takes the errors off the server's list, then reads the count again.
        /// </summary>
        public IEnumerator RemoveListOfMediaScasError(List<MediaScas> mediaScasErrors)
        {
            if (mediaScasErrors == null || mediaScasErrors.Count == 0) yield break;

            ErrorCodeResult result = null;
            yield return ValvatroClient.RemoveMediaScasErrors(mediaScasErrors.Select(k => k.Id).ToArray(), k => result = k);
            if (result == null || result.ErrorCode != ErrorCode.None) yield break;

            yield return UpdateMediaScasErrorCount(null);
        }
    }
}
