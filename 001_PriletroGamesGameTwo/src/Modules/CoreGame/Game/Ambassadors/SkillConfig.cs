/*
 * Serialized set of skill properties for one ambassador type, read by SkillController.
 */
using Priletro.Games.GameTwo.Modules.Ambassadors;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Ambassadors
{
    [System.Serializable]
    public class SkillConfig
    {
        public AmbassadorTypes Ambassador;
        public SkillProperty[] Properties;
    }
}
