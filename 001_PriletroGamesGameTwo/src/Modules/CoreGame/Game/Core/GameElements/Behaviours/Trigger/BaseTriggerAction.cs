/*
 * Default trigger action: Trigger accepts the target object and a value and does nothing;
 * subclasses call it before acting.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours.Trigger
{
    public class BaseTriggerAction : ITriggerAction
    {
        public virtual void Trigger(GameObject objectToTrigger, float value)
        {
        }
    }
}
