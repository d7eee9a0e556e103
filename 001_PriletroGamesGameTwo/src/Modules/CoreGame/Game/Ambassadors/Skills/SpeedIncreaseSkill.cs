/*
 * Skill that, while active, sets the time-scale increase per country border to the property's
 * value, and restores the value read at construction when disabled.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Scoring;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Ambassadors.Skills
{
    public class SpeedIncreaseSkill : BaseSkill
    {
        private readonly TimeScaleSettings timeSettings;
        private readonly float defaultSpeedIncrease;

        public SpeedIncreaseSkill(SkillProperty settings, TimeScaleSettings timeSettings) : base(settings)
        {
            this.timeSettings = timeSettings;
            defaultSpeedIncrease = timeSettings.IncreasePerCountryBorder;
        }

        protected override void Enable()
        {
            timeSettings.IncreasePerCountryBorder = property.Value;

            // Negative configured values are raised to 0, so a value of -0.1 is applied as 0 and
            // the increase never goes below zero.
            if (timeSettings.IncreasePerCountryBorder < 0)
            {
                timeSettings.IncreasePerCountryBorder = 0;
            }
        }

        protected override void Disable()
        {
            timeSettings.IncreasePerCountryBorder = defaultSpeedIncrease;
        }
    }
}
