using UnityEngine;

namespace Assets.Scripts.Components.ScreenSaver
{
    /// <summary>
    /// The promotional screen saver of the tradeshow mode.
    /// </summary>
    public class TradeshowScreenSaverComponent : MonoBehaviour
    {
        public void Kill()
        {
            Destroy(gameObject);
        }
    }
}
