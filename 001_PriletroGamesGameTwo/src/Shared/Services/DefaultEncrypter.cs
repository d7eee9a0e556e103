namespace Priletro.Games.GameTwo.Shared.Services
{
    /// <summary>
    /// Sends the body as it is: the backend reads plain JSON and form text.
    /// </summary>
    public class DefaultEncrypter : IEncrypter
    {
        public byte[] Encrypt(byte[] data)
        {
            return data;
        }
    }
}
