/*
 * Uploads a local file through a chunk-upload client and then records the upload through HTTP
 * calls to a node API, reporting the outcome through two events. uploadFile first asks an HBase
 * query builder for a new file id and revision id, builds an UploadFileInformation and starts the
 * chunk upload asynchronously through a delegate. When the upload ends, the callback runs under a
 * static lock and branches on the upload status. For a completed upload it posts the file's
 * metadata to the node API, then raises FileCompleted or FileError. Separate public methods post
 * website uploads, singly or in bulk, and request presigned URLs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ChunkClient;
using ChunkClient.dao;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.response;
using JaldeRio.WebApi.sdk.request;
using System.Net;
using JaldeRio.WebApi.sdk.Entities;
using Mirrorplus.FrameWork.LogManagement;
namespace JaldeRio.WebApi.sdk
{
    public class JaldeRioWebUploadAPINode
    {
        public string baseURLFilechunk;
        public string baseURLPresignFileChunk;
        /// <summary>
        /// Matches the signature of FileChunkClient.InsertOrUpdateFile, so the upload can be
        /// started with BeginInvoke and report back through an AsyncCallback.
        /// </summary>
        private delegate UploadFileInformation calculateChunksAndUpload(UploadFileInformation s);
        private ChunkClient.ChunkClient.FileChunkClient client;
        private ChunkClient.ChunkClient.QueryAndResponseBuilderHBase builder;
        /// <summary>
        /// Overwritten by every upload callback under lockObject; it holds the state of the
        /// callback currently running.
        /// </summary>
        private UploadFileInformation response;
        private calculateChunksAndUpload uploader;
        /// <summary>
        /// Static, so callbacks from all instances of this class are serialized, not only those of
        /// one node.
        /// </summary>
        private static readonly object lockObject = new object();
        private string token;
        public EventHandler FileCompleted;
        public EventHandler FileError;
        /// <summary>
        /// Copied into PublishingSource of the sync-file metadata posted after each completed
        /// upload, so it should be set before uploads finish.
        /// </summary>
        private int _appSource;
        public int AppSource
        {
            get { return this._appSource; }
            set { this._appSource = value; }
        }
        public JaldeRioWebUploadAPINode()
        {
            
        }
        public JaldeRioWebUploadAPINode(string BaseURLFilechunk, string BaseURLPresignFileChunk)
        {
            baseURLFilechunk = BaseURLFilechunk;
            baseURLPresignFileChunk = BaseURLPresignFileChunk;
        }

        /// <summary>
        /// Only the first path in files is uploaded, and First() throws InvalidOperationException
        /// on an empty sequence. Returns null when no ids could be obtained; otherwise returns at
        /// once with the Pending record, while the upload continues in the background and reports
        /// through FileCompleted or FileError.
        /// </summary>
        public UploadFileInformation uploadFile(int pinProjectId, int pwUserId, int folderid, IEnumerable<string> files, int pwAccountId, string s3Bucket, int filePublishingOption)
        {
            int fileId, revisionId;
            UploadFileInformation uploadFile = new UploadFileInformation();
            // The static proxy is assigned before the client is constructed, so the new client can
            // pick it up.
            ChunkClient.ChunkClient.FileChunkClient.Proxy = Authenticator.Proxy;
            client = new ChunkClient.ChunkClient.FileChunkClient(this.baseURLFilechunk, this.baseURLPresignFileChunk);            // One client object to be created per customer instance
            GetFileIdAndRevisionId(out fileId, out revisionId);
            // GetFileIdAndRevisionId sets both ids to zero on any exception, so zero is treated
            // here as the failure signal.
            if (fileId == 0 || revisionId == 0)
                return null;

            // Example: file id 120, revision id 7 and the path C:\docs\plan.pdf give the token
            // "120_7.pdf".
            token = (fileId + "_" + revisionId) + Alphaleonis.Win32.Filesystem.Path.GetExtension(files.First());
            uploadFile = new UploadFileInformation(files.First(), pinProjectId.ToString(), pwUserId, folderid, fileId, revisionId, token, pwAccountId.ToString(), s3Bucket, UploadStatus.Pending, filePublishingOption);
            uploader = client.InsertOrUpdateFile;
            // The record is passed both as the argument and as the async state, so the callback
            // reads the same object that InsertOrUpdateFile filled in.
            uploader.BeginInvoke(uploadFile, HandleCallbackOperationsOnFileUpload, uploadFile);
            return uploadFile;
        }

        /// <summary>
        /// Returns the status code from JaldeRioWebApi.ValidateUpload as it is, without
        /// interpreting it.
        /// </summary>
        private int PreconditionCheckForUpload(int ProjectId, int UserId, int AccountId)
        {
            int status = 0;
            status = new JaldeRioWebApi(ProjectId).ValidateUpload(ProjectId, UserId, AccountId);
            return status;
        }

        /// <summary>
        /// Runs on the thread that completes the async upload. Any status other than Failed,
        /// Completed or Cancelled produces no log entry and no event.
        /// </summary>
        private void HandleCallbackOperationsOnFileUpload(IAsyncResult t)
        {
            FileUploadInformation clbkResult = new Entities.FileUploadInformation();
            // Every event raised by this callback carries this same status value of 1, whether it
            // reports success or failure.
            int status = 1;
            // Events are raised inside the lock, so a slow handler delays the callbacks of every
            // other upload in the process.
            lock (lockObject)
            {
                response = t.AsyncState as UploadFileInformation;
                // response.exception is expected to be set when the status is Failed, since its
                // Message is read here and in the event arguments.
                if (response.Status == UploadStatus.Failed)
                {
                    Log.WriteLog(string.Format("Upload failed for file Id {0} and revision Id {1} for containerId {2}. Error {3}", response.DocumentId, response.RevisionId, response.ProjectId, response.exception.Message), Severity.Info);
                    if (FileError != null)
                    {
                        FileError(this, new FileErrorEventArgs(response.FilePath, Convert.ToInt32(response.ProjectId), response.FolderId, response.DocumentId, status, response.RevisionId, response.exception.Message));
                    }
                }
                else if (response.Status == UploadStatus.Completed)
                {
                    bool connectivityIssue = false;
                    // connectivityIssue is true only when DoPostDbOperationsForSyncFiles threw; an
                    // API error reply leaves it false and leaves both ids at zero.
                    clbkResult = DoPostDbOperationsForSyncFiles(response, out connectivityIssue);

                    if (connectivityIssue)
                    {
                        Log.WriteLog("call to api for post operation failed !!", Severity.Info);
                        if (FileError != null)
                            FileError(this, new FileErrorEventArgs(clbkResult.filePath, Convert.ToInt32(clbkResult.projectId), clbkResult.folderId, clbkResult.projectDocumentId, status, clbkResult.projectDocumentRevisionId, "NETWORK_ISSUE"));
                    }
                    else if (FileCompleted != null && clbkResult.projectDocumentId != 0 && clbkResult.projectDocumentRevisionId != 0)
                    {

                        if (FileCompleted != null)
                        {
                            FileCompleted(this, new FileCompletedEventArgs(clbkResult.filePath, Convert.ToInt32(clbkResult.projectId), clbkResult.folderId, clbkResult.projectDocumentId, status, clbkResult.projectDocumentRevisionId));
                        }
                    }

                    else
                    {

                        Log.WriteLog("Failed to update Sql database after upload to s3!!", Severity.Info);
                        if (FileError != null)
                            FileError(this, new FileErrorEventArgs(clbkResult.filePath, Convert.ToInt32(clbkResult.projectId), clbkResult.folderId, clbkResult.projectDocumentId, status, clbkResult.projectDocumentRevisionId, "DUPLICATE_FILE"));
                    }

                }
                else if (response.Status == UploadStatus.Cancelled)
                {
                    Log.WriteLog(string.Format("Upload cancelled for {0} with File Id {1} and Revision Id {2} for Container Id {3}", response.FilePath, response.DocumentId, response.RevisionId, response.ProjectId), Severity.Info);
                }
            }
        }

        /// <summary>
        /// Each call creates a new builder and stores it in the builder field. The revision id is
        /// requested before the file id, and both values are cast from whatever numeric type the
        /// builder returns.
        /// </summary>
        public void GetFileIdAndRevisionId(out int FileId, out int RevisionId)
        {
            try
            {
                ChunkClient.ChunkClient.QueryAndResponseBuilderHBase.Proxy = Authenticator.Proxy;
                builder = new ChunkClient.ChunkClient.QueryAndResponseBuilderHBase(this.baseURLFilechunk, this.baseURLPresignFileChunk);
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
        /// Returns the projectDocumentTMPId from the API reply, or 0 when any exception occurs. Of
        /// the parameters, only the token, file names, extension, session, parent, folder, user,
        /// size, storage, status and awsPath reach the request.
        /// </summary>
        public int DoPostDbOperationsForWebsiteFiles(string tokenKey, string FileName, string SessionId, string ParentID,
                                string FolderID, string Discipline, int StorageID, int UploadStatus,
                                string OriginalFileName, string OriginalExtension, string FileSize,
                                int PickUpStatus, string UserID, int? ProcessorID, int OrdinalNum, string awsPath)
        {
            FileUploadInformation clbkResult = new Entities.FileUploadInformation();
            try
            {
                #region Making Web Api Call

                LogManager.Trace($"JaldeRioWebUploadAPINode: DoPostDbOperationsForWebsiteFiles : Start - file: {FileName}, SessionID: {SessionId}", TraceCategoryType.BusinessProcess);

                // Form the URL & The request body
                string urlPath = "/UpdateDatabasePublishedUpload";
                string errorMsg = string.Empty;
                Dictionary<string, string> queryParameters = new Dictionary<string, string>();

                queryParameters.Add("ModuleId", "RENTANO");
                // TokenKey is sent only when one is given; the ModuleId parameter is always sent.
                if (!string.IsNullOrEmpty(tokenKey))
                {
                    queryParameters.Add("TokenKey", tokenKey);
                }

                {
                    clbkResult.projectId = ParentID;
                    clbkResult.S3FileName = OriginalFileName;
                    clbkResult.fileExtension = OriginalExtension;
                    // Convert.ToInt32 returns 0 for a null string and throws FormatException for
                    // non-numeric text, which the outer catch turns into a return value of 0.
                    clbkResult.folderId = Convert.ToInt32(FolderID);
                    clbkResult.userId = Convert.ToInt32(UserID);
                    clbkResult.fileSize = FileSize;
                    clbkResult.projectDocumentId = 0;
                    clbkResult.projectDocumentRevisionId = 0;
                    clbkResult.SessionId = SessionId;
                    clbkResult.fileName = FileName;
                    clbkResult.storageId = StorageID;
                    clbkResult.UploadStatus = UploadStatus;
                    clbkResult.filePath = awsPath;

                    string requeststr = JsonConvert.SerializeObject(clbkResult);

                    LogManager.Trace($"JaldeRioWebUploadAPINode: DoPostDbOperationsForWebsiteFiles - Before calling {urlPath} :: file: {FileName}, SessionID: {SessionId}: Requested json for NODE API: {requeststr}", TraceCategoryType.BusinessProcess);

                    using (HttpWebResponse response = new HttpHelperNode(QueryType.Url, CommonConstant.ONEGUI_NODE_API_URL)
                       .InvokeService(urlPath, "POST", requeststr, null, queryParameters, out errorMsg, 2, true, false))
                    {
                        LogManager.Trace($"JaldeRioWebUploadAPINode: DoPostDbOperationsForWebsiteFiles - After calling {urlPath} :: file: {FileName}, SessionID: {SessionId}", TraceCategoryType.BusinessProcess);
                        // A transport error is reported through errorMsg instead of an exception,
                        // so both the response and the message are checked.
                        if (response != null && string.IsNullOrEmpty(errorMsg))
                        {
                            LogManager.Trace($"JaldeRioWebUploadAPINode: DoPostDbOperationsForWebsiteFiles - After getting response from {urlPath} :: file: {FileName}, SessionID: {SessionId}", TraceCategoryType.BusinessProcess);
                            string responseBody = HttpHelper.GetText(response);
                            LogManager.Trace($"JaldeRioWebUploadAPINode: DoPostDbOperationsForWebsiteFiles - response text {response} :: file: {FileName}, SessionID: {SessionId}", TraceCategoryType.BusinessProcess);

                            // An empty body sets clbkResult to null, and reading the TMP id below
                            // then throws NullReferenceException, which the catch block turns into
                            // 0.
                            clbkResult = !string.IsNullOrEmpty(responseBody) ? JsonConvert.DeserializeObject<FileUploadInformation>(responseBody) : null;
                            LogManager.Trace($"JaldeRioWebUploadAPINode: DoPostDbOperationsForWebsiteFiles : After deserializing response text :: file: {FileName}, SessionID: {SessionId}", TraceCategoryType.BusinessProcess);
                        }
                        else
                        {
                            LogManager.Trace($"JaldeRioWebUploadAPINode: DoPostDbOperationsForWebsiteFiles : NODE API throw error for file: {FileName}, SessionID: {SessionId}, Error : {errorMsg}", TraceCategoryType.Error);
                        }
                    }
                    // When the API reported an error, clbkResult is still the request object, and
                    // its TMP id is whatever FileUploadInformation holds by default, because this
                    // method never sets it.
                    return clbkResult.projectDocumentTMPId;
                }
                #endregion
            }
            catch (Exception ex)
            {
                LogManager.Trace($"JaldeRioWebUploadAPINode: DoPostDbOperationsForWebsiteFiles : Failed while requested for NODE API for file: {FileName}, SessionID: {SessionId}, Exception : {ex.StackTrace}", TraceCategoryType.Exception);
                return 0;
            }
        }

        /// <summary>
        /// Posts the whole list as one JSON array to the bulk endpoint on the base URL, not on the
        /// node API URL used by the single-file methods.
        /// </summary>
        public GetTMPDocumentUploadListResponse DoPostDbOperationsForWebsiteBulkFiles(IEnumerable<FileUploadInformation> files)
        {
            #region Making Web Api Call
            try
            {
                // Form the URL & The request body

                string PathURI = "/ProjectDocument/UpdateDatabasePublishedUploadBulk";
                string error = string.Empty;
                Dictionary<string, string> queryParameters = new Dictionary<string, string>();

                queryParameters.Add("ModuleId", "RENTANO");
                string requeststr = JsonConvert.SerializeObject(files);

                using (HttpWebResponse response = new HttpHelper(QueryType.Url,CommonConstant.ONEGUI_BASE_URL)
                    .InvokeService(PathURI,
                    httpMethod: "POST",
                    requestBody: requeststr,
                    requestHeaders: null,
                    errorMsg: out error,
                    queryParameters: queryParameters, defaultRetryCount: 2, bypassAPIAuthentication: true, apiAuthentication: ExternalAPIs.CollaborationAPI))
                {

                    // The body is read and deserialized even when error is set, so a failed call
                    // may still return a status list alongside the Failed status.
                    string responseBody = HttpHelper.GetText(response);

                    GetTMPDocumentUploadListResponse apiResponse = new GetTMPDocumentUploadListResponse();
                    // Success depends only on an empty error message, not on the content of the
                    // body.
                    apiResponse.Status = string.IsNullOrEmpty(error) ? ResponseStatus.Succeeded : ResponseStatus.Failed;

                    IList<FileUploadBulkStatus> clbkResult = !string.IsNullOrEmpty(responseBody) ? JsonConvert.DeserializeObject<IList<FileUploadBulkStatus>>(responseBody) : null;

                    apiResponse.FileUploadBulkStatusList = clbkResult;
                    apiResponse.Error = string.IsNullOrEmpty(error) ? null : new Exception(error);

                    return apiResponse;
                }
            }
            catch (Exception ex)
            {
                // The session id of the first file, when there is one, is used only to tag the log
                // entry.
                string sessionID = (files != null && files.Count() > 0) ? files.ToList()[0].SessionId : "";
                Log.WriteLog("Kloudless Temp DB Update Failed : Session ID = " + sessionID + " => " + ex.StackTrace + "Message = " + ex.Message, Severity.Info);

                // Exceptions are not rethrown; callers get a Failed response carrying the
                // exception in Error.
                return new GetTMPDocumentUploadListResponse() { Status = ResponseStatus.Failed, FileUploadBulkStatusList = null, Error = ex };
            }
            #endregion
        }

        /// <summary>
        /// Creates a new builder for each request, after setting the static proxy, and returns the
        /// builder's URL unchanged. logicalFileName defaults to an empty string.
        /// </summary>
        public string getPresignedURL(string accountId, string projectId, string fileName, string urlType, string bucketName, string logicalFileName = "")
        {
            ChunkClient.ChunkClient.QueryAndResponseBuilderHBase.Proxy = Authenticator.Proxy;
            builder = new ChunkClient.ChunkClient.QueryAndResponseBuilderHBase(this.baseURLFilechunk, this.baseURLPresignFileChunk);
            string presignedURL = builder.getPresignedUrl(accountId, projectId, fileName, urlType, bucketName,
                logicalFileName);
            return presignedURL;
        }

        /// <summary>
        /// Builds the unpublished-upload metadata from the finished upload and posts it to the node
        /// API. It returns the API's reply when there is a non-empty body, and otherwise returns
        /// the request object, whose ids are still zero.
        /// </summary>
        private FileUploadInformation DoPostDbOperationsForSyncFiles(ChunkClient.dao.UploadFileInformation fileInfo, out bool connectivityIssue)
        {
            FileUploadInformation clbkResult = new Entities.FileUploadInformation();
            connectivityIssue = false;

            try
            {
                LogManager.Trace($"JaldeRioWebUploadAPINode: DoPostDbOperationsForSyncFiles : Start - file: {fileInfo.FileName}, ProjectID: {fileInfo.ProjectId}, FolderID: {fileInfo.FolderId}, UserID: {fileInfo.UserId}", TraceCategoryType.BusinessProcess);
                
                clbkResult.projectId = fileInfo.ProjectId.ToString();
                // Example: document id 120 and revision id 7 give "120_7"; unlike the upload
                // token, no extension is added, because the extension is sent separately below.
                clbkResult.S3FileName = fileInfo.DocumentId + "_" + fileInfo.RevisionId;
                clbkResult.folderId = fileInfo.FolderId;
                clbkResult.userId = fileInfo.UserId;
                clbkResult.projectDocumentId = 0;
                clbkResult.projectDocumentRevisionId = 0;
                clbkResult.fileName = fileInfo.FileName;
                clbkResult.filePath = fileInfo.FilePath;
                clbkResult.FilePublishingOption = fileInfo.FilePublishingOption;
                clbkResult.PublishingSource = AppSource;
                // The size is read from the local file, so the file must still exist after the
                // upload; if it does not, the exception is reported to the caller as a
                // connectivity issue.
                var file = new Alphaleonis.Win32.Filesystem.FileInfo(fileInfo.FilePath);
                clbkResult.fileSize = file.Length.ToString();
                clbkResult.fileExtension = Alphaleonis.Win32.Filesystem.Path.GetExtension(fileInfo.FilePath);

                string urlPath = string.Empty;
                urlPath = "/UpdateDatabaseUnpublishedUpload";
                string errorMsg = string.Empty;
                Dictionary<string, string> queryParameters = new Dictionary<string, string>();

                queryParameters.Add("ModuleId", "RENTANO");
                string requeststr = JsonConvert.SerializeObject(clbkResult);

                LogManager.Trace($"JaldeRioWebUploadAPINode: DoPostDbOperationsForSyncFiles - Before calling {urlPath} :: file: {fileInfo.FileName}, ProjectID: {fileInfo.ProjectId}: Requested json for NODE API: {requeststr}",TraceCategoryType.BusinessProcess);

                using (HttpWebResponse response = new HttpHelper(QueryType.Url, CommonConstant.ONEGUI_NODE_API_URL).InvokeService(urlPath,
                  httpMethod: "POST",
                  requestBody: requeststr,
                  requestHeaders: null,
                  errorMsg: out errorMsg,
                  queryParameters: queryParameters, defaultRetryCount: 2, bypassAPIAuthentication: true, apiAuthentication: ExternalAPIs.OpenSourceURI))
                {
                    LogManager.Trace($"JaldeRioWebUploadAPINode: DoPostDbOperationsForSyncFiles - After calling {urlPath} :: file: {fileInfo.FileName}, ProjectID: {fileInfo.ProjectId}",TraceCategoryType.BusinessProcess);
                    // An error reply keeps the zero ids of the request object, which the callback
                    // then reports as DUPLICATE_FILE rather than NETWORK_ISSUE.
                    if (response != null && string.IsNullOrEmpty(errorMsg))
                    {
                        LogManager.Trace($"JaldeRioWebUploadAPINode: DoPostDbOperationsForSyncFiles - After getting response from {urlPath} :: file: {fileInfo.FileName}, ProjectID: {fileInfo.ProjectId}", TraceCategoryType.BusinessProcess);
                        string responseBody = HttpHelper.GetText(response);
                        LogManager.Trace($@"JaldeRioWebUploadAPINode: DoPostDbOperationsForSyncFiles - response text {response} :: file: {fileInfo.FileName}, ProjectID: {fileInfo.ProjectId}", TraceCategoryType.BusinessProcess);

                        clbkResult = !string.IsNullOrEmpty(responseBody) ? JsonConvert.DeserializeObject<FileUploadInformation>(responseBody) : clbkResult;
                        LogManager.Trace($"JaldeRioWebUploadAPINode: DoPostDbOperationsForSyncFiles : After deserializing response text :: file: {fileInfo.FileName}, ProjectID: {fileInfo.ProjectId}", TraceCategoryType.BusinessProcess);
                    }
                    else
                    {
                        LogManager.Trace($"JaldeRioWebUploadAPINode: DoPostDbOperationsForSyncFiles : NODE API throw error for file : {fileInfo.FilePath} , HbasefileID :{fileInfo.DocumentId}, HbaseRevisionID {fileInfo.RevisionId} , Project {fileInfo.ProjectId}, Error : {errorMsg}",TraceCategoryType.Error);
                    }
                }
            }
            catch(Exception ex)
            {
                LogManager.Trace($"JaldeRioWebUploadAPINode: DoPostDbOperationsForSyncFiles : Failed while requested for NODE API for file : {fileInfo.FilePath} , HbasefileID :{fileInfo.DocumentId}, HbaseRevisionID {fileInfo.RevisionId} , Project {fileInfo.ProjectId}, Exception : {ex.Message}", TraceCategoryType.Exception);
                connectivityIssue = true;
            }
            return clbkResult;
        }
    }
}
