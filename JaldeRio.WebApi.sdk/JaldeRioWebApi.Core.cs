namespace JaldeRio.WebApi.sdk
{
    using System;
    using System.Collections.Generic;
    using Common;
    using Entities;
    using JaldeRio.FileAPI;

    /// <summary>
    /// SDK class that provides interface to Collaborate online service: the resources, state and events
    /// that its partial files share.
    /// </summary>
    public sealed partial class JaldeRioWebApi
    {
        #region Resources

        /// <summary>
        /// Relative resource paths handed to HttpHelper.InvokeService. The ones prefixed with an
        /// underscore name a full controller action rather than a bare resource.
        /// </summary>
        private const string ProjectFolderResource = "/ProjectFolder";
        private const string ProjectDocumentResource = "/ProjectDocument";
        private const string ProjectDocumentUploadResource = "/ProjectDocumentUpload";
        private const string ProjectDocumentRevisionResource = "/ProjectDocumentRevision";
        private const string ProjectItemShareResource = "/ProjectItemShare";
        private const string ProjectActivityResource = "/ProjectActivity";
        private const string ProjectActivityNoAuthResource = "/ProjectActivityNoAuth";
        private const string ProjectSettingsResource = "/ProjectSettings";
        private const string PackageItemResource = "/PackageItem";
        private const string DocumentMarkupResource = "/DocumentMarkup";
        private const string DocumentOrdinalResource = "/DocumentOrdinal";
        private const string DocumentAnnotationResource = "/DocumentAnnotation";
        private const string RENTANOGuestUserLinkResource = "/RENTANOGuestUserLink";
        private const string RENTANOObjectLinkRecipientResource = "/RENTANOObjectLinkRecipient";
        private const string ShareLinkResource = "/ShareLink";
        private const string ContactResource = "/Contact";
        private const string CompanyResource = "/Company";
        private const string GroupResource = "/Group";
        private const string GroupMemberResource = "/GroupMember";
        private const string GroupContactResource = "/GroupContact";
        private const string RegistrationResource = "/Registration";
        private const string SearchCriteriaResource = "/SearchCriteria";
        private const string SolrQueueResource = "/SolrQueue";
        private const string StorageInfoResource = "/StorageInfo";
        private const string SubscriptionModelResource = "/SubscriptionModel";
        private const string AuthorizedIPResource = "/AuthorizedIP";
        private const string _getAppLocationResource = "/Config/GetAppLocation";
        private const string _getDefaultCountry = "/Location/GetDefaultCountry";
        private const string _getDefaultState = "/Location/GetDefaultState";
        private const string _getRestrictedCharsResource = "/ProjectCommon/GetRestrictedChars";
        private const string _getSuppPhotoExtnsResource = "/Photo/GetSuppPhotoExtension";

        #endregion Resources

        #region Var

        /// <summary>
        /// Stays zero unless the project constructor sets it. Methods that test it for &gt; 0 then
        /// send no project id query parameter or headers.
        /// </summary>
        private int _pinprojectid;
        private SubmittalWebApi objSubmittalWebApi;
        private PhotosWebApi photosWebApi;
        private long fileUploadProgress;
        /// <summary>
        /// Upload state starts as Initializing before any file is sent.
        /// </summary>
        private UploadStatus fileUploadStatus = UploadStatus.Initializing;
        private Exception fileuploadError;
        private string uploadedFilePath = string.Empty;
        private double uploadedBytes;
        private FileCollection filesCollection;

        #endregion Var

        #region Events

        /// <summary>
        /// Occurs when the upload's total percentage changes.
        /// </summary>
        public event EventHandler Progress;

        /// <summary>
        /// Occurs when every file of the upload is finished.
        /// </summary>
        public event EventHandler Finished;

        /// <summary>
        /// Occurs when the upload of a file starts.
        /// </summary>
        public event EventHandler FileStarted;

        /// <summary>
        /// Occurs when the percentage of a file changes.
        /// </summary>
        public event EventHandler FileProgress;

        /// <summary>
        /// Occurs when a file is uploaded.
        /// </summary>
        public event EventHandler FileCompleted;

        /// <summary>
        /// Occurs when the upload of a file fails.
        /// </summary>
        public event EventHandler FileError;

        #endregion Events

        #region Constructor

        /// <summary>
        /// Leaves _pinprojectid at zero, so calls that test it send no project id.
        /// </summary>
        public JaldeRioWebApi()
        {
        }

        /// <summary>
        /// Creates the api for the calls of one project.
        /// </summary>
        /// <param name="pinProjectId">The project's id, sent with the calls that check it</param>
        public JaldeRioWebApi(int pinProjectId)
        {
            _pinprojectid = pinProjectId;
        }

        #endregion Constructor

        /// <summary>
        /// Adds the headers with which the service checks the caller's access to a project.
        /// </summary>
        private void addPinProjectIDToHeader(Dictionary<string, string> header, string pinprojectidqname, string value)
        {
            // Dictionary.Add throws on an existing key, so call this once per header dictionary,
            // and never on one that already holds these keys. Callers pass as pinprojectidqname
            // the name of the query parameter carrying the same id. They pass an empty string when
            // the id travels in no query parameter.
            header.Add("checkpinprojectid", "1");
            // Only this header carries the id, and only after it passes through
            // ExtensionClass.Encript. The other two headers are sent as given.
            header.Add("pinprojectidxx", ExtensionClass.Encript(value));
            header.Add("pinprojectidqname", pinprojectidqname);
        }
    }
}
