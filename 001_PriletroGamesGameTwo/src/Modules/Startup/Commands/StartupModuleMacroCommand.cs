/*
 * Builds the game's startup as a queue of sub-commands, run when the StartupModuleMacroCommand
 * note is sent in the Main context. Initialize queues the steps in a fixed order and seeds the
 * StartupProxy view model with the step count. SubCommandExecuted advances that shared counter,
 * and ValidateNext can veto a step. Finished sends the finished note and completes this command.
 */
using Priletro.Games.GameTwo.Modules.Startup.Data;
using Priletro.Games.GameTwo.Modules.Startup.Proxies;
using UnityEngine;

using Priletro.Games.GameTwo.Modules.Startup.Commands.Logon;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Notifications;
using Priletro.Games.GameTwo.Shared.Proxies;

using Tordedex.Oase.Commands;
using Tordedex.Oase.Core;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Startup.Commands {
	[CommandInterest(NoteTypes.StartupModuleMacroCommand, MainContextIdentifier.Main)]
	public class StartupModuleMacroCommand : BaseMacroCommand {

	#region Constructors

		public StartupModuleMacroCommand(MainContext context) : base(context) {}
		public StartupModuleMacroCommand(MainContext context, string name) : base(context, name) {}
		public StartupModuleMacroCommand(MainContext context, ICommand<MainContext, MainContextIdentifier, BaseComponent>[] commands) : base(context, commands) {}
		public StartupModuleMacroCommand(MainContext context, string name, ICommand<MainContext, MainContextIdentifier, BaseComponent>[] commands) : base(context, name, commands) {}


	#endregion

	#region Initialization

		/// <summary>
		/// Returns early if this instance is already initialized, so a second call never enqueues
		/// the steps twice. The same initSettings go to every sub-command's Initialize.
		/// </summary>
		public override ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings) {
			// validate that this instance is not already initialized
			if (ValidateIsInitialized(initSettings))
				return this;

			// initialize behavior and state
			base.Initialize(initSettings);

			Debug.Log("StartupModuleMacroCommand.Initialize()");

			// order of execution
			Commands.Enqueue(new LoadLocalizationCommand(Context).Initialize(initSettings));
			// Queue order is execution order. When the logon macro comes up, ValidateNext checks
			// BackendProxy.IsOffline.
			Commands.Enqueue(new InitializeApplicationCommand(Context).Initialize(initSettings));
			Commands.Enqueue(new InitializeSessionCommand(Context).Initialize(initSettings));
			Commands.Enqueue(new LoadConfigurationCommand(Context).Initialize(initSettings));
			Commands.Enqueue(new InitializeFacebookCommand(Context).Initialize(initSettings));
			Commands.Enqueue(new OnlineStatusCommand(Context).Initialize(initSettings));
			Commands.Enqueue(new LogonMacroCommand(Context).Initialize(initSettings));
			AddCommand(new WelcomeServiceCommand(Context).Initialize(initSettings));

			// init progress
			var viewmodel = Context.GetProxy<StartupProxy>().ViewModel;
			// TotalSteps is whatever Commands holds at this point. CurrentStep starts at zero and
			// only SubCommandExecuted raises it.
			viewmodel.TotalSteps = Commands.Count;
			viewmodel.CurrentStep = 0;

			return this;

		}

		protected override void SubCommandExecuted(ICommand<MainContext, MainContextIdentifier, BaseComponent> command) {
			Debug.Log("StartupModuleMacroCommand.SubCommandExecuted() command: " + command.Name);
			// Adds one per completed sub-command, so after the third step CurrentStep is 3 out of
			// TotalSteps.
			Context.GetProxy<StartupProxy>().ViewModel.CurrentStep++;
		}

		/// <summary>
		/// Returning false stops the given command from running. Only the logon macro is ever
		/// vetoed, and only while the backend reports offline mode.
		/// </summary>
		protected override bool ValidateNext(ICommand<MainContext, MainContextIdentifier, BaseComponent> command) {
		
			// skip logon process in offline mode
			if (command is LogonMacroCommand && Context.GetProxy<BackendProxy>().IsOffline) {
				Debug.LogError("SKIPING LOGON PROCESS IN OFFLINE MODE.");	
				return false;
			}

			return true;
		}
		
		protected override void Finished() {
			Debug.Log("StartupModuleMacroCommand.Finished()");
			
			// notify finish
			Synchronize(() => {
				// The finished note goes out before OnExecuted, so listeners get it before this
				// command reports that it has completed.
				Notify(new DelegateNotification(this, NoteTypes.StartupModuleMacroCommandFinished));
				OnExecuted();
			});
		}

		private void NotifyFinished() {
			Notify(new DelegateNotification(this, NoteTypes.StartupModuleMacroCommandFinished));
			OnExecuted();
		}

	#endregion

	}
}
