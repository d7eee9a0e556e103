/*
 * Runs a one-shot, player-triggered sequence of delayed actions on other scene objects. The first
 * Collider tagged "Player" that enters stops this object's particle emission, recolours the
 * ParticleSystem field to a white fade-in/fade-out gradient, and starts one coroutine per
 * ObjectsToTrigger entry. Each coroutine waits its computed delay and then runs the ITriggerAction
 * chosen from that entry's TriggerType.
 */
using System.Collections;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours.Trigger;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours {
	[RequireComponent( typeof ( Collider ) )]
	public class TriggerBehaviour : MonoBehaviour {
		public ParticleSystem ParticleSystem;
		/// <summary>
		/// Assigned only in StopParticleEmission, from a child named "ParticlesSystem".
		/// </summary>
		private RealTimeParticleSystem BaseParticleSystem;
		public float GlobalDelay;
		public float DelayStep;

		public TriggerData[] ObjectsToTrigger;
		/// <summary>
		/// Once set, later player contacts do nothing, so the sequence runs once per component
		/// lifetime.
		/// </summary>
		private bool _triggered;

		private void OnTriggerEnter( Collider coll ) {
			if ( coll.tag == "Player" && !_triggered ) {
				_triggered = true;
				StopParticleEmission();
				ChangeParticleColor( Color.white );
				StartTriggers();
			}
		}

		private void StartTriggers() {
			for ( int index = 0; index < ObjectsToTrigger.Length; index++ ) {
				var trigger = ObjectsToTrigger[index];
				if ( trigger.objectToTrigger == null ) {
					Debug.LogWarningFormat( "Prefab Element Nr. {0} is missing in {1} ", index, this.gameObject.name );
					continue;
				}

				var triggerAction = GetTriggerAction( trigger );
				// The index counts skipped null entries too, so the spacing stays fixed. Example:
				// own delay 1, GlobalDelay 0.5, DelayStep 0.2 at index 3 gives 1 + 0.5 + 0.6 = 2.1
				// seconds.
				float triggerDelay = trigger.DelayInSeconds + GlobalDelay + index * DelayStep;
				StartCoroutine( StartTriggerAction( triggerDelay, triggerAction, trigger ) );
			}
		}

		private void StopParticleEmission() {
			// GetComponentsInChildren also returns a ParticleSystem on this GameObject itself, not
			// only on its children.
			var childParticleSystems = GetComponentsInChildren<ParticleSystem>();
			foreach ( var particleSystem in childParticleSystems ) {
				particleSystem.Play();
				particleSystem.Stop();
			}

			var particleTransform = transform.Find( "ParticlesSystem" );
			if ( particleTransform != null ) {
				BaseParticleSystem = particleTransform.GetComponent<RealTimeParticleSystem>();
				if ( BaseParticleSystem != null ) {
					BaseParticleSystem.StopPlaying();
				}
			}
		}

		private void ChangeParticleColor( Color color ) {
			if ( ParticleSystem != null ) {
				Gradient grad = new Gradient();
				// The colour is constant, and alpha goes 0 → 1 at half-life → 0, so each particle
				// fades in and then fades out.
				grad.SetKeys(
					new GradientColorKey[] { new GradientColorKey( color, 0f ), new GradientColorKey( color, 1f ) },
					new GradientAlphaKey[] {
						new GradientAlphaKey( 0f, 0f ),
						new GradientAlphaKey( 1f, 0.5f ),
						new GradientAlphaKey( 0f, 1f ),
					}
				);

				var colorOverLifetime = ParticleSystem.colorOverLifetime;
				colorOverLifetime.color = new ParticleSystem.MinMaxGradient( grad );
			}
		}

		private IEnumerator StartTriggerAction(
			float delay,
			ITriggerAction triggerAction,
			TriggerData triggerData
		) {
			// WaitForSeconds uses scaled time, so a lowered time scale stretches the wait.
			yield return new WaitForSeconds( delay );

			// The target is checked again because it may have become null during the delay.
			if ( triggerData.objectToTrigger != null ) {
				triggerAction.Trigger( triggerData.objectToTrigger, triggerData.Parameter );
			}
		}

		private ITriggerAction GetTriggerAction( TriggerData triggerData ) {
			switch ( triggerData.TriggerType ) {
				case TriggerType.Hide:
					return new HideTriggerAction();
				case TriggerType.Show:
					return new ShowTriggerAction();
				case TriggerType.SetMovementSpeed:
					return new SetMoveSpeedTriggerAction();
				// Any unhandled TriggerType gets a NoTriggerAction.
				default:
					return new NoTriggerAction();
			}
		}
	}
}
