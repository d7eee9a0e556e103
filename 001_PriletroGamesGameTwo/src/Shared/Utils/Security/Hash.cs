/*
 * Hashes a string's UTF-8 bytes with SHA-1 and returns the 20-byte digest as a 28-character Base64
 * string.
 */
namespace Priletro.Games.GameTwo.Shared.Utils.Security
{
  //SYSTEM
  using System.Text;
  using System.Security.Cryptography;

  public static class Hash
  {
    public static string Sha1Base64String(string input)
    {
      using (var sha1 = new SHA1Managed())
      {
        // A null input throws here.
        var byteArray = Encoding.UTF8.GetBytes(input);
        var hashedInputBytes = sha1.ComputeHash(byteArray);

        // Convert to text
        return System.Convert.ToBase64String(hashedInputBytes);
      }
    }
  }
}
