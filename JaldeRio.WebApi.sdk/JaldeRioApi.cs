/*
 * Wraps a remote file service in typed calls for projects, folders, documents, permissions,
 * account settings and uploads. Most calls fill query, header and body dictionaries, send them
 * through a new HttpHelper's InvokeService, and treat an empty out status string as success; any
 * status text becomes the response's Error and any exception becomes a Failed contract. Listing
 * calls turn the Previous-Page, Next-Page, Max-Page and Content-Range headers into a PageRange.
 * Downloads stream straight to disk, and throttled ones share one static schedule. Uploads go
 * through a FileCollection held in a field until its last file finishes, and its events update the
 * status fields and are passed on as this class's events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using Alphaleonis.Win32.Filesystem;
using JaldeRio.FileAPI;
using JaldeRio.WebApi.sdk.Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Security.Cryptography.X509Certificates;

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// JaldeRioApi
    /// </summary>
    public class JaldeRioApi : IJaldeRioApi
    {
        #region Var

        /// <summary>
        /// Resource paths passed as the first argument of InvokeService. Some calls add a further
        /// segment, such as /ValidateUpload, /Create, /GetAccountBucketInfo or
        /// /GetSecureAppConfigs. Several different operations share one path and differ only in
        /// method, body and query flags.
        /// </summary>
        private const string ProjectFolderResource = "/ProjectFolder";
        private const string PackageItemResource = "/PackageItem";
        private const string ProjectResource = "/Project";
        private const string ProjectDocumentResource = "/ProjectDocument";
        private const string ProjectDocumentUploadResource = "/ProjectDocumentUpload";
        private const string ProjectItemResource = "/ProjectItem";
        private const string PermissionResource = "/Permission";
        private const string ProjectDocumentRevisionResource = "/ProjectDocumentRevision";
        private const string AccountResource = "/Account";
        private const string ProjectSyncResource = "/ProjectSync";
        private const string UserResource = "/User";
        private const string SharedAppSettingsResource = "/SharedAppSettings";

        /// <summary>
        /// Progress figure that GetUploadStatus reports. Only
        /// filesCollection_TotalPercentageChanged writes it, together with uploadedBytes, and it
        /// stops changing once the status is Cancelled.
        /// </summary>
        private long fileUploadProgress;
        /// <summary>
        /// Overall upload state. It starts as Initializing and becomes None when UploadFiles
        /// creates a new collection. Progress events set it to Uploading, every cancel method sets
        /// it to Cancelled, and filesCollection_AllFilesFinished sets Completed or Error unless it
        /// is already Cancelled.
        /// </summary>
        private UploadStatus fileUploadStatus = UploadStatus.Initializing;
        private Exception fileuploadError;
        private string uploadedFilePath = string.Empty;
        private double uploadedBytes;
        private Queue<string> downloadUrls = new Queue<string>();
        /// <summary>
        /// The active upload batch. A second UploadFiles call made while it is non-null adds its
        /// files to the same collection instead of creating a new one.
        /// filesCollection_AllFilesFinished sets it back to null, after which GetFileStatus returns
        /// null and the cancel methods do nothing.
        /// </summary>
        private FileCollection filesCollection;

        // downloads under a limit take turns: when (ms of downloadClock) the bytes read so far by them are due
        private static readonly Stopwatch downloadClock = Stopwatch.StartNew();
        /// <summary>
        /// Shared by every instance and thread, and changed only inside the lock on downloadClock.
        /// It never moves backwards: each throttled block pushes it to the later of its current
        /// value and the clock's time, plus that block's share of the limit.
        /// </summary>
        private static long downloadsDue;

        #endregion Var

        #region Events

        /// <summary>
        /// Represents the method that will handle the Progress event of a JaldeRioApi.
        /// </summary>
        public EventHandler Progress;

        /// <summary>
        /// Represents the method that will handle the Finished event of a details of file banch upload.
        /// </summary>
        public EventHandler Finished;

        /// <summary>
        /// Represents the method that will handle the file start of a details of file banch upload.
        /// </summary>
        public EventHandler FileStarted;

        /// <summary>
        /// Represents the method that will handle the file progress of a details of file banch upload.
        /// </summary>
        public EventHandler FileProgress;

        /// <summary>
        /// Represents the method that will handle the file complete of a details of file banch upload.
        /// </summary>
        public EventHandler FileCompleted;

        /// <summary>
        /// Represents the method that will handle the file error of a details of file banch upload.
        /// </summary>
        public EventHandler FileError;

        /// <summary>
        /// Occurs when a new folder created on demand while uploading file
        /// </summary>
        public EventHandler FolderCreated;

        #endregion Events

        #region Constructor

        /// <summary>
        /// Sets the api key and the service point settings
        /// </summary>
        /// <param name="apiKey">string</param>
        public JaldeRioApi(string apiKey = "")
        {
            // Authenticator is accessed through its type name, so this sets shared state. Creating
            // another JaldeRioApi replaces the key for all instances, and the empty default also
            // overwrites a key set earlier.
            Authenticator.ApiKey = apiKey;
            // Process-wide setting: requests with a body are sent without first waiting for a
            // 100-Continue reply from the server.
            ServicePointManager.Expect100Continue = false;
            // Idle pooled connections are kept for 3600000 ms, which is one hour, before the
            // framework closes them.
            ServicePointManager.MaxServicePointIdleTime = 3600000;
            // Allows up to 100 concurrent connections per host for the whole process, instead of
            // the framework's small default. Without this, parallel uploads and downloads would
            // queue behind each other.
            ServicePointManager.DefaultConnectionLimit = 100;
        }

        #endregion Constructor

        #region File Api Methods

        /// <summary>
        /// To check weather file upload is allowed or not.File upload may not allow depends on account storage or
        /// customer design revision is greather than maxrevision allowed.
        /// </summary>
        /// <param name="ProjectId">The Project Id</param>
        /// <param name="FileSize">File size</param>
        /// <returns>True if file can be uploaded else returns false</returns>
        public bool ValidateUpload(int ProjectId, long FileSize)
        {
            // The response body is never read. The code treats an empty status string as
            // permission to upload and returns false for any status text. It also returns false
            // for any exception, so a network failure looks the same as a refusal.
            try
            {
                string errMessage = string.Empty;
                string response = string.Empty;
                string params1 = "/ValidateUpload";
                Dictionary<string, string> queryParemeters = new Dictionary<string, string>();
                queryParemeters.Add("pinProjectId", ProjectId.ToString());
                queryParemeters.Add("fileSize", FileSize.ToString());
                // The query dictionary goes in the fourth argument and no headers are sent. The
                // response is disposed as soon as the status has been checked.
                using (new HttpHelper(3).InvokeService(ProjectDocumentUploadResource + params1, "GET", null, queryParemeters, null, out response, false))
                {
                    if (string.IsNullOrEmpty(response))
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        ///Get User account Id
        /// </summary>
        /// <returns>current user account id</returns>
        public int GetAccountIdForUser()
        {
            // The token travels as a header, not in the query: queryParams fills the fifth
            // argument of InvokeService, which every other call here uses for headers.
            string response = string.Empty;
            Dictionary<string, string> queryParams = new Dictionary<string, string>();
            // The value 0 stands for any failure. It comes back when the status is non-empty, when
            // anything throws, and when the returned user record itself holds 0.
            int accountId = 0;
            queryParams.Add("TokenKey", Authenticator.TokenKey);
            try
            {
                using (HttpWebResponse webResponse = new HttpHelper(3).InvokeService(
                 UserResource,
                 "GET",
                 null,
                 null,
                 queryParams,
                 out response,
                 false))
                {
                    if (string.IsNullOrEmpty(response))
                    {
                        string responseText = HttpHelper.GetText(webResponse);
                        // An empty body deserializes to null, so reading PWAccountID would throw.
                        // The catch below then returns 0 as well.
                        UserDetails user = JsonConvert.DeserializeObject<UserDetails>(responseText);
                        accountId = user.PWAccountID;
                    }
                }
                return accountId;
            }
            catch (Exception ex)
            {
                // Errors are logged at Info severity and swallowed. Callers only ever see 0, never
                // an exception.
                Log.WriteLog(String.Format("GetAccountIdForUser failed. Message: {0}", ex.Message), Severity.Info);
                accountId = 0;
                return accountId;
            }
        }

        /// <summary>
        /// To download the file
        /// </summary>
        /// <param name="url">url url of the file</param>
        /// <param name="path">path path where the file to be downloaded</param>
        /// <param name="limit">the user's download limit in KB per second (-1 or 0: no limit)</param>
        public void DownloadFile(string url, string path, long limit = -1)
        {
            // Measures the request and the whole copy for the web log. The clock keeps running
            // during throttling sleeps, so the logged time includes the waits.
            Stopwatch webServiceClock = new Stopwatch();
            try
            {
                // Sets TLS 1.2 as the only protocol for the whole process. This affects every
                // request made after this point, not just this download.
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                // A 512 KB buffer is reused for every read. With no limit, each read may fill all
                // of it.
                byte[] buffer = new byte[512 * 1024];
                // blockSize caps each read. With limit 100 it is min(524288, 102400) = 102400
                // bytes, about one second of quota per read. With limit 1000 it stays at the
                // buffer's 524288 bytes. A limit of 0 or -1 means no cap and no pacing.
                int bytesRead, blockSize = limit > 0 ? (int)Math.Min(buffer.Length, limit * 1024) : buffer.Length;
                HttpWebRequest req = (HttpWebRequest)WebRequest.Create(url);

                // To use proxy
                if (Authenticator.Proxy != null)
                {
                    req.Proxy = Authenticator.Proxy;
                }

                webServiceClock.Start();
                // GetResponse throws for error statuses. The catch then removes whatever file
                // exists at path and rethrows.
                using (WebResponse res = req.GetResponse())
                {
                    // File.Create truncates any existing file at path, so a successful run always
                    // leaves exactly the downloaded bytes.
                    using (FileStream fs = Alphaleonis.Win32.Filesystem.File.Create(path))
                    {
                        // The loop ends when Read returns 0 at the end of the stream. Each pass
                        // writes only bytesRead bytes, because the last read is usually shorter
                        // than blockSize.
                        while ((bytesRead = res.GetResponseStream().Read(buffer, 0, blockSize)) > 0)
                        {
                            fs.Write(buffer, 0, bytesRead);
                            if (limit > 0)
                            {
                                // keep the downloads to the limit: wait until these bytes are due
                                long due;
                                lock (downloadClock)
                                {
                                    // Books this block on the schedule shared by all limited
                                    // downloads: bytesRead*1000/(limit*1024) ms, starting from now
                                    // if the schedule has fallen behind. Example with limit 100:
                                    // two downloads each read 102400 bytes at clock 5000. The
                                    // first gets due 6000 and the second 7000, so together they
                                    // stay near 100 KB/s instead of each using it fully. Integer
                                    // division drops fractions: 500 bytes at limit 1 gives 488 ms.
                                    due = downloadsDue = Math.Max(downloadsDue, downloadClock.ElapsedMilliseconds) + bytesRead * 1000L / (limit * 1024);
                                }
                                // Sleeps outside the lock so other downloads can book their turns
                                // meanwhile. A due time already passed gives Math.Max(0, ...) = 0,
                                // so there is no wait.
                                System.Threading.Thread.Sleep((int)Math.Max(0, due - downloadClock.ElapsedMilliseconds));
                            }
                        }
                    }
                }

                webServiceClock.Stop();
                if (Authenticator.SendWebLog)
                {
                    // On success the log entry carries an empty message and is buffered rather
                    // than sent at once.
                    WebLogger.Instance.BufferedLog(string.Empty, webServiceClock.ElapsedMilliseconds, url, LogType.Wait, "File Download", string.Empty, string.Empty);
                }
            }
            catch (Exception ex)
            {
                // The failure path stops the clock first, so the immediate log records the time
                // spent until the error.
                webServiceClock.Stop();
                if (Authenticator.SendWebLog)
                {
                    WebLogger.Instance.ImmediateLog(
                        ex.Message,
                        webServiceClock.ElapsedMilliseconds,
                        url,
                        LogType.Wait,
                        "File Download",
                        string.Empty,
                        string.Empty);
                }
                // Deletes the partly written file so that no truncated copy stays at path after a
                // failed download.
                if (Alphaleonis.Win32.Filesystem.File.Exists(path))
                {
                    Alphaleonis.Win32.Filesystem.File.Delete(path);
                }

                Log.WriteLog(string.Format("url {0} failed for path {1}. Message : -{2}", url, path, ex.Message), Severity.Info);

                // Rethrows the original exception. Unlike most methods here, this download reports
                // failure to the caller as an exception, not as a response contract.
                throw;
            }
        }

        /// <summary>
        /// To get the folder list for the given folder ID of a project
        /// </summary>
        /// <param name="projectID">The project ID</param>
        /// <param name="folderID">The parent folder ID.Send null to get the root folder</param>
        /// <param name="pageNo">For list of large size use this param to get the required page</param>
        /// <param name="pageSize">For list of large size use this param to get the required no of folders in a page</param>
        /// <param name="nameContains">name, name prefix to search</param>
        /// <returns>Contract - GetFolderListResponse</returns>
        public GetFolderListResponse GetFolderList(int projectID, int? folderID, int? pageNo, int? pageSize, string nameContains = null)
        {
            // The public, paged listing. Page and PerPage go in headers, and the name filter is
            // sent as start. folders starts as an empty array, so a call that fails with a status
            // still returns an empty list rather than null.
            try
            {
                string responseStatus = string.Empty;
                Dictionary<string, string> queryparams = new Dictionary<string, string>();
                queryparams.Add("pinProjectId", projectID.ToString());
                
                if (folderID.HasValue)
                {
                    // On an int? that has a value, ToString gives just the number; for example,
                    // folderID 42 sends parentFolderId=42. Without this parameter the listing is
                    // for the project root.
                    queryparams.Add("parentFolderId", folderID.ToString());
                }
                if (nameContains != null)
                {
                    queryparams.Add("start", nameContains.ToString());
                }
                
                // The project id is sent twice, as a query parameter above and as this header, the
                // same pattern most project-scoped calls here use.
                Dictionary<string, string> headerParams = new Dictionary<string, string> 
                { 
                    { "pinProjectId", projectID.ToString() }
                };
                if (pageNo.HasValue)
                {
                    headerParams.Add("Page", pageNo.ToString());
                }

                if (pageSize.HasValue)
                {
                    headerParams.Add("PerPage", pageSize.ToString());
                }

                using (HttpWebResponse response = new HttpHelper(3).InvokeService(
                 ProjectFolderResource,
                 "GET",
                 null,
                 queryparams,
                 headerParams,
                 out responseStatus,
                 false))
                {
                    Folder[] folderDetails = new Folder[0];

                    if (string.IsNullOrEmpty(responseStatus))
                    {
                        // Reads the body only when the status is empty. It then copies the
                        // deserialized list into an array in the server's order.
                        string responseText = HttpHelper.GetText(response);
                        IList<Folder> folders = JsonConvert.DeserializeObject<List<Folder>>(responseText);
                        folderDetails = new Folder[folders.Count];
                        int i = 0;
                        foreach (Folder folder in folders)
                        {
                            folderDetails[i++] = folder;
                        }
                    }

                    // Each page field is -1 when the call failed or when its header is missing.
                    // Otherwise int.Parse reads the header; for example, Next-Page: 3 gives Next
                    // 3. A non-numeric header throws, and the catch then returns Failed with no
                    // folders at all.
                    return new GetFolderListResponse
                    {
                        folders = folderDetails,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                };
            }
            catch (Exception ex)
            {
                // Any exception, including a header parse failure, ends up here. The response then
                // has Status Failed and Error set, but folders and PageRange left unset.
                Log.WriteLog("JaldeRioApi.GetFolderList" + ex.ToString(), Severity.Fatal);
                return new GetFolderListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To get the folder list for the given folder ID of a project
        /// </summary>
        /// <param name="projectID">The project ID</param>
        /// <param name="folderID">The parent folder ID.Send null to get the root folder</param>
        /// <returns>Contract - GetFolderListResponse</returns>
        private GetFolderListResponse GetFolderList(int projectID, int? folderID)
        {
            // An unpaged overload with no name filter, which the upload folder preparation calls
            // with folderID null to scan the root. Unlike the public overload, folders stays null
            // when the call fails.
            try
            {
                string responseStatus = string.Empty;
                Folder[] folderDetails = null;
                // The project header is present here too, while paging headers are left out, so
                // the server applies its own default page.
                Dictionary<string, string> headerParams = new Dictionary<string, string> { { "pinProjectId", projectID.ToString() } };
                Dictionary<string, string> queryparams = new Dictionary<string, string>();
                queryparams.Add("pinProjectId", projectID.ToString());
                if (folderID.HasValue)
                {
                    queryparams.Add("parentFolderId", folderID.ToString());
                }
               
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(
                 ProjectFolderResource,
                 "GET",
                 null,
                 queryparams,
                 headerParams,
                 out responseStatus,
                 false))
                {
                    if (string.IsNullOrEmpty(responseStatus))
                    {
                        string responseText = HttpHelper.GetText(response);
                        IList<Folder> folders = JsonConvert.DeserializeObject<List<Folder>>(responseText);
                        folderDetails = new Folder[folders.Count];
                        int i = 0;
                        foreach (Folder folder in folders)
                        {
                            folderDetails[i++] = folder;
                        }
                    }

                    return new GetFolderListResponse
                    {
                        folders = folderDetails,
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.GetFolderList" + ex.ToString(), Severity.Fatal);
                return new GetFolderListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To get the document list for the given folder ID of a project
        /// </summary>
        /// <param name="projectID">The project ID</param>
        /// <param name="folderID">The parent folder ID.Send null to get the root folder</param>
        /// <param name="pageNo">For list of large size use this param to get the required page</param>
        /// <param name="pageSize">For list of large size use this param to get the required no of documents in a page</param>
        /// <param name="fileNameContains">filename, file name prefix to search</param>
        /// <param name="source">source 0-All documents,1-My documents,2- ,16 - Collab 32-Auto Desk446-Non Auto CAD files,368-CAD files </param>
        /// <returns>Contract - GetDocumentListResponse</returns>
        public GetDocumentListResponse GetDocumentList(int projectID, int? folderID, int? pageNo, int? pageSize, string fileNameContains = null, int source = 16)
        {
            // Works like the public GetFolderList against the document resource, and always adds
            // source. Documents stays null when the status is non-empty, whereas GetFolderList
            // returns an empty array in that case.
            try
            {
                string responseStatus = string.Empty;
                Document[] documentDetails = null;
                Dictionary<string, string> queryparams = new Dictionary<string, string>();
                queryparams.Add("pinProjectId", projectID.ToString());
                // source is always sent; the default 16 is used when the caller gives none.
                queryparams.Add("source", source.ToString());
                if (folderID.HasValue)
                {
                    queryparams.Add("parentFolderId", folderID.ToString());
                }
                if (fileNameContains != null)
                {
                    // getDocumentDetails passes the decoded upload name here, then picks an exact
                    // name match from whatever the server returns.
                    queryparams.Add("start", fileNameContains.ToString());
                }
                
                Dictionary<string, string> headerParams = new Dictionary<string, string> 
                { 
                    { "pinProjectId", projectID.ToString() }
                };
                if (pageNo.HasValue)
                {
                    headerParams.Add("Page", pageNo.ToString());
                }

                if (pageSize.HasValue)
                {
                    headerParams.Add("PerPage", pageSize.ToString());
                }

                using (HttpWebResponse response = new HttpHelper(3).InvokeService(
                 ProjectDocumentResource,
                 "GET",
                 null,
                 queryparams,
                 headerParams,
                 out responseStatus,
                 false))
                {
                    if (string.IsNullOrEmpty(responseStatus))
                    {
                        string responseText = HttpHelper.GetText(response);
                        IList<Document> documents = JsonConvert.DeserializeObject<List<Document>>(responseText);
                        documentDetails = new Document[documents.Count];
                        int i = 0;
                        foreach (Document document in documents)
                        {
                            documentDetails[i++] = document;
                        }
                    }

                    // PageRange follows the same rule as the folder listing: -1 or an empty string
                    // when the call failed or the header is absent, otherwise the parsed header
                    // value.
                    return new GetDocumentListResponse
                    {
                        Documents = documentDetails,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"] : string.Empty,
                        },
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.GetDocumentList - " + ex.ToString(), Severity.Error);
                return new GetDocumentListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To get the document and folder list for the given folder ID of a project
        /// </summary>
        /// <param name="projectID">The project ID</param>
        /// <param name="folderID">The parent folder ID.Send null or 0 to get the root folder</param>
        /// <param name="pageNo">For list of large size use this param to get the required page</param>
        /// <param name="pageSize">For list of large size use this param to get the required no of documents in a page</param>
        /// <param name="recursive">send null or 0 to get the 1st level and the child folders in the next level</param>
        /// <param name="nameContains">filename,file name prefix to search</param>
        /// <param name="source">source 0-All documents,1-My documents,2- ,16 - Collab 32-Auto Desk446-Non Auto CAD files,368-CAD files</param>
        /// <returns>Contract - GetProjectItemsResponse</returns>
        public GetProjectItemsResponse GetProjectItems(int projectID, int? folderID, int? pageNo, int? pageSize, int? recursive = 0, string nameContains = null, int source = 16)
        {
            // Returns folders and documents from one call. The folder and document ordering flags
            // are always added, while recursion, the name filter and paging are optional.
            try
            {
                string responseStatus = string.Empty;
                Document[] documentDetails = null;
                Folder[] folderDetails = null;
                Dictionary<string, string> queryparams = new Dictionary<string, string>();
                queryparams.Add("pinProjectId", projectID.ToString());
                queryparams.Add("source", source.ToString());
                if (folderID.HasValue)
                {
                    queryparams.Add("parentFolderId", folderID.ToString());
                }
                if (nameContains != null)
                {
                    queryparams.Add("start", nameContains.ToString());
                }
                // The flag is sent only for a non-null, non-zero value, and is always sent as 1.
                // Both recursive 5 and recursive -1 send recursive=1; null and 0 send nothing.
                if (recursive.HasValue && recursive.Value != 0)
                {
                    queryparams.Add("recursive", "1");
                }
                queryparams.Add("folderOrder", "6");//To order the folder based on name
                queryparams.Add("orderBy", "4");//To order the documents based on name

                Dictionary<string, string> headerParams = new Dictionary<string, string> 
                { 
                     { "pinProjectId", projectID.ToString() }
                };
                if (pageNo.HasValue)
                {
                    headerParams.Add("Page", pageNo.ToString());
                }
                if (pageSize.HasValue)
                {
                    headerParams.Add("PerPage", pageSize.ToString());
                }

                using (HttpWebResponse response = new HttpHelper(3).InvokeService(
                 ProjectItemResource,
                 "GET",
                 null,
                 queryparams,
                 headerParams,
                 out responseStatus,
                 false))
                {
                    if (string.IsNullOrEmpty(responseStatus))
                    {
                        string responseText = HttpHelper.GetText(response);
                        // The body is a single object. Its Documents and Folders members are
                        // parsed separately, and a missing member leaves that array null instead
                        // of empty.
                        JObject objectDict = JsonConvert.DeserializeObject<JObject>(responseText);
                        var documents = objectDict["Documents"] != null ? JsonConvert.DeserializeObject<List<Document>>(objectDict["Documents"].ToString()) : null;
                        documentDetails = documents != null ? documents.ToArray() : null;
                        if(documentDetails!=null && documentDetails.Length>0)
                        {
                            foreach (Document doc in documentDetails)
                            {
                                // Names and paths arrive URL-encoded and are decoded in place as
                                // UTF-8. For example, My%20Plan.dwg becomes My Plan.dwg.
                                // HttpUtility.UrlDecode also turns + into a space.
                                doc.DocumentName = System.Web.HttpUtility.UrlDecode(doc.DocumentName, System.Text.Encoding.UTF8);
                                doc.PathName = System.Web.HttpUtility.UrlDecode(doc.PathName, System.Text.Encoding.UTF8);
                            }
                        }
                        
                        var folders = objectDict["Folders"] != null ? JsonConvert.DeserializeObject<List<Folder>>(objectDict["Folders"].ToString()) : null;
                        folderDetails = folders != null ? folders.ToArray() : null;
                        if (folderDetails != null && folderDetails.Length > 0)
                        {
                            foreach (Folder fld in folderDetails)
                            {
                                // Folders get the same in-place decoding of FolderName and
                                // PathName as documents do above.
                                fld.FolderName = System.Web.HttpUtility.UrlDecode(fld.FolderName, System.Text.Encoding.UTF8);
                                fld.PathName = System.Web.HttpUtility.UrlDecode(fld.PathName, System.Text.Encoding.UTF8);
                            }
                        }
                    }

                    // Documents and Folders are both null on failure. PageRange follows the same
                    // header rules as the other listings.
                    return new GetProjectItemsResponse
                    {
                        Documents = documentDetails,
                        Folders = folderDetails,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"] : string.Empty,
                        },
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.GetProjectItems - " + ex.ToString(), Severity.Error);
                return new GetProjectItemsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To get the revsion list of a document
        /// </summary>
        /// <param name="projectID">The project ID</param>
        /// <param name="documentID">The document ID</param>
        /// <param name="pageNo">For list of large size use this param to get the required page</param>
        /// <param name="pageSize">For list of large size use this param to get the required no of documents in a page</param>
        /// <returns>Contract - GetDocumentRevisionListResponse</returns>
        public GetDocumentRevisionListResponse GetDocumentRevisionList(int projectID, int documentID, int? pageNo, int? pageSize)
        {
            // Revisions are selected by document id alone in the query. The project id travels
            // only as a header.
            try
            {
                string responseStatus = string.Empty;
                DocumentRevision[] documentDetails = null;
                Dictionary<string, string> queryparams = new Dictionary<string, string>();
                queryparams.Add("projectDocumentId", documentID.ToString());
                Dictionary<string, string> headerParams = new Dictionary<string, string> 
                {
                     { "pinProjectId", projectID.ToString() }  
                };
                if (pageNo.HasValue)
                {
                    headerParams.Add("Page", pageNo.ToString());
                }
                if (pageSize.HasValue)
                {
                    headerParams.Add("PerPage", pageSize.ToString());
                }
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(ProjectDocumentRevisionResource,
                 "GET",
                 null,
                 queryparams,
                 headerParams,
                 out responseStatus,
                 false))
                {
                    if (string.IsNullOrEmpty(responseStatus))
                    {
                        string responseText = HttpHelper.GetText(response);
                        IList<DocumentRevision> documents = JsonConvert.DeserializeObject<List<DocumentRevision>>(responseText);
                        // Copies the deserialized list into an array in the order the server
                        // returned it. On failure the array stays null.
                        documentDetails = new DocumentRevision[documents.Count];
                        int i = 0;
                        foreach (DocumentRevision document in documents)
                        {
                            documentDetails[i++] = document;
                        }
                    }

                    return new GetDocumentRevisionListResponse
                    {
                        DocumentRevisions = documentDetails,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"] : string.Empty,
                        },
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.GetDocumentRevisionList - " + ex.ToString(), Severity.Error);
                return new GetDocumentRevisionListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To rename a folder
        /// </summary>
        /// <param name="projectID">The project ID</param>
        /// <param name="folderID">The folder ID to be renamed</param>
        /// <param name="parentFolderID">The parent folder ID</param>
        /// <param name="folderName">The new name for the folder</param>
        /// <returns>Contract - RenameFolderResponse</returns>
        public RenameFolderResponse RenameFolder(int projectID, int folderID, int parentFolderID, string folderName)
        {
            // Rename posts the folder's ids and new name as a JSON object to the folder resource
            // with no query. MoveFolder and CreateFolder post to the same resource and differ in
            // body fields and query flags.
            try
            {
                string responseStatus = string.Empty;
                Dictionary<string, string> bodyParams = new Dictionary<string, string>();
                bodyParams.Add("ProjectFolderID", folderID.ToString());
                bodyParams.Add("FolderName", folderName);
                bodyParams.Add("ParentFolderID", parentFolderID.ToString());
                bodyParams.Add("PINProjectID", projectID.ToString());
                // Because the dictionary holds strings, every value is serialized as a JSON
                // string. For example, folder 12 becomes "ProjectFolderID":"12".
                string bodyMessage = JsonConvert.SerializeObject(bodyParams);
                Dictionary<string, string> headerParams = new Dictionary<string, string> 
                {
                    { "pinProjectId", projectID.ToString() }
                };
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(
                 ProjectFolderResource,
                 "POST",
                 bodyMessage, 
                 null,
                 headerParams,
                 out responseStatus,
                 false))
                {
                    // Only the status is checked. The response body is not read.
                    return new RenameFolderResponse
                    {
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.RenameFolder - " + ex.ToString(), Severity.Error);
                return new RenameFolderResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To move the folder
        /// </summary>
        /// <param name="projectID">The project ID</param>
        /// <param name="parentFolderID">The new parent folder ID where we want to move the folder</param>
        /// <param name="folderID">The folder ID which we want to move</param>
        /// <returns>Contract - MoveFolderResponse</returns>
        public MoveFolderResponse MoveFolder(int projectID, int parentFolderID, int folderID)
        {
            try
            {
                string responseStatus;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                // The operation query value is what separates this call from a rename, which posts
                // a similar body to the same resource.
                queryParams.Add("operation", "4");

                Dictionary<string, string> bodyParams = new Dictionary<string, string>();
                bodyParams.Add("ProjectFolderID", folderID.ToString());
                bodyParams.Add("ParentFolderID", parentFolderID.ToString());
                bodyParams.Add("PINProjectID", projectID.ToString());
                string bodyMessage = JsonConvert.SerializeObject(bodyParams);

                // This header is spelled PINProjectID while most calls use pinProjectId. HTTP
                // header names are case-insensitive, so both reach the server as the same header.
                Dictionary<string, string> headerParams = new Dictionary<string, string> 
                { 
                    { "PINProjectID", projectID.ToString() } 
                };
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(
                 ProjectFolderResource,
                 "POST",
                 bodyMessage,
                 queryParams,
                 headerParams,
                 out responseStatus,
                 false))
                {
                    return new MoveFolderResponse
                    {
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.MoveFolder - " + ex.ToString(), Severity.Error);
                return new MoveFolderResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To get the download URL of a file
        /// </summary>
        /// <param name="projectID">The project ID</param>
        /// <param name="projectDocumentID">The document ID which has to be downloaded</param>
        /// <param name="source">If file downloaded is from where source 0-All documents,= 1-My documents, 2- , 16- Collab 32 - Auto Desk 446-Non Auto CAD files,  368-CAD files</param>
        /// <returns>Contract - GetDownloadURLResponse</returns>
        public GetDownloadURLResponse GetDownloadURL(int projectID, int projectDocumentID, int source = 16, bool forceAWSURL = false, bool downloadWithMarkup = true)
        {
            // The download address comes from a response header rather than from the body. The two
            // bool flags are sent as headers, which bool.ToString renders as True or False.
            try
            {
                string responseStatus = string.Empty;
                string downloadURL = string.Empty;
                Dictionary<string, string> queryparams = new Dictionary<string, string>();
                queryparams.Add("projectDocumentId", projectDocumentID.ToString());
                queryparams.Add("source", source.ToString());
                Dictionary<string, string> headerParams = new Dictionary<string, string> 
                { 
                    { "pinProjectId", projectID.ToString() }} ;
                headerParams.Add("FromAWS", forceAWSURL.ToString());
                headerParams.Add("includemarkup", downloadWithMarkup.ToString());
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(ProjectDocumentResource,
                 "GET",
                 null,
                 queryparams,
                 headerParams,
                 out responseStatus,
                 false))
                {
                    // on prod, url that is passed to the client where the file was not able to download.
                    // Below code added to finsh the service response.
                    response.GetResponseStream().Close();
                    response.GetResponseStream().Flush();

                    // Headers are read only on success. Otherwise DownloadURL keeps its initial
                    // empty string, whereas the catch path leaves it unset.
                    if (string.IsNullOrEmpty(responseStatus))
                    {
                        // With forceAWSURL, the AWSLocation header is preferred and Location is
                        // the fallback when it is empty. Without it, only Location is used.
                        if (forceAWSURL)
                        {
                            downloadURL = response.Headers["AWSLocation"];
                            if(string.IsNullOrEmpty(downloadURL))
                                downloadURL = response.Headers["Location"];
                        }
                        else
                        {
                            downloadURL = response.Headers["Location"];
                        }
                    }

                    return new GetDownloadURLResponse
                    {
                        DownloadURL = downloadURL,
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.GetDownloadURL - " + ex.ToString(), Severity.Error);
                return new GetDownloadURLResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To get the document details
        /// </summary>
        /// <param name="projectID">The project ID</param>
        /// <param name="projectDocumentID">The document ID</param>
        /// <param name="source">If file downloaded is from where source 0-All documents,1-My documents,2- ,16 - Collab 32-Auto Desk 446-Non Auto CAD files,368-CAD files </param>
        /// <returns>Contract - GetDocumentDetailsResponse</returns>
        public GetDocumentDetailsResponse GetDocumentDetails(int projectID, int projectDocumentID, int source = 16)
        {
            // Sends the same query and header as GetDownloadURL, minus the two flag headers, but
            // reads the body as a Document.
            try
            {
                string responseStatus = string.Empty;
                Dictionary<string, string> queryparams = new Dictionary<string, string>();
                queryparams.Add("projectDocumentId", projectDocumentID.ToString());
                queryparams.Add("source", source.ToString());
                Dictionary<string, string> headerParams = new Dictionary<string, string> 
                { 
                    { "pinProjectId", projectID.ToString() }
                };
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(ProjectDocumentResource,
                 "GET",
                 null,
                 queryparams,
                 headerParams,
                 out responseStatus,
                 false))
                {
                    // The body is read and deserialized whatever the status is, which is why
                    // getDocumentDetails checks Status as well as Document.
                    return new GetDocumentDetailsResponse()
                    {
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Document = JsonConvert.DeserializeObject<Document>(HttpHelper.GetText(response)),
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.GetDocumentDetailsResponse - " + ex.ToString(), Severity.Error);
                return new GetDocumentDetailsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To get the public , password protected share link
        /// </summary>
        /// <param name="projectDocuments">The Collection of Document</param>
        /// <returns>Contract - GetShareLinkResponse</returns>
        public GetShareLinkResponse GetShareLink(IEnumerable<Document> projectDocuments)
        {
            // Posts the full document list as JSON with an operation flag and returns the
            // documents the server sends back.
            try
            {
                string responseStatus = string.Empty;

                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("operation", "1");

                string jsonData = JsonConvert.SerializeObject(projectDocuments);
                Document[] documents = null;

                // The project header comes from the first document. An empty sequence makes First
                // throw, and the catch turns that into a Failed response.
                Dictionary<string, string> headerParams = new Dictionary<string, string> 
                { 
                    { "pinProjectId", projectDocuments.First().PINProjectID.ToString() }
                };
                using (HttpWebResponse resultHttpWebResponse = new HttpHelper(3).InvokeService(ProjectDocumentResource,
                                                              "POST", 
                                                              jsonData,
                                                              queryParams,
                                                              headerParams,
                                                              out responseStatus,
                                                              false))
                {
                    if (string.IsNullOrEmpty(responseStatus))
                    {
                        string responseText = HttpHelper.GetText(resultHttpWebResponse);
                        if (!string.IsNullOrEmpty(responseText))
                        {
                            // An empty body on success leaves Documents null, while the Status is
                            // still Successful.
                            documents = JsonConvert.DeserializeObject<List<Document>>(responseText).ToArray();
                        }
                    }

                    return new GetShareLinkResponse
                    {
                        Documents = documents,
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.GetShareLink - " + ex.ToString(), Severity.Error);
                return new GetShareLinkResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To get the folder permissions
        /// </summary>
        /// <param name="projectID">The project ID</param>
        /// <param name="objectId">It may be folder id or document id</param>
        /// <param name="objectType">The Object Type may be folder ,document or package</param>
        /// <returns>Contract - GetPermissionResponse</returns>
        public GetPermissionResponse GetPermission(int projectID, int objectId, ObjectType objectType = ObjectType.Folder)
        {
            // Reads one permission record for a folder, document or other object. The object type
            // is sent as the enum's numeric value.
            try
            {
                Permission permission = null;
                string responseStatus = string.Empty;

                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("pinProjectId", projectID.ToString());
                queryParams.Add("objectId", objectId.ToString());
                queryParams.Add("objectType", ((int)objectType).ToString());

                Dictionary<string, string> headerParams = new Dictionary<string, string> 
                {
                    { "pinProjectId", projectID.ToString() }
                };
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(PermissionResource,
                                                              "GET",
                                                              null,
                                                              queryParams,
                                                              headerParams,
                                                              out responseStatus,
                                                              false))
                {
                    if (string.IsNullOrEmpty(responseStatus))
                    {
                        string responseText = HttpHelper.GetText(response);
                        if (!string.IsNullOrEmpty(responseText))
                        {
                            // An empty body on success leaves Permission null, while the Status is
                            // still Successful.
                            permission = JsonConvert.DeserializeObject<Permission>(responseText);
                        }
                    }

                    return new GetPermissionResponse()
                    {
                        Permission = permission,
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.GetPermission - " + ex.ToString(), Severity.Error);
                return new GetPermissionResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To get permission of multiple folder/document.
        /// </summary>
        /// <param name="projectID">project id.</param>
        /// <param name="objectIds">folder/document ids for which we need to get permissions.</param>
        /// <param name="objectType">folder/document as object type.</param>
        /// <returns>Contract - GetMultiplePermissionResponse.</returns>
        public GetMultiplePermissionResponse GetMultiplePermission(int projectID, IEnumerable<int> objectIds, ObjectType objectType)
        {
            // Sends one PermissionOnObject per id, with only ObjectID set, in input order.
            // Duplicate ids are kept.
            try
            {
                List<PermissionOnObject> returnValue = new List<PermissionOnObject>();

                //Creating PermissionOnObject Json structure based on folder/document/package id
                foreach (int objectId in objectIds)
                {
                    returnValue.Add(new PermissionOnObject { ObjectID = objectId });
                }

                string jsonData = JsonConvert.SerializeObject(returnValue);

                string responseStatus = string.Empty;

                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("pinProjectId", projectID.ToString());
                queryParams.Add("objectType", ((int)objectType).ToString());

                Dictionary<string, string> headerParams = new Dictionary<string, string> 
                {
                    { "pinProjectId", projectID.ToString() }
                };


                using (HttpWebResponse response = new HttpHelper(3).InvokeService(PermissionResource,
                                                              "POST",
                                                              jsonData,
                                                              queryParams,
                                                              headerParams,
                                                              out responseStatus,
                                                              false))
                {
                    if (string.IsNullOrEmpty(responseStatus))
                    {
                        string responseText = HttpHelper.GetText(response);
                        if (!string.IsNullOrEmpty(responseText))
                        {
                            // On success with a body, the server's list replaces the request list.
                            // With an empty body, the request list with only ids filled is
                            // returned as Permissions.
                            returnValue = JsonConvert.DeserializeObject<List<PermissionOnObject>>(responseText);
                        }
                    }

                    return new GetMultiplePermissionResponse()
                    {
                        Permissions = returnValue,
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.GetPermission - " + ex.ToString(), Severity.Error);
                return new GetMultiplePermissionResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        #endregion File Api Methods

        #region Project Api

        /// <summary>
        /// To create and update a project
        /// </summary>
        /// <param name="project">project</param>
        /// <returns> Contract - GetProjectDetailsResponse </returns>
        public GetProjectDetailsResponse CreateUpdateProject(ProjectInfo project)
        {
            try
            {
                // Create and update share one POST to Project/Create, with the whole ProjectInfo
                // serialized as the body.
                string responseStatus = string.Empty;
                string jsonData = JsonConvert.SerializeObject(project);
                string strQueryParam = "/Create";
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(
                    ProjectResource + strQueryParam,
                    "POST",
                    jsonData,
                    null,
                    null,
                    out responseStatus,
                    false))
                {
                    int projectId = 0;
                    // The new id is read from the Location header's query. For a header ending in
                    // ?id=57, splitting at ? gives id=57, and splitting at = gives 57. A missing
                    // header, or one without ? or =, throws, and the catch returns Failed. A
                    // non-numeric value leaves projectId at 0.
                    string strLoacation = response.Headers["Location"].Split('?')[1];
                    int.TryParse(strLoacation.Split('=')[1].ToString(), out projectId);

                    // ProjectInfo carries only the parsed id. The other fields of the created
                    // project are not read back.
                    return new GetProjectDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus),
                        ProjectInfo = new ProjectInfo { PINProjectID = projectId }
                    };
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.CreateUpdateProject - " + ex.ToString(), Severity.Error);
                return new GetProjectDetailsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To get the project details
        /// </summary>
        /// <param name="projectID">project id.</param>
        /// <returns>Contract - GetProjectDetailsResponse</returns>
        public GetProjectDetailsResponse GetProjectDetails(int projectID)
        {
            // Fetches one project. Its id goes in both the query and the header.
            try
            {
                string responseStatus = string.Empty;

                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("pinProjectId", projectID.ToString());

                Dictionary<string, string> headerParams = new Dictionary<string, string> 
                { 
                    { "pinProjectId", projectID.ToString() } 
                };
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(ProjectResource,
                                                              "GET",
                                                              null,
                                                              queryParams,
                                                              headerParams,
                                                              out responseStatus,
                                                              false))
                {
                    // The body is deserialized into ProjectInfo regardless of the status.
                    return new GetProjectDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        ProjectInfo = JsonConvert.DeserializeObject<ProjectInfo>(HttpHelper.GetText(response)),
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.GetProjectDetails - " + ex.ToString(), Severity.Error);
                return new GetProjectDetailsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To get the project list
        /// </summary>
        /// <param name="pageNo">For list of large size use this param to get the required page</param>
        /// <param name="pageSize">For list of large size use this param to get the required no of documents in a page</param>
        /// <param name="isCabinet">Used to determine cabinet or project.</param>
        /// <param name="isArchived">Use this parameter if we need to get all archived project.</param>
        /// <param name="projectNameContains">Use this to filter project( start with ) OR search by project name.</param>
        /// <param name="getItemsCount">Set true to get the item count of the project</param>
        /// <param name="orderBy">0 - project id. 1 - Latest DateUploaded 2 - Latest DateModified 3 - Unused 4 - Project name 5 - Latest RevisedOn 6 - Latest RevisedBy.</param>
        /// <param name="accountid">To retrieve all project for particular account.</param>
        /// <returns>Contract - GetProjectListResponse</returns>
        public GetProjectListResponse GetProjectList(int? pageNo, int? pageSize, bool isCabinet, bool isArchived, string projectNameContains = null, bool getItemsCount = false, int orderBy = 0, int? accountid = null)
        {
            // Not tied to one project, so there is no project header. Headers carry only paging
            // and the optional item-count request.
            try
            {
                string responseStatus = string.Empty;

                Dictionary<string, string> queryparams = new Dictionary<string, string>
                {
                    { "orderBy", orderBy.ToString() },
                    { "responseStatus", "2" },// DocumentStatus.InProduction
                    { "isHostCollab", "1" } // 1 to get project list whic can be used for DE in host collab.
                };

                if (projectNameContains != null)
                {
                    queryparams.Add("start", projectNameContains.ToString());
                }

                if (isCabinet)
                {
                    queryparams.Add("isCabinet", "1");
                }
                
                if (isArchived)
                {
                    queryparams.Add("isArchived", "1");
                }

                if (accountid != null)
                {
                    // accountId is added only when the caller supplies one.
                    queryparams.Add("accountId", accountid.Value.ToString());
                }

                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                if (pageNo.HasValue)
                {
                    headerParams.Add("Page", pageNo.ToString());
                }
                if (pageSize.HasValue)
                {
                    headerParams.Add("PerPage", pageSize.ToString());
                }
                if (getItemsCount)
                {
                    // Asks the server to include item counts. The flag is sent only when
                    // requested.
                    headerParams.Add("FetchItemsCount", "true");
                }
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(ProjectResource,
                                                              "GET",
                                                              null,
                                                              queryparams,
                                                              headerParams,
                                                              out responseStatus,
                                                              false))
                {
                    // Projects is deserialized from the body regardless of the status. PageRange
                    // follows the same -1 rules as the other listings.
                    return new GetProjectListResponse
                    {
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(responseStatus) ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"] : string.Empty,
                        },
                        Projects = JsonConvert.DeserializeObject<ProjectInfo[]>(HttpHelper.GetText(response)),
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.GetProjectList - " + ex.ToString(), Severity.Error);
                return new GetProjectListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        #endregion Project Api

        #region Folder Api

        /// <summary>
        /// To create a folder
        /// </summary>
        /// <param name="parentFolderID">The parent folder ID</param>
        /// <param name="folderName">The name of the folder</param>
        /// <param name="projectID">The project ID</param>
        /// <param name="hierarchial">Set true if hierarchial not that immidiate child folder to be created </param>
        /// <returns>Contract - CreateFolderResponse</returns>
        public CreateFolderResponse CreateFolder(int parentFolderID, string folderName, int projectID, bool hierarchial = false)
        {
            try
            {
                // -1 marks "no folder". UploadFiles treats any id that is not greater than 0 as a
                // failed folder step.
                int folderId = -1;
                string responseStatus = string.Empty;
                Dictionary<string, string> bodyParams = new Dictionary<string, string>();
                bodyParams.Add("ParentFolderID", parentFolderID.ToString());
                bodyParams.Add("FolderName", folderName);
                bodyParams.Add("PINProjectID", projectID.ToString());
                string jsonData = JsonConvert.SerializeObject(bodyParams);
                Dictionary<string, string> headerParams = new Dictionary<string, string> 
                { 
                    { "pinProjectId", projectID.ToString() } 
                };
                Dictionary<string, string> queryParams = new Dictionary<string, string> 
                { 
                    { "operation", "2" } 
                };
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(
                 ProjectFolderResource,
                 "POST",
                 jsonData,
                 hierarchial ? queryParams : null,// need to send query param only in the case of hierarchial
                 headerParams,
                 out responseStatus,
                 false))
                {
                    // On success, the id is parsed from the Location header the same way
                    // CreateUpdateProject does, and a non-numeric value gives -1. A missing or
                    // malformed header throws, and the catch below also returns -1.
                    return new CreateFolderResponse
                    {
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        FolderID = string.IsNullOrEmpty(responseStatus) ?
                                    int.TryParse(response.Headers["Location"].Split('?')[1].Split('=')[1].ToString(), out folderId) ?
                                        folderId
                                        : -1
                                    : -1,
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.CreateFolder - " + ex.ToString(), Severity.Error);
                return new CreateFolderResponse
                {
                    FolderID = -1,
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To create the folder tree
        /// </summary>
        /// <param name="folders">Collection of folders with sub folder details</param>
        /// <returns>Contract - CreateFolderTreeResponse</returns>
        public CreateFolderTreeResponse CreateFolderTree(IEnumerable<FolderTree> folders)
        {
            try
            {
                // Posts the whole tree as JSON with the hierarchyCreate and continuous flags. No
                // project header is sent, so the project must be identified inside the tree data.
                string responseStatus = string.Empty;

                string jsonData = JsonConvert.SerializeObject(folders);

                Dictionary<string, string> queryParameters = new Dictionary<string, string>();

                queryParameters.Add("hierarchyCreate", "1");
                queryParameters.Add("continuous", "1");

                using (HttpWebResponse resultHttpWebResponse = new HttpHelper(3).InvokeService(ProjectFolderResource,
                                                              "POST",
                                                              jsonData,
                                                              queryParameters,
                                                              null,
                                                              out responseStatus,
                                                              false))
                {

                    IList<FolderTree> responceFolders = null;
                    // Success requires both a response object and an empty status. Only then is
                    // the body read.
                    if (resultHttpWebResponse!=null && string.IsNullOrEmpty(responseStatus))
                    {
                        string responseText = HttpHelper.GetText(resultHttpWebResponse);
                        // An empty body counts as success with an empty tree. After a failure
                        // FolderTree is null, which callers can use to tell the two apart.
                        responceFolders = !string.IsNullOrEmpty(responseText) ? JsonConvert.DeserializeObject<List<FolderTree>>(responseText) : new List<FolderTree>();
                    }

                    return new CreateFolderTreeResponse
                    {
                        Status = resultHttpWebResponse!=null && string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        FolderTree = responceFolders != null ? responceFolders.ToArray() : null,
                    };
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.CreateFolderTree - " + ex.ToString(), Severity.Error);
                return new CreateFolderTreeResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To get the available package list
        /// </summary>
        /// <returns>Contract - PackageItemResponse</returns>
        public PackageItemResponse GetPackageItems()
        {
            // Lists package items. It sends no query and no headers, and deserializes the body as
            // an array regardless of the status.
            try
            {
                string responseStatus = string.Empty;

                using (HttpWebResponse response = new HttpHelper(3).InvokeService(PackageItemResource,
                                                              "GET",
                                                              null,
                                                              null,
                                                              null,
                                                              out responseStatus,
                                                              false))
                {
                    return new PackageItemResponse
                    {
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        PackageItems = JsonConvert.DeserializeObject<PackageItem[]>(HttpHelper.GetText(response)),
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.GetPackageItems - " + ex.ToString(), Severity.Error);
                return new PackageItemResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To get the folder details
        /// </summary>
        /// <param name="projectID">The project ID</param>
        /// <param name="folderID">The folder ID.Send null to get root folder details</param>
        /// <returns>Contract - GetFolderDetailsResponse</returns>
        public GetFolderDetailsResponse GetFolderDetails(int projectID, int? folderID)
        {
            // When folderID is null, projectFolderId is omitted and the same resource returns the
            // project root's details.
            try
            {
                string responseStatus = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();

                Dictionary<string, string> headerParams = new Dictionary<string, string> 
                { 
                    { "pinProjectId", projectID.ToString() } 
                };
                if (folderID.HasValue)
                {
                    queryParams.Add("projectFolderId", folderID.ToString());
                }
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(ProjectFolderResource,
                                                              "GET",
                                                              null,
                                                              queryParams,
                                                              headerParams,
                                                              out responseStatus,
                                                              false))
                {
                    // Folder is deserialized only on success, so failures return Folder null. The
                    // upload handler relies on this when it checks Folder and Error.
                    return new GetFolderDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Folder = string.IsNullOrEmpty(responseStatus) ? JsonConvert.DeserializeObject<Folder>(HttpHelper.GetText(response)) : null,
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.GetFolderDetails - " + ex.ToString(), Severity.Error);
                return new GetFolderDetailsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }


        /// <summary>
        /// To invoke the web container with the given projectid and folderid as parameter
        /// </summary>
        /// <param name="projid">project id</param>
        /// <param name="folderid">folderid</param>
        public void InvokeWebContainer(int projid, int folderid = 0)
        {
            // Opens a project folder page in the user's browser through an auto-login address
            // instead of calling the API.
            ColEncryption ce = new ColEncryption();
            // The page address is relative, with project id, folder id and fromSearch=1 in its
            // query. For example, projid 57 and folderid 0 give ProjID=57&FolderId=0.
            string url = string.Format("Project/ProjectFiles.aspx?ProjID={0}&FolderId={1}&fromSearch=1", projid, folderid);
            // The address is passed through ce.Scramble and inserted into the host's AutoLoginUri
            // format, with the contact identifier as the first placeholder and the scrambled page
            // as the second. The result goes through ShortUrlGenerator.GenerateOneTimeUrl and is
            // opened with UseShellExecute, which hands it to the system's default handler.
            Process.Start(new ProcessStartInfo(new ShortUrlGenerator().GenerateOneTimeUrl(String.Format(Authenticator.CurrentHost.AutoLoginUri, Authenticator.CurrentContactIdentifier, ce.Scramble(url)))) { UseShellExecute = true });
        }

        #endregion Folder Api

        #region Document Api

        /// <summary>
        /// To remove the folder from the given folder ID
        /// </summary>
        /// <param name="folderID">The folder ID to be removed</param>
        /// <param name="projectID">The project ID</param>
        /// <returns>Contract - RemoveFolderResponse</returns>
        public RemoveFolderResponse RemoveFolder(int folderID, int projectID, bool hierarchyDeleteEnabled = false)
        {
            try
            {
                // Removal is a POST with an empty body. The ids travel in the query, and the
                // project id also travels in the header.
                string responseStatus = string.Empty;

                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("pinProjectId", projectID.ToString());
                queryParams.Add("projectFolderId", folderID.ToString());
                if (hierarchyDeleteEnabled)
                {
                    // Adds hierarchyDelete=1 only when asked. Without it, the server receives just
                    // the folder and project ids.
                    queryParams.Add("hierarchyDelete", "1");
                }

                Dictionary<string, string> headerParams = new Dictionary<string, string> 
                { 
                    { "pinProjectId",projectID.ToString() } 
                };
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(ProjectFolderResource,
                                                              "POST",
                                                              string.Empty,
                                                              queryParams,
                                                              headerParams,
                                                              out responseStatus,
                                                              false))
                {
                    return new RemoveFolderResponse
                    {
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.RemoveFolder - " + ex.ToString(), Severity.Error);
                return new RemoveFolderResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To remove a document
        /// </summary>
        /// <param name="folderID">The folder ID where the document exist</param>
        /// <param name="documentID">The document ID which has to be removed</param>
        /// <param name="fileSize">FileSize</param>
        /// <param name="projectID">ProjectId</param>
        /// <example> http://server.example/PW/api/ProjectDocument?ProjectFolderId=16&ProjectDocumentId=0#### This request is sent together with 
        /// a [{ PELDERIX.ProjectDesigner.DESCore.BusinessEntity.UploadParams: { 'Filesize': 2120009,'ProjectFolderId':16, 'ProjectDocumentId':16,'SourceTypeFlag': 16,'DecodedFileName':'1MB.txt' } }] 
        /// 
        /// </example>
        /// <returns>Contract - RemoveDocumentResponse</returns>
        public RemoveDocumentResponse RemoveDocument(int folderID, int documentID, string fileSize, int projectID, out string ErrMsg)
        {
            try
            {
                // The out parameter is assigned first so that it has a value on every path.
                // InvokeService writes its status directly into ErrMsg, and the catch overwrites
                // it with the exception message.
                ErrMsg = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("pinProjectId", projectID.ToString());
                Dictionary<string, string> bodyParams = new Dictionary<string, string>();
                bodyParams.Add("ProjectFolderID", folderID.ToString());
                bodyParams.Add("ProjectDocumentID", documentID.ToString());
                // fileSize is sent exactly as the caller passed it, as a string.
                bodyParams.Add("Filesize", fileSize);
                // The object is wrapped in [ ] so that the body is a one-element JSON array. For
                // example,
                // [{"ProjectFolderID":"16","ProjectDocumentID":"16","Filesize":"2120009"}].
                string bodyMessage = string.Format("[{0}]", JsonConvert.SerializeObject(bodyParams));
                Dictionary<string, string> headerParams = new Dictionary<string, string> 
                {
                    { "pinProjectId", projectID.ToString() } 
                };
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(ProjectDocumentResource,
                                                              "POST",
                                                              bodyMessage,
                                                              queryParams,
                                                              headerParams,
                                                              out ErrMsg,
                                                              false))
                {
                    return new RemoveDocumentResponse
                    {
                        Status = string.IsNullOrEmpty(ErrMsg) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(ErrMsg) ? null : new Exception(ErrMsg)
                    };
                }
            }
            catch (Exception ex)
            {
                ErrMsg = ex.Message;
                Log.WriteLog("JaldeRioApi.RemoveDocument - " + ex.ToString(), Severity.Error);
                return new RemoveDocumentResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To rename a document
        /// </summary>
        /// <param name="folderID">The folder ID where document resides</param>
        /// <param name="documentID">The document ID which has to be renamed</param>
        /// <param name="projectID">The project ID</param>
        /// <param name="documentname">The new name for the document</param>
        /// <returns>Contract - RenameDocumentResponse</returns>
        public RenameDocumentResponse RenameDocument(int folderID, int documentID, int projectID, string documentname)
        {
            try
            {
                // Rename posts the document's ids and new name as a JSON object with a checkStatus
                // query flag, to the same resource that RemoveDocument and MoveDocument use.
                string responseStatus = string.Empty;

                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                
                queryParams.Add("checkStatus", "2");


                Dictionary<string, string> bodyParams = new Dictionary<string, string>();

                bodyParams.Add("ProjectFolderID", folderID.ToString());
                bodyParams.Add("PINProjectID", projectID.ToString());
                bodyParams.Add("ProjectDocumentID", documentID.ToString());
                bodyParams.Add("DocumentName", documentname);
                // Unlike RemoveDocument and MoveDocument, the body here is a single object, not an
                // array.
                string bodyMessage = JsonConvert.SerializeObject(bodyParams);

                Dictionary<string, string> headerParams = new Dictionary<string, string> 
                { 
                    { "pinProjectId", projectID.ToString() } 
                };

                using (HttpWebResponse response = new HttpHelper(3).InvokeService(ProjectDocumentResource,
                                                              "POST",
                                                              bodyMessage,
                                                              queryParams,
                                                              headerParams,
                                                              out responseStatus,
                                                              false))
                {
                    return new RenameDocumentResponse
                    {
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.RenameDocument - " + ex.ToString(), Severity.Error);
                return new RenameDocumentResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// To move the document
        /// </summary>
        /// <param name="folderID">To move document to this parent folder Id</param>
        /// <param name="documentID">The document ID which has to be moved</param>
        /// <param name="projectID">The project ID</param>
        /// <returns>Contract - MoveDocumentResponse</returns>
        public MoveDocumentResponse MoveDocument(int folderID, int documentID, int projectID)
        {
            try
            {
                string responseStatus;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                // The operation value makes the server treat the posted document list as a move.
                queryParams.Add("operation", "4");

                Dictionary<string, string> bodyParams = new Dictionary<string, string>();
                bodyParams.Add("ProjectDocumentID", documentID.ToString());
                // The body is a one-element array holding only the document id. The target folder
                // is not in the body.
                string bodyMessage = string.Format("[{0}]", JsonConvert.SerializeObject(bodyParams));

                // The target folder travels as the ProjectFolderId header, next to the project
                // header.
                Dictionary<string, string> headerParams = new Dictionary<string, string> 
                { 
                    { "PINProjectID", projectID.ToString() },
                    { "ProjectFolderId", folderID.ToString() } 
                };
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(ProjectDocumentResource,
                                                              "POST",
                                                              bodyMessage,
                                                              queryParams,
                                                              headerParams,
                                                              out responseStatus,
                                                              false))
                {
                    return new MoveDocumentResponse
                    {
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.MoveDocument - " + ex.ToString(), Severity.Error);
                return new MoveDocumentResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        #region Account Api

        /// <summary>
        /// Get Account Settings
        /// Method returns settings for offline app for the account to which user is logged in.
        /// </summary>
        /// <param name="extensionKey">it defines settings of which app you are calling account settings. Service returns application specific setting based on key</param>
        /// <returns>returns account settings</returns>
        public GetAccountSettingsResponse GetAccountSettings(int extensionKey)
        {
            // Fetches account settings for one extension key. The call is not scoped to a project,
            // so no project header is sent.
            try
            {
                string responseStatus = string.Empty;

                Dictionary<string, string> queryParams = new Dictionary<string, string>();

                queryParams.Add("extension", extensionKey.ToString());

                using (HttpWebResponse response = new HttpHelper(3).InvokeService(AccountResource,
                                                              "GET",
                                                              null,
                                                              queryParams,
                                                              null,
                                                              out responseStatus,
                                                              false))
                {

                    // AccountSettings is deserialized only on success, and stays null when the
                    // status is non-empty.
                    return new GetAccountSettingsResponse
                    {
                        Status = string.IsNullOrEmpty(responseStatus) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        AccountSettings = string.IsNullOrEmpty(responseStatus) ? JsonConvert.DeserializeObject<AccountSettings>(HttpHelper.GetText(response)) : null,
                        Error = string.IsNullOrEmpty(responseStatus) ? null : new Exception(responseStatus)
                    };
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.GetAccountSettingsResponse - " + ex.ToString(), Severity.Error);
                // send default values
                return new GetAccountSettingsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }
        #endregion Account Api

        /// <summary>
        /// To download a file
        /// </summary>
        /// <param name="downloadURL">The download URL of the document</param>
        /// <param name="downloadFolder">The folder where file has to be downloaded</param>
        /// <param name="offset">The start number where we need to start the file</param>
        /// <param name="length">The length from start number</param>
        /// <param name="progress">To report the progress, and get the download file details</param>
        public void DownloadFile(string downloadURL, string downloadFolder, long? offset, long? length, Action<DownloadedFileInfo> progress)
        {
            // Despite its name, downloadFolder is used as the full path of the file to create.
            Stopwatch webServiceClock = new Stopwatch();
            string fileName = downloadFolder;
            Uri uri = new Uri(downloadURL);
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(uri);
            // A range is requested only when both values are given. AddRange's end is inclusive,
            // so offset 1000 and length 500 ask for bytes 1000 to 1499.
            if (offset.HasValue && length.HasValue)
            {
                webRequest.AddRange(offset.Value, offset.Value + length.Value - 1);
            }
            try
            {
                // BeginGetResponse returns at once, and this method returns before any byte is
                // written. Every progress callback then runs on the thread that completes the
                // request, so callers must marshal to their own thread if they need it.
                webRequest.BeginGetResponse(
                    delegate(IAsyncResult asynchronousResult)
                    {
                        try
                        {
                            // The clock starts inside the callback, so the logged time does not
                            // include the wait before the response arrived.
                            webServiceClock.Start();
                            HttpWebResponse ewebResponse = (HttpWebResponse)webRequest.EndGetResponse(asynchronousResult);
                            // A 1 KB buffer means one progress callback per KB received.
                            byte[] buffer = new byte[1024];
                            long bytesReceived = 0;
                            Stream stream = ewebResponse.GetResponseStream();
                            using (FileStream fileStream = Alphaleonis.Win32.Filesystem.File.Create(fileName))
                            {
                                int bytesRead;
                                // The do-while also writes and reports the final zero-byte read.
                                // The last numeric report therefore repeats the total already
                                // sent.
                                do
                                {
                                    bytesRead = stream.Read(buffer, 0, buffer.Length);
                                    fileStream.Write(buffer, 0, bytesRead);
                                    bytesReceived += bytesRead;
                                    // Progress is a percentage of ContentLength. For example, 512
                                    // bytes of 2048 gives 25.0.
                                    progress.Invoke(new DownloadedFileInfo { BytesReceived = bytesReceived, Progress = (bytesReceived * 100.0) / ewebResponse.ContentLength });
                                } while (bytesRead > 0);

                                stream.Close();
                                stream.Flush();

                                // The final callback has File set and no byte counts, which
                                // signals completion. An error callback has both File and Error
                                // set.
                                progress.Invoke(new DownloadedFileInfo { File = new Alphaleonis.Win32.Filesystem.FileInfo(fileName) });
                            }

                            webServiceClock.Stop();
                            if (Authenticator.SendWebLog)
                            {
                                WebLogger.Instance.BufferedLog(string.Empty, webServiceClock.ElapsedMilliseconds, downloadURL, LogType.Wait, "File Download", string.Empty, string.Empty);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures inside the callback are passed to progress, with Error set,
                            // instead of being thrown, because no caller is on this thread to
                            // catch them.
                            webServiceClock.Stop();
                            if (Authenticator.SendWebLog)
                            {
                                WebLogger.Instance.ImmediateLog(
                                    ex.Message,
                                    webServiceClock.ElapsedMilliseconds,
                                    downloadURL,
                                    LogType.Wait,
                                    "File Download",
                                    string.Empty,
                                    string.Empty);
                            }
                            Log.WriteLog("JaldeRioApi.DownloadFile - File download error***" + downloadURL + "***" + fileName + "***" + ex.ToString(), Severity.Error);
                            progress.Invoke(new DownloadedFileInfo { File = new Alphaleonis.Win32.Filesystem.FileInfo(fileName), Error = ex });
                        }
                    },
                    null);

            }
            catch (Exception ex)
            {
                // Reached only when starting the request fails. The clock has not been started, so
                // the logged time is 0 ms.
                webServiceClock.Stop();
                if (Authenticator.SendWebLog)
                {
                    WebLogger.Instance.ImmediateLog(
                        ex.Message,
                        webServiceClock.ElapsedMilliseconds,
                        downloadURL,
                        LogType.Wait,
                        "File Download",
                        string.Empty,
                        string.Empty);
                }
                Log.WriteLog("JaldeRioApi.DownloadFile - File download error***" + downloadURL + "***" + fileName + "***" + ex.ToString(), Severity.Error);
                progress.Invoke(new DownloadedFileInfo { File = new Alphaleonis.Win32.Filesystem.FileInfo(fileName), Error = ex });
            }
        }


        #endregion Document Api

        #region Upload Api
        /// <summary>
        /// To upload the selected files in the given project,folder id
        /// </summary>
        /// <param name="files">Used to get user files collection</param>
        /// <param name="maxFile">The maximium value is 3 </param>
        /// <param name="retryCount">No of retry</param>
        /// <returns>The collection of files uploaded</returns>
        public IEnumerable<UploadFile> UploadFiles(IEnumerable<UploadFile> files, int maxFile = 3, int retryCount = 3)
        {
            // A new collection is made only when none is active, sized to this batch. Calling
            // again before the batch finishes appends to the running collection.
            if (filesCollection == null)
            {
                filesCollection = new FileCollection(string.Empty, files.Count());
                fileUploadStatus = UploadStatus.None;
            }
            
            // Every file is given 3 segments. The value is set inside the loop below.
            int numberOfSegments = 1;
            List<UserFile> lstUserFiles = new List<UserFile>();

            double currentSize = 0;
            foreach (UploadFile file in files)
            {
                double file_length = file.File.Length;

                numberOfSegments = 3;
                // Each file gets a new GUID token, which is written back into the caller's
                // UploadFile. That token is the key for GetFileStatus, CancelUploadByToken and
                // RemoveUploadedFileByToken.
                string guidName = Guid.NewGuid().ToString();
                file.FileToken = guidName;
                UserFile userFile = new UserFile
                {
                    FilePath = file.File.FullName,
                    FileName = file.FileName ?? file.File.Name,
                    Title = file.Title,
                    Description = file.Description,
                    SearchTags = file.SearchTags,
                    FileGuidName = guidName,
                    UploadHandlerName = Authenticator.CurrentHost.UploadUri,
                    DuplicateAction = (int)(file.DuplicateAction == UploadAction.Default ? UploadAction.Revision : file.DuplicateAction), // 2 - revision if the file uploadeded has the same name as existing file. ,
                    FolderId = file.ParentFolderId,
                    RelativeFolder=file.RelativePath,
                    FileSize = file_length,
                    NumberOfSegments = numberOfSegments,
                    ChunkSize = file.ChunkSize,
                    FetchDocumentId = file.FetchDocumentId,
                    ProjectId = file.ProjectId,
                    FileCustomInfo = file.CustomerProperty,
                    IsOcr = file.IsOcr
                };

                // Only wiring of the two handlers happens here. The folder work below runs later,
                // when the collection raises GetUploadParams for this file.
                try
                {
                    // The event will be triggered to prepare the upload location, creating folders on demand
                    userFile.GetUploadParams += delegate
                    {   
                        // A positive FolderId means the target folder already exists. A zero or
                        // negative id, combined with a relative path, means the path must be found
                        // or built from the project root.
                        if(userFile.FolderId>0)
                        {
                            CreateFolderResponse folderResponse=null;
                            // Confirms the folder exists. UploadServerLocation is cleared first,
                            // so if the lookup fails the file has no location and no error
                            // message.
                            GetFolderDetailsResponse getFolderResponse = GetFolderDetails(userFile.ProjectId, userFile.FolderId);
                            userFile.UploadServerLocation = null;
                            if (getFolderResponse != null && getFolderResponse.Folder != null && getFolderResponse.Error == null)
                            {
                                int finalFolderId = userFile.FolderId;
                                if (!string.IsNullOrEmpty(userFile.RelativeFolder))
                                {
                                    // hierarchial true sends the operation flag, so a whole path
                                    // such as Plans/Site/North is created under the folder in one
                                    // call.
                                    folderResponse = CreateFolder(userFile.FolderId, userFile.RelativeFolder, file.ProjectId,true);
                                    if(folderResponse!=null && folderResponse.Status==ResponseStatus.Successful)
                                    {
                                        finalFolderId = folderResponse.FolderID;
                                    }
                                    else
                                    {
                                        finalFolderId = -1;
                                    }

                                    // Passes the caller's folder id, the id actually used and the
                                    // relative path. This branch raises the event only when a
                                    // relative path was created.
                                    if (finalFolderId > 0 && FolderCreated != null)
                                    {
                                        //This event is raised to retrieve the mapping between client server id and plw server id
                                        FolderCreated(this, new FolderCreatedEventArgs(userFile.FolderId, finalFolderId, userFile.RelativeFolder));
                                    } 
                                }

                                if (finalFolderId > 0)
                                {
                                    // Only a positive folder id produces an upload location.
                                    // Otherwise the file keeps a null location.
                                    userFile.UploadServerLocation = PrepareUploadParam(finalFolderId, file.ProjectId);
                                }
                                else
                                {
                                    // Copies the create error, when there is one, so the
                                    // collection can report why this file has no location.
                                    if(folderResponse !=null && folderResponse.Error!= null)
                                    userFile.ErrorMessage = folderResponse.Error.Message;
                                }
                            }
                        }
                        else if (!string.IsNullOrEmpty(userFile.RelativeFolder))
                        {
                            CreateFolderResponse CreateFolderResult = null;
                            // Takes the first path segment; for example, Plans/Site/North gives
                            // Plans.
                            string rootFolder = userFile.RelativeFolder.Split('/').First();
                            int newFolderId = 0;
                            // Lists the root with the private overload to see whether the first
                            // segment already exists there.
                            GetFolderListResponse lstFolder = GetFolderList(file.ProjectId, null);
                            // The match ignores case by lowercasing both names, and the first
                            // matching folder is used.
                            if (lstFolder != null && lstFolder.folders != null && lstFolder.folders.Any(f => f.FolderName.ToLower().Equals(rootFolder.ToLower())))
                            {
                                Folder fldr = lstFolder.folders.First(f => f.FolderName.ToLower().Equals(rootFolder.ToLower()));
                                newFolderId = fldr.ProjectFolderID;

                            }
                            else
                            {
                                // This create is not hierarchical, and userFile.FolderId (zero or
                                // negative here) is used as the parent.
                                CreateFolderResult = CreateFolder(userFile.FolderId, rootFolder, file.ProjectId);
                                if (CreateFolderResult!=null && CreateFolderResult.Status == ResponseStatus.Successful )
                                {
                                    newFolderId = CreateFolderResult.FolderID;
                                }
                                else
                                {
                                    newFolderId = -1;
                                }
                            }

                            if (newFolderId > 0)
                            {
                                // Removes the root segment and its slashes: Plans/Site/North
                                // leaves Site/North. A path that is only Plans leaves an empty
                                // string, and the root folder itself is used.
                                string relativePath = userFile.RelativeFolder.Substring(rootFolder.Length).Trim('/');
                                if ((newFolderId > 0) && !string.IsNullOrEmpty(relativePath))
                                {
                                    // Builds the rest of the path under the root in a single
                                    // hierarchical create.
                                    CreateFolderResult = CreateFolder(newFolderId, relativePath, file.ProjectId,true);
                                    if (CreateFolderResult != null && CreateFolderResult.Status == ResponseStatus.Successful)
                                    {
                                        newFolderId = CreateFolderResult.FolderID;
                                    }
                                    else
                                    {
                                        newFolderId = -1;
                                    }
                                }

                                if (newFolderId > 0)
                                {
                                    userFile.UploadServerLocation = PrepareUploadParam( newFolderId, file.ProjectId);
                                    //This event is raised to retrieve the mapping between client server id and plw server id
                                    if (FolderCreated != null)
                                    {
                                        // Unlike the first branch, this one raises FolderCreated
                                        // on every success, even when the root already existed and
                                        // nothing new was created.
                                        FolderCreated(this, new FolderCreatedEventArgs(userFile.FolderId, newFolderId, userFile.RelativeFolder));
                                    }
                                }
                            }

                            // Copies an error message only when a create call failed. A failed
                            // root listing by itself leaves the message empty.
                            if(newFolderId < 0 && CreateFolderResult!=null && CreateFolderResult.Error!= null)
                            {
                                userFile.ErrorMessage = CreateFolderResult.Error.Message;
                            }
                        }
                    };

                    // This event will be triggered during available space check.
                    // space availabe check is not required, atleast for first project document api based
                    // space was getting allocated when design review creation happens.
                    userFile.GetAvailableSpace += delegate { userFile.IsSpaceAvailable = true; };
                    // A file is collected only after both handlers are attached.
                    lstUserFiles.Add(userFile);
                }
                catch (Exception)
                {
                    // Any exception while preparing a file reports FileError for it and makes the
                    // whole call return null. AddRange below is never reached, so files prepared
                    // earlier in this batch are not uploaded either.
                    int documentId = -1;
                    int documentversion = -1;
                    getDocumentDetails(userFile, out documentId, out documentversion);
                    if (FileError != null)
                    {
                        FileError(
                            this,
                            new FileErrorEventArgs(userFile.FilePath,
                                userFile.ProjectId,
                                userFile.FolderId,
                                documentId,
                                documentversion,
                                "Not able to add to the file collection list."));
                    }
                    return null;
                }
            }


            // Appends this batch to the collection, which may already be uploading an earlier
            // batch.
            filesCollection.AddRange(lstUserFiles);

            currentSize = 0;
            filesCollection.ToList().ForEach(f => { currentSize += f.FileSize; });

            // Handlers are attached once per collection. When a second batch joins a running
            // collection, this flag prevents a second subscription that would raise every event
            // twice.
            if (filesCollection.EventsInitialized == false)
            {
                filesCollection.SingleFilePercentageChanged += filesCollection_SingleFilePercentageChanged;
                filesCollection.SingleFileUploadStarted += filesCollection_SingleFileUploadStarted;
                filesCollection.SingleFileUploadFinished += filesCollection_SingleFileUploadFinished;
                filesCollection.ErrorOccurred += filesCollection_ErrorOccurred;
                filesCollection.TotalPercentageChanged += filesCollection_TotalPercentageChanged;
                filesCollection.AllFilesFinished += filesCollection_AllFilesFinished;
                filesCollection.EventsInitialized = true;
            }

            int bufferSize = maxFile;

            // maxFile is passed through as the collection's buffer size, alongside the retry
            // count.
            filesCollection.UploadFiles(retryCount, bufferSize, 0);
            // Returns the caller's own items, which now carry their FileToken values.
            return files;
        }

        /// <summary>
        /// Cancel Upload
        /// </summary>
        public void CancelUpload()
        {
            // The status is set before the collection is stopped, so the progress and finish
            // handlers that follow see Cancelled and keep it.
            fileUploadStatus = UploadStatus.Cancelled;
            if (filesCollection != null)
            {
                filesCollection.ProcessForceStop();
            }
        }

        /// <summary>
        /// To cancel Upload by file path
        /// </summary>
        /// <param name="path">The local file full path</param>
        public void CancelFileUpload(string path)
        {
            if (filesCollection != null)
            {
                filesCollection.CancelFileUpload(path);
            }
            // Cancelling a single file still marks the overall status Cancelled, so the batch
            // finishes as Cancelled instead of Completed or Error.
            fileUploadStatus = UploadStatus.Cancelled;
        }

        /// <summary>
        /// Returns List of FileName which are Cancelled.
        /// To cancel Upload by project id
        /// </summary>
        /// <param name="projectId">The project id</param>
        public List<string> CancelFileUpload(int projectId)
        {
            //Returning list of file names.
            List<string> cancelledFileNames = new List<string>();
            if (filesCollection != null)
            {
                cancelledFileNames = filesCollection.CancelFileUpload(projectId);
            }
            // Returns an empty list when no upload is active, and the status still becomes
            // Cancelled.
            fileUploadStatus = UploadStatus.Cancelled;
            return cancelledFileNames;
        }

        /// <summary>
        /// To cancel the upload file in a project with passed file id
        /// </summary>
        /// <param name="fileToken">guid file name</param>
        /// <returns>file name if cancell successful else returns null </returns>
        public string CancelUploadByToken(string fileToken)
        {
            // Returns string.Empty, not null, when no upload is active. Otherwise it returns what
            // the collection reports.
            string fileName = string.Empty;
            if (filesCollection != null)
            {
                fileName = filesCollection.CancelUploadByToken(fileToken);
            }
            fileUploadStatus = UploadStatus.Cancelled;
            return fileName;
        }

        /// <summary>
        /// To cancel the list of upload file in a project with passed list of file id
        /// </summary>
        /// <param name="lstToken">guid file names</param>
        /// <returns>list of file names which are cancelled. list will be empty if no file cancelled</returns>
        public List<string> CancelUploadByToken(List<string> lstToken)
        {
            // Starts empty, so callers get an empty list when no upload is active.
            List<string> lstFileNames = new List<string>();
            if (filesCollection != null)
            {
                lstFileNames = filesCollection.CancelUploadByToken(lstToken);
            }
            fileUploadStatus = UploadStatus.Cancelled;
            return lstFileNames;
        }

        /// <summary>
        /// To retrieve the uploadstatus
        /// </summary>
        /// <returns>The upload status</returns>
        public UploadStatusInfo GetUploadStatus()
        {
            // A snapshot of the fields that the event handlers write. It is read without locking,
            // so its values can come from different progress events.
            return new UploadStatusInfo {
                Progress = fileUploadProgress,
                Status = fileUploadStatus,
                BytesUploaded = uploadedBytes,
                UploadCompletedFilePath = uploadedFilePath, 
                Error= fileuploadError
            };
        }

        /// <summary>
        /// To retrieve the single file upload progress
        /// </summary>
        /// <param name="fileToken">guid file name</param>
        /// <returns></returns>
        public FileStatusInfo GetFileStatus(string fileToken)
        {
            // Returns null when no batch is active, including after
            // filesCollection_AllFilesFinished has cleared the collection.
            if (filesCollection != null)
            {
                return filesCollection.GetFileStatus(fileToken);
            }
            return null;
        }

        /// <summary>
        /// To remove complete file by token, ideally should to used while removing filedetails with error.
        /// To upload the file again the FileDetails will be newly added to collection with same token. 
        /// So the old file details with same token should be removed before auto refresh and moveto complete.
        /// </summary>
        /// <param name="fileToken"></param>
        public void RemoveUploadedFileByToken(string fileToken)
        {
            // Does nothing when no batch is active.
            if (filesCollection != null)
            {
                filesCollection.RemoveFileByToken(fileToken);
            }
        }

        /// <summary>
        /// Invokes when a file was uploaded completely
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void filesCollection_SingleFileUploadFinished(object sender, EventArgs e)
        {
            // Runs only when FileCompleted has a subscriber. Without one, neither FileCompleted
            // nor the FileError fallback is raised.
            FileChangeEventArgs fe = e as FileChangeEventArgs;
            if (fe != null && FileCompleted != null)
            {
                bool status = true;
                int documentId = -1;
                int documentversion = -1;
                Log.WriteLog("filesCollection_SingleFileUploadFinished:AccountStorage:RemainingSpace - " + fe.File.AccountStorage, Severity.Info);
                // Resolves the server document id and revision. A false result turns the
                // completion into FileError with DOCUMENT_ID_NOT_GENERATED.
                status = getDocumentDetails(fe.File, out documentId, out documentversion);
                if (status)
                {
                    if (FileCompleted != null)
                    {
                        // CompletedInfo carries the account storage text reported for the file, or
                        // the text NULL when the file is missing.
                        FileCompleted(this, new FileCompletedEventArgs(fe.File.FilePath, fe.File.ProjectId, fe.File.FolderId, documentId, documentversion) { CompletedInfo = fe.File != null ? fe.File.AccountStorage : "NULL" });
                    }
                }
                else
                {
                    if (FileError != null)
                    {
                        FileError(this, new FileErrorEventArgs(fe.File.FilePath, fe.File.ProjectId, fe.File.FolderId, documentId, documentversion, PreUploadErrors.DOCUMENT_ID_NOT_GENERATED.ToString()));
                    }
                }
            }
        }

        /// <summary>
        /// To get the document details
        /// </summary>
        /// <param name="userFile">user file</param>
        /// <param name="documentId">outout param document Id</param>
        /// <param name="documentversion">outout param documentversion</param>
        /// <returns>true when success else return false</returns>
        private bool getDocumentDetails(UserFile userFile, out int documentId, out int documentversion)
        {
            // When FetchDocumentId is false, this returns true with both ids at -1 and makes no
            // service call.
            bool status = true;
            documentId = -1;
            documentversion = -1;
            if (userFile.FetchDocumentId)
            {
                Log.WriteLog("filesCollection_SingleFileUploadFinished - Fetched document information - Start", Severity.Info);
                // Without a known FileID, the folder is searched by the decoded name. The first
                // document whose name equals it exactly, with case counted, supplies the id and
                // revision.
                if (!(userFile.FileID > 0))
                {
                    GetDocumentListResponse documentListResponse = GetDocumentList(userFile.ProjectId, userFile.FolderId, null, null, userFile.DecodedFileName);

                    if (documentListResponse != null && documentListResponse.Documents != null && documentListResponse.Documents.Any(d => d.DocumentName == userFile.DecodedFileName))
                    {
                        Document document = documentListResponse.Documents.First(d => d.DocumentName == userFile.DecodedFileName);

                        documentId = document.ProjectDocumentID;
                        documentversion = document.RevisionNumber;
                    }
                    else
                    {
                        status = false;
                    }
                }
                else
                {
                    // With a known FileID, only the revision is looked up. The id is taken from
                    // the file itself.
                    GetDocumentDetailsResponse docRexponse = GetDocumentDetails(userFile.ProjectId, userFile.FileID);

                    // Requires a document, and a status other than Failed, before it trusts the
                    // revision.
                    if (docRexponse != null && docRexponse.Document != null && docRexponse.Status != ResponseStatus.Failed)
                    {
                        documentId = userFile.FileID;
                        documentversion = docRexponse.Document.RevisionNumber;
                    }
                    else
                    {
                        status = false;
                    }
                }
            }
            return status;
        }

        /// <summary>
        /// Invokes when a file was started to upload
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void filesCollection_SingleFileUploadStarted(object sender, EventArgs e)
        {
            // Passes on the file path and folder id, and only when FileStarted has a subscriber.
            FileChangeEventArgs fe = e as FileChangeEventArgs;
            if (fe != null && FileStarted != null)
            {
                FileStarted(this, new FileStartedEventArgs(fe.File.FilePath, fe.File.FolderId));
            }
        }

        /// <summary>
        /// Invokes when the single file percentage was changed
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void filesCollection_SingleFilePercentageChanged(object sender, EventArgs e)
        {
            // Passes on the file's own Percentage, and only when FileProgress has a subscriber.
            FileChangeEventArgs fe = e as FileChangeEventArgs;
            if (fe != null && FileProgress != null)
            {
                FileProgress(
                    this,
                    new FileProgressEventArgs(fe.File.FilePath, fe.File.ProjectId, fe.File.FolderId, fe.File.Percentage));
            }
        }

        /// <summary>
        /// Invokes when Error was occurred while uploading the file
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void filesCollection_ErrorOccurred(object sender, EventArgs e)
        {
            FileChangeEventArgs fe = e as FileChangeEventArgs;
            if (fe != null)
            {
                if (fe.File != null)
                {
                    if (fe.File.FileStream != null)
                    {
                        // Disposes the file's stream first, so the local file is released before
                        // the error is reported.
                        fe.File.FileStream.Dispose();
                    }
                }
                Log.WriteLog("filesCollection_ErrorOccurred - File upload error***" + fe.File.FilePath + "***" + fe.File.ErrorMessage, Severity.Info);
                int documentId = -1;
                int documentversion = -1;
                // The lookup's result is ignored, so FileError carries -1 ids whenever the
                // document cannot be found.
                getDocumentDetails(fe.File, out documentId, out documentversion);
                if (FileError != null)
                {
                    FileError(
                        this,
                        new FileErrorEventArgs(
                            fe.File.FilePath,
                            fe.File.ProjectId,
                            fe.File.FolderId,
                            documentId,
                            documentversion,
                            fe.File.ErrorMessage));
                }
            }
        }

        /// <summary>
        /// Invokes when all file upload ended including success and error files
        /// </summary>
        /// <param name="sender">FileCollection</param>
        /// <param name="e">EventArgs</param>
        private void filesCollection_AllFilesFinished(object sender, EventArgs e)
        {
            // Runs once per batch. It closes every file's stream and notes whether any file ended
            // in the Error state.
            if (filesCollection != null)
            {
                FileCollection tempFilesCollection = sender as FileCollection;
                bool errorOccured = false;
                if (tempFilesCollection != null)
                {
                    tempFilesCollection.ToList().ForEach(file =>
                    {
                        if (file.FileStream != null)
                        {
                            file.FileStream.Close();
                        }
                        errorOccured = errorOccured || (file.State == FileStates.Error);
                    });
                }

                // A cancelled batch stays Cancelled. Otherwise one failed file is enough to make
                // the result Error.
                if (fileUploadStatus != UploadStatus.Cancelled)
                {
                    fileUploadStatus = errorOccured ? UploadStatus.Error : UploadStatus.Completed;
                }

                if (Finished != null)
                {
                    Finished(this, new FinishedEventArgs(fileUploadStatus));
                }
                // Clearing the field lets the next UploadFiles call build a fresh collection and
                // attach new handlers.
                filesCollection = null;
            }
        }

        /// <summary>
        /// Invokes when any single file uploaded completed successfully
        /// </summary>
        /// <param name="sender">object</param>
        /// <param name="e">EventArgs</param>
        private void filesCollection_TotalPercentageChanged(object sender, EventArgs e)
        {
            if (filesCollection != null)
            {
                // After a cancel, the progress fields stop changing but the Progress event keeps
                // firing with the collection's percentage.
                if (fileUploadStatus != UploadStatus.Cancelled)
                {
                    fileUploadProgress = filesCollection.Percentage;
                    uploadedBytes = filesCollection.BytesUploaded;
                    fileUploadStatus = UploadStatus.Uploading;
                }

                if (Progress != null)
                {
                    Progress(this, new ProgressEventArgs(filesCollection.Percentage));
                }
            }
        }

        /// <summary>
        /// To get the downloaded file name from Http Response header content-disposition
        /// </summary>
        /// <param name="customeHeaderText">Content-Disposition: attachment;filename=1MB.txt;permissions=enable-download</param>
        /// <returns>name of the file that will be downloaded from the service</returns>
        private string GetDownloadedFileName(string customeHeaderText)
        {
            string specialCharToTrim = "\\/:*?\"<>|";
            string fileName = string.Empty;

            // Request to remove \\/:*?"<>| these special character as window does not support this to create empty file.

            string[] fileComponents = customeHeaderText.Split(';');
            string[] filename;

            foreach (string componentText in fileComponents)
            {
                filename = componentText.Split('=');

                if (filename[0].Trim().ToLower() == "filename")
                {
                    fileName = filename[1];
                    break;
                }
            }

            Array.ForEach(specialCharToTrim.ToCharArray(), specialChar =>
            {
                fileName = fileName.Replace(specialChar, ' ').Trim();
            });
            return fileName;
        }

        /// <summary>
        /// To get th command string
        /// </summary>
        /// <returns>Command string value in format interms of appsource.modulesource.uploadtype.dbhit required.</returns>
        private string GetCommandstring()
        {
            string invokingString = string.Empty;

            try
            {
                // Joins the GetHashCode values of four enum members with dots. For an enum,
                // GetHashCode is its underlying value, so members worth 1, 2, 0 and 1 would give
                // 1.2.0.1.
                invokingString = UploadApplicationSource.Collaboration.GetHashCode().ToString();
                invokingString += "." + UploadModuleSource.ProjectDucument.GetHashCode().ToString();
                invokingString += "." + UploadType.General.GetHashCode().ToString();
                invokingString += "." + UploadDBHitRequired.Yes.GetHashCode().ToString();
            }
            catch (Exception)
            {
                // Any failure produces an empty string, and PrepareUploadParam then sends
                // CommandType= with no value.
                invokingString = "";
            }

            return invokingString;
        }

        /// <summary>
        /// To prepare the upload server param
        /// </summary>
        /// <param name="folderId">The folder id where the upload to be done</param>
        /// <param name="projectId">The project id</param>
        /// <returns>String holding the upload lcation info for the file</returns>
        private string PrepareUploadParam(int folderId, int projectId)
        {
            // Builds tilde-separated key=value pairs. For example,
            // CommandType=<command>~ProjectID=57~FolderID=12~UserID=3. Authenticator.CurrentUser
            // must already be set, or this throws inside the GetUploadParams handler.
            StringBuilder uploadLocParam = new StringBuilder();
            uploadLocParam.Append("CommandType=" + GetCommandstring());
            uploadLocParam.Append("~ProjectID=" + projectId.ToString());
            uploadLocParam.Append("~FolderID="+folderId.ToString());
            uploadLocParam.Append("~UserID=" + Authenticator.CurrentUser.PWUserID.ToString());
            return uploadLocParam.ToString();
        }

        #region S3 integration methods

        /// <summary>
        /// Gets Account bucket info.
        /// </summary>
        /// <param name="pWAccountID"></param>
        /// <returns></returns>
        public AccountBucketMap GetS3InfoForAccount(int pWAccountID)
        {
            // The body is JSON that wraps one encrypted string. That string is decrypted with
            // EncryptionHelper.AesDecryption and then deserialized as AccountBucketMap. The method
            // returns null on a status or on any exception.
            try
            {
                string responseStatus = string.Empty;
                string strQueryParam = "/GetAccountBucketInfo";
                AccountBucketMapEncrypted AccountBucketInfoEncrypted = null;
                AccountBucketMap AccountBucketInfo = null;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();

                queryParams.Add("pWAccountID", pWAccountID.ToString());

                using (HttpWebResponse response = new HttpHelper(3).InvokeService(
                    AccountResource + strQueryParam,
                    "GET",
                    null, 
                    queryParams, 
                    null, 
                    out responseStatus,
                    false))
                {
                    if (string.IsNullOrEmpty(responseStatus))
                    {
                        string responseText = HttpHelper.GetText(response).ToString();
                        // Decryption runs only after the wrapper is parsed, and any failure in
                        // either step falls to the catch.
                        AccountBucketInfoEncrypted = JsonConvert.DeserializeObject<AccountBucketMapEncrypted>(responseText);
                        AccountBucketInfo = JsonConvert.DeserializeObject<AccountBucketMap>(
                            EncryptionHelper.AesDecryption(AccountBucketInfoEncrypted.EncryptAccountBucketInfo, false, "LOG"));
                    }
                    return AccountBucketInfo;
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.GetS3InfoForAccount - " + ex.ToString(), Severity.Error);
                return null;
            }
        }

        /// <summary>
        /// Gets File chunk service configs.
        /// </summary>
        /// <returns></returns>
        public SharedAppSettings GetFileChunkServiceConfigs()
        {
            // Returns an empty SharedAppSettings when the status is non-empty, and null when
            // anything throws, so callers can tell the two apart.
            try
            {
                string responseStatus = string.Empty;
                string strQueryParam = "/GetSecureAppConfigs";
                SharedAppSettingsEncrypted sharedAppSettingsEncrypted = null;
                SharedAppSettings sharedAppSettings = new SharedAppSettings();
                Dictionary<string, string> queryParams = new Dictionary<string, string>();

                using (HttpWebResponse response = new HttpHelper(3).InvokeService(
                    SharedAppSettingsResource + strQueryParam,
                    "GET",
                    null, 
                    queryParams, 
                    null, 
                    out responseStatus,
                    false))
                {
                    if (string.IsNullOrEmpty(responseStatus))
                    {
                        string responseText = HttpHelper.GetText(response).ToString();
                        sharedAppSettingsEncrypted = JsonConvert.DeserializeObject<SharedAppSettingsEncrypted>(responseText);
                        
                        // Each half of the key pair is decrypted only when it is non-empty. An
                        // empty or null half is copied through as it is.
                        if (sharedAppSettingsEncrypted.AWSAccessKeys.HasValue)
                            sharedAppSettings.AWSAccessKeys = new KeyValuePair<string, string>(
                                string.IsNullOrEmpty(sharedAppSettingsEncrypted.AWSAccessKeys.Value.Key) ? 
                                sharedAppSettingsEncrypted.AWSAccessKeys.Value.Key : 
                                EncryptionHelper.AesDecryption(sharedAppSettingsEncrypted.AWSAccessKeys.Value.Key, false, "LOG"),
                                string.IsNullOrEmpty(sharedAppSettingsEncrypted.AWSAccessKeys.Value.Value) ?
                                sharedAppSettingsEncrypted.AWSAccessKeys.Value.Value :
                                EncryptionHelper.AesDecryption(sharedAppSettingsEncrypted.AWSAccessKeys.Value.Value, false, "LOG"));
                        // Every field is optional: only present values are decrypted, and absent
                        // ones keep the defaults of the new SharedAppSettings.
                        if (!string.IsNullOrEmpty(sharedAppSettingsEncrypted.AccountNeutralS3BucketName))
                            sharedAppSettings.AccountNeutralS3BucketName = EncryptionHelper.AesDecryption(sharedAppSettingsEncrypted.AccountNeutralS3BucketName, false, "LOG");
                        if (!string.IsNullOrEmpty(sharedAppSettingsEncrypted.FileChunkServiceEndpoint))
                            sharedAppSettings.FileChunkServiceEndpoint = EncryptionHelper.AesDecryption(sharedAppSettingsEncrypted.FileChunkServiceEndpoint, false, "LOG");
                        if (!string.IsNullOrEmpty(sharedAppSettingsEncrypted.FileChunkServiceGetChunkInfoCmd))
                            sharedAppSettings.FileChunkServiceGetChunkInfoCmd = EncryptionHelper.AesDecryption(sharedAppSettingsEncrypted.FileChunkServiceGetChunkInfoCmd, false, "LOG");
                        if (!string.IsNullOrEmpty(sharedAppSettingsEncrypted.PreSignedURLGenerationCmd))
                            sharedAppSettings.PreSignedURLGenerationCmd = EncryptionHelper.AesDecryption(sharedAppSettingsEncrypted.PreSignedURLGenerationCmd, false, "LOG");
                        // Numeric settings are decrypted to text and then read with
                        // Convert.ToInt32. A non-numeric result throws, and the whole method
                        // returns null.
                        if (!string.IsNullOrEmpty(sharedAppSettingsEncrypted.DownloadBufferSize))
                            sharedAppSettings.DownloadBufferSize = Convert.ToInt32(EncryptionHelper.AesDecryption(sharedAppSettingsEncrypted.DownloadBufferSize, false, "LOG"));
                        if (!string.IsNullOrEmpty(sharedAppSettingsEncrypted.FileSystemTimeOutInMS))
                            sharedAppSettings.FileSystemTimeOutInMS = Convert.ToInt32(EncryptionHelper.AesDecryption(sharedAppSettingsEncrypted.FileSystemTimeOutInMS, false, "LOG"));
                        if (!string.IsNullOrEmpty(sharedAppSettingsEncrypted.MaxDurationInMinuteAfterLastFileAccessForDelete))
                            sharedAppSettings.MaxDurationInMinuteAfterLastFileAccessForDelete = Convert.ToInt32(EncryptionHelper.AesDecryption(sharedAppSettingsEncrypted.MaxDurationInMinuteAfterLastFileAccessForDelete, false, "LOG"));
                        if (!string.IsNullOrEmpty(sharedAppSettingsEncrypted.UploadBufferSize))
                            sharedAppSettings.UploadBufferSize = Convert.ToInt32(EncryptionHelper.AesDecryption(sharedAppSettingsEncrypted.UploadBufferSize, false, "LOG"));
                        if (!string.IsNullOrEmpty(sharedAppSettingsEncrypted.WaitDurationBeforeRetryUploadOrDownloadInMs))
                            sharedAppSettings.WaitDurationBeforeRetryUploadOrDownloadInMs = Convert.ToInt32(EncryptionHelper.AesDecryption(sharedAppSettingsEncrypted.WaitDurationBeforeRetryUploadOrDownloadInMs, false, "LOG"));
                    }
                    // Whatever was decrypted before the end is returned, inside a settings object
                    // that is never null on this path.
                    return sharedAppSettings;
                };
            }
            catch (Exception ex)
            {
                Log.WriteLog("JaldeRioApi.GetFileChunkServiceConfigs - " + ex.ToString(), Severity.Error);
                return null;
            }
        }        

        #endregion S3 integration methods

        #endregion Upload Api
    }
}
