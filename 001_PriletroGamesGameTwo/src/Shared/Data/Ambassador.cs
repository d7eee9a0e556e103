namespace Priletro.Games.GameTwo.Shared.Data
{
    /// <summary>
    /// The ambassador a highscore was played with; same values as the Ambassadors module's
    /// AmbassadorTypes, which it is cast from.
    /// </summary>
    public enum Ambassador
    {
        OliverKahn,
        PeterSchmeichel,
        GeertDeVlieger,
        MichaelKonsel
    }
}
