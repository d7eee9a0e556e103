/*
 * Adds a Speed field, render bounds and a start offset to the interpolation base. Both Initialize
 * overloads capture bounds and then run the subclass setup. OnValidate repeats that setup in the
 * editor only while not playing.
 */
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours.Movement
{
    public abstract class AbstractMovementBehaviour : AbstractInterpolationBehaviour
    {
        public float Speed = 1f;
        public virtual void Initialize(float startOffset)
        {
           Initialize();
            // InternalInitialize has already run at this point, so a speed derived from the start
            // and end points is valid; the offset is scaled into factor units.
            this.StartValue += startOffset * GetSpeed();
        }

        private void OnValidate()
        {
            if (Application.isPlaying)
                return;

            Initialize();
        }

        protected void Initialize()
        {
            // With no Renderer, zero-size bounds centred on the transform are used instead.
            var renderer = gameObject.GetComponent<Renderer>();
            if (renderer != null)
            {
                Bounds = renderer.bounds;
            }
            else
            {
                Bounds = new Bounds(this.transform.position, Vector3.zero);
            }
            InternalInitialize();
        }

        protected override float GetSpeed()
        {
            return Speed;
        }

        protected Bounds Bounds { get; set; }

        protected abstract void InternalInitialize();
    }
}
