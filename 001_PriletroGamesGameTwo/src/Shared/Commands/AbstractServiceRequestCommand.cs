/*
 * Base for commands that send a web request and listen to its state. Execute runs the validation
 * guard and then OnExecuted. OnExecuted is overridden to pass the base completion step through
 * Synchronize. As the request's listener, Succeeded and Failed log the response message and call
 * OnExecuted again, while StatusChanged, Completed and Aborted only log.
 */
using UnityEngine;
using System;
using Priletro.Games.GameTwo.Shared.Services;
using Tordedex.Oase.Notifications;
using Priletro.Games.GameTwo.Shared.Base;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Core;
using Tordedex.Oase.Reflections;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Commands;

namespace Priletro.Games.GameTwo.Shared.Commands
{
	public abstract class AbstractServiceRequestCommand : BaseCommand, IRequestStateListener
	{
		public AbstractServiceRequestCommand(MainContext context) : base(context)
		{
		}
		
		public AbstractServiceRequestCommand(MainContext context, String name) : base(context, name)
		{
		}

		override public ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
		{
			// When ValidateIsInitialized returns true, the command is returned at once and base
			// initialization is skipped.
			if (ValidateIsInitialized(initSettings)) return this;

			base.Initialize(initSettings);
			
			Debug.Log("ServiceRequestCommand.Initialize()");
			
			return this;
		}

		override public void Execute(INotification executionData)
		{
			// When ValidateIsExecuting returns true, the method returns before logging and before
			// OnExecuted.
			if (ValidateIsExecuting(executionData)) return;
			
			Debug.Log("ServiceRequestCommand.Execute()");

			OnExecuted();
		}
		
		override protected void OnExecuted()
		{
			// ExecuteBase wraps base.OnExecuted so it can be handed to Synchronize as a method,
			// because calling OnExecuted here would recurse into this override.
			Synchronize(ExecuteBase);
		}

		private void ExecuteBase()
		{
			base.OnExecuted();
		}

		public virtual void Failed(RequestState requeststate, Tordedex.Library.Web.WebRequestEventArgs eventArgs)
		{
			// Response.Message is read with no null check, so a request state without a Response
			// throws here before OnExecuted runs.
			Debug.LogError(this + ".Failed() message: " + requeststate.Response.Message);

			OnExecuted();
		}

		public virtual void Succeeded(RequestState requeststate, Tordedex.Library.Web.WebRequestEventArgs eventArgs)
		{
			Debug.Log(this + ".Succeeded() message: " + requeststate.Response.Message);
			
			OnExecuted();
		}

		/// <summary>
		/// Only logs, so unlike Failed and Succeeded this callback does not run OnExecuted.
		/// </summary>
		public virtual void StatusChanged(RequestState requeststate, Tordedex.Library.Web.WebRequestEventArgs eventArgs)
		{
			Debug.Log(this + ".StatusChanged() message: " + requeststate.Response.Message);
		}

		public virtual void Completed(RequestState requestState, Tordedex.Library.Web.WebRequestEventArgs eventArgs)
		{
			Debug.Log(this + ".Completed() message: " + requestState.Response.Message);
		}

		public virtual void Aborted(RequestState requeststate, Tordedex.Library.Web.WebRequestEventArgs eventArgs)
		{
			Debug.Log(this + ".Aborted() message: " + requeststate.Response.Message);
		}

		override public String ToString()
		{
			// Returns the runtime class name, so subclass logs read like
			// "RefreshLoginTokenCommand.Failed() message: …".
			return GetType().Name;
		}
	}	
}
