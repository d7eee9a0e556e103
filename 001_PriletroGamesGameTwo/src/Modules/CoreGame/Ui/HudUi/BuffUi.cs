/*
 * Shows active buffs in a fixed row of slots, each paired by index with a show/hide Animation.
 * ShowBuff reuses the slot that already holds an equal buff, or else takes the first free slot.
 * HideBuff clears the matching slot and plays that index's animation backwards. Every frame, each
 * slot's border fill is refreshed from its buff's timer. When no slot matches or is free, the
 * error is logged and the index -1 turns the animation calls into no-ops.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Ui.HudUi
{
    using System;
    using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Buffs;
    using Priletro.Games.GameTwo.Shared.Base;
    using Priletro.Games.GameTwo.Shared.Extensions;
    using UnityEngine;
    using UnityEngine.UI;

    public class BuffUi : BaseUi
    {
        /// <summary>
        /// Matched to BuffElements by index; the bounds check in the play methods tolerates a
        /// shorter array.
        /// </summary>
        public Animation[] BuffAnimations;
        public BuffSlotUi[] BuffElements;

        public void ShowBuff(Buff buff)
        {
            int index;
            BuffSlotUi buffSlot = GetBuffElement(buff, out index);

            // A buff shown again keeps its slot and replays the show animation; reassigning it
            // refreshes the icon and border through the Buff setter.
            if (buffSlot != null) {
                buffSlot.Buff = buff;
                PlayBuffShowingAnimation(index);
                return;
            }

            index = GetBuffSlot();

            if (index >= 0) {
                BuffElements[index].Buff = buff;
            }

            PlayBuffShowingAnimation(index);
        }

        public void HideBuff(Buff buff)
        {
            int index = -1;
            var buffElement = GetBuffElement(buff, out index);

            if (buffElement == null) {
                Debug.LogError("Buff " + buff.Data.Type + " not found");
                PlayBuffHidingAnimation(index);
                return;
            }

            buffElement.Reset();

            PlayBuffHidingAnimation(index);
        }

        void Update()
        {
            UpdateBuffTimers();
        }

        private void PlayBuffShowingAnimation(int idx)
        {
            // Guards the -1 returned when no slot was found or free.
            if (idx < 0 || idx >= BuffAnimations.Length) {
                return;
            }

            BuffAnimations[idx].PlayDefault(2.5f, true);
        }

        private void PlayBuffHidingAnimation(int idx)
        {
            if (idx < 0 || idx >= BuffAnimations.Length) {
                return;
            }

            // Hiding plays the same default clip as showing, with the speed negated.
            BuffAnimations[idx].PlayDefault(-2.5f, true);
        }

        public void ResetBuffAnimations()
        {
            foreach (var buffAnimation in BuffAnimations) {
                buffAnimation.Reset(buffAnimation.name);
            }
        }

        private void UpdateBuffTimers()
        {

            foreach (var buffElement in BuffElements) {
                buffElement.UpdateTimer();
            }
        }

        private BuffSlotUi GetBuffElement(Buff buff, out int index)
        {
            for (int i = 0; i < BuffElements.Length; i++) {
                var element = BuffElements[i];

                // Empty slots are skipped, so a null buff never matches.
                if (element.Buff == null) {
                    continue;
                }

                if (element.Buff.Equals(buff)) {
                    index = i;
                    return element;
                }
            }

            index = -1;

            return null;

        }

        private int GetBuffSlot()
        {
            for (int i = 0; i < BuffElements.Length; i++) {
                // A slot is free when Enabled is off, and the Buff setter keeps Enabled equal to
                // whether a buff is assigned.
                if (!BuffElements[i].Enabled) {
                    return i;
                }
            }

            Debug.LogError("No free buff slot");

            return -1;
        }
        
        public void Reset()
        {
            foreach (var buffElement in BuffElements) {
                buffElement.Reset();
            }
        }

        /// <summary>
        /// Serializable so each slot's objects can be assigned in the Unity inspector.
        /// </summary>
        [Serializable]
        public class BuffSlotUi
        {
            public GameObject GameObject;
            public Image Icon;
            public Image Border;

            private Buff buff;
            private bool enabled;

            public Buff Buff
            {
                get { return buff; }
                set
                {
                    buff = value;

                    // With null, UpdateUi returns early, so clearing frees the slot without
                    // changing the icon or border.
                    Enabled = !(Buff == null);

                    UpdateUi();
                }
            }

            public bool Enabled
            {
                get { return enabled; }
                private set
                {
                    if (enabled == value) {
                        return;
                    }
                    
                    enabled = value;
                }
            }

            public void Reset()
            {
                Buff = null;
            }

            public void UpdateUi()
            {
                if (Buff == null) {
                    return;
                }

                UpdateTimer();
                UpdateSprites();
            }
            
            public void UpdateTimer()
            {
                if (Border == null ||
                    Buff == null ||
                    Buff.Timer == null) {
                    return;
                }

                // Border fill is the fraction of time left, e.g. 3 remaining of 10 gives 0.3.
                Border.fillAmount = Buff.Timer.RemainingTime / Buff.Timer.Duration;
            }

            private void UpdateSprites()
            {
                // The icon is activated on each assignment; nothing in this class deactivates it.
                Icon.gameObject.SetActive(true);
                Icon.sprite = buff.Icon;
            }
        }
    }
}
