/*
 * Trigger action whose override only forwards to the base no-op.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours.Trigger
{
    public class NoTriggerAction : BaseTriggerAction
    {
        public override void Trigger(GameObject objectToTrigger, float value)
        {
            base.Trigger(objectToTrigger, value);
        }
    }
}
