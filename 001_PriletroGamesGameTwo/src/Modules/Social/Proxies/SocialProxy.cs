/*
 * Creates the social screen's view model once and fills its extra-life chance per friend from the
 * track generator's special spawn configuration. Initialize returns this proxy on every call, so
 * calls can be chained.
 */
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Modules.Social.Data;
using Tordedex.Oase.Reflections;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Modules.CoreGame.Game.Core;

namespace Priletro.Games.GameTwo.Modules.Social.Proxies
{
    [FactoryEntry(MainContextIdentifier.Main)]
    public class SocialProxy : BaseProxy
    {
        public SocialProxy(MainContext context) : base(context)
        {
        }

        public SocialProxy(MainContext context, string name) : base(context, name)
        {
        }

        /// <summary>
        /// Null until Initialize runs; only this class or a subclass can assign it.
        /// </summary>
        public SocialViewModel ViewModel { get; protected set; }

        #region Method

        /// <summary>
        ///     Initialize this instance.
        /// </summary>
        /// <returns>The proxy initialize.</returns>
        /// <param name="initSettings">Init settings.</param>
        public override Tordedex.Oase.Proxies.IProxy<MainContext, MainContextIdentifier, BaseComponent> Initialize(
            object initSettings)
        {
            // When ValidateIsInitialized returns true, returning early keeps the existing
            // ViewModel instead of building a new one.
            if (ValidateIsInitialized(initSettings))
                return this;

            base.Initialize(initSettings);

            ViewModel = new SocialViewModel();

            // Configuration and SpecialSpawnConfiguration must be non-null here, or this line
            // throws.
            ViewModel.ExtraLiveChancePerFriend = TrackGenerator.GetInstance().Configuration.SpecialSpawnConfiguration.LifeChancePerFriend;

            return this;
        }

        #endregion
    }
}
