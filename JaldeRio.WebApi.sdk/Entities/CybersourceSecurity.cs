using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Signs the fields of a CyberSource Secure Acceptance request or response: Base64 of the HMAC-SHA256,
    /// keyed with the profile's secret key, of "name=value" pairs joined by commas.
    /// </summary>
    public static class CybersourceSecurity
    {
        /// <summary>
        /// Where the payment form is posted from.
        /// </summary>
        public enum INTENT
        {
            WEB
        }

        /// <summary>
        /// The intent argument takes no part in the signature. Pairs are joined in the dictionary's
        /// enumeration order, which must match the order the other side signs in. A null secretKey
        /// throws from GetBytes.
        /// </summary>
        public static string sign(IDictionary<string, string> paramsArray, INTENT intent, string secretKey)
        {
            // Example: {a:1, b:2} gives "a=1,b=2". Values are not escaped.
            string data = string.Join(",", paramsArray.Select(p => p.Key + "=" + p.Value));
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(secretKey)))
            {
                return Convert.ToBase64String(hmac.ComputeHash(Encoding.UTF8.GetBytes(data)));
            }
        }
    }
}
