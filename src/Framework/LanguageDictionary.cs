using System;
using System.Collections.Generic;
using System.Globalization;

namespace Assets.Scripts.Framework
{
    /// <summary>
    /// The languages the interface is translated into.
    /// </summary>
    public static class LanguageDictionary
    {
        /// <summary>
        /// The languages, in the order the language selector lists them.
        /// </summary>
        public static IEnumerable<CultureInfo> GetQuickAccessOrderLanguages()
        {
            throw new NotImplementedException();
        }
    }
}
