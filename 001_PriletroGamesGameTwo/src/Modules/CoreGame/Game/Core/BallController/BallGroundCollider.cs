/*
 * Keeps a collider level with the main camera in z and swaps its physic material while the ball is
 * on a special surface. Awake stores the starting material and registers synchronous handlers. A
 * surface-enter note sets the material carried in its TrackSurfaceData, and surface exit, respawn
 * start and retry all restore the stored material.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Surfaces;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Notifications;

using UnityEngine;

using Tordedex.Oase.Notifications;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.BallController
{
    [RequireComponent(typeof(Collider))]
    public class BallGroundCollider : BaseComponent
    {
        PhysicMaterial defaultMaterial;

        private Collider groundCollider;

        Vector3 position;

        protected override void Awake()
        {
            base.Awake();

            groundCollider = GetComponent<Collider>();

            // Captured before any swap, so every restore returns to this material.
            defaultMaterial = groundCollider.material;

            _notificationListeners.Add(new Interest<MainContext>(NoteTypes.SpecialSurfaceEnter, Context,
                InterestType.ExecuteSynchronous, SpecialSurfaceEnter));

            _notificationListeners.Add(new Interest<MainContext>(NoteTypes.SpecialSurfaceExit, Context,
                InterestType.ExecuteSynchronous, SpecialSurfaceExit));
            _notificationListeners.Add(new Interest<MainContext>(NoteTypes.RespawnTransitionStart, Context,
                InterestType.ExecuteSynchronous, ResetMaterial));

            _notificationListeners.Add(new Interest<MainContext>(NoteTypes.GameRetry, Context,
                InterestType.ExecuteSynchronous, ResetMaterial));

            Add(_notificationListeners);

            // x and y stay at their Awake values; Update replaces only z.
            position = transform.position;
        }

        void Update()
        {
            position.z = Camera.main.transform.position.z;
            transform.position = position;
        }

        private void SpecialSurfaceEnter(INotification note)
        {
            // Note data must be TrackSurfaceData, or the cast throws.
            var data = (TrackSurfaceData)note.Data;
            groundCollider.material = data.PhysicsMaterial;
        }

        private void SpecialSurfaceExit(INotification note)
        {
            // Enters are not counted, so a single exit restores the default even after two
            // overlapping enters.
            groundCollider.material = defaultMaterial;
        }

        private void ResetMaterial(INotification note)
        {
            groundCollider.material = defaultMaterial;
        }
    }
}
