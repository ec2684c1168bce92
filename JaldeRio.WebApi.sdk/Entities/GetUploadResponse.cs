/*
 * Upload response type that adds one UploadURL string, which only code inside the SDK assembly can
 * assign.
 */
using System;
using System.Xml.Serialization;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetUploadResponseUrl : ResponseBase
    {
        public string UploadURL { get; internal set; }
    }
}
