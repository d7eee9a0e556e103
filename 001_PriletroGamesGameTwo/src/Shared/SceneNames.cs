namespace Priletro.Games.GameTwo.Shared
{
    /// <summary>
    /// The names of the Unity scenes, as loaded by the SceneLoader route.
    /// </summary>
    public enum SceneNames
    {
        Main,
        Game
    }
}
