/*
 * Binds the shared highscore list UI to personal highscore rows.
 */
namespace Priletro.Games.GameTwo.Modules.Highscore.Ui
{
    public class PersonalHighscoreListUi : BaseHighscoreListUi<PersonalHighscoreListItemUi>
    {
    }
}
