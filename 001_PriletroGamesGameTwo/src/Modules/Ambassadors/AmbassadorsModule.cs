/*
 * Runs the lifecycle of the ambassadors module within the main context. Initialize runs the base
 * setup at most once. Start and Stop both require prior initialisation and set IsStarted before
 * raising their started or stopped events. Stop ends by disposing the module.
 */
using UnityEngine;
using Tordedex.Oase.Reflections;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Modules.Ambassadors.Proxies;
using Priletro.Games.GameTwo.Modules.Ambassadors.Mediators;
using Priletro.Games.GameTwo.Modules.Ambassadors.Ui;

namespace Priletro.Games.GameTwo.Modules.Ambassadors
{
  [FactoryEntry(MainContextIdentifier.Main)]
  public class AmbassadorsModule : BaseModule
  {
    private Ambassadors.Proxies.AmbassadorsProxy AmbassadorsProxy { get; set; }

    private Ambassadors.Mediators.AmbassadorsMediator AmbassadorsMediator { get; set; }

    private Ambassadors.Ui.AmbassadorsUi AmbassadorsUi { get; set; }

    public AmbassadorsModule(MainContext context, string name, BaseComponent component)
      : base(context, name, component)
    {
    }

    public override Tordedex.Oase.Modules.IModule<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
    {
      // When ValidateIsInitialized reports true, this returns the module at once without running
      // the base setup again.
      if (ValidateIsInitialized(initSettings))
        return this;

      base.Initialize(initSettings);

      Debug.Log("AmbassadorsModule.Initialize()");

      return this;
    }

    public override void Start()
    {
      // Calling Start before Initialize throws a TypeInitializationException that carries the full
      // type name and no inner exception.
      if (!IsInitialized)
        throw new System.TypeInitializationException(GetType().FullName, null);

      Debug.Log("AmbassadorsModule.Start()");

      this.IsStarted = true;

      OnStarted();
    }

    public override void Stop()
    {
      if (!IsInitialized)
        throw new System.TypeInitializationException(GetType().FullName, null);

      Debug.Log("AmbassadorsModule.Stop()");

      this.IsStarted = false;

      OnStopped();

      // Dispose runs after OnStopped, so stop listeners are notified before the module is
      // disposed.
      Dispose();
    }

    protected override void Dispose(bool disposing)
    {
      base.Dispose(disposing);

      if (disposing)
      {
      }
    }

  }
}
