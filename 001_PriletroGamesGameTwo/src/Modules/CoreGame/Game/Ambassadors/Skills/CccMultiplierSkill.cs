/*
 * Skill that, while active, sets ScoreSettings.MultiplierIncreasePerCcc to the property's value
 * and restores the value read at construction when disabled. Both values are converted to
 * SafeFloat on write, while the default is kept as a plain float.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Scoring;
using Priletro.Games.GameTwo.Shared.Utils.Security;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Ambassadors.Skills
{
    public class CccMultiplierSkill : BaseSkill
    {
        private readonly ScoreSettings scoreSettings;
        private readonly float defaultMultiplierPerCcc;

        public CccMultiplierSkill(SkillProperty settings, ScoreSettings scoreSettings) : base(settings)
        {
            this.scoreSettings = scoreSettings;
            defaultMultiplierPerCcc = scoreSettings.MultiplierIncreasePerCcc;
        }

        protected override void Enable()
        {
            scoreSettings.MultiplierIncreasePerCcc = (SafeFloat)property.Value;
        }

        protected override void Disable()
        {
            scoreSettings.MultiplierIncreasePerCcc = (SafeFloat)defaultMultiplierPerCcc;
        }
    }
}
