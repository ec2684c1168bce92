/*
 * Reversible string encryption helpers: MD5Encryption and MD5Decryption hash the Description text
 * of an EncryptionKey member with MD5 and use the 16-byte digest as a TripleDES key in ECB mode
 * with PKCS7 padding. Encryption returns Base64 text and decryption expects that same Base64 form,
 * so a value round-trips only when both calls get the same EncryptionKey. GetCustomDescription
 * supplies the text the key is built from.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Reflection;
namespace PELDERIX.WebApi.sdk
{
    class Utility
    {
        /// <summary>
        /// The text hashed into the key is each member's Description attribute, not its number, so
        /// changing a Description means earlier ciphertext no longer decrypts.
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

        public static String MD5Encryption(String stringToEncrypt, EncryptionKey encryptionKey)
        {
            byte[] resultArray;
            UTF8Encoding utf8Encoding = new UTF8Encoding();

            MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
            byte[] keyArray = hashmd5.ComputeHash(utf8Encoding.GetBytes(GetCustomDescription(encryptionKey)));
            TripleDESCryptoServiceProvider triDesCryptoService = new TripleDESCryptoServiceProvider();
            triDesCryptoService.Key = keyArray;
            triDesCryptoService.Mode = CipherMode.ECB;
            triDesCryptoService.Padding = PaddingMode.PKCS7;

            byte[] dataToEncrypt = utf8Encoding.GetBytes(stringToEncrypt);

            try
            {
                ICryptoTransform cryptoTransform = triDesCryptoService.CreateEncryptor();
                // PKCS7 pads to whole 8-byte blocks: a 5-byte input becomes 8 bytes (12 Base64
                // characters), and an 8-byte input gets a full extra block, giving 16 bytes (24
                // characters).
                resultArray = cryptoTransform.TransformFinalBlock(dataToEncrypt, 0, dataToEncrypt.Length);
            }
            finally
            {
                // Runs even when the transform throws, so both providers are released either way.
                triDesCryptoService.Clear();
                hashmd5.Clear();
            }

            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        public static String MD5Decryption(String stringToDecrypt, EncryptionKey encryptionKey)
        {
            byte[] resultArray;
            UTF8Encoding utf8Encoding = new UTF8Encoding();

            MD5CryptoServiceProvider hashmd5 = new MD5CryptoServiceProvider();
            byte[] keyArray = hashmd5.ComputeHash(utf8Encoding.GetBytes(GetCustomDescription(encryptionKey)));
            TripleDESCryptoServiceProvider triDesCryptoService = new TripleDESCryptoServiceProvider();
            triDesCryptoService.Key = keyArray;
            triDesCryptoService.Mode = CipherMode.ECB;
            triDesCryptoService.Padding = PaddingMode.PKCS7;

            // Throws FormatException if the input is not valid Base64.
            byte[] dataToEncrypt = Convert.FromBase64String(stringToDecrypt);

            try
            {
                ICryptoTransform cryptoTransform = triDesCryptoService.CreateDecryptor();
                resultArray = cryptoTransform.TransformFinalBlock(dataToEncrypt, 0, dataToEncrypt.Length);
            }
            finally
            {
                triDesCryptoService.Clear();
                hashmd5.Clear();
            }

            return utf8Encoding.GetString(resultArray);
        }

        public static string GetCustomDescription(Enum en)
        {
            FieldInfo fi = en.GetType().GetField(en.ToString());

            // Takes the first DescriptionAttribute declared on the field, so EncryptionKey.REG
            // gives "REG", and a member without one yields null.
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
