/*
 * Base for level objects that react only to the ball: trigger enter and exit events are filtered
 * by the collider's tag and passed to the subclass hooks.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements
{
    public abstract class BaseLevelObject : BaseGameElement
    {
        protected void OnTriggerEnter(Collider collider)
        {
            if (IsPlayerCollision(collider))
                OnPlayerEnter();
        }

        protected abstract void OnPlayerEnter();
        protected abstract void OnPlayerExit();

        protected void OnTriggerExit(Collider collider)
        {
            if (IsPlayerCollision(collider))
                OnPlayerExit();
        }

        protected bool IsPlayerCollision(Collider collider)
        {
            // Ball.EnableControl sets this tag, so these hooks fire only while the ball is under
            // player control.
            return collider.tag.Equals("Player");
        }
    }
}
