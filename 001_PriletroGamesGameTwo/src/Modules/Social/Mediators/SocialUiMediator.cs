/*
 * Mediates the social screen. On Initialize it gives SocialUi the profile model from
 * FacebookApiProxy, the connect model from BackendProxy and the view model from SocialProxy, then
 * subscribes to the Ui's logout, help, invite and animation events. Each time the route turns the
 * screen on, it asks the backend for Facebook connect data if the player is logged in and online,
 * attaches the hardware back handler and resets the list's scroll position. Off detaches the back
 * handler again. Invite and logout clicks are passed on to FacebookApiProxy.
 */
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Modules.Social.Proxies;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Mediators;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Routing;
using Tordedex.Oase.Mediators;
using Tordedex.Oase.Reflections;
using Priletro.Games.GameTwo.Modules.Social.Ui;
using UnityEngine;
using System;
using Facebook.Unity;
using Priletro.Games.GameTwo.Shared.Ui;

namespace Priletro.Games.GameTwo.Modules.Social.Mediators
{
	[FactoryEntry( MainContextIdentifier.Main )]
	public class SocialUiMediator : AbstractUiMediator<SocialUi>
	{
		#region Fields

		public FacebookFriendlistUi ListUi;

		#endregion

		#region Constructors

		public SocialUiMediator( MainContext context )
			: base( context )
		{
		}

		public SocialUiMediator( MainContext context, string name )
			: base( context, name )
		{
		}

		public SocialUiMediator( MainContext context, string name, BaseComponent component )
			: base( context, name, component )
		{
		}

		#endregion

		#region Mediator Members

		public override IMediator<MainContext, MainContextIdentifier, BaseComponent> Initialize( object initSettings )
		{
			if ( ValidateIsInitialized( initSettings ) )
			{
				return this;
			}

			base.Initialize( initSettings );

			Ui.FacebookProfileDataModel = Context.GetProxy<FacebookApiProxy>().FacebookProfile;
			Ui.FacebookConnectDataModel = Context.GetProxy<BackendProxy>().FacebookConnectDataModel;
			Ui.SocialViewModel = Context.GetProxy<SocialProxy>().ViewModel;

            Ui.AnimationFinished += UiOnAnimationFinished;
			Ui.LogoutClicked +=  UiOnLogoutClicked;
			Ui.HelpClicked += UiHelpClicked;
			Ui.InviteClicked += UiInviteClicked;

			Ui.Initialize( Context );

			return this;
		}

		public override bool On( RouteEventArgs routeEvent )
		{
			// Connect data is only requested for a logged-in profile with the backend online;
			// otherwise no load is started.
			if ( Ui.FacebookProfileDataModel.IsLoggedIn && !Context.GetProxy<BackendProxy>().IsOffline )
			{
				Context.GetProxy<BackendProxy>().LoadFacebookConnect();
			}

			MainComponent.GetInstance().HardBackButtonClicked += OnHardBackButtonClicked;

			Ui.ResetScrollContentPosition();

			// Unlike in Off, the base call comes last here, after the load request, the back
			// handler and the scroll reset.
			return base.On( routeEvent );
		}

		public override bool Off( RouteEventArgs routeEvent )
		{
			bool result = base.Off( routeEvent );

			MainComponent.GetInstance().HardBackButtonClicked -= OnHardBackButtonClicked;
			return result;
		}

		private void OnHardBackButtonClicked()
		{
			// The hardware back button simply routes back.
			ExecuteRoute( RouteTypes.Back );
		}

		#endregion

		#region Event Handler

		private void UiInviteClicked()
		{
			Context.GetProxy<FacebookApiProxy>().AppInvite( InviteCallback );
		}

		private void InviteCallback( IAppInviteResult result )
		{
			// Result entries are only logged for an invite that was neither cancelled nor failed
			// and has a non-null ResultDictionary; any other outcome is ignored.
			if ( !result.Cancelled )
			{
				if ( String.IsNullOrEmpty( result.Error ) )
				{
					if ( result.ResultDictionary != null )
					{
						foreach ( var keyValue in result.ResultDictionary )
						{
							Debug.Log( keyValue.Key + ": " + keyValue.Value );
						}
					}
				}
			}
		}

		private void UiHelpClicked()
		{
			Debug.Log("### UiHelpClicked()");
		}
		
		private void UiOnLogoutClicked()
		{
			// The Ui's friend list is cleared before the proxy logout is requested.
			Ui.ClearFriendList();
			Context.GetProxy<FacebookApiProxy>().Logout();
		}
		
		private void UiOnAnimationFinished( string name )
		{
		}

		#endregion
	}
}
