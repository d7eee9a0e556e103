/*
 * Serializable record: the target GameObject, a trigger type, a float parameter and a delay in
 * seconds.
 */
using System;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours
{
    [Serializable]
    public class TriggerData
    {
        public float DelayInSeconds;
        public TriggerType TriggerType;
        public float Parameter;
        public UnityEngine.GameObject objectToTrigger;
    }

}
