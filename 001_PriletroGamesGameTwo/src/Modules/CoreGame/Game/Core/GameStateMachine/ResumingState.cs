/*
 * Counts down out of a pause. On entry a realtime ticking timer, using the life-loss pause
 * duration, fires ResumingCompleted with args telling RunningState to continue the ball's
 * movement. The timer is sent with GameResume so listeners can follow the countdown. The time
 * scale is only resumed in OnExit, after the countdown ends.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Utils.Timers;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine
{
    public class ResumingState : BaseGameState
    {
        public ResumingState(GameController context)
            : base(context)
        { }

        public override void OnEnter()
        {
            base.OnEnter();
            ITimer delayTimer = TimerFactory.Instance.CreateTimer(TimerType.Realtime, Context.GameSettings.LiveLossSettings.PauseDuration,
                Context.GameSettings.GameStartDelayTickInterval, Context.TimerTrigger(GameTrigger.ResumingCompleted, new RunningStateArgs
                {
                    ContinueBallMovement = true,
                }));

            Context.Notify(new DelegateNotification(this, NoteTypes.GameResume, delayTimer));
        }

        public override void OnExit()
        {
            base.OnExit();
            Shared.Utils.TimeScaleUtils.ResumeTimeScale();
        }
    }
}
