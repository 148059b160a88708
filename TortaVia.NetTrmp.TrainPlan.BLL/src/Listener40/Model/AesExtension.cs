/*
 * Encrypts text to Base64 and back with the key, IV, mode and padding already set on the given Aes
 * object, so decryption works only with the same settings used to encrypt.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace TortaVia.NetTrmp.TrainPlan.BLL.Listener40.Model
{
    /// <summary>
    /// String encryption over an AES instance as EnDecryption calls it: UTF-8 text, Base64 cipher text.
    /// </summary>
    internal static class AesExtension
    {
        public static string Encrypt(this Aes aes, string value)
        {
            // Each call creates and disposes its own transform.
            using (var encryptor = aes.CreateEncryptor())
            {
                var data = Encoding.UTF8.GetBytes(value);
                return Convert.ToBase64String(encryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }

        public static string Decrypt(this Aes aes, string value)
        {
            using (var decryptor = aes.CreateDecryptor())
            {
                // Input that is not valid Base64 throws FormatException before any decryption.
                var data = Convert.FromBase64String(value);
                return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(data, 0, data.Length));
            }
        }
    }
}
