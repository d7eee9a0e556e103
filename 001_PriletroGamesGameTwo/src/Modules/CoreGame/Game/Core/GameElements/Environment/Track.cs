/*
 * One track segment along z, ZTiles long. After Initialize supplies the following camera and
 * movement settings, Update destroys the segment once the camera's z reaches its far end. It is
 * kept alive while Recycle is set. Before destroying, it raises Destroyed so listeners can react.
 * Movement offsets are applied to all child movement behaviours once, during Initialize.
 */
using System;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Cameras;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Behaviours.Movement;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Collectables;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Environment {
	public class Track : MonoBehaviour {
		/// <summary>
		/// parent element of the CountryBackground
		/// active, when motor variant is being played
		/// </summary>
		public GameObject CountryBorder;
		public Color FogColor;

		public event EventHandler Destroyed;

		public bool Recycle { get; set; }
		public bool IsInitialized { get; protected set; }

		public float Length {
			get { return ZTiles; }
		}

		public float Width {
			get { return XTiles; }
		}

		public Vector3 NextSpawnPostion {
			// Example: a segment at z 40 with ZTiles 20 puts the next spawn at z 60.
			get { return new Vector3( transform.position.x, transform.position.y, transform.position.z + Length ); }
		}

		public bool CanDestroy {
			// Uses _camera, which is only set by Initialize, so this must not be read earlier.
			// Update guards this through IsInitialized.
			get { return _camera.transform.position.z >= DeadEnd && !Recycle; }
		}

		private float DeadEnd {
			get { return transform.position.z + Length; }
		}

		public int XTiles = 5;
		public int ZTiles = 20;

		public string PrefabName;
		public SpecialSpawnSlot[] SpecialSpawnSlots;

		private FollowingCamera _camera;

		void Awake() {
			// Strips the "(Clone)" suffix that Instantiate adds, so copies report their prefab's
			// name.
			PrefabName = name.Replace( "(Clone)" , string.Empty );
		}

		/// <summary>
		/// Initialize this Track
		/// </summary>
		public void Initialize( FollowingCamera camera, TrackMovementSettings settings ) {
			// Repeated calls are ignored, so the camera and the offsets are set only once.
			if ( IsInitialized ) {
				return;
			}
			IsInitialized = true;
			_camera = camera;
			ApplyMovementOffset( settings );
		}

		// Update is called once per frame
		void Update() {
			if ( !IsInitialized ) {
				return;
			}
			if ( CanDestroy ) {
				OnDestroyed( null );
			}
		}

		private void ApplyMovementOffset( TrackMovementSettings settings ) {
			var movementBehaviours = this.GetComponentsInChildren<AbstractMovementBehaviour>();

			if ( settings.MaximumOffset > 1.0f ) {
				Debug.LogError( "Maximum Movement Offset cannot be bigger one" );
				settings.MaximumOffset = 1.0f;
			}
			if ( settings.MinimumOffset < 0.0f ) {
				Debug.LogError( "Minimum Movement Offset cannot be negative" );
				settings.MinimumOffset = 0.0f;
			}

			// The float overload of Random.Range includes both bounds.
			var randomOffset = UnityEngine.Random.Range( settings.MinimumOffset , settings.MaximumOffset );

			var minSpeed = float.MaxValue;
			foreach ( var movementBehaviour in movementBehaviours ) {
				// Negative speeds are ignored when finding the smallest speed.
				if ( movementBehaviour.Speed < minSpeed && movementBehaviour.Speed >= 0 ) {
					minSpeed = movementBehaviour.Speed;
				}
			}
			// With no behaviours, or a smallest speed of 0, the divisor falls back to 1.
			if ( minSpeed.Equals( float.MaxValue ) || minSpeed.Equals( 0f ) ) {
				minSpeed = 1;
			}

			foreach ( var movementBehaviour in movementBehaviours ) {
				// Example: offset 0.5 with smallest speed 2 passes 0.25 to every behaviour.
				movementBehaviour.Initialize( randomOffset * ( 1 / minSpeed ) );
			}
		}

		private void OnDestroyed( EventArgs eventArgs ) {
			// Listeners run before Destroy is called, and Destroy itself completes at the end of
			// the frame.
			if ( Destroyed != null ) {
				Destroyed( this , eventArgs );
			}
			Destroy( gameObject );
		}

		public override string ToString() {
			return gameObject.name;
		}
	}
}
