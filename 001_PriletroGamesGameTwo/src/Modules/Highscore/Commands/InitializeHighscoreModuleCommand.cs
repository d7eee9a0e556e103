/*
 * Brings the highscore module up when either the all-modules notification or the highscore-only
 * initialize notification arrives in the main context. Execute initializes the module with the
 * notification data, then sets up the highscore proxy and the selection mediator, and only then
 * starts the module and reports completion.
 */
using Priletro.Games.GameTwo.Modules.Highscore.Mediators;
using Priletro.Games.GameTwo.Modules.Highscore.Proxies;
using Priletro.Games.GameTwo.Modules.Highscore.Ui;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Notifications;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Highscore.Commands
{
	[CommandInterest(NoteTypes.InitializeAllModules, MainContextIdentifier.Main)]
	[CommandInterest(NoteTypes.InitializeHighscoreModuleCommand, MainContextIdentifier.Main)]
	public class InitializeHighscoreModuleCommand : BaseCommand
	{
		public InitializeHighscoreModuleCommand(MainContext context) : base(context)
		{
			IsExecuting = false;
		}

		public InitializeHighscoreModuleCommand(MainContext context, string name) : base(context, name)
		{
			IsExecuting = false;
		}

		public override ICommand<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
		{
			if (ValidateIsInitialized(initSettings))
				return this;

			base.Initialize(initSettings);

			return this;
		}

		public override void Execute(INotification executionData)
		{
			if (ValidateIsExecuting(executionData))
				return;

			var module = Context.GetModule<HighscoreModule>(Context.Component);
			module.Initialize(executionData.Data);

			// Components are set up after module.Initialize and before module.Start, so they are
			// ready when the module starts.
			InitializeModuleComponents(executionData.Data);

			module.Start();

			OnExecuted();
		}

		private void InitializeModuleComponents(object initSettings)
		{
			var proxy = Context.GetProxy<HighscoreProxy>();
			proxy.Initialize(initSettings);

			// The mediator is looked up by name and bound to the selection UI that the main canvas
			// holds for the highscore route. It is initialized with null settings.
			Context.GetMediator<HighscoreSelectionUiMediator>("HighscoreSelectionUiMediator",
				MainComponent.GetInstance().MainCanvas.GetUi<HighscoreSelectionUi>(RouteTypes.Highscore))
				.Initialize(null);
		}
	}
}
