/*
 * Runs one game session on top of a state machine that receives this controller in its
 * constructor. Initialize picks the opening trigger: the config track list, then the tutorial on
 * first login, then a training track list or a normal game. Each frame, Update first feeds the
 * ball's local position to the TrackGenerator singleton and then executes the state machine. The
 * Lives setter turns life changes into notifications and into LostLife or LostAllLives triggers.
 * _ballStartPosition and _cameraStartOffset are captured in InitializeGame and read by Distance,
 * ResetGame and HandleLiveLoss, so those give useful values only after it has run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Tordedex.Oase.Notifications;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Tordedex.Oase.Reflections;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Modules.CoreGame.Data;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Cameras;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Scoring;
using Priletro.Games.GameTwo.Modules.CoreGame.Proxies;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Input;
using Priletro.Games.GameTwo.Shared.Utils.Timers;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using Priletro.Games.GameTwo.Modules.Ambassadors;
using Priletro.Games.GameTwo.Shared.Utils;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Ambassadors;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core {
	public class GameController : BaseComponent {

        /// <summary>
        /// Count that ResetGame and Destroy restore through the Lives setter.
        /// </summary>
        private const int initialLives = 3;
        /// <summary>
        /// Created and started in Initialize; every trigger method below routes through it.
        /// </summary>
        private GameStateMachine.GameStateMachine sm;
        public SkillConfig[] AmbassadorSettings;
		public GameSettings GameSettings;
		public Ball Ball;
        public FollowingCamera GameCamera;
        public GameObject TrackContainer;
        public ScoreSettings ScoreSettings;

        private ScoreController _scoreController;
        public ScoreController ScoreController {
            get { return _scoreController; }
        }

        private SkillController _skillController;
        /// <summary>
        /// Captured once in InitializeGame and stays Vector3.zero until then.
        /// </summary>
        private Vector3 _ballStartPosition; //position(not the trail!) of ball on its spot
        /// <summary>
        /// Z distance travelled since the start spot, e.g. start z 5 and ball z 125 give 120; it
        /// goes negative if the ball is behind its start.
        /// </summary>
        public float Distance {
			get { return Ball.transform.position.z - _ballStartPosition.z; }
		}

        private ControlPad _controlPad;


        /// <summary>
        /// Backing field, written directly only to zero it before counting back up through the
        /// setter.
        /// </summary>
        private int _lives;
        public int Lives {
            get { return _lives; }
            // The setter compares the old and new counts: 2 to 1 raises LiveLost with 1 and
            // triggers a respawn, 1 to 0 raises LiveLost with 0 and ends the game, and 1 to 3
            // raises LiveGained. Once lives are at or below zero, further non-positive values are
            // ignored.
            set{
                if (_lives <= 0 && value <= 0) { //dont lower lives, if they meanwhile got reduced to zero by something else. This should not happen.
                    return;
                }
                // Equal values do not count as a loss, so setting the same count raises
                // LiveGained.
                bool lost = _lives > value;
                _lives = value;

                if (lost) {
                    Notify(new DelegateNotification(this, NoteTypes.LiveLost, _lives));
                    if (_lives > 0) {
                        HandleLiveLoss();
                    } else {
                        HandleGameEnd();
                    }
				} else {
                    Notify(new DelegateNotification(this, NoteTypes.LiveGained, _lives));
                }
            }
        }

        private Vector3 _cameraStartOffset;
        /// <summary>
        /// Ball velocity saved by EnablePhysics when physics is switched off and restored when it
        /// is switched back on.
        /// </summary>
        private Vector3 _ballVelTmp = Vector3.zero;

        public BallPositionChangedHandler BallPositionChanged;

        /// <summary>
        /// Timers created through AddTimer, kept so StopTimers can stop them all at once.
        /// </summary>
        private List<ITimer> timers = new List<ITimer>();

        public GameController()
            : base() {

        }

        protected override void Awake() {
        }

        void OnDestroy() {
            Destroy();
        }

        /// <summary>
        /// A repeated call returns early through IsInitialized. The state machine is started before
        /// any trigger is sent. UseTrackList outranks the first-login check, and the first-login
        /// flag is cleared on the proxy before the tutorial starts, so the next start does not
        /// enter the tutorial again.
        /// </summary>
        public override void Initialize(MainContext context) {
            if (IsInitialized) {
                return;
            }
            base.Initialize(context);

            sm = new GameStateMachine.GameStateMachine(this, "GameStateMachine");
            sm.StartStateMachine();

            bool firstLogin = Context.GetProxy<BackendProxy>().IsFirstLogin;

            if (GameSettings.UseTrackList) {
                sm.Trigger(GameTrigger.StartWithConfigTrackList);
            } else if (firstLogin) {    //new player/fb-login: start tutorial
                Context.GetProxy<BackendProxy>().IsFirstLogin = false;
                sm.Trigger(GameTrigger.StartTutorial);

                // The end of the tutorial tracks is what moves the state machine out of the
                // tutorial run.
                TrackGenerator.GetInstance().TutorialTracksEnded += TrackGenerator_TutorialTracksEnded;
            } else {
                if (GameStats.Instance.RunType == RunTypes.Training) {
                    sm.Trigger(GameTrigger.StartWithConfigTrackList, new TrackListTriggerArgs { TrackListId = GameStats.Instance.TrackListId });
                } else {
                    sm.Trigger(GameTrigger.StartGame);
                }
            }
        }

        /// <summary>
        /// EndTutorialRun reaches the state machine before TutorialRunFinished is raised, so
        /// listeners see the state after the transition.
        /// </summary>
        void TrackGenerator_TutorialTracksEnded() {
            sm.Trigger(GameTrigger.EndTutorialRun);

            if(TutorialRunFinished != null) {
                TutorialRunFinished(this, EventArgs.Empty);
            }
        }

        void Update() {
            if (!IsInitialized) {
                return;
            }

            // The track generator is updated before the state machine runs, so states see the
            // track for the ball's current position.
            TrackGenerator.GetInstance().Update(Ball.transform.localPosition);

            sm.Execute();
        }

        /// <summary>
        /// Steps the time scale by 0.1 on the keypad plus and minus keys and logs the new scale as
        /// an error so it shows up in the console.
        /// </summary>
        private void TestSpeed() {
            if (UnityEngine.Input.GetKeyUp("[+]")) {
                TimeScaleUtils.IncreaseTimeScale(0.1f);
                Debug.LogError("New Speed: " + Time.timeScale);

            } else if (UnityEngine.Input.GetKeyUp("[-]")) {
                TimeScaleUtils.DecreaseTimeScale(0.1f);
                Debug.LogError("New Speed: " + Time.timeScale);

            }
        }


        #region life loss / game end
        void HandleLiveLoss() {
            // Gives the respawn state the start spot and camera offset, so it can put the ball and
            // camera back.
            sm.Trigger(GameTrigger.LostLife, new RespawningStateArgs { BallStartPosition = _ballStartPosition, CameraStartOffset = _cameraStartOffset });
        }

        void HandleGameEnd() {
            sm.Trigger(GameTrigger.LostAllLives);
        }

        #endregion

        #region notifications
        [DelegateInterest(NoteTypes.ExtraLiveCollected)]
        void ExtraLivesCollected(DelegateNotification note) {
            // note.Data carries the number of lives gained; the setter then raises LiveGained.
            Lives += (int)note.Data;
        }

        [DelegateInterest(NoteTypes.DeadlyObstacleHit)]
        void DeadlyObstacle(DelegateNotification note) {
            // Only input is switched off here; lives are changed elsewhere.
            EnableInputs(false);
        }

        [DelegateInterest(NoteTypes.AmbassadorChanged)]
        void AmbassadorChanged(DelegateNotification note) {
            // note.Data is unboxed as int and then cast to AmbassadorTypes; _skillController
            // exists only after InitializeGame.
            _skillController.ActivateSkill((AmbassadorTypes)(int)note.Data);
        }
        #endregion

        public void PauseGame() {
            sm.Trigger(GameTrigger.PauseGame);
        }

        public void ResumeGame() {
            // Resuming reuses the StartGame trigger, the same one that GameRetry sends.
            sm.Trigger(GameTrigger.StartGame);
        }

        public void CancelGame() {
            sm.Trigger(GameTrigger.CancelGame);
        }

        public void RestartGame() {
            sm.Trigger(GameTrigger.RestartGame);
        }

        [DelegateInterest(NoteTypes.GameRetry)]
        void GameRetry(DelegateNotification note) {
            sm.Trigger(GameTrigger.StartGame);
        }

        public void Trigger(GameTrigger trigger) {
            sm.Trigger(trigger);
        }

        #region initialize / destroy

        /// <summary>
        /// All three starters initialize the generator with the track container and camera before
        /// starting it. They differ in where tracks come from: the seed and module range from
        /// CoreGameProxy, an explicit track list id, or the configured list. Each passes the count
        /// of FacebookConnectDataModel.
        /// </summary>
        public void StartTrackGenerator() {
            TrackGenerator.GetInstance().Initialize(TrackContainer, GameCamera);
            TrackGenerator.GetInstance().Start(this.Context.GetProxy<CoreGameProxy>().Seed, this.Context.GetProxy<CoreGameProxy>().ModuleRange, this.Context.GetProxy<BackendProxy>().FacebookConnectDataModel.Count);
        }
        public void StartTrackGenerator(int trackListId) {
            TrackGenerator.GetInstance().Initialize(TrackContainer, GameCamera);
            TrackGenerator.GetInstance().StartWithTrackList(trackListId, this.Context.GetProxy<BackendProxy>().FacebookConnectDataModel.Count);
        }
        public void StartTrackGeneratorWithConfigTrackList() {
            TrackGenerator.GetInstance().Initialize(TrackContainer, GameCamera);
            TrackGenerator.GetInstance().StartWithConfigTrackList(this.Context.GetProxy<BackendProxy>().FacebookConnectDataModel.Count);
        }

        /// <summary>
        /// Order matters: the skill controller activates the ambassador from GameStats, and the
        /// start spot and camera offset are captured before anything moves the ball.
        /// Ball.Initialize receives the control pad before ControlPadChanged announces it.
        /// </summary>
        public void InitializeGame() {
            _skillController = new SkillController(AmbassadorSettings, GameSettings.Ball, GameSettings.TimeScaleSettings, ScoreSettings);
            _skillController.ActivateSkill(GameStats.Instance.Ambassador);

            _scoreController = new ScoreController(ScoreSettings, this.Context);
            _scoreController.Initialize();

            _ballStartPosition = Ball.transform.position;

            // Stored as ball minus camera, e.g. ball (0,1,0) and camera (0,5,-10) give (0,-4,10);
            // ResetGame subtracts it again to get the camera spot.
            _cameraStartOffset = Ball.transform.position - GameCamera.transform.position;

            SubscribeToGameEvents();

            ControlPad controlPad = CreateControlPad();

            Ball.Initialize(GameSettings.Ball, controlPad);

            GameCamera.Settings = GameSettings.Camera;

            TimeScaleUtils.MaxTimeScale = GameSettings.TimeScaleSettings.MaxTimeScale;

            Notify(new DelegateNotification(this, NoteTypes.ControlPadChanged, controlPad));

            // Copies score settings into the shared GameStats score; WorthPerPowerup is truncated
            // to an int.
            GameStats.Instance.Score.PointsPerPowerUp = (int)ScoreSettings.WorthPerPowerup;
            GameStats.Instance.Score.PointsPerDistance = (float)ScoreSettings.DistanceMultiplier;
            GameStats.Instance.Score.ComboStartMultiplier = ScoreSettings.ComboStartMultiplier;

            Notify(new DelegateNotification(this, NoteTypes.ScoreSettingsChanged, ScoreSettings));
        }

        public void StartTutorialRun() {
            Trigger(GameTrigger.StartTutorialRun);
        }
        public void EndTutorial() {
            Trigger(GameTrigger.EndTutorial);
        }
        public void SkipTutorial() {
            Trigger(GameTrigger.SkipTutorial);
        }



        /// <summary>
        /// Projects the ball's allowed world x range, taken at the ball's current y and z, through
        /// Camera.main into screen x, so the pad covers the screen span the ball can reach.
        /// </summary>
        private ControlPad CreateControlPad() {
            float screenMin = Camera.main.WorldToScreenPoint(new Vector3(GameSettings.Ball.MinimumWorldPositionX, Ball.transform.position.y, Ball.transform.position.z)).x;
            float screenMax = Camera.main.WorldToScreenPoint(new Vector3(GameSettings.Ball.MaximumWorldPositionX, Ball.transform.position.y, Ball.transform.position.z)).x;
            return ControlPad.CalculateControlPad(GameSettings.ControlPadSettings, screenMin, screenMax);
        }

        public void UpdateBallMarker() {
            if (BallPositionChanged != null) {
                // Listeners get the ball and the camera's start position, not the current one.
                BallPositionChanged(Ball, GameCamera.StartPosition);
            }
        }
  

        /// <summary>
        /// Restores lives, ball, camera and time scale to their start values; it needs the
        /// positions captured in InitializeGame.
        /// </summary>
        public void ResetGame() {
            _lives = 0; //count up to the initial lives, so extra lives above them are not taken as a lost life
            Lives = initialLives;

            Ball.Reset();
            Ball.transform.position = _ballStartPosition;

            // Start spot minus stored offset, e.g. (0,1,0) - (0,-4,10) = (0,5,-10), the camera's
            // original spot.
            Vector3 cameraPosition = Ball.transform.position - _cameraStartOffset;
            GameCamera.transform.position = cameraPosition;
            GameCamera.Reset();

            TimeScaleUtils.ResetTimeScale();
        }

        /// <summary>
        /// IsInitialized is cleared first, so Update stops and the call from OnDestroy returns
        /// early after an explicit Destroy. The combo is finished before the score controller is
        /// disposed. The GameStats and TrackGenerator singletons are cleared, so the next session
        /// builds new ones.
        /// </summary>
        public void Destroy() {
            if (!IsInitialized) {
                return;
            }
            IsInitialized = false;

            _lives = 0; //count up to the initial lives, so extra lives above them are not taken as a lost life
            Lives = initialLives;

            _scoreController.FinishCombo();
            _scoreController.Dispose();
            _scoreController = null;

            StopTimers();

            GameStats.ClearInstance();
            TrackGenerator.ClearInstance();

            Cancel();

            Remove(_notificationListeners);
        }


        /// <summary>
        /// Stops the camera and restores the time scale without touching lives, timers or
        /// singletons.
        /// </summary>
        public void Cancel() {
            GameCamera.Stop();
            TimeScaleUtils.ResetTimeScale();
        }

        #endregion

        /// <summary>
        /// Registers each timer so StopTimers can stop it later; tickInterval defaults to 0.
        /// </summary>
        public ITimer AddTimer(TimerType type, float duration, TimerEventHandler elapsedHandler, float tickInterval = 0) {
            ITimer timer = TimerFactory.Instance.CreateTimer(type, duration, tickInterval, elapsedHandler);
            timers.Add(timer);

            return timer;
        }

        public void StopTimers() {
            foreach (ITimer timer in timers) {
                timer.Stop();
            }
            timers.Clear();
        }

        /// <summary>
        /// Builds a timer handler that sends the captured trigger, and args when given, to the
        /// state machine on elapse. If building the handler throws, the exception is logged and
        /// null is returned.
        /// </summary>
        public TimerEventHandler TimerTrigger(GameTrigger trigger, GameTriggerArgs args = null){
            try {
                if (args == null) {
                    return (timer) => {
                        sm.Trigger(trigger);
                    };
                } else {
                    return (timer) => {
                        sm.Trigger(trigger, args);
                    };
                }
            } catch (Exception e) {
                Debug.LogError(e.Message + ": "+ e.StackTrace);
                return null;
            }
        }

        #region ball / controls

        /// <summary>
        /// Input is switched off first so the player cannot steer while the ball rolls out.
        /// </summary>
        public void RollToAStop() {
            EnableInputs(false);
            Ball.RollToAStop();
        }

        public void EnableControls(bool enable, bool continueBallMovement) {
            EnablePhysics(enable, continueBallMovement);
            EnableInputs(enable);
        }


        /// <summary>
        /// Disabling saves the velocity and freezes every position and rotation axis. Enabling sets
        /// the constraints to None, which also clears any constraints set elsewhere. The saved
        /// velocity is restored only when continueBallMovement is true.
        /// </summary>
        void EnablePhysics(bool enable, bool continueBallMovement) {
            Rigidbody rigidbody = Ball.GetComponent<Rigidbody>();

            if (!enable) {
                _ballVelTmp = Ball.RigidbodyVelocity;
            }
            rigidbody.constraints = enable ? RigidbodyConstraints.None : (RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ);

            if (enable && continueBallMovement) {
                Ball.RigidbodyVelocity = _ballVelTmp;
            }
        }

        public void EnableInputs(bool enable) {
            Ball.EnableControl(enable);
        }

        #endregion ball / controls

        #region events handling
        /// <summary>
        /// Each border crossing speeds up time, counts the border, raises the border multiplier and
        /// takes the next spawned country from the queue, so crossings must match the order in
        /// which countries were spawned.
        /// </summary>
        void BorderCrossedHandler() {
            TimeScaleUtils.IncreaseTimeScale(GameSettings.TimeScaleSettings.IncreasePerCountryBorder);
            GameStats.Instance.Score.CountryBordersCrossed++;
            _scoreController.IncreaseBorderMultiplier();

            CountryData country = TrackGenerator.GetInstance().SpawnedCountries.Dequeue();

            Notify(new DelegateNotification(this, NoteTypes.BorderCrossed, country));
        }

        #endregion events handling

        private void SubscribeToGameEvents() {
            TrackGenerator.GetInstance().BorderCrossed += BorderCrossedHandler;
        }

        /// <summary>
        /// Removes the same handler that SubscribeToGameEvents adds.
        /// </summary>
        private void UnsubscribeToGameEvents() {
            TrackGenerator.GetInstance().BorderCrossed -= BorderCrossedHandler;
        }

        /// <summary>
        /// Signature used by BallPositionChanged, which UpdateBallMarker invokes.
        /// </summary>
        public delegate void BallPositionChangedHandler(Ball ball, Vector3 cameraStartPosition);
        public event EventHandler GamePaused;
        public event EventHandler GameResumed;
        public event EventHandler GameEnding;
        public event EventHandler PauseEnabled;
        public event EventHandler PauseDisabled;
        public event EventHandler TutorialStarted;
        public event EventHandler TutorialDescriptionsFinished;
        public event EventHandler TutorialCanceled;
        public event EventHandler TutorialRunFinished;


        /// <summary>
        /// The On* raisers send EventArgs.Empty and do nothing when no listener is attached.
        /// </summary>
        public virtual void OnGamePaused() {
            if (GamePaused != null) {
                GamePaused(this, EventArgs.Empty);
            }
        }

        public virtual void OnGameResumed() {
            if (GameResumed != null) {
                GameResumed(this, EventArgs.Empty);
            }
        }

        public virtual void OnPauseEnabled() {
            if (PauseEnabled != null) {
                PauseEnabled(this, EventArgs.Empty);
            }
        }

        public virtual void OnPauseDisabled() {
            if (PauseDisabled != null) {
                PauseDisabled(this, EventArgs.Empty);
            }
        }

        public virtual void OnTutorialStarted() {
            if (TutorialStarted != null) {
                TutorialStarted(this, EventArgs.Empty);
            }
        }
        public virtual void OnTutorialDescriptionsFinished() {
            if (TutorialDescriptionsFinished != null) {
                TutorialDescriptionsFinished(this, EventArgs.Empty);
            }
        }
        public virtual void OnTutorialCanceled() {
            if (TutorialCanceled != null) {
                TutorialCanceled(this, EventArgs.Empty);
            }
        }



        /// <summary>
        /// Calculates the usually necessary x offset of the camera, so the ball is completely positioned inside the four sides of the camera frustum (the maxZ part).
        /// This function has to be manually triggered within the editor, by right-clicking on this components transform and clicking "Calculate Frustum Offset". The offset will be printed in the output window. Take this value and copy it manually to the Frustum Offset field of the FollowingCamera script.
        /// </summary>
        [ContextMenu("Calculate Frustum Offset")]
        void CalculateZFrustumOffset(){
            float distanceRaycastPoints = 20; //the further away the raycast points are from the camera, the more exact is the calculated rotation of the ray, the more exact the output is.

            // Viewport point (0.5, 0) is the bottom centre of the view, so this ray runs along the
            // lower frustum plane.
            Ray camToBallTopRay = GameCamera.Camera.ViewportPointToRay(new Vector3(0.5f, 0, 0));
            // Offset from the ball's centre to the max corner of its renderer bounds, e.g.
            // (0.5,0.5,0.5) for a ball with radius 0.5.
            Vector3 ballMaxOffsetFromCenter = Ball.gameObject.GetComponent<Renderer>().bounds.max - Ball.transform.position; //we are only interested in the local part of the vector.
            
            Vector3 ballHit = Vector3.zero;
            Vector3 secondRayDestination = Vector3.zero;
            float resultOffset = 0;
            RaycastHit rayHit;
            
            // If the first ray hits, the second target is the hit shifted by that bounds offset,
            // with x set to the camera's x so the second ray stays in the camera's own x plane.
            if(Physics.Raycast(camToBallTopRay, out rayHit)){
                ballHit = rayHit.point;
                secondRayDestination = ballHit + ballMaxOffsetFromCenter;
                secondRayDestination.x = GameCamera.transform.position.x;
            }

            Ray camToSecondRayDestination = new Ray(GameCamera.transform.position, (secondRayDestination - GameCamera.transform.position) * distanceRaycastPoints);

            if (Physics.Raycast(camToSecondRayDestination, out rayHit)) {
                Vector3 secondRayHit = rayHit.point;

                //XY space:
                //ball at x = 0;
                Vector3 camPositionProjected = new Vector3(GameCamera.transform.position.x, ballHit.y, GameCamera.transform.position.z);
                Vector3 ballHitToCamPos = ballHit - camPositionProjected;
                Vector3 ballHitToSecondRayHit = ballHit - secondRayHit;
                // Offset is the z distance from the first hit to the camera minus the distance
                // between the two hits, e.g. 12 - 1.5 = 10.5; it stays 0 if either raycast misses.
                resultOffset = ballHitToCamPos.z - ballHitToSecondRayHit.magnitude;
            }

            // Logged as an error so it stands out in the console; MinVisibleZ is the camera z plus
            // the offset.
            Debug.LogError("Frustum Offset: " + resultOffset + ", MinVisibleZ: " + (GameCamera.transform.position.z + resultOffset));
        }



    }
}
