/*
 * Turns a key string into a 128-bit AES key and encrypts or decrypts text with it. SetSecretKey
 * hashes the key text with SHA-1 and keeps the first 16 bytes in a static buffer, which Encrypt
 * and Decrypt each refill before use. Text is processed in ECB mode with PKCS7 padding and
 * exchanged as Base64.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;

namespace CBNPayment.Helpers
{
    public static class CNBEncryptionHelper
    {
        /// <summary>
        /// Shared by every call; each Encrypt or Decrypt overwrites it through SetSecretKey before
        /// assigning aes.Key.
        /// </summary>
        private static byte[] keybytes = new byte[16];

        private static void SetSecretKey(string keyvalue)
        {                        
            byte[] kbytes = Encoding.Default.GetBytes(keyvalue);

            var sha1 = new SHA1Managed();
            // SHA-1 yields 20 bytes; only the first 16 are kept, giving an AES-128 key.
            Array.Copy(sha1.ComputeHash(kbytes), keybytes, 16);
        }

        public static string Encrypt(string plainText, string keyValue)
        {
            SetSecretKey(keyValue);
            byte[] encrypted;

            using (var aes = new AesManaged())
            {
                aes.Key = keybytes;
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;

                ICryptoTransform encryptor = aes.CreateEncryptor();

                using (var ms = new MemoryStream())
                {
                    using (var cs = new CryptoStream(ms, encryptor, CryptoStreamMode.Write))
                    using (var sw = new StreamWriter(cs))
                        sw.Write(plainText);
                    
                    // ToArray comes after the CryptoStream is disposed, which writes the final
                    // padded block; PKCS7 rounds up, so 20 bytes of text become 32 bytes and 44
                    // Base64 characters.
                    encrypted = ms.ToArray();
                }
            }

            return Convert.ToBase64String(encrypted);
        }


        public static string Decrypt(string cipherText, string keyValue)
        {
            SetSecretKey(keyValue);

            string plaintext = null;

            using (var aes = new AesManaged())
            {
                aes.Key = keybytes;
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;

                byte[] bytes = Convert.FromBase64String(cipherText);

                // Create a decryptor to perform the stream transform.
                ICryptoTransform decryptor = aes.CreateDecryptor();
                using (MemoryStream msDecrypt = new MemoryStream(bytes))
                {
                    using (var csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                    using (var sr = new StreamReader(csDecrypt))
                        plaintext = sr.ReadToEnd();
                }
            }

            return plaintext;
        }
    }
}
