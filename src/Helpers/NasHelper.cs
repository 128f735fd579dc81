using System;
using System.Collections;

namespace Assets.Scripts.Helpers
{
    public static class NasHelper
    {
        /// <summary>
        /// Reports whether the path lies on the vendor's NAS.
        /// </summary>
        public static IEnumerator CheckValvatroNASPath(string path, Action<bool> onResult)
        {
            throw new NotImplementedException();
        }
    }
}
