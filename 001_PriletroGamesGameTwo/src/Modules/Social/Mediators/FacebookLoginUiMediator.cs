/*
 * Drives the Facebook login overlay. It hands the shared Facebook profile model to
 * FacebookLoginUi, subscribes to the Ui's button events and turns them into proxy calls and
 * routes. A login click sets _isLoggingIn and asks FacebookApiProxy to log in with the chosen
 * nation. The result comes back through Synchronize into FacebookLoginCallback, which clears the
 * flag and tells the Ui whether the login failed, was cancelled or succeeded. The closing handlers
 * all execute RouteTypes.Close first; ContinueToLobby then uses the active scene to choose between
 * loading the Main scene and the lobby route. On and Off add and remove the hardware back button
 * subscription as a pair.
 */
using Priletro.Games.GameTwo.Modules.Social.Ui;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Data.Stats;
using Priletro.Games.GameTwo.Shared.Mediators;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Routing;
using Priletro.Games.GameTwo.Shared.Ui;
using Facebook.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using Tordedex.Oase.Mediators;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Social.Mediators
{
	[FactoryEntry( MainContextIdentifier.Main )]
	public class FacebookLoginUiMediator : AbstractUiMediator<FacebookLoginUi>
	{
		#region Constructors

		public FacebookLoginUiMediator( MainContext context )
			: base( context )
		{
		}

		public FacebookLoginUiMediator( MainContext context, string name )
			: base( context, name )
		{
		}

		public FacebookLoginUiMediator( MainContext context, string name, BaseComponent component )
			: base( context, name, component )
		{
		}

		#endregion

		#region Mediator Members

		/// <summary>
		/// True from the login click until FacebookLoginCallback runs; while it is set the hardware
		/// back button is ignored, so the overlay is not closed under a pending login.
		/// </summary>
		private bool _isLoggingIn = false;

		public override IMediator<MainContext, MainContextIdentifier, BaseComponent> Initialize( object initSettings )
		{
			// A true result returns early, so a repeated call does not subscribe the Ui handlers a
			// second time.
			if ( ValidateIsInitialized( initSettings ) )
			{
				return this;
			}

			base.Initialize( initSettings );


			IsOverlay = true;
			IsNestedRouteTarget = true;

			// Must come before Ui.Initialize, because FacebookLoginUi.InitializeBindings skips its
			// PropertyChanged subscription while the model is null.
			Ui.FacebookProfileDataModel = Context.GetProxy<FacebookApiProxy>().FacebookProfile;

			Ui.LoginClicked += LoginClickedHandle;
			Ui.PlayWithoutFacebookClicked += PlayWithoutFacebookClickedHandle;
			Ui.PlayWithFacebookClicked += PlayWithFacebookClickedHandle;
			Ui.ConfirmClicked += ConfirmClickedHandle;
			// The chosen nation is stored on the shared profile model, and LoginClickedHandle
			// reads it back as the argument to Login.
			Ui.NationSelected += UiOnNationSelected;

			Ui.Initialize( Context );

			return this;
		}

		private void UiOnNationSelected( string s )
		{
			Ui.FacebookProfileDataModel.Nation = s;
		}

		public override bool On( RouteEventArgs routeEvent )
		{
			bool result = base.On( routeEvent );

			// When the backend is offline the offline message box is shown, and its callback
			// closes the overlay the same way a confirm click does.
			if ( Context.GetProxy<BackendProxy>().IsOffline )
			{
				OfflineOverlayUi.ShowMessageBox( ( result1 ) =>
				{
					ConfirmClickedHandle();
				} );
			}

			// Paired with the unsubscribe in Off, so back button presses only reach this mediator
			// while it is routed on.
			MainComponent.GetInstance().HardBackButtonClicked += OnHardBackButtonClicked;
			return result;
		}
		
		public override bool Off( RouteEventArgs routeEvent )
		{
			bool result = base.Off( routeEvent );

			MainComponent.GetInstance().HardBackButtonClicked -= OnHardBackButtonClicked;
			return result;
		}

		private void OnHardBackButtonClicked()
		{
			if(_isLoggingIn)
				return;

			// Returns the window to the login page and resets both pages before closing, so the
			// next opening starts from a clean state.
			Ui.ShowPage( "Page1" );
			Ui.LoginPage.ResetUi();
			Ui.LoginResultPage.ResetUi();
			ConfirmClickedHandle();
		}
		#endregion

		#region Event Handler

		private void ConfirmClickedHandle()
		{
			ExecuteRoute( RouteTypes.Close );

			// Confirm only continues from the Game scene, where ContinueToLobby loads the Main
			// scene; in any other scene the overlay just closes.
			string scene = SceneManager.GetActiveScene().name;

			if(scene == SceneNames.Game.ToString())
			{
				ContinueToLobby();
			}
		}

		private void PlayWithFacebookClickedHandle()
		{
			ExecuteRoute( RouteTypes.Close );

			string scene = SceneManager.GetActiveScene().name;

			// A tutorial run also continues; outside the Game scene that means the Lobby route.
			if ( GameStats.Instance.RunType == RunTypes.Tutorial ||
			     scene == SceneNames.Game.ToString())
			{
				ContinueToLobby();
			}
		}

		private void PlayWithoutFacebookClickedHandle()
		{			
			ExecuteRoute( RouteTypes.Close );

			ContinueToLobby();
		}

		private void LoginClickedHandle()
		{
			_isLoggingIn = true;
			// The SDK result is passed through Synchronize before FacebookLoginCallback touches
			// the Ui, rather than being handled directly inside the SDK callback.
			Context.GetProxy<FacebookApiProxy>().Login( Ui.FacebookProfileDataModel.Nation, result =>
			{
				Synchronize( () =>
				{
					FacebookLoginCallback( result );
				} );
			} );
		}

		private void FacebookLoginCallback( ILoginResult result )
		{
			_isLoggingIn = false;

			// The checks run in order: a non-empty Error wins over Cancelled, and only a result
			// with neither and a non-null AccessToken counts as success.
			if ( !string.IsNullOrEmpty( result.Error ) )
			{
				LogErrorResult( result );
				Ui.LoginError( result );
			}
			else if ( result.Cancelled )
			{
				Ui.LoginCanceled();
			}
			else if ( result.AccessToken != null )
			{
				// Profile image and data are requested before LoginSuccess fills the result page;
				// values that arrive later reach the page through FacebookLoginUi's
				// PropertyChanged handler for Name and ImageSprite.
				Context.GetProxy<FacebookApiProxy>().LoadProfileImage();
				Context.GetProxy<FacebookApiProxy>().GetProfile();

				// FacebookLoginUi acts on IsLoggedIn only when it becomes false, so setting it to
				// true here does not reset the result page.
				Ui.FacebookProfileDataModel.IsLoggedIn = true;
				Ui.LoginSuccess();

				Notify( new DelegateNotification( this, NoteTypes.FacebookLoggedIn ) );
			}
			else
			{
				Debug.LogError( "Something went completly wrong ..." );
				Ui.LoginError();
			}
		}

		#endregion

		#region Methods

		private void LogErrorResult( ILoginResult result )
		{
			string message = string.Empty;

			// Each entry becomes its own "key: value" line, e.g. entries error=x and code=1 give
			// the two lines "error: x" and "code: 1".
			foreach ( var keyValue in result.ResultDictionary )
			{
				message += keyValue.Key + ": " + keyValue.Value + "\n";
			}

			Debug.LogError( message );
		}

		private void ContinueToLobby()
		{
			// From the Game scene the scene loader is asked for the Main scene; from any other
			// scene the Lobby route is executed instead.
			if ( SceneManager.GetActiveScene().name == SceneNames.Game.ToString() )
			{
				ExecuteRoute( RouteTypes.SceneLoader, SceneNames.Main.ToString() );
			}
			else
			{
				ExecuteRoute( RouteTypes.Lobby );
			}
		}

		#endregion
	}
}
