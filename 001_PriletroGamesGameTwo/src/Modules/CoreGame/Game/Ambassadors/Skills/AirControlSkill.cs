/*
 * Skill that, while active, replaces the shared BallSettings air control factor with the
 * property's value and restores the factor read at construction when disabled. Any change other
 * code makes to the factor in between is overwritten on disabling.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Ambassadors.Skills
{
    public class AirControlSkill : BaseSkill
    {
        private readonly BallSettings ballSettings;
        private readonly float defaultAirControlFactor;

        public AirControlSkill(SkillProperty skillProperty, BallSettings ballSettings) : base(skillProperty)
        {
            this.ballSettings = ballSettings;
            defaultAirControlFactor = ballSettings.AirControlFactor;
        }
        
        protected override void Enable()
        {
            ballSettings.AirControlFactor = property.Value;
        }

        protected override void Disable()
        {
            ballSettings.AirControlFactor = defaultAirControlFactor;
        }
    }
}
