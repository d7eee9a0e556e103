namespace Priletro.Games.GameTwo.Shared.Services
{
    /// <summary>
    /// The client of the game's backend.
    /// </summary>
    public interface IBackendService : IService
    {
    }
}
