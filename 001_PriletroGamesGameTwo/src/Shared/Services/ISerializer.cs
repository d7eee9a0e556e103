/*
 * Turns values into text and back; JsonSerializer uses JSON.
 */
namespace Priletro.Games.GameTwo.Shared.Services
{
    public interface ISerializer
    {
        string Serialize<T>(T data);
        T Deserialize<T>(string data);
    }
}
