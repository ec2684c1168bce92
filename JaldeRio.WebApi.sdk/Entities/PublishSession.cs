/*
 * Response returning a session's numeric and encrypted IDs and a count of documents whose access
 * was denied.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class PublishResponse : ResponseBase
    {
        public int SessionID { get; set; }

        public string EncryptedSessionID { get; set; }

        public int AccesDeniedDocsCount { get; set; }
    }
}
