/*
 * Scrolls a background camera forward along z and recycles a looped set of tracks so they never
 * run out. Awake totals the tracks' ZTiles and strips their TranslationBehaviour components so the
 * tracks stay where they were placed. Update moves the camera; once the front track lies entirely
 * behind it, that track moves forward by the total length and the next one becomes the front.
 * Tracks must be laid out one after another in array order, with each track's ZTiles equal to its
 * length in world units.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Ui
{
    using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours.Movement;
    using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Environment;
    using UnityEngine;

    public class LivingBackground : MonoBehaviour
    {
        public Camera BackgroundCamera;
        public float CameraSpeed;

        public Track[] Tracks;
        private int frontTrackIndex;
        
        private int tracksLength;

        void Awake()
        {
            frontTrackIndex = 0;

            foreach (var track in Tracks) {
                tracksLength += track.ZTiles;
            }

            CleanTracks();
        }

        private void CleanTracks()
        {
            foreach (var track in Tracks) {
                RemoveTranlationBehaviours(track);
            }
        }

        private void RemoveTranlationBehaviours(Track track)
        {
            var translationBehaviours = track.GetComponentsInChildren<TranslationBehaviour>();

            foreach (var translationBehaviour in translationBehaviours) {
                Destroy(translationBehaviour);
            }
        }

        void Update()
        {
            float camSpeed = CameraSpeed * Time.deltaTime;
            BackgroundCamera.transform.position += new Vector3(0, 0, camSpeed);

            if (FirstTrackOutOfScene()) {
                // Example: three tracks of 10 at z 0, 10 and 20 give a total of 30; once the
                // camera passes z 10, the first track moves to z 30. The test reads world position
                // but the move changes local position, and at most one track is recycled per
                // frame.
                Tracks[frontTrackIndex].transform.localPosition += new Vector3(0, 0, tracksLength);
                frontTrackIndex = (frontTrackIndex + 1) % Tracks.Length;
            }
        }

        private bool FirstTrackOutOfScene()
        {
            return Tracks[frontTrackIndex].gameObject.transform.position.z + Tracks[frontTrackIndex].ZTiles < BackgroundCamera.transform.position.z;
        }
    }
}
