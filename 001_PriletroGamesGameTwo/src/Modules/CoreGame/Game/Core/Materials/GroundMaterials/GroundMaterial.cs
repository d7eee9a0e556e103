/*
 * Ground surface that, on Awake, assigns its PhysicMaterial to the attached Collider when one is
 * set. On each ball collision with at least one contact, it spawns the optional particle prefab at
 * the first contact point and destroys it two seconds later.
 */
using UnityEngine;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Materials;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Materials.GroundMaterials
{
    public class GroundMaterial : AbstractMaterial
    {
        public GameObject CollisionParticlePrefab;
        public PhysicMaterial PhysicsMaterial;

        private void Awake()
        {
            if (this.PhysicsMaterial == null)
            {
                return;
            }

            // Needs a Collider on the same GameObject; when no PhysicsMaterial is set, the
            // collider keeps its own material.
            GetComponent<Collider>().material = this.PhysicsMaterial;
        }

        public override void OnBallCollision(Collision coll)
        {
            if (coll.contacts.Length > 0)
            {
                if (CollisionParticlePrefab == null)
                {
                    return;
                }

                var particles = Instantiate(CollisionParticlePrefab, coll.contacts[0].point, Quaternion.identity);
                // The delay argument is in seconds, so each burst of particles lives for 2
                // seconds.
                Destroy(particles, 2);
            }
        }
    }
}
