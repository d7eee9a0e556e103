/*
 * Plays the main particle system either at the ball's on-screen spot or at a fixed viewport point,
 * as UseBallPosition chooses.
 */
using System.Security.Policy;
using UnityEngine;
using Tordedex.Oase.Notifications;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game
{
    public class ScreenExplosionFx : VisualFx
    {
        public Vector2 ScreenPosition;
        public bool UseBallPosition;

        protected override void StartFx(INotification note)
        {
            if (UseBallPosition)
            {
                SetToBallPosition();
            }
            else
            {
                SetToScreenPosition(ScreenPosition);
            }
            MainParticleSystem.Play();
        }
    }
}
