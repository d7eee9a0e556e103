/*
 * Holds the current audio setting, which LobbyMediator rewrites on every sound toggle and LobbyUi
 * reads to decide which audio button to show.
 */
using Tordedex.Library.Data;
using Tordedex.Oase.Core;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Base;

namespace Priletro.Games.GameTwo.Modules.Lobby.Data
{
    public class SettingsViewModel : BaseViewModel
    {
        public AudioSettingsType AudioType;

        public SettingsViewModel()
        {
        }
    }
}
