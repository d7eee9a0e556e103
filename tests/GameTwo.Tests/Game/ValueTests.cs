using Priletro.Games.GameTwo.Shared.Data.Stats;
using Priletro.Games.GameTwo.Shared.Utils.AnimationTween;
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

    public class TweenEquationsTests
    {
        [Fact]
        public void InQuadStartsAtStartIsAQuarterOnAtHalfTimeAndHoldsTheEnd()
        {
            Assert.Equal(10f, TweenEquations.ChangeFloat(0f, 10f, 30f, 2f, Ease.InQuad));
            Assert.Equal(15f, TweenEquations.ChangeFloat(1f, 10f, 30f, 2f, Ease.InQuad));
            Assert.Equal(30f, TweenEquations.ChangeFloat(2f, 10f, 30f, 2f, Ease.InQuad));
            Assert.Equal(30f, TweenEquations.ChangeFloat(3f, 10f, 30f, 2f, Ease.InQuad));
        }
    }
}
