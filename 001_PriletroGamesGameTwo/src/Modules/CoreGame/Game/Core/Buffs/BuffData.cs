/*
 * Serialized buff settings: the duration is edited as a plain float and handed out as a SafeFloat
 * through that type's conversion from float, alongside the buff's icon.
 */
using System;

using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings;
using Priletro.Games.GameTwo.Shared.Utils.Security;

using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Buffs
{
    [Serializable]
    public class BuffData : GameElementData
    {
        [SerializeField]
        private float _duration;

        public SafeFloat Duration
        {
            get { return _duration; }
        }

        public Sprite Icon;
    }
}
