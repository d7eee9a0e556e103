/*
 * Shows the portrait of the run's ambassador on the results screen and fades it in with a
 * container animation. Awake caches every MaskableGraphic beneath this object, including the text
 * and portraits, so one cross-fade shows or hides the whole block. Show resets to transparent
 * first and activates only the portrait whose type matches; if none matches, none is shown.
 * PlayAnimation fades everything to full alpha while the container animation plays.
 */
using System;
using Priletro.Games.GameTwo.Modules.Ambassadors;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Ui.GameResultUi
{
    public class AmbassadorGameEndUi : BaseUi
    {
        public Text Text;
        public AmbassadorElementUi[] Ambassadors;
        public Animation ContainerAnimation;

        private MaskableGraphic[] blendGraphics;

        protected override void Awake()
        {
            base.Awake();
            blendGraphics = GetComponentsInChildren<MaskableGraphic>(); 
        }

        public void Show(AmbassadorTypes ambassador)
        {
            Reset();
            foreach (var element in Ambassadors)
            {
                element.Image.gameObject.SetActive(element.Type == ambassador);
            }
        }

        public void PlayAnimation(float animationSpeed, float crossFadeDuration)
        {
            CrossFade(1, crossFadeDuration);
            ContainerAnimation.PlayDefault(animationSpeed);
        }

        public void Reset()
        {
            // Zero duration makes the hide instant, so a later PlayAnimation always fades in from
            // invisible.
            CrossFade(0, 0);
            ContainerAnimation.Reset(ContainerAnimation.clip.name);
        }

        private void CrossFade(float alpha, float duration)
        {
            foreach (var mg in blendGraphics)
            {
                mg.CrossFadeAlpha(alpha, duration, true);
            }
        }

        [Serializable]
        public class AmbassadorElementUi
        {
            public AmbassadorTypes Type;
            public Image Image;
        }
    }
}
