/*
 * Skill that, while active, sets the combo MaxDeltaTime to the property's value and restores the
 * value read at construction when disabled, converting each to SafeFloat on write. SkillController
 * passes it the ComboSettings held by ScoreSettings.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Scoring;
using Priletro.Games.GameTwo.Shared.Utils.Security;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Ambassadors.Skills
{
    public class ComboChainSkill : BaseSkill
    {
        private readonly ComboSettings comboSettings;
        private readonly float defaultComboTime;
        public ComboChainSkill(SkillProperty settings, ComboSettings comboSettings) : base(settings)
        {
            this.comboSettings = comboSettings;
            defaultComboTime = comboSettings.MaxDeltaTime;
        }

        protected override void Enable()
        {
            comboSettings.MaxDeltaTime = (SafeFloat)property.Value;
        }

        protected override void Disable()
        {
            comboSettings.MaxDeltaTime = (SafeFloat)defaultComboTime;
        }
    }
}
