using UnityEngine;

namespace Assets.Scripts.Components.ScreenSaver
{
    /// <summary>
    /// The screen saver shown while the user is idle.
    /// </summary>
    public class ScreenSaverComponent : MonoBehaviour
    {
        public void Kill()
        {
            Destroy(gameObject);
        }
    }
}
