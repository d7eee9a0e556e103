namespace Priletro.Games.GameTwo.Shared.Services
{
    /// <summary>
    /// Sends the body as it is: the backend reads plain JSON and form text.
    /// </summary>
    public class DefaultCompressor : ICompressor
    {
        public byte[] Compress(byte[] data)
        {
            return data;
        }
    }
}
