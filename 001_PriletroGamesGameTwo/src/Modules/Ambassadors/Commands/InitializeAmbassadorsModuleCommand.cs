/*
 * Runs on either the all-modules note or the ambassadors-specific note. It initialises the
 * ambassadors module with the note's data, initialises the proxy with the same data, binds a
 * mediator to the ambassadors UI on the main canvas using the proxy's view model, and then starts
 * the module.
 */
using UnityEngine;
using Tordedex.Oase.Reflections;
using Tordedex.Oase.Commands;
using Tordedex.Oase.Notifications;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Modules.Ambassadors;
using Priletro.Games.GameTwo.Modules.Ambassadors.Proxies;
using Priletro.Games.GameTwo.Modules.Ambassadors.Mediators;
using Priletro.Games.GameTwo.Modules.Ambassadors.Ui;

namespace Priletro.Games.GameTwo.Modules.Ambassadors.Commands
{
  [CommandInterest(NoteTypes.InitializeAllModules, MainContextIdentifier.Main)]
  [CommandInterest(NoteTypes.InitializeAmbassadorsModuleCommand, MainContextIdentifier.Main)]
  public class InitializeAmbassadorsModuleCommand : BaseCommand
  {
    public InitializeAmbassadorsModuleCommand(MainContext context)
      : base(context)
    {
      // Both constructors clear IsExecuting, so a new command does not begin in the running state.
      IsExecuting = false;
    }

    public InitializeAmbassadorsModuleCommand(MainContext context, string name)
      : base(context, name)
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
      // Does nothing for this notification when ValidateIsExecuting reports true.
      if (ValidateIsExecuting(executionData))
        return;

      var module = Context.GetModule<AmbassadorsModule>(Context.Component);

      module.Initialize(executionData.Data);

      // Components are wired after module Initialize and before Start, so the mediator is already
      // bound when Start raises OnStarted.
      InitializeModuleComponents(executionData.Data);

      module.Start();

      OnExecuted();
    }

    private void InitializeModuleComponents(object initSettings)
    {
      var proxy = Context.GetProxy<AmbassadorsProxy>();

      proxy.Initialize(initSettings);

      // The mediator is requested by the name "AmbassadorsMediator", with the canvas UI looked up
      // under RouteTypes.Ambassadors as its view. It is then initialised with the proxy's
      // ViewModel, so the mediator and proxy work on the same view model instance.
      Context.GetMediator<AmbassadorsMediator>(name: "AmbassadorsMediator", viewComponent: MainComponent.GetInstance().MainCanvas.GetUi<AmbassadorsUi>(RouteTypes.Ambassadors))
        .Initialize(proxy.ViewModel);
    }

  }
}
