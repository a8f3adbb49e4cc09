using System.Security.Cryptography;
using System.Text;

namespace sha1
{
    /// <summary>
    /// SHA-1 of a string, as the game's server checks posted results with.
    /// </summary>
    public class toSha1
    {
        /// <summary>
        /// The SHA-1 of the UTF-8 bytes of the text, as 40 lower-case hex digits.
        /// </summary>
        public string Sha1Sum(string text)
        {
            byte[] hash;
            using (SHA1 sha = SHA1.Create())
            {
                hash = sha.ComputeHash(Encoding.UTF8.GetBytes(text));
            }
            StringBuilder hex = new StringBuilder(hash.Length * 2);
            foreach (byte b in hash)
            {
                hex.Append(b.ToString("x2"));
            }
            return hex.ToString();
        }
    }
}
