/*
 * Wraps one SubmittalImportReturnObject, which stays null until it is set.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class ImportSubmittalMappingResponse : ResponseBase
    {
        public SubmittalImportReturnObject objSubmittalImportReturn { get; set; }
    }
}
