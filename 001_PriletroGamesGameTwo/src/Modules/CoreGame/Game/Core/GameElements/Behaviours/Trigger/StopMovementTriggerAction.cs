/*
 * Trigger action that sets the target's movement Speed to 0.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours.Movement;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours.Trigger
{
    public class StopMovementTriggerAction : BaseTriggerAction
    {
        public override void Trigger(GameObject objectToTrigger, float value)
        {
            base.Trigger(objectToTrigger, value);
            var movementBehaviour = objectToTrigger.GetComponent<AbstractMovementBehaviour>();
            if (movementBehaviour == null)
            {
                Debug.LogErrorFormat("{0} has no MovementBehaviour attached.", objectToTrigger.name);
                return;
            }
            // A Speed of 0 freezes both translation and rotation where they are.
            movementBehaviour.Speed = 0f;
        }
    }
}
