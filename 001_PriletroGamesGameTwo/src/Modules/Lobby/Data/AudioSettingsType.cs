namespace Priletro.Games.GameTwo.Modules.Lobby.Data
{
    /// <summary>
    /// What the player hears. The lobby's audio button steps through the values in this order.
    /// </summary>
    public enum AudioSettingsType
    {
        MusicAndSounds,
        All = MusicAndSounds,
        Sounds,
        None
    }
}
