/*
 * Trigger volume used by the magnet buff. When a collectable of a listed type enters and is not
 * already being pulled, a MagneticPull toward this transform is added to it and the object is
 * tracked. Reset deactivates the magnet, destroys every tracked object and clears the list.
 */
using System.Collections.Generic;
using System.Linq;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Collectables;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.BuffBehaviours.Magnet
{
    public class MagnetBall : MonoBehaviour
    {
        public MagnetPullProperties PullProperties;
        public List<GameObject> pullingObjects = new List<GameObject>();

        void LateUpdate()
        {
            // World rotation is zeroed after every frame, so the magnet does not spin with the
            // rolling ball.
            transform.eulerAngles = Vector3.zero;
        }

        void OnTriggerEnter(Collider collider)
        {
            var collectable = collider.GetComponent<BaseCollectable>();
            if (collectable != null)
            {
                if (!IsPullable(collectable.Type))
                    return;

                // Skips objects that already have a pull, so re-entering the trigger does not
                // stack pulls.
                if (collectable.GetComponent<Behaviours.Buffs.Magnet.MagneticPull>() != null)
                    return;


                var pull = collider.gameObject.AddComponent<Behaviours.Buffs.Magnet.MagneticPull>();
                pull.Activate(transform, PullProperties);
                // The object is detached after Activate has recorded its world start position, so
                // it moves in world space instead of with its old parent.
                pull.transform.parent = null;
                pullingObjects.Add(pull.gameObject);
            }
        }

        public void Reset()
        {
            gameObject.SetActive(false);
            foreach (var pullingObject in pullingObjects)
            {
                Destroy(pullingObject);
            }
            pullingObjects.Clear();
        }

        private bool IsPullable(GameElementTypes elementType)
        {
            return PullProperties.AffectedElements.Contains(elementType);
        }
    }
}
