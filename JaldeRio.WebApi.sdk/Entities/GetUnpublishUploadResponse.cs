/*
 * Result holding one FileUploadInformation value, whose setter only this assembly can use.
 */
using System;
using JaldeRio.WebApi.sdk.Entities;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetUnpublishUploadResponse : ResponseBase
    {
        public FileUploadInformation FileUploadInformation { get; internal set; }
    }

}
