using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;

namespace CBNPayment.Helpers
{
    public static class CNBEncryptionHelper
    {
        private static byte[] keybytes = new byte[16];

        private static void SetSecretkeys(string keyvalue)
        {                        
            byte[] kbytes = Encoding.Default.GetBytes(keyvalue);
            keyvalue = Encoding.UTF8.GetString(kbytes);

            var sha1 = new SHA1Managed();
            Array.Copy(sha1.ComputeHash(kbytes), keybytes, 16);
        }

        public static string Encrypt(string plainText, string keyValue)
        {
            SetSecretkeys(keyValue);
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
                    
                    encrypted = ms.ToArray();
                }
            }

            var encbase64String = Convert.ToBase64String(encrypted);

            return encbase64String;
        }


        public static string Decrypt(string plainText, string keyValue)
        {
            SetSecretkeys(keyValue);

            string plaintext = null;

            using (var aes = new AesManaged())
            {
                aes.Key = keybytes;
                aes.Mode = CipherMode.ECB;
                aes.Padding = PaddingMode.PKCS7;

                byte[] bytes = Convert.FromBase64String(plainText);

                // Create a decrytor to perform the stream transform.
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
