using System;
using System.ComponentModel;
using System.Reflection;

namespace Dalnotix.Synchronization.Common
{
  /// <summary>
  /// Encryption with the named keys of <see cref="EncryptionKey"/> (the key is the Description of the member).
  /// </summary>
  public static class EncryptionHelper
  {
    /// <summary>
    /// None returns the text unchanged; every other key uses its Description as the pass key.
    /// </summary>
    public static string AesEncryption(string text, EncryptionKey key)
    {
      return key == EncryptionKey.None ? text : Cryptography.Encrypt(text, keyName(key));
    }

    public static string AesDecryption(string cipherText, EncryptionKey key)
    {
      return key == EncryptionKey.None ? cipherText : Cryptography.Decrypt(cipherText, keyName(key));
    }

    private static string keyName(EncryptionKey key)
    {
      // Only named members have a field here; without a Description the member name is used.
      DescriptionAttribute description = typeof(EncryptionKey).GetField(key.ToString()).GetCustomAttribute<DescriptionAttribute>();
      return description != null ? description.Description : key.ToString();
    }
  }
}
