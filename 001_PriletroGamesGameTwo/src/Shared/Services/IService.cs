namespace Priletro.Games.GameTwo.Shared.Services
{
    /// <summary>
    /// A client of a web service.
    /// </summary>
    public interface IService
    {
    }
}
