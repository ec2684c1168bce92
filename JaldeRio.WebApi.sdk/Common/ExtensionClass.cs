using JaldeRio.WebApi.sdk.Entities;

namespace JaldeRio.WebApi.sdk.Common
{
    /// <summary>
    /// Encrypts and decrypts ids and values that go into the web application's links.
    /// </summary>
    public static class ExtensionClass
    {
        /// <summary>
        /// Null and empty come back unchanged and are never encrypted. Decript must use the same
        /// LOG key to read the result back.
        /// </summary>
        public static string Encript(this string value)
        {
            return string.IsNullOrEmpty(value) ? value : Utility.MD5Encryption(value, Utility.EncryptionKey.LOG);
        }

        public static string EncriptInt(this int value)
        {
            return value.ToString().Encript();
        }

        public static string Decript(this string value)
        {
            return string.IsNullOrEmpty(value) ? value : Utility.MD5Decryption(value, Utility.EncryptionKey.LOG);
        }

        public static int DecriptInt(this string value)
        {
            // Throws when the decrypted text is not an integer. That includes null or empty input,
            // which Decript passes through unchanged.
            return int.Parse(value.Decript());
        }

        /// <summary>
        /// The text of an enum value's Description attribute.
        /// </summary>
        public static string GetCustomDescription(this System.Enum value)
        {
            return Utility.GetCustomDescription(value);
        }
    }
}
