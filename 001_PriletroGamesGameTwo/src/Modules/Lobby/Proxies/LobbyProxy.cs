/*
 * Sets up, once per proxy, a lobby view model and a settings model whose audio defaults to music
 * and sounds, and exposes both through properties that only this class or subclasses can assign.
 * Initialize returns early when ValidateIsInitialized reports earlier setup; otherwise it runs the
 * base initialization before building the models. Both constructors only forward to BaseProxy, so
 * ViewModel and SettingsModel stay null until Initialize has run.
 */
using System;

using Priletro.Games.GameTwo.Modules.Lobby.Data;
using Priletro.Games.GameTwo.Shared;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data;
using Tordedex.Oase.Proxies;
using Tordedex.Oase.Reflections;

namespace Priletro.Games.GameTwo.Modules.Lobby.Proxies
{
    /// <summary>
    /// Proxy init content upon application start.
    /// </summary>
    [FactoryEntry(MainContextIdentifier.Main)]
    public class LobbyProxy : BaseProxy
    {
        #region ===[ Construction ]============================================

        /// <summary>
        /// Creates a new instance of <see cref="LobbyProxy"/>.
        /// </summary>
        /// <inheritdoc />
        public LobbyProxy(MainContext context) : base(context)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="LobbyProxy"/>.
        /// </summary>
        /// <inheritdoc />
        public LobbyProxy(MainContext context, String name) : base(context, name)
        {
        }
        #endregion

        #region ===[ Public Methods ]==========================================

        /// <summary>
        /// Gets the viewmodel.
        /// </summary>
        public LobbyViewModel ViewModel { get; protected set; }

        /// <summary>
        /// Gets the settings model.
        /// </summary>
        public SettingsViewModel SettingsModel { get; protected set; }

        #endregion

        #region ===[ Interface implementation ]================================

        /// <summary>
        /// Initializes the proxy.
        /// </summary>
        /// <returns>Proxy instance.</returns>
        public override IProxy<MainContext, MainContextIdentifier, BaseComponent> Initialize(Object initSettings)
        {
            // Return proxy instance in case it has been initialized already.
            if (ValidateIsInitialized(initSettings))
            {
                // Returning here skips recreating the models, so repeated calls keep the same
                // ViewModel and SettingsModel instances along with any changes made to them.
                return this;
            }

            // Invoke base implementation.
            base.Initialize(initSettings);

            // Since this one is a proxy, we intially create a new instance of the main view model.
            ViewModel = new LobbyViewModel();

            // Built alongside the view model, so both properties become non-null in the same call.
            SettingsModel = new SettingsViewModel();
            // Assigned before Initialize returns, so any reader after setup sees MusicAndSounds
            // until something changes it.
            SettingsModel.AudioType = AudioSettingsType.MusicAndSounds;

            // Done
            return this;
        }

        #endregion
    }
}
