/*
 * Skill that, while active, sets the Value of the data GameElementFactory returns for one element
 * type, and writes back the value read at construction when disabled. SkillController derives the
 * element type from the property type.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using Priletro.Games.GameTwo.Shared.Utils.Security;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Ambassadors.Skills
{
    public class GameElementValueSkill : BaseSkill
    {
        private GameElementData elementData;
        private float defaultValue;

        public GameElementValueSkill(SkillProperty property, GameElementTypes elementTypes) : base(property)
        {
            elementData = GameElementFactory.Instance.GetElementData(elementTypes);
            defaultValue = elementData.Value;
        }

        protected override void Enable()
        {
            elementData.Value = (SafeFloat)property.Value;
        }

        protected override void Disable()
        {
            elementData.Value = (SafeFloat)defaultValue;
        }
    }
}
