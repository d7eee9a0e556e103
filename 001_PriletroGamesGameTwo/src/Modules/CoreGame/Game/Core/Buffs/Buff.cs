/*
 * Pairs a buff's configured data with the timer counting it down. Duration reads the timer, which
 * BuffFactory lengthens when the same buff is collected again, so it can exceed Data.Duration.
 */
using Priletro.Games.GameTwo.Shared.Utils.Timers;

using Tordedex.Oase.Core;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Utils.Security;

using UnityEngine;

using Tordedex.Oase.Notifications;
namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Buffs
{
    using Priletro.Games.GameTwo.Shared;

    public class Buff
    {
        public BuffData Data { get; set; }

        public ITimer Timer { get; set; }

        public float Duration
        {
            get { return Timer.Duration; }
        }

        public Sprite Icon
        {
            get { return this.Data.Icon; }
        }
    }
}
