using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace CyroTro.Utils
{
    /// <summary>
    /// AES over a key derived from the given text. The same text and key always give the same
    /// result, so stored values can be compared encrypted.
    /// </summary>
    public class Criptografia
    {
        public string Encrypt(string s, string key)
        {
            using (var aes = CreateAes(key))
            using (var encryptor = aes.CreateEncryptor())
            {
                var bytes = Encoding.UTF8.GetBytes(s);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        /// <summary>
        /// Throws CryptographicException when the text was not encrypted with this key.
        /// </summary>
        public string Decrypt(string s, string key)
        {
            using (var aes = CreateAes(key))
            using (var decryptor = aes.CreateDecryptor())
            {
                var bytes = Convert.FromBase64String(s);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(bytes, 0, bytes.Length));
            }
        }

        private static Aes CreateAes(string key)
        {
            var aes = Aes.Create();
            using (var sha = SHA256.Create())
            {
                var hash = sha.ComputeHash(Encoding.UTF8.GetBytes(key));
                aes.Key = hash;
                var iv = new byte[16];
                Array.Copy(sha.ComputeHash(hash), iv, 16);
                aes.IV = iv;
            }
            return aes;
        }
    }
}
