/*
 * Handles the RefreshLoginTokenCommand note in the Main context. It asks the backend for a login
 * refresh only when an access token exists and WillExpireSoon is true. The command registers
 * itself as that request's state listener, so the inherited Succeeded and Failed handlers log the
 * result and call OnExecuted. When no request is sent, it calls OnExecuted right away.
 */
using UnityEngine;
using System;
using Priletro.Games.GameTwo.Shared.Services;
using Tordedex.Oase.Notifications;
using Priletro.Games.GameTwo.Shared.Base;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Core;
using Tordedex.Oase.Reflections;
using Tordedex.Library.Web;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Commands;

namespace Priletro.Games.GameTwo.Shared.Commands
{
	/// <summary>
	/// Refreshes the login token when it will expire soon
	/// </summary>
	[CommandInterest(NoteTypes.RefreshLoginTokenCommand, MainContextIdentifier.Main)]
	public class RefreshLoginTokenCommand : AbstractServiceRequestCommand
	{
		/// <summary>
		/// Looked up through the context on every read, so Execute queries it several times.
		/// </summary>
		private BackendProxy BackendProxy
		{
			get {
				return Context.GetProxy<BackendProxy>();
			}
		}
		
		public RefreshLoginTokenCommand(MainContext context) : base(context)
		{
			
		}
		
		public RefreshLoginTokenCommand(MainContext context, String name) : base(context, name)
		{
			
		}

		override public ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
		{
			if (ValidateIsInitialized(initSettings)) return this;

			base.Initialize(initSettings);

			Debug.Log("RefreshLoginTokenCommand.Initialize()");
			
			return this;
		}

		override public void Execute(INotification executionData)
		{
			if (ValidateIsExecuting(executionData)) return;
			
			Debug.Log("RefreshLoginTokenCommand.Execute()");

			// With no proxy or no token model there is nothing to refresh, and the command
			// finishes at once.
			if (BackendProxy == null || BackendProxy.OAuthTokenDataModel == null)
			{
				OnExecuted();
				return;
			}
			
			// A refresh finishes the command through the inherited Succeeded or Failed.
			if (!String.IsNullOrEmpty(BackendProxy.OAuthTokenDataModel.AccessToken) &&
			    BackendProxy.OAuthTokenDataModel.WillExpireSoon)
			{
				BackendProxy.LoginRefresh().AddRequestStateListener(this);
			}
			else
			{
				OnExecuted();
			}
		}
	}
}
