/*
 * Serializable pair of a skill type and the value that skill applies while active. The enum's
 * explicit numbers fix how each type is stored in serialized data.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Ambassadors
{
    [System.Serializable]
    public class SkillProperty
    {
        public enum PropertyType : int
        {
            SwipeForce = 0,
            AirControl = 1,
            ComboTimer = 2,
            CccMultiplier = 3,
            CountryBorderSpeedUp = 4,
            ComboStartMultiplier = 5,
            CoinValue = 6,
            SuperCoinValue = 7,
            CccValue = 8,
            ExtraLifeValue = 9,
            ScoreMultiplierValue = 10
        }

        public PropertyType Type;
        public float Value;
    }
}
