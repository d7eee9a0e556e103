/*
 * Checks Localization's lookup chain. A key in the current culture uses that text, a key found
 * only in the default culture uses the default text with placeholders such as {playerScore}
 * replaced from the given dictionary, and an unknown key comes back unchanged. CultureChanged must
 * fire once, for the CurrentCulture change alone and not for DefaultCulture.
 */
using System.Collections.Generic;
using System.Globalization;
using Tordedex.Library.Utils;
using Xunit;

namespace GameTwo.Tests.Library
{
    public class LocalizationTests
    {
        /// <summary>
        /// Creating the instance through a subclass gives the test its own Localization, separate
        /// from the one Localization.GetInstance() returns.
        /// </summary>
        private class FreshLocalization : Localization { }

        [Fact]
        public void FallsBackFromCurrentToDefaultToKeyAndReplacesPlaceholders()
        {
            var localization = new FreshLocalization();
            localization.AddLanguageDictionary(new Localization.LanguageDictionary(new CultureInfo("en"), new Dictionary<string, string> { { "title", "Title" }, { "score", "You scored {playerScore}!" } }));
            localization.AddLanguageDictionary(new Localization.LanguageDictionary(new CultureInfo("de"), new Dictionary<string, string> { { "title", "Titel" } }));
            var changes = new List<string>();
            localization.CultureChanged += (oldCulture, newCulture) => changes.Add(newCulture.Name);

            localization.DefaultCulture = new CultureInfo("en");
            localization.CurrentCulture = new CultureInfo("de");

            Assert.Equal("Titel", localization.Translate("title"));
            Assert.Equal("You scored 42!", localization.Translate("score", new Dictionary<string, string> { { "{playerScore}", "42" } }));
            Assert.Equal("missing.key", localization.Translate("missing.key"));
            Assert.Equal(new[] { "de" }, changes);
        }
    }
}
