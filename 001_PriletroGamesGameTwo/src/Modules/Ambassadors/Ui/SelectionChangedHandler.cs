/*
 * Callback signature taking one AmbassadorTypes value and returning nothing.
 */
namespace Priletro.Games.GameTwo.Modules.Ambassadors.Ui
{
    public delegate void SelectionChangedHandler(AmbassadorTypes ambassador);
}
