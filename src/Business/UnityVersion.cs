using UnityEngine;

namespace Assets.Scripts.Business
{
    /// <summary>
    /// The version of this client application.
    /// </summary>
    public static class UnityVersion
    {
        public static string Version
        {
            get { return Application.version; }
        }
    }
}
