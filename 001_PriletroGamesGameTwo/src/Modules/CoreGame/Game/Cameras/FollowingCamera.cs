/*
 * Moves a camera through a small state machine run from Update: following a target at a captured
 * offset plus a forward drift, tweening to a fixed position, or easing its forward speed down to
 * zero. Velocity is the sum of a base velocity that each state call may overwrite and an
 * acceleration that Accelerate keeps adding to and only Reset clears. FollowPlayer captures the
 * offset to the target on its first call, so it must be called before following. While Waiting,
 * Update leaves the camera where it is.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Settings;
using Priletro.Games.GameTwo.Shared.Utils.AnimationTween;
using UnityEngine;
using TweenFloat = Priletro.Games.GameTwo.Shared.Utils.AnimationTween.TweenFloat;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Cameras
{
    public class FollowingCamera : MonoBehaviour
    {
        private enum CameraState
        {
            Waiting,
            MoveToPosition,
            FollowPlayer,
            Stopping
        }

        public CameraSettings Settings;

        public GameObject ObjectToFollow;
        public float FollowFactorX = 0.5f;
        public float FollowFactorY = 1.0f;

        /// <summary>
        /// Offset from camera to target, captured once by FollowPlayer. Its z part also serves as
        /// the distance limit in Follow.
        /// </summary>
        private Vector3 DistanceToObject;
        public bool FollowX;
        public bool FollowY;
        public bool FollowZ;
        public bool SmoothFollow;

        public Vector3 Position
        {
            get { return transform.localPosition; }
        }

        public Vector3 Velocity
        {
            // With StartVelocity (0,0,5) and two Accelerate calls adding (0,0,1), the camera
            // drifts at (0,0,7).
            get { return cameraVelocity + Acceleration; }
        }

        public Vector3 StartPosition
        {
            get { return startPosition; }
        }

        private Vector3 Acceleration { get; set; }
        private Vector3 startPosition;

        private Vector3 cameraVelocity;
        /// <summary>
        /// Cached in Awake; it hides the inherited transform member, so every use in this class
        /// goes through this field.
        /// </summary>
        private Transform transform;
        private CameraState State { get; set; }

        private TweenFloat slowDownTween;

        private TweenVector movementTween;
        private bool initialized;
        public Camera Camera;

        private void Awake()
        {
            transform = GetComponent<Transform>();
            Camera = GetComponent<Camera>();
            // Reset reads Settings, so Settings must already be assigned when Awake runs.
            Reset();
            startPosition = transform.position;
        }

        private void Update()
        {
            switch (State)
            {
                case CameraState.FollowPlayer:
                    Follow();
                    break;
                case CameraState.MoveToPosition:
                    Move();
                    break;
                case CameraState.Stopping:
                    UpdateVelocity();
                    break;
            }
        }

        public void MoveTo(Vector3 targetPosition, float duration, Ease easeType)
        {
            State = CameraState.MoveToPosition;
            // Base velocity is cleared so the tween alone places the camera; Acceleration is kept
            // and applies again once following resumes.
            cameraVelocity = Vector3.zero;
            movementTween = new TweenVector(transform.position, targetPosition, duration, easeType, true);
        }

        public void Stop()
        {
            Stop(0, Ease.Linear);
        }

        public void Stop(float duration, Ease easeType)
        {
            State = CameraState.Stopping;
            if (duration > 0)
            {
                // The tween starts from the total forward speed, and UpdateVelocity subtracts
                // Acceleration.z each frame. With speed 10 and acceleration 2, cameraVelocity.z
                // goes from 8 to -2 while Velocity.z goes from 10 to 0.
                slowDownTween = new TweenFloat(Velocity.z, 0, duration, easeType, false);
                slowDownTween.Finished += OnFinished;
            }
            else
            {
                // Zeroes only the base velocity and goes straight to Waiting; Acceleration is
                // kept.
                cameraVelocity = Vector3.zero;
                OnFinished();
            }
        }

        public void Continue()
        {
            State = CameraState.FollowPlayer;
            // Unlike Reset, the accumulated Acceleration is kept here.
            cameraVelocity = Settings.StartVelocity;
        }

        public void Reset()
        {
            Acceleration = Vector3.zero;
            cameraVelocity = Settings.StartVelocity;
        }

        public void Accelerate()
        {
            Acceleration += Settings.Acceleration;
        }

        public void FollowPlayer()
        {
            // Later calls reuse the first offset, so after a MoveTo the camera goes back to that
            // original gap.
            if (initialized == false)
            {
                DistanceToObject = ObjectToFollow.transform.position - transform.position;
                // FollowFactorY must be nonzero. Follow's multiply then gives camera y = factor
                // times target y minus the starting gap, so a factor of 1 keeps the starting
                // vertical gap exactly.
                DistanceToObject.y *= (1.0f / FollowFactorY);
                initialized = true;
            }

            State = CameraState.FollowPlayer;
        }

        private void Follow()
        {
            var pos = transform.position;
            var next = ObjectToFollow.transform.position - DistanceToObject;

            if (FollowX)
            {
                pos.x = next.x*FollowFactorX;
            }

            if (FollowY)
            {
                pos.y = next.y*FollowFactorY;
            }

            transform.position = pos + (Velocity*Time.deltaTime);

            // When the forward gap passes the captured z offset, this frame's drift step is
            // discarded. With FollowZ set, the camera also snaps to the target z minus the offset.
            if (Mathf.Abs(ObjectToFollow.transform.position.z - transform.position.z) > DistanceToObject.z)
            {
                if (FollowZ)
                {
                    pos.z = next.z;
                }
                transform.position = pos;
            }
        }

        private void Move()
        {
            // Sets the absolute tweened position; once the tween has elapsed, the camera waits
            // there.
            var nextPosition = movementTween.EaseVector();
            transform.position = nextPosition;
            if (movementTween.HasElapsed)
            {
                State = CameraState.Waiting;
            }
        }

        private void UpdateVelocity()
        {
            cameraVelocity.z = slowDownTween.EaseFloat() - Acceleration.z;

            transform.position += Velocity*Time.deltaTime;
        }

        /// <summary>
        /// Reached from the tween's Finished event or directly on an immediate stop.
        /// </summary>
        private void OnFinished()
        {
            slowDownTween = null;
            State = CameraState.Waiting;
        }
    }
}
