/*
 * An empty component type deriving from BaseComponent.
 */
using UnityEngine;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game{
	public class Stats : BaseComponent {
	}

}
