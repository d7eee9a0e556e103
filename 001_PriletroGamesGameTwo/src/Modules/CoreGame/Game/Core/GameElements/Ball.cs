/*
 * Drives the player ball: Awake builds a controller and a surface-effect lookup, and the first
 * Initialize registers notification handlers for buffs, special surfaces, respawn and retry. The
 * second Initialize must run before input or constant forward speed do anything, because it
 * supplies the settings and control pad. EnableControl subscribes or unsubscribes the swipe
 * callbacks that forward touch positions to the controller. It also sets the "Player" tag that
 * level objects test for. Collisions and FixedUpdate ground checks move the controller's JumpState
 * between TakeOff, Jumping and Grounded.
 */
using System.Collections.Generic;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.BallController;
using UnityEngine;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Buffs;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.BuffBehaviours.Magnet;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Surfaces;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Input;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Input.Visual;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Utils;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Tordedex.Oase.Notifications;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements
{
    public class Ball : BaseGameElement
    {
        /// <summary>
        /// Inspector-assigned pairs of surface type and effect object; Awake copies them into
        /// specialSurfaceFXMap, keeping only the first entry for each surface type.
        /// </summary>
        [SerializeField]
        public SpecialSurfaceFx[] SpecialSurfaceEffects;

        public ParticleSwypeTrail Trail;
        public SphereCollider SphereCollider;
        public MagnetBall MagnetBall;

        public AudioClip OnKickAudioClip;
        public AudioClip OnCollisionAudio;
        
        /// <summary>
        /// Extra distance, beyond the collider radius, that each downward ground ray reaches.
        /// </summary>
        public float GroundTestThreshold = 0.1f;

        private Rigidbody rigid;
        private AudioSource audioSource;

        private AbstractBallController controller;
        /// <summary>
        /// Mirrors whether the swipe handlers are subscribed; Update keeps the constant forward
        /// speed only while this is true.
        /// </summary>
        private bool inputsEnabled;

        public BallSettings Settings { get; private set; }

        public bool IsGrounded
        {
            // Recomputed on every read by casting three rays, so FixedUpdate can cast up to six
            // rays per step.
            get { return HasObjectBelow(GroundTestThreshold); }
        }

        /// <summary>
        /// Scales Settings.StartVelocity in Velocity. As an auto-property it starts at 0, so
        /// Velocity is a zero vector until Reset or a caller sets it.
        /// </summary>
        public float VelocityFactor { get; set; }

        public Vector3 Velocity
        {
            get
            {
                // Fills a reused field to avoid building a new vector; since Vector3 is a struct
                // the caller gets a copy. Example: StartVelocity (0, 2, 10) with factor 1.5 gives
                // (0, 3, 15).
                tmpVelocityVector.x = Settings.StartVelocity.x*VelocityFactor;
                tmpVelocityVector.y = Settings.StartVelocity.y*VelocityFactor;
                tmpVelocityVector.z = Settings.StartVelocity.z*VelocityFactor;
                return tmpVelocityVector;
            }
        }

        public Vector3 RigidbodyVelocity
        {
            get { return rigid.velocity; }
            set { rigid.velocity = value; }
        }

        /// <summary>
        /// Surface type to effect object, filled once in Awake and toggled by the surface
        /// notifications.
        /// </summary>
        private Dictionary<SurfaceType, GameObject> specialSurfaceFXMap = new Dictionary<SurfaceType, GameObject>();
        private Vector3 tmpVelocityVector = Vector3.one;

        protected override void Awake()
        {
            base.Awake();
            // The controller is created here so that it exists before any collision or FixedUpdate
            // reads JumpState.
            controller = new BaseBallController();
            rigid = GetComponent<Rigidbody>();
            audioSource = GetComponent<AudioSource>();
            foreach (var surface in SpecialSurfaceEffects)
            {
                // A duplicate surface type would make Dictionary.Add throw, so later duplicates
                // are skipped.
                if(!specialSurfaceFXMap.ContainsKey(surface.SurfaceType))
                    specialSurfaceFXMap.Add(surface.SurfaceType, surface.SurfaceFx);
            }
        }

        private void OnCollisionEnter(Collision coll)
        {
            // The collision impulse strength becomes the sound volume after rescaling. Any
            // collision, a wall as well as the floor, sets the state to Grounded.
            PlayOnCollisionSound(coll.impulse.magnitude);
            controller.JumpState = JumpState.Grounded;
        }

        private void Update()
        {
            // Settings stays null until Initialize(BallSettings, ControlPad) runs.
            if (Settings == null)
                return;

            // Only the z component is replaced with the configured forward speed; x and y keep
            // what physics produced, so steering and falling are unaffected.
            if (Settings.ConstantForwardVelocity && IsGrounded && inputsEnabled)
                RigidbodyVelocity = new Vector3(RigidbodyVelocity.x, RigidbodyVelocity.y, Velocity.z);
        }

        void FixedUpdate()
        {
            // Ball itself never sets TakeOff. Once a take-off leaves the ground the state becomes
            // Jumping, and landing returns it to Grounded.
            if (controller.JumpState == JumpState.TakeOff && !IsGrounded)
            {
                controller.JumpState = JumpState.Jumping;
            }
            else if (controller.JumpState == JumpState.Jumping && IsGrounded)
            {
                controller.JumpState = JumpState.Grounded;
            }
        }

        public override void Initialize(MainContext context)
        {
            // Guards against registering the six notification interests twice.
            if (IsInitialized)
                return;

            base.Initialize(context);
            _notificationListeners.Add(new Interest<MainContext>(NoteTypes.BuffElapsed, Context, InterestType.AsTrigger, BuffElapsed));
            _notificationListeners.Add(new Interest<MainContext>(NoteTypes.BuffCollected, Context, InterestType.AsTrigger, BuffCollected));
            _notificationListeners.Add(new Interest<MainContext>(NoteTypes.SpecialSurfaceEnter, Context, InterestType.AsTrigger, SpecialSurfaceEnter));
            _notificationListeners.Add(new Interest<MainContext>(NoteTypes.SpecialSurfaceExit, Context, InterestType.AsTrigger, SpecialSurfaceExit));
            _notificationListeners.Add(new Interest<MainContext>(NoteTypes.RespawnTransitionStart, Context, InterestType.AsTrigger, ResetSurfaceEffects));
            _notificationListeners.Add(new Interest<MainContext>(NoteTypes.GameRetry, Context, InterestType.AsTrigger, Restart));
            Add(_notificationListeners);
        }

        public void Initialize(BallSettings ballSettings, ControlPad controlPad)
        {
            // Until this runs, Update returns early and the controller has no pad or ball to work
            // with.
            Settings = ballSettings;
            controller.Initialize(controlPad, this);
        }

        public void EnableControl(bool enable)
        {
            // BaseLevelObject reacts only to colliders tagged "Player", so level triggers ignore
            // the ball while control is off.
            tag = enable ? "Player" : "Untagged";
            EnableInputs(enable);
        }

        public void RollToAStop()
        {
            // Halves the current velocity once per call: 8 becomes 4, then 2 on the next call.
            RigidbodyVelocity *= .5f;
        }

        public void Respawn(Vector3 respawnPosition)
        {
            // Only the position moves; the rigidbody velocity is left as it was.
            transform.position = respawnPosition;
            DisableSurfaceEffects();
        }

        public void PlayAudio(AudioClip audioClip, float volume)
        {
            audioSource.PlayOneShot(audioClip, volume);
        }

        public void Reset()
        {
            // Only the speed multiplier is restored here.
            VelocityFactor = 1f;
        }

        private bool HasObjectBelow(float threshold = 0.1f)
        {
            // Three rays go down from the centre and from points a third of the radius to either
            // side along world x. Each ray is radius + threshold long. With radius 0.5 and
            // threshold 0.1 the rays are 0.6 long at x offsets of about ±0.167, and a hit on any
            // one counts as grounded.
            var orthoVector = new Vector3(SphereCollider.radius/3f, 0, 0);

            var middle = Physics.Raycast(transform.position, Vector3.down, SphereCollider.radius + threshold);
            var left = Physics.Raycast(transform.position - orthoVector, Vector3.down,
                SphereCollider.radius + threshold);
            var right = Physics.Raycast(transform.position + orthoVector, Vector3.down,
                SphereCollider.radius + threshold);

            return middle || left || right;
        }

        private void EnableInputs(bool enable)
        {
            // Handlers are added or removed on the shared InputHandler singleton.
            inputsEnabled = enable;
            if (enable)
            {
                InputHandler.Instance.SwipeStart += OnSwipeStart;
                InputHandler.Instance.Swiping += OnSwiping;
                InputHandler.Instance.SwipeEnd += OnSwipeEnd;
            }
            else
            {
                InputHandler.Instance.SwipeStart -= OnSwipeStart;
                InputHandler.Instance.Swiping -= OnSwiping;
                InputHandler.Instance.SwipeEnd -= OnSwipeEnd;
            }
        }

        private void PlayOnCollisionSound(float volume)
        {
            float oldRange = 14f;
            float newRange = 0.7f;

            // The impulse is rescaled with MathUtils.AdaptToNewRange using the ranges 14 and 0.7,
            // and the result is used as the one-shot volume.
            volume = MathUtils.AdaptToNewRange(volume, oldRange, newRange);
            PlayAudio(OnCollisionAudio, volume);
        }

        private void EnableSurfaceEffect(SurfaceType type, bool enable)
        {
            // Surface types with no configured effect are ignored.
            if (specialSurfaceFXMap.ContainsKey(type))
                specialSurfaceFXMap[type].SetActive(enable);
        }
        private void DisableSurfaceEffects()
        {
            // Only the values are changed during the loop and the dictionary itself is not
            // modified, so enumerating its keys is valid.
            foreach (var surface in specialSurfaceFXMap.Keys)
            {
                specialSurfaceFXMap[surface].SetActive(false);
            }
        }


        #region Notifications
        private void BuffElapsed(INotification note)
        {
            // The notification data is cast to Buff; only the magnet buff type has an effect here.
            var buff = (Buff)note.Data;
            if (buff.Data.Type == GameElementTypes.Magnet)
            {
                MagnetBall.gameObject.SetActive(false);
            }
        }

        private void BuffCollected(INotification note)
        {
            var buff = (Buff)note.Data;
            if (buff.Data.Type == GameElementTypes.Magnet)
            {
                MagnetBall.gameObject.SetActive(true);
            }
        }

        private void Restart(INotification note)
        {
            // MagnetBall.Reset deactivates the magnet and destroys the objects it was pulling;
            // then every surface effect is switched off.
            MagnetBall.Reset();
            ResetSurfaceEffects(note);
        }

        private void ResetSurfaceEffects(INotification note)
        {
            DisableSurfaceEffects();
        }

        private void SpecialSurfaceEnter(INotification note)
        {
            // Surface notifications carry TrackSurfaceData, and its SurfaceType selects the effect
            // to toggle.
            var surfaceData = (TrackSurfaceData) note.Data;
            EnableSurfaceEffect(surfaceData.SurfaceType, true);
        }

        private void SpecialSurfaceExit(INotification note)
        {
            var surfaceData = (TrackSurfaceData) note.Data;
            EnableSurfaceEffect(surfaceData.SurfaceType, false);
        }
        #endregion

        #region Input callbacks
        private void OnSwipeEnd(Vector2 mouseposition, Vector2 mouseDelta)
        {
            // The swipe delta is dropped; the controller receives only the position.
            controller.OnSwipeEnd(this, mouseposition);
        }

        private void OnSwiping(Vector2 mouseposition, Vector2 mouseDelta)
        {
            controller.OnSwiping(this, mouseposition);
        }

        private void OnSwipeStart(Vector2 mouseposition, Vector2 mouseDelta)
        {
            controller.OnSwipeStart(this, mouseposition);
        }
        #endregion
        #region Inner Classes
        
        /// <summary>
        /// Serializable so that the SpecialSurfaceEffects array can be edited in the inspector.
        /// </summary>
        [System.Serializable]
        public class SpecialSurfaceFx
        {
            public SurfaceType SurfaceType;
            public GameObject SurfaceFx;
        }
        #endregion
    }
}
