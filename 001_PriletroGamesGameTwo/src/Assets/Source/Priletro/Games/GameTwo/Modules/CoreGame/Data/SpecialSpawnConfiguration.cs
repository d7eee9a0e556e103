/*
 * Builds, for one track, a spawn queue sized to the track's slots in which most entries are null
 * and a few hold special prefabs: the CCC prefab, a friend-dependent number of extra lives and one
 * random power-up. GetNewSpecialSpawnQueue first stores the friend count and the slot total, which
 * the life count is later clamped against. CreateSpecials then collects the prefabs, and
 * GetEquallyFilledQueue places them in random order with runs of nulls of roughly even length
 * between them. All randomness comes from UnityEngine.Random.
 */
using System.Collections.Generic;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Collectables.PowerUps;
using UnityEngine;

namespace Assets.Source.Priletro.Games.GameTwo.Modules.CoreGame.Data
{
    [System.Serializable]
    public class SpecialSpawnConfiguration
    {
        public int SlotsPerModule;
        public bool ShowPlaceholder;
        public GameObject SpecialReplacer;
        public GameObject CCC;
        
        // DROP LIST
        public GameObject ExtraLife;
        public GameObject[] PowerUps;
        
        // STATS 
        public int FriendsCount = 10;
        public float BaseLifeChance = 0.2f;
        public float LifeChancePerFriend = 0.02f;

        /// <summary>
        /// Slot total of the current track, set by GetNewSpecialSpawnQueue before the specials are
        /// created so the life clamp can use it.
        /// </summary>
        private int slotsPerTrack;

        public Queue<GameObject> GetNewSpecialSpawnQueue(int modulesPerTrack, int friendsCount)
        {
            FriendsCount = friendsCount;
            slotsPerTrack = (modulesPerTrack * SlotsPerModule);
            var spawnThese = CreateSpecials();
            return GetEquallyFilledQueue(spawnThese, slotsPerTrack);
        }

        private List<GameObject> CreateSpecials()
        {
            var objectsToSpawn = new List<GameObject>();
            objectsToSpawn.Add(CCC);
            
            AddLifes(objectsToSpawn, GetLifeCounteBasedOnFriends(FriendsCount));
            AddRandomPowerUp(objectsToSpawn);

            return objectsToSpawn;
        }

        private void AddRandomPowerUp(List<GameObject> objectsToSpawn)
        {
            // Random.Range with int bounds excludes the upper bound, so every index of PowerUps
            // can be picked; exactly one power-up goes into each queue.
            objectsToSpawn.Add((PowerUps[Random.Range(0, PowerUps.Length)]));
        }

        private void AddLifes(List<GameObject> objectsToSpawn, int count)
        {
            for (int i = 0; i < count; i++)
            {
                objectsToSpawn.Add(ExtraLife);
            }
        }

        /// <summary>
        /// The whole part of BaseLifeChance + friendsCount × LifeChancePerFriend gives guaranteed
        /// lives, and the fractional part is the chance of one more. With the defaults and 10
        /// friends, 0.2 + 10 × 0.02 = 0.4 gives 0 lives plus a 40% chance of 1. With 50 friends,
        /// 1.2 gives 1 life plus a 20% chance of a second.
        /// </summary>
        private int GetLifeCounteBasedOnFriends(int friendsCount)
        {
            var extraFactor = BaseLifeChance + friendsCount * LifeChancePerFriend;
            var extraApply = (int) extraFactor;
            var chance = extraFactor - extraApply;

            var roll = Random.Range(0.0f, 1.0f);
            
            if (roll < chance)
            {
                extraApply++;
            }
            
            // Caps lives at two below the slot total, which leaves room for the CCC and the
            // power-up.
            extraApply = Mathf.Clamp(extraApply, 0, slotsPerTrack - 2);

            return extraApply;
        }

        /// <summary>
        /// Each special gets a run of nulls in front of it. The run is the still-free slots divided
        /// by i, which counts the remaining specials plus the trailing gap, scaled by a random
        /// factor between 1 - variance and 1 + variance and then rounded. With 12 slots and 3
        /// specials, the first run is 9 / 4 = 2.25, scaled by 0.8 to 1.2, so 2 or 3 nulls.
        /// </summary>
        private Queue<GameObject> GetEquallyFilledQueue(List<GameObject> objectsToSpawn, int slots, float variance = 0.2f)
        {
            var specialCount = objectsToSpawn.Count;
            var spawnQueue = new Queue<GameObject>();
            var freeSlots = slots - specialCount;

            
            // Runs once per special, with i going from specialCount + 1 down to 2, so
            // GetRandomSpecial empties the list on the last pass.
            for (int i = specialCount+1; i > 1; i--)
            {
                var toFillPercentage = (float)freeSlots / i;
                var tolerance = UnityEngine.Random.Range(1 - variance, 1 + variance);
                toFillPercentage = toFillPercentage * tolerance;
                var toFillSlots = Mathf.RoundToInt(toFillPercentage);
                freeSlots -= toFillSlots;
                
                for (int k = 0; k < toFillSlots; k++)
                {
                    spawnQueue.Enqueue(null);
                }

                var special = GetRandomSpecial(objectsToSpawn);

               // This is the 1-based position within its module that the special would take if it
               // were enqueued now.
               var slotInModule = spawnQueue.Count % SlotsPerModule + 1;

                // A magnet that would land in a module's last slot swaps places with the entry
                // before it, which moves it one slot earlier.
                if (IsMagnet(special) && slotInModule == SlotsPerModule)
                {
                    var lastElement = RemoveLast(spawnQueue);
                    spawnQueue.Enqueue(special);
                    spawnQueue.Enqueue(lastElement);
                }
                else
                {
                    spawnQueue.Enqueue(special);
                }
            }

            // Pads the end with nulls up to slots; if the random runs already filled or passed
            // that count, nothing is added.
            var queuedCount = spawnQueue.Count;

            for (int i = 0; i < slots - queuedCount; i++)
            {
                spawnQueue.Enqueue(null);
            }
            
            return spawnQueue;
        }

        /// <summary>
        /// Removes and returns the newest entry and keeps the rest in order, by rotating every
        /// other entry from front to back. For [a, b, c], a and b are re-enqueued and c is dequeued
        /// and returned, leaving [a, b]. With one entry, that entry is returned and the queue is
        /// left empty. The queue must not be empty, since Peek throws on an empty queue.
        /// </summary>
        private GameObject RemoveLast(Queue<GameObject> q)
        {
            var first = q.Peek();
            var left = q.Count;
            GameObject last = null;

            while (true)
            {
                last = q.Dequeue();

                if (q.Count == 0)
                {
                    return first;
                }

                if (--left == 0)
                {
                    break;
                }

                q.Enqueue(last);
            }
                
            return last;
        }


        private bool IsMagnet(GameObject special)
        {
            return special.GetComponent<Magnet>() != null;
        }

        /// <summary>
        /// Draws a uniformly random entry and removes it from the list, so each special is queued
        /// once.
        /// </summary>
        private GameObject GetRandomSpecial(List<GameObject> objectsToSpawn)
        {
            if (objectsToSpawn.Count <= 0)
            {
                Debug.LogError("No more specials");
            }

            
            var index = UnityEngine.Random.Range(0, objectsToSpawn.Count);
            var toReturn = objectsToSpawn[index];
            objectsToSpawn.RemoveAt(index);
            return toReturn;
        }
    }
}
