/*
 * Per-project storage figures, held as decimals, for downloaded files and latest documents, keyed
 * by PINProjectID.
 */
using System;
namespace	JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class ProjectStorage
    {
        public int PINProjectID { get; set; }

        public decimal DownloadFileStorage { get; set; }

        public decimal LatestDocumentStorage { get; set; }

    }
}
