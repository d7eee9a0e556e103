/*
 * Skill that, while active, sets the shared BallSettings swipe force to the property's value and
 * restores the force read at construction when disabled. SkillController creates it for SwipeForce
 * properties.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Ambassadors.Skills
{
    public class SwipeForceSkill : BaseSkill
    {
        private readonly BallSettings ballSettings;
        private readonly float defaultSwipeForce;

        public SwipeForceSkill(SkillProperty settings, BallSettings ballSettings) : base(settings)
        {
            this.ballSettings = ballSettings;
            defaultSwipeForce = ballSettings.SwipeForce;
        }
        
        protected override void Enable()
        {
            ballSettings.SwipeForce = property.Value;
        }

        protected override void Disable()
        {
            ballSettings.SwipeForce = defaultSwipeForce;
        }
    }
}
