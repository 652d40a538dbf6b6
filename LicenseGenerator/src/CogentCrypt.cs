using System;
using System.Security.Cryptography;
using System.Text;

namespace CogentCrypt
{
    /// <summary>
    /// Cipher for passwords and licence data. The same text always gives the same cipher text
    /// (passwords are compared as cipher text in SQL), and the cipher text is upper-case hex, so
    /// it never holds a quote. Text that is not cipher text decrypts to "<!error>".
    /// </summary>
    public static class CogentCrypt
    {
        private const string ERROR_STRING = "<!error>";
        private static readonly byte[] Key = Derive("FOAS key");
        private static readonly byte[] IV = Derive("FOAS iv", 16);

        private static byte[] Derive(string seed, int length = 32)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(seed));
                Array.Resize(ref hash, length);
                return hash;
            }
        }

        private static byte[] Transform(byte[] data, bool encrypt)
        {
            using (Aes aes = Aes.Create())
            {
                ICryptoTransform transform = encrypt ? aes.CreateEncryptor(Key, IV) : aes.CreateDecryptor(Key, IV);
                return transform.TransformFinalBlock(data, 0, data.Length);
            }
        }

        public static string EncryptText(string strText)
        {
            byte[] cipher = Transform(Encoding.UTF8.GetBytes(strText ?? string.Empty), true);
            return BitConverter.ToString(cipher).Replace("-", "");
        }

        public static string DecryptText(string strText)
        {
            if (string.IsNullOrEmpty(strText))
            {
                return string.Empty;
            }
            try
            {
                byte[] cipher = new byte[strText.Length / 2];
                for (int i = 0; i < cipher.Length; i++)
                {
                    cipher[i] = Convert.ToByte(strText.Substring(i * 2, 2), 16);
                }
                if (cipher.Length == 0 || strText.Length % 2 != 0)
                {
                    return ERROR_STRING;
                }
                return Encoding.UTF8.GetString(Transform(cipher, false));
            }
            catch
            {
                return ERROR_STRING;
            }
        }
    }
}
