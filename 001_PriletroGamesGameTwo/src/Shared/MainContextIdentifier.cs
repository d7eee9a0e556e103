/*
 * Keys of MainContext instances; Main is the only key declared.
 */
namespace Priletro.Games.GameTwo.Shared
{
    public enum MainContextIdentifier
    {
        Main
    }
}
