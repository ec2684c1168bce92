using System;
using System.Security.Cryptography;
using System.Text;
using System.Web;

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// Decrypts the values the service sends encrypted: Base64 of AES-256-CBC (PKCS7), the key the SHA-256 of
    /// the key name and the IV its MD5.
    /// </summary>
    public static class EncryptionHelper
    {
        public static string AesDecryption(string cipherText, bool isUrlEncoded, string keyName)
        {
            // URL-decoding must come first, since Base64 text carried in a URL may have its +, /
            // and = escaped.
            if (isUrlEncoded)
            {
                cipherText = HttpUtility.UrlDecode(cipherText);
            }

            using (Aes aes = Aes.Create())
            {
                // SHA-256 yields the 32 bytes AES-256 needs and MD5 the 16-byte IV. The sender
                // must derive both from the same key name.
                aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(keyName));
                aes.IV = MD5.HashData(Encoding.UTF8.GetBytes(keyName));
                // Text that is not Base64 throws FormatException. A wrong key name usually fails
                // the PKCS7 padding check with a CryptographicException.
                byte[] cipher = Convert.FromBase64String(cipherText);
                return Encoding.UTF8.GetString(aes.DecryptCbc(cipher, aes.IV, PaddingMode.PKCS7));
            }
        }
    }
}
