using System;
using System.Web;
using JaldeRio.WebApi.sdk.Entities;

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// Scrambles the query of a web application link.
    /// </summary>
    public class ColEncryption
    {
        /// <summary>
        /// The result is URL-encoded so it can stand in a query string.
        /// </summary>
        public string Scramble(string value)
        {
            return HttpUtility.UrlEncode(Utility.MD5Encryption(value, Utility.EncryptionKey.LOG));
        }
    }

    /// <summary>
    /// Makes a link usable once: it carries a new one-time key.
    /// </summary>
    public class ShortUrlGenerator
    {
        public string GenerateOneTimeUrl(string url)
        {
            // Uses & when the link already has a query and ? otherwise. Format N gives 32 hex
            // digits without hyphens, so the key needs no escaping.
            return url + (url.Contains("?") ? "&" : "?") + "otk=" + Guid.NewGuid().ToString("N");
        }
    }

    /// <summary>
    /// Formats the SDK shows values in.
    /// </summary>
    public static class Constants
    {
        public const string UITimeFormatPST = "hh:mm tt";
    }
}
