/*
 * Surface kinds; Default is the only member and the zero value.
 */
namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameElements.Surfaces {
	public enum SurfaceType {
		Default
	}
}
