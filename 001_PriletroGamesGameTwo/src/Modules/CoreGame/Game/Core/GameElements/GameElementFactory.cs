/*
 * Scene-wide registry of per-type element data and buffs, reached through the static Instance.
 * Awake publishes Instance, builds the type-to-data map, and creates a BuffFactory from Buffs.
 * OnDestroy clears Instance and resets the BuffFactory. Collectables call GetElementData and
 * GetBuff on Instance, so this component must have woken before any element is collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.Buffs;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using UnityEngine;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements {
	[Serializable]
	public class GameElementData {
		public GameElementTypes Type;
		[SerializeField]
		private float _value;

		/// <summary>
		/// The value is stored as a plain serialized float and converted to and from SafeFloat on
		/// each access.
		/// </summary>
		public Shared.Utils.Security.SafeFloat Value {
			get {
				return (Shared.Utils.Security.SafeFloat) _value;
			}
			set {
				_value = (float) value;
			}
		}
	}

	public class GameElementFactory : BaseComponent {
		public static GameElementFactory Instance { get; private set; }

		public GameElementTypes[] PowerUps;
		public BuffData[] Buffs;
		public GameElementData[] GameElements;

		private Dictionary<GameElementTypes, GameElementData> elementPropertiesMap =
			new Dictionary<GameElementTypes, GameElementData>();

		private BuffFactory buffFactory;

		protected override void Awake() {
			base.Awake();
			Instance = this;
			BuildElementMap();
			buffFactory = new BuffFactory( Buffs );
		}

		protected override void OnDestroy() {
			base.OnDestroy();
			Instance = null;
			buffFactory.Reset();
			buffFactory = null;
		}

		public bool IsPowerUp( GameElementTypes elementType ) {
			// A linear search of the PowerUps array.
			return PowerUps.Contains( elementType );
		}

		public GameElementData GetElementData( GameElementTypes elementType ) {
			// A missing type is logged and returns null, so callers must handle null.
			if ( !elementPropertiesMap.ContainsKey( elementType ) ) {
				Debug.LogError( "Element of type " + elementType + " not found" );
				return null;
			}
			return elementPropertiesMap[elementType];
		}

		public Buff GetBuff( GameElementTypes buffType ) {
			return buffFactory.GetBuff( buffType );
		}

		private void BuildElementMap() {
			foreach ( var element in GameElements ) {
				// With duplicate types, the first entry is kept and later ones are only logged.
				if ( elementPropertiesMap.ContainsKey( element.Type ) ) {
					Debug.LogError( "Duplicate entry " + element.Type );
				}
				else {
					elementPropertiesMap.Add( element.Type, element );
				}
			}
		}
		/// <summary>
		/// Marked as a handler for GameEnd notes, where it resets the buffs.
		/// </summary>
		[Tordedex.Oase.Reflections.DelegateInterest( NoteTypes.GameEnd )]
		private void GameEnd( Shared.Notifications.DelegateNotification note ) {
			buffFactory.Reset();
		}
	}
}
