/*
 * Tracks coin combos in the shared GameStats. Each AddCoins stores the next combo multiplier,
 * which grows by a step up to a cap, adds the coins and one to the combo count, and starts or
 * restarts a scaled timer. When that timer elapses with no further coin, or FinishCombo is called,
 * ApplyComboCoins folds the combo into the score. The next multiplier is then reseeded from the
 * stats. ScoreChanged is sent after each change.
 */
using Tordedex.Oase.Commands;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Utils;
using Priletro.Games.GameTwo.Shared.Utils.Security;
using Priletro.Games.GameTwo.Shared.Utils.Timers;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Scoring
{
    public class CoinController : BaseCommand
    {
        private ITimer comboTimer;
        private ComboSettings comboSettings;
        /// <summary>
        /// The initializer reads the global stats when the controller is built, so the first combo
        /// starts from whatever CoinCombo.Multiplier holds at that moment.
        /// </summary>
        private float nextMultiplier = GameStats.Instance.Score.CoinCombo.Multiplier;

        /// <summary>
        /// Reading has a side effect: each read returns the pending value clamped to the cap and
        /// advances the pending value by one step. With start 1, step 0.5 and cap 2, reads give 1,
        /// 1.5, 2, 2, while the pending value keeps growing past the cap. Read it once per coin.
        /// </summary>
        public float CurrentMultiplier
        {
            get
            {
                var result = nextMultiplier;
                nextMultiplier = (SafeFloat)result + comboSettings.MultiplierStep;
                if ((SafeFloat) result > comboSettings.MultiplierCap)
                {
                    result = (float)comboSettings.MultiplierCap;
                }
                return result;
            }
        }

        public CoinController(ComboSettings comboSettings, MainContext context)
            : base(context)
        {
            this.comboSettings = comboSettings;
        }

        public CoinController(ComboSettings comboSettings, MainContext context, string name)
            : base(context, name)
        {
            this.comboSettings = comboSettings;
        }

        /// <summary>
        /// A second call on an initialized controller returns it unchanged; otherwise the base
        /// class initializes it.
        /// </summary>
        public override ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            if (ValidateIsInitialized(initSettings))
            {
                return this;
            }
            base.Initialize(initSettings);
            return this;
        }

        /// <summary>
        /// Ends the combo at once by running the same path as the timer's expiry, with null data.
        /// </summary>
        public void FinishCombo()
        {
            OnComboTimerElapsed(null);
        }

        public void AddCoins(int coins)
        {
            UpdateCoinScore(coins);
            ResetComboTimer();
        }

        /// <summary>
        /// The multiplier is stored before the coins are added, so this pickup already counts at
        /// the advanced multiplier.
        /// </summary>
        private void UpdateCoinScore(int coinValue)
        {
            GameStats.Instance.Score.CoinCombo.Multiplier = CurrentMultiplier;
            GameStats.Instance.Score.CoinCombo.Coins += coinValue;
            GameStats.Instance.Score.CoinCombo.ComboCount++;
            Notify(new DelegateNotification(this, NoteTypes.ScoreChanged, GameStats.Instance.Score));
        }

        /// <summary>
        /// One timer is created on the first coin and only restarted afterwards, so a combo ends
        /// MaxDeltaTime scaled seconds after its last coin. For example, with 1.5 and coins at t=0
        /// and t=1, it ends at t=2.5.
        /// </summary>
        private void ResetComboTimer()
        {
            if (comboTimer == null)
            {
                comboTimer = TimerFactory.Instance.CreateTimer(TimerType.Scaled, (float)comboSettings.MaxDeltaTime, OnComboTimerElapsed);
            }
            else
            {
                comboTimer.Restart();
            }
        }

        /// <summary>
        /// A listener throwing during ScoreChanged is logged instead of propagating, so the
        /// multiplier is still reseeded below.
        /// </summary>
        private void OnComboTimerElapsed(object data)
        {
            GameStats.Instance.Score.ApplyComboCoins();
            try
            {
                Notify(new DelegateNotification(this, NoteTypes.ScoreChanged, GameStats.Instance.Score));
            } catch (System.Exception ex) {
                Debug.LogError ("Handled exception " + ex.Message + "\n" + ex.StackTrace);
            }
            nextMultiplier = GameStats.Instance.Score.CoinCombo.Multiplier;
        }

        /// <summary>
        /// Intentionally empty; this controller is driven by direct calls, not by Execute.
        /// </summary>
        public override void Execute(Tordedex.Oase.Notifications.INotification executionData)
        {
        }
    }

    /// <summary>
    /// Serialized combo tuning exposed as SafeFloat; MaxDeltaTime is the only writable value.
    /// </summary>
    [System.Serializable]
    public class ComboSettings
    {
        [SerializeField]
        private float _maxDeltaTime;
        [SerializeField]
        private float _multiplierStep;
        [SerializeField]
        private float _multiplierCap;

        public SafeFloat MaxDeltaTime
        {
            get { return _maxDeltaTime; }
            set { _maxDeltaTime = value; }
        }

        public SafeFloat MultiplierStep
        {
            get { return _multiplierStep; }
        }

        public SafeFloat MultiplierCap
        {
            get { return _multiplierCap; }
        }
    }
}
