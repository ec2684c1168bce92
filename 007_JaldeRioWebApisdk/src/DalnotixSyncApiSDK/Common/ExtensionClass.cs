using JaldeRio.WebApi.sdk.Entities;

namespace JaldeRio.WebApi.sdk.Common
{
    /// <summary>
    /// Encrypts ids and values that go into the web application's links.
    /// </summary>
    public static class ExtensionClass
    {
        public static string Encript(this string value)
        {
            return string.IsNullOrEmpty(value) ? value : Utility.MD5Encryption(value, Utility.EncryptionKey.LOG);
        }

        public static string EncriptInt(this int value)
        {
            return value.ToString().Encript();
        }
    }
}
