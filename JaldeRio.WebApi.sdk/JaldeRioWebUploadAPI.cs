/*
 * Uploads files in chunks through ChunkClient and records the results with the collaboration
 * service. An upload first gets a file id and revision id from the chunk service and builds a
 * token from them. It then runs the chunk client's InsertOrUpdateFile on a background task, whose
 * continuation reads the finished UploadFileInformation. For a completed upload the continuation
 * posts a database record and then raises FileCompleted or FileError. Sync-client uploads are kept
 * in a token-keyed dictionary so they can be cancelled. The chunk-service base URLs must be set,
 * through the constructor or the public fields, before any upload, id or presigned-URL call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Alphaleonis.Win32.Filesystem;
using JaldeRio.WebApi.sdk.Entities;
using dao = ChunkClient.dao;
using LogManagement = Mirrorplus.FrameWork.LogManagement;

namespace JaldeRio.WebApi.sdk
{
    public class JaldeRioWebUploadAPI
    {
        /// <summary>
        /// Raised from the upload continuation on a pool thread, inside the shared lock, when the
        /// record was stored with nonzero document and revision ids.
        /// </summary>
        public EventHandler FileCompleted;
        /// <summary>
        /// Raised with the upload's error message when the transfer failed, or with NETWORK_ISSUE
        /// or DUPLICATE_FILE when recording a completed upload did not succeed.
        /// </summary>
        public EventHandler FileError;
        /// <summary>
        /// Passed, with baseURLPresignFileChunk, to every FileChunkClient and
        /// QueryAndResponseBuilderHBase created here; the parameterless constructor leaves both
        /// null.
        /// </summary>
        public String baseURLFilechunk;
        public String baseURLPresignFileChunk;
        private delegate dao.UploadFileInformation calculateChunksAndUpload(dao.UploadFileInformation s);
        /// <summary>
        /// Overwritten by each call of the IEnumerable overload of uploadFile; the sync overload
        /// uses a local client instead.
        /// </summary>
        private ChunkClient.ChunkClient.FileChunkClient client;
        private ChunkClient.ChunkClient.QueryAndResponseBuilderHBase builder;
        /// <summary>
        /// Static, so the continuations and the uploads dictionary of all instances share one lock
        /// and their callbacks run one at a time.
        /// </summary>
        private static readonly object lockObject = new object();
        /// <summary>
        /// The UploadFileInformation most recently handled by the continuation, reassigned under
        /// the lock each time.
        /// </summary>
        private dao.UploadFileInformation response;
        private calculateChunksAndUpload uploader;
        /// <summary>
        /// Last token built by the IEnumerable overload of uploadFile, e.g. "12_7.pdf" for file id
        /// 12, revision 7 and a .pdf file.
        /// </summary>
        private string token;
        /// <summary>
        /// Sync uploads keyed by FileToken, read by CancelUploadByToken and touched only under
        /// lockObject. Entries no longer in progress are dropped only when the next sync upload is
        /// added.
        /// </summary>
        private readonly Dictionary<string, dao.UploadFileInformation> uploads = new Dictionary<string, dao.UploadFileInformation>();

        private int _appSource;
        /// <summary>
        /// Sent as PublishingSource when a completed sync upload is recorded.
        /// </summary>
        public int AppSource
        {
            get
            {
                return this._appSource;
            }
            set
            {
                this._appSource = value;
            }
        }

        public JaldeRioWebUploadAPI() { }

        public JaldeRioWebUploadAPI(string BaseURLFilechunk, string BaseURLPresignFileChunk)
        {
            baseURLFilechunk = BaseURLFilechunk;
            baseURLPresignFileChunk = BaseURLPresignFileChunk;
        }

        /// <summary>
        /// Starts a background upload of only the first path in files, so files must not be empty.
        /// The other arguments go into the UploadFileInformation that travels to the continuation.
        /// Returns null, before any upload starts, when no ids could be had.
        /// </summary>
        public dao.UploadFileInformation uploadFile(int pinProjectId, int pwUserId, int folderid, IEnumerable<string> files,
            int pwAccountId, string s3Bucket, int filePublishingOption)
        {
            int fileId, revisionId;
            dao.UploadFileInformation info = new dao.UploadFileInformation();
            ChunkClient.ChunkClient.FileChunkClient.Proxy = Authenticator.Proxy;
            client = new ChunkClient.ChunkClient.FileChunkClient(baseURLFilechunk, baseURLPresignFileChunk);
            GetFileIdAndRevisionId(out fileId, out revisionId);
            // GetFileIdAndRevisionId reports failure as zero ids.
            if (fileId == 0 || revisionId == 0) { return null; }
            token = fileId + "_" + revisionId + Path.GetExtension(files.First());
            info = new dao.UploadFileInformation(files.First(), pinProjectId.ToString(), pwUserId, folderid, fileId,
                revisionId, token, pwAccountId.ToString(), s3Bucket, dao.UploadStatus.IN_PROGRESS, 
                filePublishingOption);
            uploader = client.InsertOrUpdateFile;
            // The info object is the task's state, so the continuation reaches this same instance
            // through AsyncState and sees the status the chunk client left on it.
            Task.Factory.StartNew(s => uploader((dao.UploadFileInformation)s), info).ContinueWith(HandleCallbackOperationsOnFileUpload);
            return info;
        }

        /// <summary>
        /// Asks the main API, using Authenticator's key, whether a file of FileSize may be uploaded
        /// to the project; a new JaldeRioApi is made per call.
        /// </summary>
        public bool PreconditionCheckForUpload(int ProjectId, long FileSize)
        {
            JaldeRioApi handler = new JaldeRioApi(Authenticator.ApiKey);
            return handler.ValidateUpload(ProjectId, FileSize);
        }

        /// <summary>
        /// Runs once per upload after its task ends. t is the finished task, whose AsyncState is
        /// the UploadFileInformation given to StartNew. Only the FAILED, COMPLETED and CANCELLED
        /// statuses are acted on, and any other status does nothing.
        /// </summary>
        private void HandleCallbackOperationsOnFileUpload(IAsyncResult t)
        {
            JaldeRio.WebApi.sdk.Entities.FileUploadInformation fileInfo
                = new JaldeRio.WebApi.sdk.Entities.FileUploadInformation();
            // Every event raised here carries ordinal 1.
            int ordinalNum = 1;

            lock (lockObject)
            {
                response = t.AsyncState as dao.UploadFileInformation;
                if (response.Status == dao.UploadStatus.FAILED)
                {
                    Log.WriteLog(string.Format("Upload failed for file Id {0} and revision Id {1} for containerId {2}. Error {3}", response.DocumentId, response.RevisionId, response.ProjectId, response.exception.Message), Severity.Info);
                    if (FileError != null)
                    {
                        FileError(this, new FileErrorEventArgs(response.FilePath, Convert.ToInt32(response.ProjectId), response.FolderId, response.DocumentId, ordinalNum, response.RevisionId, response.exception.Message));
                    }
                }
                else if (response.Status == dao.UploadStatus.COMPLETED)
                {
                    bool connectivityIssue = false;
                    // A null result, from an empty reply body, is replaced by a record holding
                    // only path, project and folder, so the id check below sends it to FileError.
                    fileInfo = DoPostDbOperationsForSyncFiles(response, out connectivityIssue) ?? new JaldeRio.WebApi.sdk.Entities.FileUploadInformation { filePath = response.FilePath, projectId = response.ProjectId.ToString(), folderId = response.FolderId };
                    // True only when DoPostDbOperationsForSyncFiles threw, for example because the
                    // local file could no longer be read or the request itself failed.
                    if (connectivityIssue)
                    {
                        Log.WriteLog("call to api for post operation failed !!", Severity.Info);
                        if (FileError != null)
                        {
                            FileError(this, new FileErrorEventArgs(fileInfo.filePath, Convert.ToInt32(fileInfo.projectId), fileInfo.folderId, fileInfo.projectDocumentId, ordinalNum, fileInfo.projectDocumentRevisionId, "NETWORK_ISSUE"));
                        }
                        return;
                    }
                    // The reply must carry both a document id and a revision id. A record with
                    // either still zero, as when the request got an error and the unchanged
                    // request object came back with its ids at 0, ends in FileError with
                    // DUPLICATE_FILE.
                    if (FileCompleted != null && fileInfo.projectDocumentId != 0 && fileInfo.projectDocumentRevisionId != 0)
                    {
                        if (FileCompleted != null)
                        {
                            FileCompleted(this, new FileCompletedEventArgs(fileInfo.filePath, Convert.ToInt32(fileInfo.projectId), fileInfo.folderId, fileInfo.projectDocumentId, ordinalNum, fileInfo.projectDocumentRevisionId));
                        }
                    }
                    else
                    {
                        Log.WriteLog("Failed to update Sql database after upload to s3!!", Severity.Info);
                        if (FileError != null)
                        {
                            FileError(this, new FileErrorEventArgs(fileInfo.filePath, Convert.ToInt32(fileInfo.projectId), fileInfo.folderId, fileInfo.projectDocumentId, ordinalNum, fileInfo.projectDocumentRevisionId, "DUPLICATE_FILE"));
                        }
                    }
                }
                else if (response.Status == dao.UploadStatus.CANCELLED)
                {
                    // Cancellation is only logged; neither event is raised.
                    Log.WriteLog(string.Format("Upload cancelled for {0} with File Id {1} and Revision Id {2} for Container Id {3}", response.FilePath, response.DocumentId, response.RevisionId, response.ProjectId), Severity.Info);
                }
            }
        }

        /// <summary>
        /// Asks a new QueryAndResponseBuilderHBase for a revision id and then a file id. Any
        /// exception from either call sets both outputs to 0 and is logged, so callers test for
        /// zero instead of catching.
        /// </summary>
        public void GetFileIdAndRevisionId(out int FileId, out int RevisionId)
        {
            try
            {
                ChunkClient.ChunkClient.QueryAndResponseBuilderHBase.Proxy = Authenticator.Proxy;
                builder = new ChunkClient.ChunkClient.QueryAndResponseBuilderHBase(baseURLFilechunk, baseURLPresignFileChunk);
                RevisionId = (int)builder.getRevisionId();
                FileId = (int)builder.getFileId();
            }
            catch (Exception ex)
            {
                FileId = 0;
                RevisionId = 0;
                Log.WriteLog(ex.StackTrace + "Message = " + ex.Message, Severity.Info);
            }
        }

        /// <summary>
        /// Records a website upload with the collaboration service and returns the
        /// projectDocumentTMPId from its reply, or 0 when anything throws.
        /// </summary>
        public int DoPostDbOperationsForWebsiteFiles(string FileName,
                                                     string SessionId,
                                                     string ParentID,
                                                     string FolderID,
                                                     string Discipline,
                                                     int StorageID,
                                                     int UploadStatus,
                                                     string OriginalFileName,
                                                     string OriginalExtension,
                                                     string FileSize,
                                                     int PickUpStatus,
                                                     string UserID,
                                                     int? ProcessorID,
                                                     int OrdinalNum)
        {
            FileUploadInformation fileInfo = new FileUploadInformation();
            try
            {
                LogManagement.LogManager.Trace("JaldeRioWebUploadAPI: DoPostDbOperationsForWebsiteFiles : Line No " + "200", LogManagement.TraceCategoryType.Application, new string[] { FileName, SessionId });
                string serviceResource = "/ProjectDocument/UpdateDatabasePublishedUpload";
                string error = string.Empty;
                Dictionary<string, string> additionalHeadersValue = new Dictionary<string, string>();
                additionalHeadersValue.Add("ModuleId", "RENTANO");

                fileInfo.projectId = ParentID;
                fileInfo.S3FileName = OriginalFileName;
                fileInfo.fileExtension = OriginalExtension;
                // Convert.ToInt32 gives 0 for a null FolderID or UserID and throws FormatException
                // for non-numeric text, which the catch turns into a return of 0.
                fileInfo.folderId = Convert.ToInt32(FolderID);
                fileInfo.userId = Convert.ToInt32(UserID);
                fileInfo.fileSize = FileSize;
                fileInfo.projectDocumentId = 0;
                fileInfo.projectDocumentRevisionId = 0;
                fileInfo.SessionId = SessionId;
                fileInfo.fileName = FileName;
                fileInfo.storageId = StorageID;
                fileInfo.UploadStatus = UploadStatus;

                var json = Newtonsoft.Json.JsonConvert.SerializeObject(fileInfo);
                HttpHelper ifcHttpHelper = new HttpHelper(3, "");
                using (var response = ifcHttpHelper.InvokeService(serviceResource,
                                                                    "POST",
                                                                    json,
                                                                    null, //token
                                                                    additionalHeadersValue,
                                                                    out error,
                                                                    2,
                                                                    true, ExternalAPIs.CollaborationAPI))
                {
                    // When the call reports an error or gives no response, fileInfo stays the
                    // request object built above, and its projectDocumentTMPId, never set here, is
                    // returned as it stands.
                    if (response != null && string.IsNullOrEmpty(error))
                    {
                        string outputJson = HttpHelper.GetText(response);
                        if (!string.IsNullOrEmpty(outputJson))
                        {
                            fileInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<FileUploadInformation>(outputJson);
                        }
                        else
                        {
                            // An empty body leaves fileInfo null, so reading projectDocumentTMPId
                            // below throws and the catch returns 0.
                            fileInfo = null;
                        }
                    }
                }
                return fileInfo.projectDocumentTMPId;
            }
            catch (Exception ex)
            {
                LogManagement.LogManager.Trace("JaldeRioWebUploadAPI: DoPostDbOperationsForWebsiteFiles : Line No " + "233", LogManagement.TraceCategoryType.Error, new string[] { ex.Message});
                return 0;
            }
        }

        /// <summary>
        /// Records many website uploads in one request: the whole collection is serialized as one
        /// JSON array and the reply is read as a list of FileUploadBulkStatus. Status follows the
        /// error text from HttpHelper, so a reply with an error is Failed even if it parsed, and an
        /// empty body gives a null list.
        /// </summary>
        public GetTMPDocumentUploadListResponse DoPostDbOperationsForWebsiteBulkFiles(IEnumerable<FileUploadInformation> files)
        {
            try
            {
                string serviceResource = "/ProjectDocument/UpdateDatabasePublishedUploadBulk";
                string error = string.Empty;
                Dictionary<string, string> additionalHeadersValue = new Dictionary<string, string>();
                additionalHeadersValue.Add("ModuleId", "RENTANO");
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(files);
                HttpHelper ifcHttpHelper = new HttpHelper(3, "");
                using (HttpWebResponse response = ifcHttpHelper.InvokeService(serviceResource,
                                                                    "POST",
                                                                    json,
                                                                    null,
                                                                    additionalHeadersValue,
                                                                    out error,
                                                                    2,
                                                                    true, ExternalAPIs.CollaborationAPI))
                {
                    string outputJson = HttpHelper.GetText(response);
                    var bulkUploadStatusLists = !string.IsNullOrEmpty(outputJson)
                                                    ? Newtonsoft.Json.JsonConvert.DeserializeObject<IList<FileUploadBulkStatus>>(outputJson)
                                                    : null;
                    return new GetTMPDocumentUploadListResponse
                    {
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        FileUploadBulkStatusList = bulkUploadStatusLists,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error)
                    };
                }
            }
            catch (Exception ex)
            {
                // The session id of the first file, if any, tags the log line; with a null or
                // empty collection it is empty.
                string sessionId = files != null && files.Count() > 0 ? files.ToList()[0].SessionId : "";
                Log.WriteLog("Kloudless Temp DB Update Failed : Session ID = " + sessionId + " => " + ex.StackTrace + "Message = " + ex.Message, Severity.Info);
                return new GetTMPDocumentUploadListResponse
                {
                    Status = ResponseStatus.Failed,
                    FileUploadBulkStatusList = null,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// Asks the chunk service for a presigned URL for one file; SendAsyncLogFileWebAPI passes
        /// "PUT" as urlType and then sends a PUT to the result. Replaces the builder field on each
        /// call.
        /// </summary>
        public string getPresignedURL(string accountId, string projectId, string fileName, string urlType, string bucketName,string logicalFileName = "")
        {
            ChunkClient.ChunkClient.QueryAndResponseBuilderHBase.Proxy = Authenticator.Proxy;
            builder = new ChunkClient.ChunkClient.QueryAndResponseBuilderHBase(baseURLFilechunk, baseURLPresignFileChunk);
            return builder.getPresignedUrl(accountId, projectId, fileName, urlType, bucketName,logicalFileName);
        }

        /// <summary>
        /// Uploads one file of the sync client in the background (FileCompleted / FileError tell how it ended).
        /// </summary>
        /// <param name="containerId">The project id</param>
        /// <param name="userId">The user id</param>
        /// <param name="folderid">The folder id</param>
        /// <param name="file">The local file</param>
        /// <param name="accountId">The account id</param>
        /// <param name="documentId">The document id (0 for a new document)</param>
        /// <param name="s3Bucket">The account's bucket</param>
        /// <param name="token">A "fileId_revisionId" token from GetMultipleFileAndRevisionsId, or empty to get new ids</param>
        /// <param name="uploadLimit">The user's upload limit in KB per second (-1 or 0: no limit)</param>
        /// <returns>The upload's information (its FileToken), or null when no ids could be had</returns>
        public dao.UploadFileInformation uploadFile(string containerId, int userId, int folderid, string file, string accountId, int documentId, string s3Bucket, string token, long uploadLimit = -1)
        {
            int fileId = 0, revisionId = 0;
            // A token such as "12_7" or "12_7.pdf" loses any extension and splits into ["12",
            // "7"]; a null or empty token gives an empty array.
            string[] ids = string.IsNullOrEmpty(token) ? new string[0] : System.IO.Path.GetFileNameWithoutExtension(token).Split('_');
            // Anything other than exactly two integer parts, for example "12" or "a_7", falls back
            // to fetching fresh ids.
            if (ids.Length != 2 || !int.TryParse(ids[0], out fileId) || !int.TryParse(ids[1], out revisionId))
            {
                GetFileIdAndRevisionId(out fileId, out revisionId);
            }
            if (fileId == 0 || revisionId == 0) { return null; }
            ChunkClient.ChunkClient.FileChunkClient.Proxy = Authenticator.Proxy;
            // Each sync upload gets its own client carrying uploadLimit, so concurrent uploads do
            // not share one client.
            var chunkClient = new ChunkClient.ChunkClient.FileChunkClient(baseURLFilechunk, baseURLPresignFileChunk, uploadLimit);
            // The file token always carries the local file's extension, so a passed token "12_7"
            // for "a.pdf" becomes "12_7.pdf", and that is the key CancelUploadByToken must be
            // given.
            var info = new dao.UploadFileInformation(file, containerId, userId, folderid, fileId, revisionId,
                fileId + "_" + revisionId + Path.GetExtension(file), accountId, s3Bucket, dao.UploadStatus.IN_PROGRESS, 0);
            lock (lockObject)
            {
                // Entries no longer IN_PROGRESS are pruned here; the ToList copy is needed because
                // removing while enumerating the dictionary itself would throw. A repeated token
                // replaces the earlier entry.
                foreach (string done in uploads.Where(u => u.Value.Status != dao.UploadStatus.IN_PROGRESS).Select(u => u.Key).ToList()) { uploads.Remove(done); }
                uploads[info.FileToken] = info;
            }
            Task.Factory.StartNew(s => chunkClient.InsertOrUpdateFile((dao.UploadFileInformation)s), info).ContinueWith(HandleCallbackOperationsOnFileUpload);
            return info;
        }

        /// <summary>
        /// Gets ids for the given number of files from the chunk service.
        /// </summary>
        /// <returns>"fileId_revisionId" tokens</returns>
        public IEnumerable<string> GetMultipleFileAndRevisionsId(int fileCount)
        {
            // Stops at the first id request that fails, so fewer than fileCount tokens can come
            // back, and none for a count of zero or less. Tokens have no extension, and uploadFile
            // accepts them as they are.
            var tokens = new List<string>();
            for (int i = 0; i < fileCount; i++)
            {
                int fileId, revisionId;
                GetFileIdAndRevisionId(out fileId, out revisionId);
                if (fileId == 0 || revisionId == 0) { break; }
                tokens.Add(fileId + "_" + revisionId);
            }
            return tokens;
        }

        /// <summary>
        /// Cancels the running upload of the given token.
        /// </summary>
        /// <returns>The cancelled file's path, or empty when no upload of that token runs</returns>
        public string CancelUploadByToken(string fileToken)
        {
            dao.UploadFileInformation info;
            lock (lockObject)
            {
                // An unknown token, or one whose upload already ended or was already cancelled,
                // returns empty; because the check and change share the lock, a second cancel of
                // the same token finds CANCELLED and returns empty.
                if (!uploads.TryGetValue(fileToken, out info) || info.Status != dao.UploadStatus.IN_PROGRESS) { return string.Empty; }
                // This method only marks the status on the shared object that the upload task and
                // its continuation also hold.
                info.Status = dao.UploadStatus.CANCELLED;
            }
            return info.FilePath;
        }

        /// <summary>
        /// Sends the client's log file to the given account's storage in the background.
        /// </summary>
        public void SendAsyncLogFileWebAPI(string containerId, int userId, string fullFilePath, string accountId, string s3Bucket)
        {
            // Returns at once and gives the caller no result; any failure, from the URL request to
            // the PUT, is only logged with the user id.
            Task.Run(() =>
            {
                try
                {
                    string url = getPresignedURL(accountId, containerId, Path.GetFileName(fullFilePath), "PUT", s3Bucket, Path.GetFileName(fullFilePath));
                    var request = (HttpWebRequest)WebRequest.Create(url.Trim());
                    if (Authenticator.Proxy != null)
                        request.Proxy = Authenticator.Proxy;
                    request.Method = "PUT";
                    request.ContentType = "application/octet-stream";
                    // The whole log file is read into memory and written as the request body in
                    // one piece.
                    byte[] data = System.IO.File.ReadAllBytes(fullFilePath);
                    using (var body = request.GetRequestStream())
                    {
                        body.Write(data, 0, data.Length);
                    }
                    // GetResponse sends the request and throws on an error status; the response is
                    // disposed straight away because its body is not needed.
                    using (request.GetResponse())
                    {
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog(string.Format("Sending log file {0} failed for user {1}: {2}", fullFilePath, userId, ex.Message), Severity.Error);
                }
            });
        }

        /// <summary>
        /// Builds the database record for a completed sync upload and posts it. Returns the
        /// service's reply, null for an empty reply, or the request object itself when the call
        /// gives no response or an error. connectivityIssue is set only when something throws, and
        /// then the partly built request object is returned.
        /// </summary>
        private FileUploadInformation DoPostDbOperationsForSyncFiles(dao.UploadFileInformation fileInfo, out bool connectivityIssue)
        {
            FileUploadInformation collaborateFileInformation = new FileUploadInformation();
            connectivityIssue = false;
            try
            {
                collaborateFileInformation.projectId = fileInfo.ProjectId.ToString();
                // The stored name is the ids without extension, e.g. "12_7" for document 12 and
                // revision 7. Both record ids start at 0 and are filled only by the reply.
                collaborateFileInformation.S3FileName = fileInfo.DocumentId + "_" + fileInfo.RevisionId;
                collaborateFileInformation.folderId = fileInfo.FolderId;
                collaborateFileInformation.userId = fileInfo.UserId;
                collaborateFileInformation.projectDocumentId = 0;
                collaborateFileInformation.projectDocumentRevisionId = 0;
                collaborateFileInformation.fileName = fileInfo.FileName;
                collaborateFileInformation.filePath = fileInfo.FilePath;
                collaborateFileInformation.FilePublishingOption = fileInfo.FilePublishingOption;
                collaborateFileInformation.PublishingSource = AppSource;

                // Reading the local file's length throws if the file is gone by now, and that is
                // reported as a connectivity issue.
                FileInfo info = new FileInfo(fileInfo.FilePath);
                collaborateFileInformation.fileSize = info.Length.ToString();
                collaborateFileInformation.fileExtension = Path.GetExtension(fileInfo.FilePath);

                // UseOpenSourceURL picks both the target API and the form of the path below, so
                // the two choices must change together.
                ExternalAPIs apiType = Authenticator.UseOpenSourceURL ?
                                                    ExternalAPIs.OpenSource :
                                                    ExternalAPIs.CollaborationAPI;

                string serviceResource = string.Empty;
                if (Authenticator.UseOpenSourceURL)
                {
                    serviceResource = "/UpdateDatabaseUnpublishedUpload";
                }
                else
                {
                    serviceResource = "/ProjectDocument/UpdateDatabaseUnpublishedUpload";
                }
                string error = string.Empty;
                Dictionary<string, string> additionalHeadersValue = new Dictionary<string, string>();
                additionalHeadersValue.Add("ModuleId", "RENTANO");
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(collaborateFileInformation);
                HttpHelper ifcHttpHelper2 = new HttpHelper(3, "");
                using (var response = ifcHttpHelper2.InvokeService(serviceResource,
                                                                    "POST",
                                                                    json,
                                                                    null, //token
                                                                    additionalHeadersValue,
                                                                    out error,
                                                                    2,
                                                                    true, apiType))
                {
                    if (response != null && string.IsNullOrEmpty(error))
                    {
                        string outputJson = HttpHelper.GetText(response);
                        if (!string.IsNullOrEmpty(outputJson))
                        {
                            collaborateFileInformation = Newtonsoft.Json.JsonConvert.DeserializeObject<FileUploadInformation>(outputJson);
                        }
                        else
                        {
                            collaborateFileInformation = null;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog($"Failed while requested for database entry(api) for file : {fileInfo.FilePath} , HbasefileID :{fileInfo.DocumentId}, HbaseRevisionID {fileInfo.RevisionId} , Project {fileInfo.ProjectId}, Error : {ex.Message}", Severity.Info);
                connectivityIssue = true;
            }

            return collaborateFileInformation;
        }

    }

}
