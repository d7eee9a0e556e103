/*
 * Event argument that wraps one Vector3 position; it is set by the constructor, and its public
 * setter lets any holder change it afterwards.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using Priletro.Games.GameTwo.Shared.Utils;
using UnityEngine;
using UnityEngine.Assertions;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core
{
    public class PositionArgs : System.EventArgs
    {
        public PositionArgs(Vector3 position)
        {
            Position = position;
        }

        public Vector3 Position { get; set; }
    }
}
