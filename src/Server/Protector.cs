using System.Security.Cryptography;
using System.Text;

namespace App.Server
{
    /// <summary>
    /// Signs reply content: the lower-case hex MD5 of the content followed by the key. The game
    /// server signs every reply the same way with the user's uid ("0" for the templates).
    /// </summary>
    public static class Protector
    {
        public static string GetSignature(string content, string key)
        {
            byte[] hash = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(content + key));
            StringBuilder signature = new StringBuilder();
            foreach (byte b in hash)
            {
                signature.Append(b.ToString("x2"));
            }
            return signature.ToString();
        }
    }
}
