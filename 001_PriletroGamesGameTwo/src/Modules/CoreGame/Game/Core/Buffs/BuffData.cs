using System;

using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Spawn;
using Priletro.Games.GameTwo.Shared.Utils.Security;
using Priletro.Games.GameTwo.Shared.Utils.Serialization;

using UnityEngine;

using Tordedex.Oase.Serialization;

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
