namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// Defines the ResponseBase specific to security APIs.
    /// Mirrored from server side SecurityResponse.cs
    /// </summary>
    [System.Serializable]
    public class GenerateAPIKeyResponse : ResponseBase
    {
        /// <summary>
        /// Gets the APIKey
        /// </summary>
        public string APIKey { get; internal set; }

        /// <summary>
        /// Gets the Token which is generated for the APIKey
        /// </summary>
        public string Token { get; internal set; }
    }

    /// <summary>
    /// Defines the ResponseBase specific to ProjectFolder APIs.
    /// Mirrored from server side ProjectFolderResponse.cs
    /// </summary>
    [System.Serializable]
    public class GetFolderDetailsResponse : ResponseBase
    {
        /// <summary>
        /// Gets the Folder
        /// </summary>
        public Folder Folder { get; internal set; }
    }

    /// <summary>
    /// Defines the ResponseBase specific to project document APIs.
    /// Mirrored from server side ProjectDocument.cs 
    /// </summary>
    [System.Serializable]
    public class GetDocumentListResponse : ResponseBase
    {

        /// <summary>
        /// Gets the Project Documents
        /// </summary>
        public Document[] Documents { get; internal set; }

        /// <summary>
        /// Gets or sets the PageRange
        /// </summary>
        public PageRange PageRange { get; internal set; }
    }

    /// <summary>
    /// Defines the ResponseBase specific to project Image APIs.
    /// Mirrored from server side ProjectAlbumImageResponse.cs 
    /// </summary>
    [System.Serializable]
    public class GetImageListResponse : ResponseBase
    {

        /// <summary>
        /// Gets the Project Images
        /// </summary>
        public Image[] Images { get; internal set; }

        /// <summary>
        /// Gets the PWC Prject Album
        /// </summary>
        public Album[] Albums { get; internal set; }

        /// <summary>
        /// Gets or sets the PageRange
        /// </summary>
        public PageRange PageRange { get; internal set; }
    }
    /// <summary>
    /// Defines the response returned form GetProjectItemListResponse
    ///  Mirrored from server side ProjectAlbumImageResponse.cs
    /// </summary>
    [System.Serializable]
    public class GetProjectPhotoItemResponse : ResponseBase
    {
        /// <summary>
        /// Gets the Project Photos
        /// </summary>
        public Photo[] Images { get; internal set; }

        /// <summary>
        /// Gets the PWC Prject Album
        /// </summary>
        public PhotosAlbum[] Albums { get; internal set; }

        /// <summary>
        /// Gets or sets the PageRange
        /// </summary>
        public PageRange PageRange { get; internal set; }
    }
    /// <summary>
    /// Defines the ResponseBase specific to Document Revision APIs.
    /// Mirrored from server side ProjectDocumentRevisionResponse.cs
    /// </summary>
    [System.Serializable]
    public class GetDocumentRevisionListResponse : ResponseBase
    {
        /// <summary>
        /// Gets the Project Revisions
        /// </summary>
        public DocumentRevision[] DocumentRevisions { get; internal set; }

        /// <summary>
        /// Gets or sets the PageRange
        /// </summary>
        public PageRange PageRange { get; internal set; }
    }

    /// <summary>
    /// Defines the ResponseBase specific to file upload APIs.
    /// Mirrored from server side FileUploadResponse.cs
    /// </summary>
    [System.Serializable]
    public class GetFileUploadTokenLogResponse : ResponseBase
    {
        /// <summary>
        /// Gets or sets the Auth Token 
        /// </summary>
        public string AuthToken { get; set; }
    }

    /// <summary>
    /// Defines the ResponseBase specific to Document Markup APIs.
    /// Mirrored from server side DocumentMarkupResponse.cs
    /// </summary>
    public class GetDocumentMarkupListResponse : ResponseBase
    {
        /// <summary>
        /// Gets the Document Markups
        /// </summary>
        public DocumentMarkup[] DocumentMarkups { get; internal set; }

        /// <summary>
        /// Gets or sets the PageRange
        /// </summary>
        public PageRange PageRange { get; internal set; }
        /// <summary>
        /// Internal set, like the other response properties. Callers outside this assembly can only
        /// read the value. It is a JSON string kept apart from the DocumentMarkups array, so
        /// nothing keeps the two in agreement.
        /// </summary>
        public string PreExistingMarkupJson { get; internal set; }
    }

    /// <summary>
    /// Defines the ResponseBase specific to Document Markup APIs.
    /// Mirrored from server side DocumentMarkupResponse.cs
    /// </summary>
    public class GetDocumentMarkupDetailsResponse : ResponseBase
    {
        /// <summary>
        /// Gets the Document Markup
        /// </summary>
        public DocumentMarkup DocumentMarkup { get; internal set; }
    }

    /// <summary>
    /// Defines the ResponseBase specific to Document APIs
    /// </summary>
    public class GetDocumentConvertedCountResponse : ResponseBase
    {
        /// <summary>
        /// A public setter, unlike most response properties here, which are internal. Outside code
        /// can change FileCount after the response is built. GetDocumentFileCountResponse has the
        /// same shape but is a distinct type, so one cannot stand in for the other.
        /// </summary>
        public int FileCount { get; set; }
    }

    /// <summary>
    /// Defines the ResponseBase specific to Document APIs
    /// </summary>
    public class GetDocumentFileCountResponse : ResponseBase
    {
        /// <summary>
        /// Defaults to 0 when the server sends no count, so 0 cannot be told apart from "not sent".
        /// </summary>
        public int FileCount { get; set; }
    }

    /// <summary>
    /// Defines the ResponseBase specific to Document APIs
    /// </summary>
    public class GetDocumentResponse : ResponseBase
    {
        /// <summary>
        /// Gets the Project Documents
        /// </summary>
        public Document Document { get; internal set; }

        /// <summary>
        /// Gets or sets the PageRange
        /// </summary>
        public PageRange PageRange { get; internal set; }
    }

    /// <summary>
    /// Defines the ResponseBase specific to Document APIs
    /// </summary>
    public class GetUpdateOrdinalListResponse : ResponseBase
    {

        /// <summary>
        /// Gets the Project Documents
        /// </summary>
        public DocumentOrdinalItem[] Documents { get; internal set; }

        /// <summary>
        /// Gets or sets the PageRange
        /// </summary>
        public PageRange PageRange { get; internal set; }
    }

    /// <summary>
    /// Defines the ResponseBase specific to string APIs.
    /// Mirrored from server side StringResponse.cs
    /// </summary>
    [System.Serializable]
    public class GetStringResponse : ResponseBase
    {
        /// <summary>
        /// Gets the String value
        /// </summary>
        public string Val { get; internal set; }
    }
}
