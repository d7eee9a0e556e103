/*
 * Base controller with touch start emptied, so touching in the air never cancels upward speed;
 * steering and jumping are inherited.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.BallController
{
    public class NoDownForceBallController : BaseBallController
    {
        public override void OnSwipeStart(Ball ball, Vector2 mouse)
        {
        }
    }
}
