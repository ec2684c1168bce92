/*
 * Wraps one ImportExportEntity, which starts null until it is assigned.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetImportExportEntityResponse : ResponseBase
    {
        public ImportExportEntity objImportExportEntity { get; set; }
    }
}
