/*
 * One page of project items: documents and folders, the PageRange, a ResponseStatus and several
 * counts, all held as plain stored values.
 */
using System;
namespace JaldeRio.WebApi.sdk.Entities
{
    [System.Serializable]
    public class GetProjectItemsResponse : ResponseBase
    {
        public Document[] Documents
        {
            get;
            set;
        }

        public Folder[] Folders
        {
            get;
            set;
        }

        public PageRange PageRange
        {
            get;
            internal set;
        }

        /// <summary>
        /// A Status member of type ResponseStatus that this class declares itself, with a public
        /// setter.
        /// </summary>
        public ResponseStatus Status
        {
            get;
            set;
        }

        /// <summary>
        /// This count and the ones after it are assigned, not computed from the arrays above, so
        /// nothing here ties them to Documents.Length or Folders.Length.
        /// </summary>
        public int DocumentCount
        {
            get;
            set;
        }

        public int ShortcutCount
        {
            get;
            set;
        }
        public int ChildDocumentUnpublishCount
        {
            get;
            set;
        }

        public int TotalUnpublishCount
        {
            get;
            set;
        }

        public int TotalRecordCount { get; set; }
    }
}
