using System;

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    public static class RvolutionPlayerModels
    {
        /// <summary>
        /// Whether the NetBIOS name is one of the vendor's players.
        /// </summary>
        public static bool IsPlayerRvolution(string netbiosName)
        {
            throw new NotImplementedException();
        }
    }
}
