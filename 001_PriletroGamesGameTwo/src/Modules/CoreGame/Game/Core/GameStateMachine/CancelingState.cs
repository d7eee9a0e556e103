/*
 * State that abandons a game: it cancels the controller, executes a Close route, and then routes
 * the scene loader to "Main".
 */
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Routing;

namespace Priletro.Games.GameTwo.Modules.CoreGame.Game.Core.GameStateMachine {
	public class CancelingState : BaseGameState {

		public CancelingState( GameController context )
			: base( context ) {
		}

		public virtual void ExecuteRoute( RouteTypes routeType, object data = null ) {
			// Sends the route through the Router singleton with a null first argument.
			Router.GetInstance().Execute( new Route( null, routeType, data ) );
		}

		public override void OnEnter() {
			base.OnEnter();
			Context.Cancel();
			ExecuteRoute( RouteTypes.Close );
			ExecuteRoute( routeType: RouteTypes.SceneLoader, data: "Main" );
		}
	}
}
