/*
 * Contract for an action applied to a Unity GameObject with one float value.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours.Trigger
{
    public interface ITriggerAction
    {
        void Trigger(GameObject objectToTrigger, float value);
    }
}
