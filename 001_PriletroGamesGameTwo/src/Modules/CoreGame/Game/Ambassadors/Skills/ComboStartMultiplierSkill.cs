/*
 * Skill that, while active, sets the combo start multiplier to the property's value and restores
 * the value read at construction when disabled. Unlike the other skills, it writes the value in
 * two places, ScoreSettings and the running score in GameStats. It then sends a
 * ScoreSettingsChanged notification carrying the settings object through the main component's
 * context.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Scoring;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Utils.Security;
using Tordedex.Oase.Notifications;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Ambassadors.Skills
{
    public class ComboStartMultiplierSkill : BaseSkill, INotify
    {
        private ScoreSettings scoreSettings;
        private float defaultStartMultiplier;
        public ComboStartMultiplierSkill(SkillProperty property, ScoreSettings scoreSettings) : base(property)
        {
            this.scoreSettings = scoreSettings;
            defaultStartMultiplier = scoreSettings.ComboStartMultiplier;
        }

        protected override void Enable()
        {
            scoreSettings.ComboStartMultiplier = (SafeFloat)property.Value;
            
            GameStats.Instance.Score.ComboStartMultiplier = (SafeFloat)property.Value;
            // Sent after both writes, so listeners that read either place see the new multiplier.
            Notify(new DelegateNotification(this, NoteTypes.ScoreSettingsChanged, scoreSettings));
        }

        protected override void Disable()
        {
            scoreSettings.ComboStartMultiplier =(SafeFloat)defaultStartMultiplier;
            
            GameStats.Instance.Score.ComboStartMultiplier = (SafeFloat)defaultStartMultiplier;
            Notify(new DelegateNotification(this, NoteTypes.ScoreSettingsChanged, scoreSettings));
        }
        
        /// <summary>
        /// Routes notifications through MainComponent's shared context, because this skill is not a
        /// component itself.
        /// </summary>
        public void Notify(INotification note)
        {
            MainComponent.GetInstance().Context.Notify(note);
        }
    }
}
