/*
 * Groups the skills of one ambassador type and switches them together. Setting IsActive to a new
 * value pushes it to every skill in Skills, while setting the current value again does nothing.
 */
using Priletro.Games.GameTwo.Modules.Ambassadors;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Ambassadors
{
    public class AmbassadorSkill
    {
        public AmbassadorTypes AmbassadorType;
        public Skills.BaseSkill[] Skills;
        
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

                foreach (var t in Skills)
                {
                    t.IsActive = isActive;
                }
            }
        }
    }
}
