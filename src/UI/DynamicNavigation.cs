using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// The selectables that navigation may go to from this object, per side.
    /// </summary>
    public class DynamicNavigation : MonoBehaviour
    {
        public List<Selectable> OnTop = new List<Selectable>();

        public List<Selectable> OnDown = new List<Selectable>();

        public List<Selectable> OnLeft = new List<Selectable>();

        public List<Selectable> OnRight = new List<Selectable>();
    }
}
