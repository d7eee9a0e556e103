/*
 * Builds the help module when the main context sends the help-module or all-modules initialization
 * note. The module is initialized with the note's data, then the proxy, the help window and its
 * mediator are set up, and only after that is the module started.
 */
using Priletro.Games.GameTwo.Modules.Help.Mediators;
using Priletro.Games.GameTwo.Modules.Help.Proxies;
using Priletro.Games.GameTwo.Modules.Help.Ui;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using UnityEngine;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Core;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Help.Commands
{
	using ONote = global::Tordedex.Oase.Notifications;

	[CommandInterest(NoteTypes.InitializeHelpModuleCommand, MainContextIdentifier.Main)]
	[CommandInterest(NoteTypes.InitializeAllModules, MainContextIdentifier.Main)]
	public class InitializeHelpModuleCommand : BaseCommand
	{
		#region Class implement

		public InitializeHelpModuleCommand(MainContext context) : base(context)
		{
			IsExecuting = false;
		}

		public InitializeHelpModuleCommand(MainContext context, string name) : base(context, name)
		{
			IsExecuting = false;
		}

		public override ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
		{
			if (ValidateIsInitialized(initSettings))
			{
				return this;
			}

			base.Initialize(initSettings);

			return this;
		}

		public override void Execute(ONote.INotification executionData)
		{
			if (ValidateIsExecuting(executionData))
			{
				return;
			}

			var module = Context.GetModule<HelpModule>(Context.Component);
			module.Initialize(executionData.Data);

			InitializeModuleComponents(executionData.Data);
			module.Start();

			OnExecuted();
		}

		private void InitializeModuleComponents(object initSettings)
		{
			var proxy = Context.GetProxy<HelpProxy>();
			proxy.Initialize(initSettings);

			var ui = MainComponent.GetInstance().MainCanvas.GetUi<HelpUi>(RouteTypes.Help);
			// Passing false keeps the window's local layout values instead of its world position
			// when it is moved under the main canvas.
			ui.transform.SetParent(MainComponent.GetInstance().MainCanvas.transform, false);

			// Must follow proxy.Initialize, because the mediator is initialized with the proxy's
			// ViewModel.
			var mediator = Context.GetMediator<HelpMediator>("HelpMediator", ui);
			mediator.Initialize(proxy.ViewModel);
		}

		#endregion
	}
}
