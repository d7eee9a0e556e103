/*
 * Entry state that picks a track list and then fires GameInitialized straight away. Built without
 * args, it starts the generator from the config's track list; built with TrackListTriggerArgs, it
 * uses the id given there. Either way, pause is disabled, the game is initialized and the run type
 * is set to Tutorial before the trigger fires.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine
{
    /// <summary>
    /// Trigger args that carry the track list id used by the second UseConfigTrackListStartState
    /// constructor.
    /// </summary>
    public class TrackListTriggerArgs : GameTriggerArgs
    {
        public int TrackListId;
    }

    internal class UseConfigTrackListStartState : BaseGameState
    {
        /// <summary>
        /// Fixed by which constructor was used: true means the config's list, false means
        /// trackListId.
        /// </summary>
        private bool useTrackListIdInConfig;
        private int trackListId;

        public UseConfigTrackListStartState(GameController context)
            : base(context)
        {
            useTrackListIdInConfig = true;
        }

        public UseConfigTrackListStartState(GameController context, TrackListTriggerArgs args)
            : base(context)
        {
            useTrackListIdInConfig = false;
            trackListId = args.TrackListId;
        }

        public override void OnEnter()
        {
            base.OnEnter();
            Context.OnPauseDisabled();
            
            if (useTrackListIdInConfig)
            {
                Context.StartTrackGeneratorWithConfigTrackList();
            } else
            {
                Context.StartTrackGenerator(trackListId);
            }

            Context.InitializeGame();
            GameStats.Instance.RunType = RunTypes.Tutorial;
            // Fired last, so whatever state follows sees an initialized game and the run type
            // already set.
            Context.Trigger(GameTrigger.GameInitialized);
        }
    }
}
