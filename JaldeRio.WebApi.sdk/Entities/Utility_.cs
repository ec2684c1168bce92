/*
 * Reversible string encryption keyed by an enum choice. Both public methods hash the Description
 * text of the chosen EncryptionKey with MD5 to get a 16-byte key, run TripleDES in ECB mode with
 * PKCS7 padding, and exchange the ciphertext as Base64, so MD5Decryption only reverses output of
 * MD5Encryption made with the same key value. GetCustomDescription supplies that text by
 * reflection.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.ComponentModel;
using System.Reflection;
using JaldeRio.WebApi.sdk.Entities;


namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class Utility
    {


        /// <summary>
        /// Each member's Description text becomes the key material, so changing one stops strings
        /// encrypted earlier from decrypting.
        /// </summary>
        public enum EncryptionKey
        {
            [Description("LOG")]
            LOG = 1,
            [Description("REG")]
            REG = 2,
            [Description("None")]
            None = 3
        }

        /// <summary>
        /// To encrypt the given string using MD5
        /// </summary>
        /// <param name="stringToEncrypt">string to encrypt</param>
        /// <returns>encrypted string</returns>
        public static string MD5Encryption(string stringToEncrypt, EncryptionKey encryptionKey)
        {
            //Converting the given string into bype array
            byte[] resultArray;
            UTF8Encoding utf8 = new UTF8Encoding();
            MD5CryptoServiceProvider hashProvider = new MD5CryptoServiceProvider();
            // MD5 always yields 16 bytes, which TripleDES accepts as a two-part key, so the same
            // enum member always produces the same key.
            byte[] tdesKey = hashProvider.ComputeHash(utf8.GetBytes(GetCustomDescription(encryptionKey)));
            TripleDESCryptoServiceProvider tdesAlgo = new TripleDESCryptoServiceProvider();
            tdesAlgo.Key = tdesKey;

            // ECB uses no IV, so equal input and key always give equal output; PKCS7 pads to whole
            // 8-byte blocks, so a 5-byte string gives 8 bytes (12 Base64 characters) and an 8-byte
            // string gives 16 bytes (24 characters).
            tdesAlgo.Mode = CipherMode.ECB;
            tdesAlgo.Padding = PaddingMode.PKCS7;

            byte[] dataToEncrypt = utf8.GetBytes(stringToEncrypt);
            try
            {
                ICryptoTransform encryptor = tdesAlgo.CreateEncryptor();
                resultArray = encryptor.TransformFinalBlock(dataToEncrypt, 0, dataToEncrypt.Length);
            }
            finally
            {
                // Clear the TripleDes and Hashprovider services.
                tdesAlgo.Clear();
                hashProvider.Clear();
            }
            //Returns base64 encoded string
            return Convert.ToBase64String(resultArray);
        }

        /// <summary>
        /// To decrypt the given string using MD5
        /// </summary>
        /// <param name="stringToDecrypt">string to decrypt</param>
        /// <returns>decrypted string</returns>
        public static string MD5Decryption(string stringToDecrypt, EncryptionKey encryptionKey)
        {
            byte[] resultArray;
            UTF8Encoding utf8 = new UTF8Encoding();
            MD5CryptoServiceProvider hashProvider = new MD5CryptoServiceProvider();
            byte[] tdesKey = hashProvider.ComputeHash(utf8.GetBytes(GetCustomDescription(encryptionKey)));
            TripleDESCryptoServiceProvider tdesAlgo = new TripleDESCryptoServiceProvider();
            tdesAlgo.Key = tdesKey;
            tdesAlgo.Mode = CipherMode.ECB;
            tdesAlgo.Padding = PaddingMode.PKCS7;
            // Throws FormatException if the input is not valid Base64; a wrong key or altered data
            // usually fails the PKCS7 padding check in TransformFinalBlock with a
            // CryptographicException.
            byte[] dataToDecrypt = Convert.FromBase64String(stringToDecrypt);
            try
            {
                ICryptoTransform decryptor = tdesAlgo.CreateDecryptor();
                resultArray = decryptor.TransformFinalBlock(dataToDecrypt, 0, dataToDecrypt.Length);
            }
            finally
            {
                tdesAlgo.Clear();
                hashProvider.Clear();
            }
            return utf8.GetString(resultArray);
        }


        /// <summary>
        /// Reads the DescriptionAttribute on the enum field named by en.ToString() and returns null
        /// when the field has none; en must be a named member, since an unnamed value finds no
        /// field.
        /// </summary>
        public static string GetCustomDescription(Enum en)
        {
            FieldInfo fi = en.GetType().GetField(en.ToString());
            DescriptionAttribute[] attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (attributes.Length > 0)
            {
                return attributes[0].Description;
            }
            else
            {
                return null;
            }
        }
    }
}
