using System.Globalization;
using System.Linq;
using UnityEngine;

namespace Tordedex.Oase.Unity.Extensions
{
    public static class ApplicationExtensions
    {
        /// <summary>
        /// The neutral culture whose English name is the device's system language, e.g. German gives "de";
        /// the invariant culture when none matches.
        /// </summary>
        public static CultureInfo GetSystemLanguageCultureInfo()
        {
            var language = Application.systemLanguage.ToString();

            return CultureInfo.GetCultures( CultureTypes.NeutralCultures ).FirstOrDefault( culture => culture.EnglishName == language )
                   ?? CultureInfo.InvariantCulture;
        }
    }
}
