/*
 * Decrypts configuration values stored as "cipher-" followed by Base64 data. It uses AES with a
 * key derived from a context string or, when none is given, the lowercased machine name. Values
 * without the prefix pass through unchanged, so plain connection strings keep working.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DtoWizard
{
    public static class CryptoExtensions
    {
        private const string PATTERN = "KEY-PADDING-0016";

        /// <summary>
        /// Cuts or pads the key to the 16 characters of PATTERN: "abc" becomes "abc" plus PATTERN's
        /// last 13 characters. An ASCII key thus gives 16 UTF-8 bytes, an AES-128 key.
        /// </summary>
        private static string Get128bitKey(string key)
        {
            if (key.Length > PATTERN.Length)
            {
                return key.Substring(0, PATTERN.Length);
            }
            else
            {
                return key + PATTERN.Substring(key.Length);
            }
        }

        public static string Decrypt(this string encryptedText, string contextKey = "")
        {
            // Vérifie que le texte chiffré contient le format attendu
            if (encryptedText.StartsWith("cipher-"))
            {
                string cryptedData = encryptedText.Substring(7);
                string contextKeyValue = string.IsNullOrEmpty(contextKey) ? Environment.MachineName.ToLower() : contextKey;
                byte[] cipherText = Convert.FromBase64String(cryptedData);

                using (Aes aesAlg = Aes.Create())
                {
                    aesAlg.Key = Encoding.UTF8.GetBytes(Get128bitKey(contextKeyValue));

                    // The first BlockSize/8 = 16 bytes of the decoded data are the IV and the rest
                    // is the ciphertext, so the payload must be at least 16 bytes long.
                    byte[] iv = new byte[aesAlg.BlockSize / 8];
                    byte[] cipherTextData = new byte[cipherText.Length - iv.Length];

                    Buffer.BlockCopy(cipherText, 0, iv, 0, iv.Length);
                    Buffer.BlockCopy(cipherText, iv.Length, cipherTextData, 0, cipherTextData.Length);

                    aesAlg.IV = iv;
                    ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                    using (MemoryStream ms = new MemoryStream())
                    {
                        using (CryptoStream cs = new CryptoStream(ms, decryptor, CryptoStreamMode.Write))
                        {
                            cs.Write(cipherTextData, 0, cipherTextData.Length);
                            // FlushFinalBlock decrypts the last block and removes its padding;
                            // without it ms would lack the final bytes of the plain text.
                            cs.FlushFinalBlock();
                            byte[] plainTextBytes = ms.ToArray();
                            return Encoding.UTF8.GetString(plainTextBytes);
                        }
                    }
                }
            }

            // Si le texte ne contient pas le préfixe "cipher-", le retourne tel quel
            return encryptedText;
        }
    }

}
