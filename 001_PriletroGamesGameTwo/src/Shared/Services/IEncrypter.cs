/*
 * Transforms request body bytes; DefaultEncrypter returns them unchanged.
 */
namespace Priletro.Games.GameTwo.Shared.Services
{
    public interface IEncrypter
    {
        byte[] Encrypt(byte[] data);
    }
}
