using System.Collections.Generic;
using Tordedex.Library.Utils;
using Tordedex.Oase.Core;

namespace Tordedex.Oase.Unity.Extensions
{
    /// <summary>
    /// Lets the framework's objects translate a text key through the shared Localization.
    /// </summary>
    public static class TranslateExtensions
    {
        public static string Translate( this IOaseObject self, string key )
        {
            return Localization.GetInstance().Translate( key );
        }

        public static string Translate( this IOaseObject self, string key, Dictionary<string, string> searchReplace )
        {
            return Localization.GetInstance().Translate( key, searchReplace );
        }
    }
}
