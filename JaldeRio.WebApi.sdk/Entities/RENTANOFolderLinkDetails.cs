/*
 * Describes a request to share a folder or object link with emails and groups; unlike its
 * neighbours it has no Serializable attribute, so binary serialization of an object holding one
 * throws.
 */
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    public class RENTANOFolderLinkDetails
    {
        /// <summary>
        /// A single string, while Groups is a collection.
        /// </summary>
        public string Emails { get; set; }

        public IEnumerable<string> Groups { get; set; }

        /// <summary>
        /// Kept as text; nothing here parses or validates it.
        /// </summary>
        public string ExpiryDate { get; set; }

        public string FolderId { get; set; }

        public int FolderType { get; set; }

        public string ActionDescription { get; set; }

        public string Link { get; set; }

        public int LinkGroupId { get; set; }

        public int PINProjectId { get; set; }

        public string Remarks { get; set; }

        public int ObjectId { get; set; }

        public IList<string> SendLink_ { get; set; }

        public string ShareLinkKey { get; set; }

        public List<string> ShareLinDockKey { get; set; }
    }
}
