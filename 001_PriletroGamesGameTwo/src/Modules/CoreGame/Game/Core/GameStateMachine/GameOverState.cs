/*
 * On entry it broadcasts GameEnd through the controller. GameElementFactory handles that note by
 * resetting buffs.
 */
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Notifications;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine {
	public class GameOverState : BaseGameState {
		public GameOverState( GameController context )
			: base( context ) {
		}

		public override void OnEnter() {
			base.OnEnter();
			Context.Notify( new DelegateNotification( sender: this, note: NoteTypes.GameEnd ) );
		}
	}
}
