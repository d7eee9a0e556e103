/*
 * Lobby view model that adds no members or behaviour to BaseViewModel.
 */
using Tordedex.Library.Data;
using Tordedex.Oase.Core;
using Tordedex.Oase.Data;
using Priletro.Games.GameTwo.Shared.Base;
using Priletro.Games.GameTwo.Shared.Data;

namespace Priletro.Games.GameTwo.Modules.Lobby.Data
{
    public class LobbyViewModel : BaseViewModel
    {
        public LobbyViewModel()
        {
        }
    }
}
