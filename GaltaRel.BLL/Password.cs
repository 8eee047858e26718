using System;
using System.Security.Cryptography;
using System.Text;

namespace GaltaRel.BLL
{
    /// <summary>
    /// Reversible password encryption (AES, fixed key and IV derived here, Base64 text) and random
    /// keys. The same plain text always gives the same cipher text, so a sign-in compares
    /// EncryptPassword(typed) with the stored value, and the admin pages can show a stored password
    /// through UnEncryptPassword.
    /// </summary>
    public static class Password
    {
        private const string KeyPhrase = "GaltaRel.Password.Key.v1";
        private const string IVPhrase = "GaltaRel.Password.IV.v1";
        private const string KeyChars = "abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";

        private static readonly byte[] Key = Derive(KeyPhrase, 32);
        private static readonly byte[] IV = Derive(IVPhrase, 16);

        private static byte[] Derive(string phrase, int length)
        {
            using (SHA256 sha = SHA256.Create())
            {
                byte[] hash = sha.ComputeHash(Encoding.UTF8.GetBytes(phrase));
                byte[] result = new byte[length];
                Array.Copy(hash, result, length);
                return result;
            }
        }

        /// <summary>
        /// Encrypts the plain text and returns it as Base64. Null or empty comes back unchanged.
        /// </summary>
        public static string EncryptPassword(string PlainText)
        {
            if (string.IsNullOrEmpty(PlainText))
            {
                return PlainText;
            }
            using (Aes aes = Aes.Create())
            using (ICryptoTransform encryptor = aes.CreateEncryptor(Key, IV))
            {
                byte[] plain = Encoding.UTF8.GetBytes(PlainText);
                byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                return Convert.ToBase64String(cipher);
            }
        }

        /// <summary>
        /// Decrypts what EncryptPassword gave. Null or empty comes back unchanged; text that is not
        /// such a value throws (FormatException or CryptographicException).
        /// </summary>
        public static string UnEncryptPassword(string CipherText)
        {
            if (string.IsNullOrEmpty(CipherText))
            {
                return CipherText;
            }
            using (Aes aes = Aes.Create())
            using (ICryptoTransform decryptor = aes.CreateDecryptor(Key, IV))
            {
                byte[] cipher = Convert.FromBase64String(CipherText);
                byte[] plain = decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
                return Encoding.UTF8.GetString(plain);
            }
        }

        /// <summary>
        /// A random key of the given length from letters and digits (look-alike characters left
        /// out), drawn with a cryptographic random generator.
        /// </summary>
        public static string GetUniqueKey(int size)
        {
            if (size <= 0)
            {
                return string.Empty;
            }
            StringBuilder result = new StringBuilder(size);
            byte[] buffer = new byte[4];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                for (int i = 0; i < size; i++)
                {
                    rng.GetBytes(buffer);
                    uint value = BitConverter.ToUInt32(buffer, 0);
                    result.Append(KeyChars[(int)(value % (uint)KeyChars.Length)]);
                }
            }
            return result.ToString();
        }
    }
}
