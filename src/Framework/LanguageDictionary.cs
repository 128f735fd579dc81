using System.Collections.Generic;
using System.Globalization;

namespace Assets.Scripts.Framework
{
    /// <summary>
    /// The languages the interface is translated into.
    /// </summary>
    public static class LanguageDictionary
    {
        private static readonly string[] QuickAccessOrder = { "en-US", "fr-FR", "de-DE", "es-ES", "it-IT", "nl-NL", "pt-PT" };

        /// <summary>
        /// The languages, in the order the language selector lists them.
        /// </summary>
        public static IEnumerable<CultureInfo> GetQuickAccessOrderLanguages()
        {
            foreach (var name in QuickAccessOrder)
            {
                yield return CultureInfo.GetCultureInfo(name);
            }
        }
    }
}
