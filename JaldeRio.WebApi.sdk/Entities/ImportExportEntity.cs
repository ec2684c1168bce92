using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// An import or export job and the file it made.
    /// </summary>
    [Serializable]
    public class ImportExportEntity
    {
        public string OriginalFileName { get; set; }

        /// <summary>
        /// Free text, not an enum; nothing here limits its values.
        /// </summary>
        public string Status { get; set; }
    }
}
