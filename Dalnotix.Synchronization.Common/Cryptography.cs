using System;
using System.Security.Cryptography;
using System.Text;

namespace Dalnotix.Synchronization.Common
{
  /// <summary>
  /// Encrypts text with a pass key: Base64(AES-256-CBC), key SHA-256(pass key), IV MD5(pass key).
  /// The same text and key always give the same result, so stored values can be compared.
  /// </summary>
  public static class Cryptography
  {
    /// <summary>
    /// Null text gives null, but empty text still encrypts: the PKCS7 padding of EncryptCbc makes
    /// one 16-byte block, which is 24 Base64 characters.
    /// </summary>
    public static string Encrypt(string text, string passKey)
    {
      if (text == null)
        return null;

      using (Aes aes = create(passKey))
      {
        return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv(passKey)));
      }
    }

    /// <summary>
    /// Null or empty cipher text is returned unchanged; any other input must be Base64, or
    /// FromBase64String throws FormatException.
    /// </summary>
    public static string Decrypt(string cipherText, string passKey)
    {
      if (string.IsNullOrEmpty(cipherText))
        return cipherText;

      using (Aes aes = create(passKey))
      {
        return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(cipherText), iv(passKey)));
      }
    }

    private static Aes create(string passKey)
    {
      Aes aes = Aes.Create();
      // SHA-256 gives 32 bytes, an AES-256 key; a null pass key hashes like an empty one.
      aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(passKey ?? string.Empty));
      return aes;
    }

    private static byte[] iv(string passKey)
    {
      // MD5 gives 16 bytes, the AES block size that CBC needs for its IV.
      return MD5.HashData(Encoding.UTF8.GetBytes(passKey ?? string.Empty));
    }
  }
}
