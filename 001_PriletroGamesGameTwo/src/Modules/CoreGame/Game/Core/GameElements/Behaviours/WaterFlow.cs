/*
 * Scrolls this object's main texture offset on both axes, with each axis speed eased between its
 * MinSpeed and MaxSpeed by a TweenFloat. When the U tween finishes, the scroll direction reverses
 * and both tweens restart with the full SecondsToDirectionChange. The first tween durations are
 * random in [0, SecondsToDirectionChange], so the first reversal comes at a random time.
 */
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours.Movement;
using Priletro.Games.GameTwo.Shared.Utils.AnimationTween;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours {
	public class WaterFlow : TimedBehaviour {
		public Ease EaseType;
		public float MinSpeedU = 0.5f;
		public float MaxSpeedU = 0.01f;
		public float MinSpeedV = 0.5f;
		public float MaxSpeedV = 0.01f;
		public float SecondsToDirectionChange = 1f;

		private Renderer renderer;
		private TweenFloat uTweener;
		private TweenFloat vTweener;
		private Vector2 textureOffset;
		private float direction = 1f;

		void Start() {
			renderer = GetComponent<Renderer>();
			uTweener = new TweenFloat( MinSpeedU, MaxSpeedU, Random.Range( 0f, SecondsToDirectionChange ), EaseType, IgnoreTimeScale );
			vTweener = new TweenFloat( MinSpeedV, MaxSpeedV, Random.Range( 0f, SecondsToDirectionChange ), EaseType, IgnoreTimeScale );
			// Reading renderer.material gives this renderer its own material instance, so shared
			// materials are left alone.
			textureOffset = renderer.material.mainTextureOffset;
		}

		void Update() {
			if ( !renderer ) {
				return;
			}

			var u = uTweener.EaseFloat();
			var v = vTweener.EaseFloat();

			// Example: u 0.2 and DeltaTime 0.02 add 0.004 to x, or subtract it once direction is
			// -1.
			textureOffset.x += DeltaTime * u * direction;
			textureOffset.y += DeltaTime * v * direction;

			renderer.material.mainTextureOffset = textureOffset;

			// Only the U tween decides when to flip, and the V tween is restarted with it.
			if ( uTweener.HasElapsed ) {
				direction *= -1;
				uTweener.Set( MinSpeedU, MaxSpeedU, SecondsToDirectionChange, EaseType, IgnoreTimeScale );
				vTweener.Set( MinSpeedV, MaxSpeedV, SecondsToDirectionChange, EaseType, IgnoreTimeScale );
			}
		}
	}
}
