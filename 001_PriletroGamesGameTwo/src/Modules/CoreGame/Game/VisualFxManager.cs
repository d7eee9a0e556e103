/*
 * Routes notifications to effects. Border crossings play the two border effects already placed in
 * the scene. Each FxData entry spawns a new copy of its prefab for its note type and starts it
 * with the main camera as the game camera, the effect camera and the ball transform.
 */
using System;
using Priletro.Games.GameTwo.Modules.CoreGame.Data;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using UnityEngine;
using Tordedex.Oase.Notifications;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game
{
    /// <summary>
    /// Pairs a notification type with the effect prefab to spawn for it. Being serializable lets it
    /// be edited as an array entry in the inspector.
    /// </summary>
    [Serializable]
    public class FxData
    {
        public NoteTypes NoteType;
        public VisualFx VisualFxPrefab;
    }

    public class VisualFxManager : BaseComponent
    {
        public Camera FxCamera;
        public Camera MainCamera;
        public Transform BallTransform;

        public BorderCrossedFx BorderCrossedFxLeft;
        public BorderCrossedFx BorderCrossedFxRight;

        public FxData[] Fx;

        protected override void Awake()
        {
            base.Awake();

            _notificationListeners.Add(new Interest<MainContext>(NoteTypes.BorderCrossed, Context, (note) => PlayBorderCrossedFx(note)));

            for (int i = 0; i < Fx.Length; i++)
            {
                // Copying the entry into a variable inside the loop gives each lambda its own
                // entry to capture.
                var fxData = Fx[i];
                _notificationListeners.Add(new Interest<MainContext>(fxData.NoteType, Context, (note) =>
                {
                    var visualFx = Instantiate(fxData.VisualFxPrefab);
                    visualFx.StartFx(note, MainCamera, FxCamera, BallTransform);
                }));
            }

            Add(_notificationListeners);
        }

        private void PlayBorderCrossedFx(INotification note)
        {
            // This is a direct cast. Data of another type throws an InvalidCastException, and null
            // data fails when Play reads the colours.
            var data = (CountryData)note.Data;
            BorderCrossedFxLeft.Play(data);
            BorderCrossedFxRight.Play(data);
        }
    }
}
