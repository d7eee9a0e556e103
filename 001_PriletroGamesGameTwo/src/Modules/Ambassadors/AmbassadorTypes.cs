namespace Priletro.Games.GameTwo.Modules.Ambassadors
{
    /// <summary>
    /// The ambassadors to choose from; the first is the default. Same values as Shared.Data.Ambassador.
    /// </summary>
    public enum AmbassadorTypes
    {
        OliverKahn,
        PeterSchmeichel,
        GeertDeVlieger,
        MichaelKonsel
    }
}
