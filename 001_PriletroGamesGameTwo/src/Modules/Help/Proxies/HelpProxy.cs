/*
 * Builds the help screen's view model once, when the main-context proxy is first initialized, and
 * exposes it to callers; repeated initialization returns the same proxy.
 */
using System;
using Priletro.Games.GameTwo.Modules.Help.Data;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Tordedex.Oase.Proxies;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Help.Proxies
{
    [FactoryEntry(MainContextIdentifier.Main)]
    public class HelpProxy: BaseProxy
    {
        public HelpProxy(MainContext context): base(context) { }
        public HelpProxy(MainContext context, String name): base(context, name) { }

        /// <summary>
        /// Null until Initialize passes its early return; the protected setter lets subclasses
        /// replace it.
        /// </summary>
        public HelpViewModel ViewModel { get; protected set; }

        public override IProxy<MainContext, MainContextIdentifier, BaseComponent> Initialize(object initSettings)
        {
            // A true result skips base setup and view-model creation, so the existing ViewModel is
            // kept.
            if (ValidateIsInitialized(initSettings)) return this;
            base.Initialize(initSettings);

            ViewModel = new HelpViewModel();

            return this;
        }
    }
}
