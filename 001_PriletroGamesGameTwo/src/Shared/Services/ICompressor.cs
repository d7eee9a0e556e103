/*
 * Transforms request body bytes; DefaultCompressor returns them unchanged.
 */
namespace Priletro.Games.GameTwo.Shared.Services
{
    public interface ICompressor
    {
        byte[] Compress(byte[] data);
    }
}
