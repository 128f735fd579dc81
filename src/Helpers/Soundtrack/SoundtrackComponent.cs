using System;
using Valvatro.Api.Common;
using UnityEngine;

namespace Assets.Scripts.Helpers.Soundtrack
{
    /// <summary>
    /// The soundtrack window of an item.
    /// </summary>
    public class SoundtrackComponent : MonoBehaviour
    {
        public void AddButtonSource(Button source)
        {
            throw new NotImplementedException();
        }
    }
}
