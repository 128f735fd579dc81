using System;
using System.Linq;

namespace Assets.Scripts.Helpers.BrowsingHelpers
{
    public static class RvolutionPlayerModels
    {
        /// <summary>
        /// The NetBIOS name prefixes that the vendor's players announce on the network.
        /// </summary>
        private static readonly string[] NetbiosPrefixes = { "RVOLUTION", "R_VOLUTION" };

        /// <summary>
        /// Whether the NetBIOS name is one of the vendor's players.
        /// </summary>
        public static bool IsPlayerRvolution(string netbiosName)
        {
            if (string.IsNullOrWhiteSpace(netbiosName))
            {
                return false;
            }

            return NetbiosPrefixes.Any(k => netbiosName.Trim().StartsWith(k, StringComparison.OrdinalIgnoreCase));
        }
    }
}
