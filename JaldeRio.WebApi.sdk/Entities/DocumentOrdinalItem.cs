using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{

    /// <summary>
    /// Contains list of finalized properties will be needed by client side applications.
    /// Mirrored from server side DocumentOrdinalItem.cs
    /// </summary>
    [Serializable]
    public class DocumentOrdinalItem
    {
        /// <summary>
        /// Get or set the Unchecked ProjectDocumentID
        /// </summary>
        public int ProjectDocumentID { get; set; }

        /// <summary>
        /// Gets or sets the Encrypted ProjectDocumentID
        /// </summary>
        public string EncryptedProjectDocumentID { get; set; }

        /// <summary>
        /// Gets or sets the Old Ordinal Number
        /// </summary>
        public int OldOrdinalNum { get; set; }

        /// <summary>
        /// Gets or sets the new Ordinal Number
        /// </summary>
        public int NewOrdinalNum { get; set; }

        /// <summary>
        /// Holds the Unchecked List of ProjectDocumentID's
        /// Used in the Place For New Method
        /// </summary>
        public IList<int> DocumentIDs;


        /// <summary>
        /// Holds the Unchecked List of Encrypted ProjectDocumentID's
        /// Used in the Place For New Method
        /// </summary>
        public IList<string> EncryptedProjectDocumentIDs;

        /// <summary>
        /// Gets or sets the direction to move
        /// </summary>
        public DocInsertnDirection Direction;

    }
}
