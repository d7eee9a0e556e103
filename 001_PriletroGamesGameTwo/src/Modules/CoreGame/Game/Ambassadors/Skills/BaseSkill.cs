/*
 * Base class for skills that override a shared setting while active. The IsActive setter runs
 * Enable only on a change from false to true and Disable only on a change from true to false, so
 * assigning the same value again does nothing. Subclasses make the actual setting changes in those
 * two methods and read the configured value from property.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Ambassadors.Skills
{
    public abstract class BaseSkill
    {
        protected SkillProperty property;

        protected BaseSkill(SkillProperty property)
        {
            this.property = property;
        }
        
        private bool isActive;
        public bool IsActive
        {
            get { return isActive; }
            set
            {
                if (isActive == value)
                {
                    return;
                }
                
                isActive = value;

                if (isActive)
                {
                    Enable();
                }
                else
                {
                    Disable();
                }
            }
        }

        protected abstract void Enable();
        protected abstract void Disable();
    }
}
