using TortaTra.Mobile.PRO.Data.Interfaces.Repositories;
using System;
using System.Security.Cryptography;
using System.Text;

namespace TortaTra.Mobile.PRO.Data.Services.Repositories
{
    /// <summary>
    /// Servicio de cliente para los procedimientos relacionados con el cifrado.
    /// </summary>
    public class CryptRepository : ICryptRepository
    {
        /// <summary>
        /// Shared by Encrypt and Decrypt. Changing it makes every value encrypted before the change
        /// impossible to decrypt.
        /// </summary>
        private const string encryptionKey = "REPLACE_WITH_24CHAR_KEY_";

        /// <summary>
        /// Método para descifrar un texto strig indicando la cadena.
        /// </summary>
        /// <param name="valueToDecrypt">Valor a descifrar.</param>
        /// <param name="useHashing">Si queremos usor el hasing. </param>
        /// <returns>Cadena dectada.</returns>
        public string Decrypt(string valueToDecrypt, bool useHashing = true)
        {
            byte[] keyArray;
            // Input must be Base64 text produced by Encrypt with the same useHashing value.
            // Invalid Base64 throws FormatException, and null throws ArgumentNullException.
            byte[] arrayToDecrypt = Convert.FromBase64String(valueToDecrypt);

            // The MD5 hash gives a 16-byte key, which TripleDES accepts. Without hashing, the raw
            // UTF-8 bytes must be 16 or 24 long, or setting Key throws.
            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();

                keyArray = hashmd5.ComputeHash(Encoding.UTF8.GetBytes(encryptionKey));
                hashmd5.Clear();
            }
            else
            {
                keyArray = Encoding.UTF8.GetBytes(encryptionKey);
            }

            // Mode and padding must stay identical to Encrypt, or decryption fails or yields
            // garbage.
            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider
            {
                Key = keyArray,
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };

            ICryptoTransform cTransform = tdes.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(arrayToDecrypt, 0, arrayToDecrypt.Length);

            tdes.Clear();

            return Encoding.UTF8.GetString(resultArray);
        }

        /// <summary>
        /// Método para cifrar un string indicando la cadena.
        /// </summary>
        /// <param name="valueToEncrypt">Valor a cifrar.</param>
        /// <param name="useHashing">Si queremos usor el hasing. </param>
        /// <returns>Cadena cifrada.</returns>
        public string Encrypt(string valueToEncrypt, bool useHashing = true)
        {
            byte[] keyArray;
            byte[] arrayToEncrypt = Encoding.UTF8.GetBytes(valueToEncrypt);

            string key = encryptionKey;

            if (useHashing)
            {
                MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();

                keyArray = hashmd5.ComputeHash(Encoding.UTF8.GetBytes(key));
                hashmd5.Clear();
            }
            else
            {
                keyArray = Encoding.UTF8.GetBytes(key);
            }

            TripleDESCryptoServiceProvider tdes = new TripleDESCryptoServiceProvider
            {
                Key = keyArray,
                Mode = CipherMode.ECB,
                Padding = PaddingMode.PKCS7
            };

            ICryptoTransform cTransform = tdes.CreateEncryptor();
            // PKCS7 pads to the next multiple of 8 bytes. So 5 input bytes encrypt to 8 and 8
            // bytes encrypt to 16, and Base64 turns these into 12 and 24 characters.
            byte[] resultArray = cTransform.TransformFinalBlock(arrayToEncrypt, 0, arrayToEncrypt.Length);

            tdes.Clear();

            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }
    }
}
