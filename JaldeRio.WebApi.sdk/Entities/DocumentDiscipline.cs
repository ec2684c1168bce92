namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Mirrored from server side DocumentDiscipline.cs
    /// </summary>
    [System.Serializable]
    public class DocumentDiscipline
    { 
        /// <summary>
        /// Discipline name; ObjectCount below holds how many items fall under it.
        /// </summary>
        public string Discipline { get; set; }

        /// <summary>
        /// Gets or sets the object/activity count.As of now used for Document's Discipline Count
        /// </summary>
        public int ObjectCount { get; set; }

        /// <summary>
        /// Plain strings that are null when the server leaves them unset.
        /// </summary>
        public string DocumentName { get; set; }
        public string DocumentDesc { get; set; }
    }
}
