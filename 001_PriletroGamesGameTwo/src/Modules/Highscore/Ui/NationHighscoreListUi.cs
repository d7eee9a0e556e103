/*
 * Binds the generic list UI to nation rows and nation highscore data.
 */
using Priletro.Games.GameTwo.Shared.Data;
using Priletro.Games.GameTwo.Shared.Ui;

namespace Priletro.Games.GameTwo.Modules.Highscore.Ui
{
    public class NationHighscoreListUi : ListUi<NationHighscoreListItemUi, HighscoreNationDataModel>
    {
    }
}
