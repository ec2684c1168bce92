namespace JaldeRio.FileAPI
{
    /// <summary>
    /// States of a file in an upload (numbered as the sync framework's FileUploadStatus).
    /// </summary>
    public enum FileStates
    {
        Pending,
        Checking,
        Uploading,
        Finished,
        Deleted,
        Error,
        Cancel
    }

    /// <summary>
    /// Why the upload handler refused a file.
    /// </summary>
    public enum PreUploadErrors
    {
        /// <summary>
        /// NONE is what HttpFileUploader resets to before each response. The names of the other
        /// values are stored as file.ErrorMessage.
        /// </summary>
        NONE,
        BAD_REQUEST,
        UNAUTHORIZED_ACCESS,
        DUPLICATE_FILE,
        SERVER_ERROR,
        STORAGE_SPACE_EXHAUSTED,
        DOCUMENT_ID_NOT_GENERATED
    }

    /// <summary>
    /// The parts of the upload handler's command: application, module, upload type, database hit.
    /// </summary>
    public enum UploadApplicationSource
    {
        Collaboration = 1
    }

    public enum UploadModuleSource
    {
        ProjectDucument = 1
    }

    public enum UploadType
    {
        General = 1
    }

    public enum UploadDBHitRequired
    {
        /// <summary>
        /// These values are set explicitly, so their numbers stay fixed if members are added.
        /// </summary>
        No = 0,
        Yes = 1
    }

    /// <summary>
    /// Uploads one segment of a file to the upload handler.
    /// </summary>
    public interface IFileUploader
    {
        event System.EventHandler UploadFinished;

        void StartUploadAsync(string initParams);

        void CancelUpload();
    }
}
