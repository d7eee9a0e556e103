/*
 * Owns the run's score in GameStats and a CoinController for coin combos. Construction creates the
 * coin controller and resets the score. Notifications drive most updates: CoinCollected feeds the
 * combo, ScoreMultiplierCollected raises the border multiplier, ElementCollected counts power-ups
 * and country coins, and GameRetry resets everything. Direct calls update distance, finish a combo
 * or add the per-country border increase. Each score change is followed by a ScoreChanged or
 * DistanceChanged notification.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using Priletro.Games.GameTwo.Shared.Notifications;
using Tordedex.Oase.Reflections;
using Priletro.Games.GameTwo.Shared.Utils.Security;
using Priletro.Games.GameTwo.Shared.Utils.Timers;
using UnityEngine;
using Tordedex.Oase.Commands;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Scoring
{
    public class ScoreController : BaseCommand
    {
        /// <summary>
        /// Created in the private Initialize from ScoreSettings.ComboSettings and disposed along
        /// with this controller.
        /// </summary>
        private CoinController comboController;
        private ScoreSettings scoreSettings;

        public ScoreController(ScoreSettings scoreSettings, MainContext context)
            : base(context)
        {
            // Resolves to the private two-argument Initialize, not the one-argument override, so
            // the coin controller and settings exist before any use.
            Initialize(scoreSettings, context);
        }

        public ScoreController(ScoreSettings scoreSettings, MainContext context, string name)
            : base(context, name)
        {
            Initialize(scoreSettings, context);
        }

        /// <summary>
        /// Repeat calls return early; otherwise the base and then the coin controller are
        /// initialized, which relies on the constructor having created comboController.
        /// </summary>
        public override ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings = null)
        {
            if (ValidateIsInitialized(initSettings))
            {
                return this;
            }

            base.Initialize(initSettings);
            comboController.Initialize(initSettings);
            return this;
        }

        /// <summary>
        /// Detaches from the context first, then disposes the base and finally the owned coin
        /// controller.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            Context.Remove(this);
            base.Dispose(disposing);
            comboController.Dispose();
        }

        /// <summary>
        /// Distance only grows and is stored truncated to int, but the raw float is notified. For
        /// example, with 120 stored, 120.4 stores 120 again and sends 120.4, while 119.9 does
        /// nothing.
        /// </summary>
        public void UpdateDistanceScore(float newDistance)
        {
            if (newDistance > GameStats.Instance.Score.Distance)
            {
                GameStats.Instance.Score.Distance = (int)newDistance;
                Notify(new DelegateNotification(this, NoteTypes.DistanceChanged, newDistance));
            }
        }

        public void FinishCombo()
        {
            comboController.FinishCombo();
        }

        /// <summary>
        /// The public overload always adds the per-country increase from the settings.
        /// </summary>
        public void IncreaseBorderMultiplier()
        {
            IncreaseBorderMultiplier(scoreSettings.MultiplierIncreasePerCountry);
        }

        private void IncreaseBorderMultiplier(float addValue)
        {
            GameStats.Instance.Score.CountryBorderMultiplier += addValue;
            Notify(new DelegateNotification(this, NoteTypes.ScoreChanged, GameStats.Instance.Score));
        }

        private void Initialize(ScoreSettings scoreSettings, MainContext context)
        {
            comboController = new CoinController(scoreSettings.ComboSettings, context);
            this.scoreSettings = scoreSettings;
            ResetScore();
        }

        /// <summary>
        /// Data must be a boxed SafeFloat; it is unboxed and converted to float, and any other type
        /// throws InvalidCastException.
        /// </summary>
        [DelegateInterest(NoteTypes.ScoreMultiplierCollected)]
        private void MultiplierCollected(DelegateNotification note)
        {
            IncreaseBorderMultiplier((float)(SafeFloat)note.Data);
        }

        /// <summary>
        /// Data must be a boxed int holding the coin value.
        /// </summary>
        [DelegateInterest(NoteTypes.CoinCollected)]
        private void CoinCollected(DelegateNotification note)
        {
            comboController.AddCoins((int)note.Data);
        }

        [DelegateInterest(NoteTypes.GameRetry)]
        private void GameRestart(DelegateNotification note)
        {
            ResetScore();
        }

        /// <summary>
        /// Data is a boxed int cast to the element type. One element can count as both a power-up
        /// and a country coin; only the country-coin branch raises ScoreChanged.
        /// </summary>
        [DelegateInterest(NoteTypes.ElementCollected)]
        private void ElementCollected(DelegateNotification note)
        {
            GameElementTypes collected = (GameElementTypes)(int)note.Data;
            if (GameElementFactory.Instance.IsPowerUp(collected))
            {
                GameStats.Instance.Score.PowerUpCount++;
            }
            if (collected == GameElementTypes.CountryCollectionCoin)
            {
                GameStats.Instance.Score.CountryCoinCount++;
                GameStats.Instance.Score.CountryCoinMultiplier += scoreSettings.MultiplierIncreasePerCcc;
                Notify(new DelegateNotification(this, NoteTypes.ScoreChanged, GameStats.Instance.Score));
            }
        }

        /// <summary>
        /// Used both at construction and on GameRetry, and listeners always hear the zeroed score.
        /// </summary>
        private void ResetScore()
        {
            GameStats.Instance.Score.Reset();
            Notify(new DelegateNotification(this, NoteTypes.ScoreChanged, GameStats.Instance.Score));
        }

        public override void Execute(Tordedex.Oase.Notifications.INotification executionData)
        {
        }
    }

    /// <summary>
    /// Serialized score tuning exposed as SafeInt or SafeFloat; only MultiplierIncreasePerCcc and
    /// ComboStartMultiplier have setters.
    /// </summary>
    [System.Serializable]
    public class ScoreSettings
    {
        public ComboSettings ComboSettings;
        [SerializeField]
        private int _worthPerPowerup;
        [SerializeField]
        private float _multiplierIncreasePerCcc;

        [SerializeField]
        public float _multiplierIncreasePerCountry;

        [SerializeField]
        public float _distanceMultiplier;

        [SerializeField]
        public float _comboStartMultiplier;

        public SafeInt WorthPerPowerup
        {
            get { return _worthPerPowerup; }
        }

        public SafeFloat MultiplierIncreasePerCcc
        {
            get { return _multiplierIncreasePerCcc; }
            set { _multiplierIncreasePerCcc = value; }
        }

        public SafeFloat MultiplierIncreasePerCountry
        {
            get { return _multiplierIncreasePerCountry; }
        }

        public SafeFloat DistanceMultiplier
        {
            get { return _distanceMultiplier; }
        }

        public SafeFloat ComboStartMultiplier
        {
            get { return _comboStartMultiplier; }
            set { _comboStartMultiplier = value; }
        }

    }
}
