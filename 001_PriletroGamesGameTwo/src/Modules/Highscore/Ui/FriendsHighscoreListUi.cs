/*
 * Friends highscore list that uses the base list's replay relay with FriendsHighscoreListItemUi
 * rows and adds no behaviour of its own.
 */
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Proxies;
using Priletro.Games.GameTwo.Shared.Ui;
using Tordedex.Oase.Data;
using Tordedex.Oase.Unity.Extensions;
using Priletro.Games.GameTwo.Modules.Highscore.Ui;

namespace Priletro.Games.GameTwo.Modules.Highscore.Ui
{
	public class FriendsHighscoreListUi : BaseHighscoreListUi<FriendsHighscoreListItemUi>
	{
	}
}
