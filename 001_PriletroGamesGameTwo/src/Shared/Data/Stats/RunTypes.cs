/*
 * Kinds of run; None comes first, so it is the value of an unset field.
 */
namespace Priletro.Games.GameTwo.Shared.Data.Stats
{
    public enum RunTypes
    {
        None,
        Normal,
        Training,
        Tutorial
    }
}
