using System;
using System.Security.Cryptography;
using System.Text;

namespace syvanex.Encryption
{
    /// <summary>
    /// The encoding of the saved files: an MD5 hash marks the password, an AES cipher hides the value.
    /// </summary>
    public class Encoder
    {
        static byte[] Key = MD5.HashData(Encoding.UTF8.GetBytes("syvanex.Encryption"));

        /// <summary>
        /// The MD5 hash of Text, in lower-case hex.
        /// </summary>
        public static string EncodeToMD5(string Text)
        {
            return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(Text))).ToLowerInvariant();
        }

        public static string Encrypt(string Text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(Text), new byte[16]));
            }
        }

        public static string Decrypt(string Text)
        {
            using (Aes aes = Aes.Create())
            {
                aes.Key = Key;
                return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(Text), new byte[16]));
            }
        }

        /// <summary>
        /// The encrypted Text as bytes, which DataSaver.GetXpFromBytes reads back.
        /// </summary>
        public static byte[] GetEncryptedBytes(string Text)
        {
            return DataSaver.ConvertObjectToBytes(Encrypt(Text));
        }
    }
}
