/*
 * Four highscore UI pages; SelectionPage is the default, value 0.
 */
namespace Priletro.Games.GameTwo.Modules.Highscore.Ui
{
    public enum HighscorePages
    {
        SelectionPage,
        PersonalPage,
        FriendsPage,
        NationPage
    }
}
