/*
 * A pop-up text that shows the country coin's value times the score's border multiplier, rounded
 * to a whole number. The number is printed with German grouping, so 12345.6 becomes "12.346".
 */
using System;
using System.Globalization;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using Priletro.Games.GameTwo.Shared.Data.Stats;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game
{
    public class CountryCoinTextScaleFx : TextScaleFx
    {
        protected override void SetText()
        {
            float value = (float)GameElementFactory.Instance.GetElementData(GameElementTypes.CountryCollectionCoin).Value;
            value *= GameStats.Instance.Score.CountryBorderMultiplier;
            // Math.Round on a double rounds halves to even by default, so 2.5 gives 2.
            value = (float)Math.Round(value);

            Text.text = value.ToString("N0",
               CultureInfo.CreateSpecificCulture(
                   "de-DE"
               ));
        }
    }
}
