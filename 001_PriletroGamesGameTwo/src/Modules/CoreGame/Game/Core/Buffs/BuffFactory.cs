/*
 * Hands out timed buffs by element type and tracks which ones are active. Settings come from the
 * constructor's array, keyed by type. GetBuff either extends the timer of the active buff of that
 * type or starts a new game timer whose data is the type. When a timer elapses, or when Reset
 * stops them all, the buff is dropped and a BuffElapsed notification carrying it goes through the
 * main component's context.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Utils.Security;
using Priletro.Games.GameTwo.Shared.Utils.Timers;

using UnityEngine;

using Tordedex.Oase.Notifications;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Buffs
{
    using System.Collections.Generic;

    public class BuffFactory : INotify
    {
        /// <summary>
        /// Configured data per type; on duplicates the first entry wins.
        /// </summary>
        private Dictionary<GameElementTypes, BuffData> buffPropertiesMap = new Dictionary<GameElementTypes, BuffData>();

        private Dictionary<GameElementTypes, Buff> activeBuffs = new Dictionary<GameElementTypes, Buff>();

        public BuffFactory(BuffData[] buffData)
        {
            BuildBuffMap(buffData);
        }

        public Buff GetBuff(GameElementTypes buffType)
        {
            if (!buffPropertiesMap.ContainsKey(buffType))
            {
                Debug.LogError("No properties defined for " + buffType);
                // Unknown types give null, so callers must check the result.
                return null;
            }

            var buffProperties = buffPropertiesMap[buffType];
            return GetBuff(buffProperties);
        }

        private Buff GetBuff(BuffData buffData)
        {
            Buff existingBuff = GetActiveBuff(buffData.Type);
            if (existingBuff != null)
            {
                return UpdateBuff(existingBuff, buffData);
            }

            Buff newBuff = new Buff { Data = buffData };
            // The timer's data holds the type so OnBuffElapsed can find the buff again.
            newBuff.Timer = TimerFactory.Instance.CreateTimer(TimerType.Game, buffData.Duration, OnBuffElapsed, true, buffData.Type);
            activeBuffs.Add(buffData.Type, newBuff);

            return newBuff;
        }

        private void OnBuffElapsed(ITimer timer)
        {
            // The type must still be active or the indexer throws. Removal comes before the
            // notification, so a listener calling GetBuff starts a fresh buff.
            GameElementTypes buffType = (GameElementTypes)timer.Data;
            Buff buff = activeBuffs[buffType];

            activeBuffs.Remove(buffType);

            Notify(new DelegateNotification(this, NoteTypes.BuffElapsed, buff));
        }

        private Buff UpdateBuff(Buff buff, BuffData buffData)
        {
            ITimer timer = buff.Timer;
            // Stacking adds time rather than restarting: a buff with a 10 s timer collected again
            // with duration 5 gets a timer duration of 15.
            timer.Duration += buffData.Duration;

            return buff;
        }

        private Buff GetActiveBuff(GameElementTypes buffType)
        {
            if (!activeBuffs.ContainsKey(buffType))
            {
                return null;
            }

            return activeBuffs[buffType];
        }

        private void BuildBuffMap(BuffData[] buffs)
        {
            foreach (BuffData data in buffs)
            {
                if (buffPropertiesMap.ContainsKey(data.Type))
                {
                    Debug.LogError("Duplicate entry " + data.Type);
                    continue;
                }
                buffPropertiesMap.Add(data.Type, data);
            }
        }

        public void Reset()
        {
            foreach (var buff in activeBuffs.Values)
            {
                // Each timer is stopped and its buff announced inside the loop. The map is cleared
                // only afterwards, since removing entries while iterating Values would throw.
                buff.Timer.Stop();
                GameElementTypes type = buff.Data.Type;
                Buff elapsedBuff = activeBuffs[type];
                Notify(new DelegateNotification(this, NoteTypes.BuffElapsed, elapsedBuff));
            }
            activeBuffs.Clear();
        }

        public void Notify(INotification note)
        {
            // The MainComponent instance must exist whenever a notification is sent.
            MainComponent.GetInstance().Context.Notify(note);
        }
    }
}
