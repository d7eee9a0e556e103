/*
 * Checks that a SafeInt incremented from null becomes 1, and that ScoreStats.BonusScore is the
 * coin count times PointsPerCountryCoin: 2 coins at 50 give 100.
 */
using Priletro.Games.GameTwo.Shared.Data.Stats;
using Priletro.Games.GameTwo.Shared.Utils.Security;
using Xunit;

namespace GameTwo.Tests.Game
{
    public class SafeIntTests
    {
        [Fact]
        public void CountsUpFromNullAndCalculatesWithItsPlainValue()
        {
            SafeInt unset = null;
            unset++;
            Assert.Equal(1, (int)unset);

            var score = new ScoreStats { PointsPerCountryCoin = 50f };
            score.CountryCoinCount++;
            score.CountryCoinCount++;
            Assert.Equal(2, (int)score.CountryCoinCount);
            Assert.Equal(100, score.BonusScore);
        }
    }
}
