/*
 * Sends folder, document and account requests to a collaboration web service, and drives file
 * downloads and batch uploads for the partial JaldeRioWebApiNode class. Each request method builds
 * a parameter dictionary and usually a header dictionary, then sends them through a new
 * HttpHelper. It treats an empty error message as success and runs InvokeDisposer in its finally
 * block. Downloads run asynchronously and report progress, completion and most errors through the
 * caller's callback. Uploads share the filesCollection and fileUploadStatus members: UploadFiles
 * creates the collection lazily, and the cancel and status methods act on it while it exists. The
 * AllFilesFinished handler sets the final status and clears the collection, so the next batch
 * starts fresh.
 */
using Alphaleonis.Win32.Filesystem;
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using JaldeRio.FileAPI;
using JaldeRio.FileAPI.Constants;
using JaldeRio.WebApi.sdk.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Diagnostics.CodeAnalysis;
using ChunkClient;
using Newtonsoft.Json.Linq;

namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region Generic Internal Methods

        #region Folder
        /// <summary>
        /// Get Folder details
        /// </summary>
        /// <param name="pinProjectID">Project ID</param>
        /// <param name="folderID">Folder ID</param>
        /// <param name="ServerToken">Server token</param>
        /// <param name="forShareUser">Whether the folder is requested for a share user</param>
        /// <returns></returns>
        public GetFolderDetailsResponse GetFolderDetailsShareFilesFolders(int pinProjectID, int folderID, string ServerToken = "", bool forShareUser = false)
        {
            // Any exception, including a response body that cannot be deserialized into a Folder,
            // lands in the catch and becomes a Failed response rather than reaching the caller.
            try
            {
                string ErrMsg = string.Empty;
                // These go out as request parameters, the fourth argument to InvokeService,
                // separate from the headers built below; folder 12 in project 7 gives
                // projectFolderId=12 and pinProjectId=7.
                Dictionary<string, string> folderDetailsToAccount = new Dictionary<string, string>();
                folderDetailsToAccount.Add("projectFolderId", folderID.ToString());
                folderDetailsToAccount.Add("pinProjectId", pinProjectID.ToString());
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // The project id is also handed to addPinProjectIDToHeader under the pinProjectId
                // key to fill the header set.
                addPinProjectIDToHeader(headers, "pinProjectId", pinProjectID.ToString());

                if (forShareUser)
                {
                    //To make the AddDocuments (sharefiles) to consider the print order section
                    headers.Add("sharefolderprintorder", "true");
                }

                // The token parameter is added only when one is supplied, so the default empty
                // string leaves it out of the request entirely.
                if (!string.IsNullOrEmpty(ServerToken))
                {
                    folderDetailsToAccount.Add("ServerToken", ServerToken);
                }
                // Failure is read from ErrMsg: the code below treats an empty ErrMsg as success
                // and any text in it as the error message.
                using (HttpWebResponse webresponse = new HttpHelper(3, "").InvokeService("/ProjectFolder/GetProjectFolderForShareFilesFolders", "GET", null, folderDetailsToAccount, headers, out ErrMsg,2 , true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is read and deserialized only on success; on failure Folder stays
                    // null and Error wraps the message text.
                    return new GetFolderDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(ErrMsg) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Folder = string.IsNullOrEmpty(ErrMsg) ? JsonConvert.DeserializeObject<Folder>(HttpHelper.GetText(webresponse)) : null,
                        Error = string.IsNullOrEmpty(ErrMsg) ? null : new Exception(ErrMsg)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetFolderDetails", TraceCategoryType.Exception, new[] { ex.ToString() });
                // Returned as Failed with the original exception attached, so callers can inspect
                // what went wrong.
                return new GetFolderDetailsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs after both the return path and the catch path, so it executes once per call
                // whatever the outcome.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Looks up a folder's name by id and returns the raw response text. An empty string comes
        /// back on a service error, on an exception and for an empty name alike, so callers cannot
        /// tell these apart.
        /// </summary>
        public string GetFolderNameById(int folderID)
        {
            try
            {
                string FolderName = string.Empty;
                string ErrMsg = string.Empty;
                Dictionary<string, string> folderDetailsToAccount = new Dictionary<string, string>();
                folderDetailsToAccount.Add("projectFolderId", folderID.ToString());
                // The project filter comes from the instance member _pinprojectid rather than a
                // parameter, so the result depends on that member's value at call time. A value of
                // zero or below leaves out both this parameter and the header.
                if (_pinprojectid > 0)
                    folderDetailsToAccount.Add("PinProjectId", _pinprojectid.ToString());
                // These six keys are always sent with empty values alongside the folder id.
                folderDetailsToAccount.Add("key2", string.Empty);
                folderDetailsToAccount.Add("key3", string.Empty);
                folderDetailsToAccount.Add("key4", string.Empty);
                folderDetailsToAccount.Add("key5", string.Empty);
                folderDetailsToAccount.Add("key6", string.Empty);
                folderDetailsToAccount.Add("key7", string.Empty);
                // Stays null when no project id is set, so InvokeService receives no header
                // dictionary at all.
                Dictionary<string, string> headers = null;
                if (_pinprojectid > 0)
                {
                    headers = new Dictionary<string, string>();
                    // An empty key name is passed here, whereas the other methods pass
                    // pinProjectId.
                    addPinProjectIDToHeader(headers, "", _pinprojectid.ToString());
                }
                using (HttpWebResponse webresponse = new HttpHelper(3, "").InvokeService(ProjectFolderResource,
                                                                                  "GET", null, folderDetailsToAccount, headers, out ErrMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(ErrMsg))
                    {
                        // The whole response body is taken as the name, with no JSON parsing.
                        FolderName = HttpHelper.GetText(webresponse).ToString();
                    }
                }
                return FolderName;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetFolderNameById", TraceCategoryType.Exception, new[] { ex.ToString() });
                return string.Empty;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Removes a folder
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "Required for maintaining version compatibility")]
        public RemoveFolderResponse RemoveFolder(int folderID, int projectID, bool hierarchyDeleteEnabled = false, int deleteFrom = 0, bool isGuestProject = false)
        {
            try
            {
                string ErrMsg = string.Empty;
                Dictionary<string, string> folderparam = new Dictionary<string, string>();
                // Every request carries the project id, folder id and deleteFrom; with the
                // defaults the last one is sent as deleteFrom=0.
                folderparam.Add("pinProjectId", projectID.ToString());
                folderparam.Add("projectFolderId", folderID.ToString());
                folderparam.Add("deleteFrom", deleteFrom.ToString());
                // Each optional flag is sent as "1" only when set; when false its key is omitted
                // entirely rather than sent as "0".
                if (hierarchyDeleteEnabled)
                {
                    folderparam.Add("hierarchyDelete", "1");
                }

                if (isGuestProject)
                {
                    folderparam.Add("isGuestProject", "1");
                }

                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "pinProjectId", projectID.ToString());

                // A POST with an empty body: all inputs travel as parameters and headers.
                using (
                    HttpWebResponse webResponse = new HttpHelper(3, "").InvokeService(ProjectFolderResource,
                                                                                                  "POST",
                                                                                                  string.Empty,
                                                                                                  folderparam,
                                                                                                  headers,
                                                                                                  out ErrMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Only status and error are returned; the response body is never read.
                    return new RemoveFolderResponse
                    {
                        Status = string.IsNullOrEmpty(ErrMsg) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(ErrMsg) ? null : new Exception(ErrMsg)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.RemoveFolder", TraceCategoryType.Exception, new[] { ex.ToString() });
                return new RemoveFolderResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #endregion

        #region Document

        /// <summary>
        /// Removes a document
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "Required for maintaining version compatibility")]
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "3", Justification = "Required for maintaining version compatibility")]
        public RemoveDocumentResponse RemoveDocument(int folderID, int documentID, string fileSize, int projectID, out string ErrMsg)
        {
            try
            {
                // ErrMsg is an out parameter, so it is assigned on entry and again in the catch.
                // Callers receive either the service's message or the exception's message.
                ErrMsg = string.Empty;

                Dictionary<string, string> PinProjectparam = new Dictionary<string, string>();
                // The project id goes in the parameters, while folder, document and size go in the
                // body.
                PinProjectparam.Add("pinProjectId", projectID.ToString());
                // Every value is a string, so the numbers are serialized as quoted strings.
                Dictionary<string, string> jsondata = new Dictionary<string, string>();
                jsondata.Add("ProjectFolderID", folderID.ToString());
                jsondata.Add("ProjectDocumentID", documentID.ToString());
                jsondata.Add("Filesize", fileSize);
                // Brackets wrap the object into a one-element JSON array. Folder 12, document 34
                // and size "2048" give
                // [{"ProjectFolderID":"12","ProjectDocumentID":"34","Filesize":"2048"}].
                string data = string.Format("[{0}]", JsonConvert.SerializeObject(jsondata));
                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "pinProjectId", projectID.ToString());

                using (
                    HttpWebResponse webresponse = new HttpHelper(3, "").InvokeService(ProjectDocumentResource,
                                                                                                  HttpVerb.POST, data, PinProjectparam, headers, out ErrMsg, 2, true, ExternalAPIs.CollaborationAPI))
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
                // Set before logging, so the out value carries the failure text even though the
                // returned response also holds the exception.
                ErrMsg = ex.Message;
                LogManager.Trace("JaldeRioWebApi.RemoveDocument", TraceCategoryType.Exception, new[] { ex.ToString() });
                return new RemoveDocumentResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Renames a document by posting a single JSON object, not an array as in RemoveDocument,
        /// holding the folder, project and document ids and the new name. Failures come back as a
        /// Failed response instead of being thrown.
        /// </summary>
        public RenameDocumentResponse RenameDocument(int folderID, int documentID, int projectID, string documentname)
        {
            try
            {
                // Left unassigned here because the out argument of InvokeService assigns it.
                string ErrMsg;

                Dictionary<string, string> Pinprojectparam = new Dictionary<string, string>();
                // The only request parameter is checkStatus with the fixed value "2"; the project
                // id is carried in the body and the header instead.
                Pinprojectparam.Add("checkStatus", "2");

                Dictionary<string, string> jsondata = new Dictionary<string, string>();
                jsondata.Add("ProjectFolderID", folderID.ToString());
                jsondata.Add("PINProjectID", projectID.ToString());
                jsondata.Add("ProjectDocumentID", documentID.ToString());
                jsondata.Add("DocumentName", documentname);
                // Folder 12, project 7, document 34 and name "Plan.pdf" serialize to
                // {"ProjectFolderID":"12","PINProjectID":"7","ProjectDocumentID":"34","DocumentName":"Plan.pdf"}.
                string data = JsonConvert.SerializeObject(jsondata);
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // The header key is spelled PINProjectID here, matching the body key, whereas the
                // other methods pass pinProjectId.
                addPinProjectIDToHeader(headers, "PINProjectID", projectID.ToString());

                using (
                    HttpWebResponse webresponse = new HttpHelper(3, "").InvokeService(ProjectDocumentResource,
                                                                                                  HttpVerb.POST, data, Pinprojectparam, headers, out ErrMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new RenameDocumentResponse
                    {
                        Status = string.IsNullOrEmpty(ErrMsg) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(ErrMsg) ? null : new Exception(ErrMsg)
                    };
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.RenameDocument", TraceCategoryType.Exception, new[] { ex.ToString() });
                return new RenameDocumentResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #endregion

        /// <summary>
        /// Get your own account settings
        /// </summary>
        /// <returns>Account settings</returns>
        public GetAccountSettingsResponse GetAccountSettings(int extensionKey)
        {
            try
            {
                string ErrMsg = string.Empty;
                Dictionary<string, string> extensionkeyparam = new Dictionary<string, string>();
                // The extension key is the only input and no headers are sent, so this request
                // carries no project id.
                extensionkeyparam.Add("extension", extensionKey.ToString());

                using (
                    HttpWebResponse webresponse = new HttpHelper(3, "").InvokeService("/Account",
                                                                                                  "GET", null, extensionkeyparam, null, out ErrMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // AccountSettings is deserialized only on success; malformed JSON throws
                    // inside the initializer and the catch turns it into a Failed response.
                    return new GetAccountSettingsResponse
                    {
                        Status = string.IsNullOrEmpty(ErrMsg) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        AccountSettings = string.IsNullOrEmpty(ErrMsg) ? JsonConvert.DeserializeObject<AccountSettings>(HttpHelper.GetText(webresponse)) : null,
                        Error = string.IsNullOrEmpty(ErrMsg) ? null : new Exception(ErrMsg)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAccountSettingsResponse", TraceCategoryType.Exception, new[] { ex.ToString() });
                return new GetAccountSettingsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }


        #endregion

        #region IJaldeRioWebApi Members

        /// <summary>
        /// Downloads entire file from the server
        /// </summary>
        /// <param name="downloadURL">Download URL of the document</param>
        /// <param name="downloadFolder">Path of the file the download is written to</param>
        /// <param name="progress">Callback which will be invoked to update the download progress</param>
        public void DownloadFile(string downloadURL, string downloadFolder, long? offset, long? length, Action<DownloadedFileInfo> progress)
        {
            // downloadFolder is used as the full target file path, not a directory; File.Create
            // overwrites any existing file at that path.
            string fileName = downloadFolder;
            // A malformed URL throws here, before the try block, so that exception reaches the
            // caller instead of the progress callback.
            Uri uri = new Uri(downloadURL);
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(uri);

            // A byte range is requested only when both offset and length are given. Offset 100 and
            // length 50 ask for bytes 100 through 149 inclusive, which is why one is subtracted.
            if (offset != null && length != null)
                webRequest.AddRange(offset.Value, offset.Value + length.Value - 1);

            try
            {
                // BeginGetResponse returns at once and the lambda runs later on a worker thread.
                // DownloadFile therefore returns before any bytes arrive, and progress is invoked
                // from that thread.
                webRequest.BeginGetResponse(asynchronousResult =>
                {
                    try
                    {
                        // The response is stored in the class-level response member, not a local,
                        // so it is shared with anything else in the class that reads that member.
                        response = (HttpWebResponse)webRequest.EndGetResponse(asynchronousResult);

                        // The body is copied in 1024-byte blocks, with a progress report after
                        // each block.
                        byte[] bufferRead = new byte[1024];
                        long bytesRecieved = 0;

                        System.IO.Stream s = response.GetResponseStream();
                        using (System.IO.FileStream fs = File.Create(fileName))
                        {
                            int n;
                            do
                            {
                                // Read returns 0 at end of stream; that last pass writes nothing
                                // and reports the final byte count a second time before the loop
                                // exits.
                                n = s.Read(bufferRead, 0, bufferRead.Length);

                                fs.Write(bufferRead, 0, n);

                                bytesRecieved += n;
                                // Progress is a percentage of ContentLength: 512 of 2048 bytes
                                // gives 512*100/2048 = 25. For a range request, ContentLength is
                                // the size of the returned range, so the percentage is relative to
                                // the requested slice.
                                progress.Invoke(new DownloadedFileInfo
                                {
                                    BytesReceived = bytesRecieved,
                                    Progress = (double)(bytesRecieved * 100) / response.ContentLength
                                });

                            } while (n > 0);
                            s.Close();
                            s.Flush();

                            // Completion is signalled by a final callback whose File is set and
                            // whose Error is null; progress updates leave File unset.
                            progress.Invoke(new DownloadedFileInfo
                            {
                                File = new FileInfo(fileName)
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors while getting the response or copying are logged at Information
                        // level and reported through the same callback with both File and Error
                        // set. A callback that carries File must therefore be checked for Error.
                        LogManager.Trace("JaldeRioWebApi.DownloadFile", TraceCategoryType.Information, new[] { "File download error***" + downloadURL + "***" + fileName + "***" + ex.ToString() });
                        progress.Invoke(new DownloadedFileInfo
                        {
                            File = new FileInfo(fileName),
                            Error = ex
                        });
                    }
                }, null);
            }
            catch (Exception ex)
            {
                // Catches failures raised synchronously when the request is started, and reports
                // them the same way as failures inside the callback.
                LogManager.Trace("JaldeRioWebApi.DownloadFile", TraceCategoryType.Information, new[] { "File download error***" + downloadURL + "***" + fileName + "***" + ex.ToString() });
                progress.Invoke(new DownloadedFileInfo
                {
                    File = new FileInfo(fileName),
                    Error = ex
                });
            }
        }

        /// <summary>
        /// Uploads file to the server.
        /// </summary>
        /// <param name="maxFile">Number of files to upload simultaneously. The default value is 3</param>
        /// <param name="retryCount">Number of counts to retry a file to upload to server if it fails. The default value is 3</param>
        public IEnumerable<UploadFile> UploadFiles(IEnumerable<UploadFile> files, int maxFile = 3, int retryCount = 3)
        {
            // The collection is created once and reused by later calls until the AllFilesFinished
            // handler clears it, so files passed while a batch is running join that batch. The
            // size hint is the file count of the call that creates it.
            if (filesCollection == null)
            {
                filesCollection = new FileCollection(string.Empty, files.Count());
                // Status is reset only when a new collection is created; adding files to a running
                // batch leaves the current status as it is.
                fileUploadStatus = UploadStatus.None;
            }
            int totalSegments = 1;
            var userfiles = new List<UserFile>();
            foreach (UploadFile file in files)
            {
                double fileSize = file.File.Length;
                // Every file is given three segments, whatever its size.
                totalSegments = 3;

                // The same new GUID is stored as the caller's FileToken and as the UserFile's
                // FileGuidName, so the caller can read the token from the returned files.
                string fileGuidName = Guid.NewGuid().ToString();
                file.FileToken = fileGuidName;
                // FileName falls back to the name on disk when none is given, and a Default
                // duplicate action becomes Revision.
                var userFile = new UserFile
                {
                    FilePath = file.File.FullName,
                    FileName = file.FileName ?? file.File.Name,
                    Title = file.Title,
                    Description = file.Description,
                    SearchTags = file.SearchTags,
                    FileGuidName = fileGuidName,
                    UploadHandlerName = Authenticator.CurrentHost.UploadUri,
                    DuplicateAction = file.DuplicateAction == UploadAction.Default ? UploadAction.Revision : file.DuplicateAction,
                    FolderId = file.ParentFolderId,
                    RelativeFolder = file.RelativePath,
                    FileSize = fileSize,
                    NumberOfSegments = totalSegments,
                    ChunkSize = file.ChunkSize,
                    FetchDocumentId = file.FetchDocumentId,
                    ProjectId = file.ProjectId,
                    FileCustomInfo = file.CustomerProperty,
                    IsOcr = file.IsOcr
                };

                try
                {
                    // Both handlers are attached here but not run; each captures this iteration's
                    // own file and userFile, so it works on that file only.
                    userFile.GetUploadParams += () =>
                    {
                        Log.WriteLog("UserFile.GetUploadParams - Getting Upload Params started...", Severity.Debug);

                        #region Get pinproject from file path

                        string pinproject = string.Empty;

                        // The directory is split on the platform separator, and a key is built
                        // only when exactly eight segments result: the sixth and eighth joined by
                        // a hyphen. For example, C:\a\b\c\d\P1\e\F2 gives P1-F2. At any other
                        // depth pinproject stays empty and GetProjectByPIN receives an empty
                        // string.
                        string[] spearatedpath = file.File.DirectoryName.Split(Path.DirectorySeparatorChar);

                        if (spearatedpath.Length == 8)
                        {
                            pinproject = spearatedpath[5] + "-" + spearatedpath[7];
                        }
                        #endregion

                        #region Code to authenticate and get projectkey

                        // Get Project Key From account API
                        var projectInfoResponse = GetProjectByPIN(pinproject);
                        // Both a null response and a null Project fall back to an empty project
                        // key, which is still sent.
                        string projectkey = projectInfoResponse != null ? (projectInfoResponse.Project != null ? projectInfoResponse.Project.ProjectKey : string.Empty) : string.Empty;

                        // Copy ServerKey from UploadUri
                        string ServerKey = new Uri(Authenticator.CurrentHost.UploadUri).Host.Split('.')[0].ToString();

                        // Make a web API request to Account API servicesubscription & AccessService

                        const string resource = @"ServiceSubscription/AccessService";

                        var accesssericeparam = new Dictionary<string, string>();
                        accesssericeparam.Add("ProjectKey", projectkey);
                        accesssericeparam.Add("ServerKey", ServerKey);

                        // Initialization for the url used for geting serveridpool.aspx & callback.aspx
                        string callbackurlsubstring = string.Empty;
                        string serverurlsubstring = string.Empty;
                        string domain = string.Empty;
                        int serviceid = 0;
                        string serveraccesstoken = string.Empty;
                        string clientuseridentifier = string.Empty;
                        string ErrMsg = string.Empty;

                        // A failed request leaves every value at its empty default, and the checks
                        // below turn that into an exception.
                        using (var response = new HttpHelper(3, "").InvokeService(resource,
                                                                                              HttpVerb.GET, null, accesssericeparam, null, out ErrMsg, 2, true, ExternalAPIs.CollaborationAPI))
                        {
                            if (string.IsNullOrEmpty(ErrMsg))
                            {
                                Log.WriteLog("UserFile.GetUploadParams - Getting Upload Params from account API - successful", Severity.Debug);
                                var jresponse = JObject.Parse(HttpHelper.GetText(response));
                                var serverresponse = jresponse ?? null;

                                if (serverresponse != null)
                                {
                                    // The int cast throws if ServiceId is absent, and that
                                    // exception leaves the handler; the string casts give null for
                                    // absent fields.
                                    serviceid = (int)serverresponse["ServiceId"];
                                    serveraccesstoken = (string)serverresponse["ServerAccessToken"];
                                    clientuseridentifier = (string)serverresponse["ClientUserIdentifier"];
                                    callbackurlsubstring = (string)serverresponse["CallbackUrl"];
                                    domain = (string)serverresponse["Domain"];
                                    serverurlsubstring = (string)serverresponse["ServerUrl"];
                                }
                            }
                        }

                        // ServerUrl is checked and stored before CallbackUrl is checked. An empty
                        // CallbackUrl therefore throws after ServerUrl has already been written to
                        // file.Details.
                        if (!string.IsNullOrEmpty(serverurlsubstring))
                        {
                            file.Details.ServerUrl = serverurlsubstring;
                        }
                        else
                        {
                            Log.WriteLog("UserFile.GetUploadParams - Failure (serverurlsubstring is Empty)", Severity.Error);
                            var ex = new Exception("UserFile.GetUploadParams -failure (serverurlsubstring is Empty)");
                            throw ex;
                        }

                        if (!string.IsNullOrEmpty(callbackurlsubstring))
                        {
                            file.Details.CallBackUrl = callbackurlsubstring;
                        }
                        else
                        {
                            Log.WriteLog("UserFile.GetUploadParams - Failure (callbackurlsubstring is Empty)", Severity.Error);
                            var ex = new Exception("UserFile.GetUploadParams -failure (callbackurlsubstring is Empty)");
                            throw ex;
                        }

                        // These values are copied without checks; they are reached only when both
                        // URLs were present.
                        file.Details.ServerId = serviceid;
                        file.Details.ClientAccessToken = serveraccesstoken;
                        file.Details.ClientUserId = clientuseridentifier;

                        #endregion
                    };

                    userFile.GetAvailableSpace += () =>
                    {
                        Log.WriteLog("UserFile.GetAvailableSpace - Getting Upload Params started...", Severity.Debug);

                        #region Get pinproject from file path

                        string pinproject = string.Empty;

                        string[] spearatedpath = file.File.DirectoryName.Split(Path.DirectorySeparatorChar);

                        if (spearatedpath.Length == 8)
                        {
                            pinproject = spearatedpath[5] + "-" + spearatedpath[7];
                        }
                        #endregion

                        #region Code to authenticate and get projectkey

                        // Get Project Key From account API
                        var projectInfoResponse = GetProjectByPIN(pinproject);
                        string projectkey = projectInfoResponse != null ? (projectInfoResponse.Project != null ? projectInfoResponse.Project.ProjectKey : string.Empty) : string.Empty;

                        if (userFile != null)
                        {
                            // Copies the available space held in file.Details onto the UserFile.
                            userFile.AvailableSpace = file.Details.AvailableSpace;
                        }
                        #endregion
                    };


                    // Files go into a local list first; nothing reaches the shared collection
                    // until the loop has handled every file.
                    userfiles.Add(userFile);
                }
                catch (Exception)
                {
                    // If anything throws while a file is being prepared, an error is reported for
                    // that file and the method returns null. Files prepared earlier in this call
                    // are dropped, because the AddRange below never runs.
                    int userprojectId = -1;
                    int userfolderId = -1;
                    int documentRevisionId = -1;
                    getDocumentDetails(userFile, out userprojectId, out userfolderId, out documentRevisionId);
                    if (FileError != null)
                    {
                        FileError.Invoke(this, new FileErrorEventArgs(userFile.FilePath, userFile.ProjectId, userFile.FolderId, userprojectId, userfolderId, documentRevisionId, "Not able to add to the file collection list."));
                    }
                    return null;
                }
            }

            filesCollection.AddRange(userfiles);

            double currentSize = 0;

            filesCollection.ToList().ForEach(file => currentSize += file.Details.FileSize);

            // The flag on the collection stops the handlers from being subscribed again when a
            // later call adds to a collection still in use, which would otherwise raise each event
            // twice.
            if (!filesCollection.EventsInitialized)
            {
                filesCollection.SingleFilePercentageChanged += new EventHandler(filesCollection_SingleFilePercentageChanged);
                filesCollection.SingleFileUploadStarted += new EventHandler(filesCollection_SingleFileUploadStarted);
                filesCollection.SingleFileUploadFinished += new EventHandler(filesCollection_SingleFileUploadFinished);
                filesCollection.ErrorOccurred += new EventHandler(filesCollection_ErrorOccurred);

                filesCollection.TotalPercentageChanged += new EventHandler(filesCollection_TotalPercentageChanged);

                filesCollection.AllFilesFinished += new EventHandler(filesCollection_AllFilesFinished);
                filesCollection.EventsInitialized = true;
            }

            int MaximumRetryCount = retryCount;
            int MaxDocumentCount = maxFile;

            // Starts the upload with the caller's retry count and limit on files uploaded at once;
            // with the defaults both are 3.
            filesCollection.UploadFiles(MaximumRetryCount, MaxDocumentCount, 0);

            // Returns the same sequence the caller passed, with the generated tokens set on its
            // items.
            return files;
        }

        /// <summary>
        /// Cancels the upload process
        /// </summary>
        public void CancelUpload()
        {
            // The status is set even when no batch is running. The AllFilesFinished handler keeps
            // Cancelled rather than replacing it with Success or Error.
            this.fileUploadStatus = UploadStatus.Cancelled;

            if (filesCollection != null)
            {
                fileUploadStatus = UploadStatus.Cancelled;
                // Stops the whole running collection, not a single file.
                filesCollection.ProcessForceStop();
            }
        }

        /// <summary>
        /// Cancels the file upload process for the given file path
        /// </summary>
        /// <param name="path">File path which should be cancelled</param>
        public void CancelFileUpload(string path)
        {
            if (filesCollection != null)
            {
                filesCollection.CancelFileUpload(path);
            }
            // Cancelling one file marks the overall upload status as Cancelled, even when no
            // collection exists.
            this.fileUploadStatus = UploadStatus.Cancelled;
        }

        /// <summary>
        /// Cancels the files upload process for the given project Id
        /// </summary>
        /// <param name="projectId">Project Id to cancel file uploading</param>
        public List<string> CancelFileUpload(int projectId)
        {
            List<string> files = new List<string>();
            if (filesCollection != null)
            {
                // Returns what the collection reports for that project, or an empty list when no
                // batch is running.
                files = filesCollection.CancelFileUpload(projectId);
            }

            this.fileUploadStatus = UploadStatus.Cancelled;
            return files;
        }

        /// <summary>
        /// Cancels the upload process for the given file token
        /// </summary>
        /// <param name="fileToken">File token which should be cancelled</param>
        public string CancelUploadByToken(string fileToken)
        {
            string fileGuidName = string.Empty;
            if (filesCollection != null)
            {
                // Gives an empty string when no batch is running.
                fileGuidName = filesCollection.CancelUploadByToken(fileToken);
            }

            this.fileUploadStatus = UploadStatus.Cancelled;
            return fileGuidName;
        }

        /// <summary>
        /// Cancels the files upload process for the given file tokens
        /// </summary>
        /// <param name="lstToken">File tokens that have to be cancelled</param>
        public List<string> CancelUploadByToken(List<string> lstToken)
        {
            List<string> files = new List<string>();
            if (filesCollection != null)
            {
                files = filesCollection.CancelUploadByToken(lstToken);
            }
            this.fileUploadStatus = UploadStatus.Cancelled;
            return files;
        }

        /// <summary>
        /// Gets the upload information of a file with progress,upload status download URL and error
        /// </summary>
        public UploadStatusInfo GetUploadStatus()
        {
            // Returns a snapshot of members kept elsewhere in the class. Status holds the last
            // value set by UploadFiles, a cancel method or the AllFilesFinished handler.
            return new UploadStatusInfo()
            {
                Progress = this.fileUploadProgress,
                Status = this.fileUploadStatus,
                BytesUploaded = this.uploadedBytes,
                UploadCompletedFilePath = this.uploadedFilePath,
                Error = this.fileuploadError
            };
        }

        /// <summary>
        /// Gets the load information of a file with progress,upload status and error
        /// </summary>
        /// <param name="fileToken">Gets the upload information of the file by file token</param>
        public FileStatusInfo GetFileStatus(string fileToken)
        {
            if (filesCollection != null)
            {
                // Returns null once AllFilesFinished has cleared the collection, so file status
                // can be queried only while a batch is active.
                return filesCollection.GetFileStatus(fileToken);
            }
            return null;
        }

        /// <summary>
        /// To remove an uploaded File from file collection
        /// </summary>
        /// <param name="fileToken">File Token to remove the uploaded file</param>
        public void RemoveUploadedFileByToken(string fileToken)
        {
            if (filesCollection != null)
            {
                // Does nothing when no batch is running.
                filesCollection.RemoveFileByToken(fileToken);
            }
        }

        /// <summary>
        /// Asks the service whether a user may upload to a project. The ids go as parameters on a
        /// POST with no body, and the response text is parsed with Convert.ToBoolean, so "true" or
        /// "True" give true.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int", Justification = "Required for maintaining version compatibility")]
        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "1#int", Justification = "Required for maintaining version compatibility")]
        public bool ValidateUserForUploadFile(int pinProjectId, int userId)
        {
            string ErrMsg = string.Empty;
            try
            {
                bool isValid = false;

                Dictionary<string, string> jsondata = new Dictionary<string, string>();
                jsondata.Add("pinProjectId", pinProjectId.ToString());
                jsondata.Add("userId", userId.ToString());

                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "pinProjectId", pinProjectId.ToString());

                using (
                    HttpWebResponse webresponse = new HttpHelper(3, "").InvokeService("/ProjectDocument/ValidateUserForUploadFile",
                                                                                              HttpVerb.POST, null, jsondata, headers, out ErrMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(ErrMsg))
                    {
                        string responsestream = HttpHelper.GetText(webresponse);

                        // Text other than true or false throws FormatException, and the catch
                        // turns that into false.
                        isValid = Convert.ToBoolean(responsestream);
                    }
                }
                return isValid;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ValidateUserForUploadFile", TraceCategoryType.Exception, new[] { ex.ToString() });
                // Every failure, whether a service error or an exception, yields false, the same
                // answer as a refusal.
                return false;
            }
            finally
            {
                InvokeDisposer();
            }
        }


        #endregion


        #region private

        /// <summary>
        /// Turns a collection finish event into FileCompleted or FileError after confirming the
        /// document through getDocumentDetails. Nothing happens unless FileCompleted has
        /// subscribers, so a failed lookup raises no FileError when FileCompleted has none.
        /// </summary>
        private void filesCollection_SingleFileUploadFinished(object sender, EventArgs e)
        {
            FileChangeEventArgs arguments = e as FileChangeEventArgs;
            if (arguments != null && FileCompleted != null)
            {
                bool isSuccess = true;
                int userdocId = -1;
                int userfoldId = -1;
                int userdocRevisionId = -1;

                Log.WriteLog("filesCollection_SingleFileUploadFinished:AccountStorage:RemainingSpace - " + arguments.File.AccountStorage, Severity.Info);

                // False means the uploaded document could not be found by name, and this is
                // reported as an error even though the transfer itself ended.
                isSuccess = getDocumentDetails(arguments.File, out userdocId, out userfoldId, out userdocRevisionId);

                if (isSuccess)
                {
                    if (FileCompleted != null)
                    {
                        // CompletedInfo carries the file's AccountStorage text.
                        FileCompleted.Invoke(this, new FileCompletedEventArgs(arguments.File.FilePath, arguments.File.ProjectId, arguments.File.FolderId, userdocId, userfoldId, userdocRevisionId) { CompletedInfo = (arguments.File != null) ? arguments.File.AccountStorage : "NULL" });
                        Log.WriteLog("Upload Success::" + arguments.File.DecodedFileName, Severity.Info);
                    }
                }
                else
                {
                    if (FileError != null)
                    {
                        FileError.Invoke(this, new FileErrorEventArgs(arguments.File.FilePath, arguments.File.ProjectId, arguments.File.FolderId, userdocId, userfoldId, userdocRevisionId, "After upload file was not found in the folder"));
                    }
                }
            }
        }

        /// <summary>
        /// Resolves document ids for an uploaded file. When FetchDocumentId is false, it returns
        /// true with all three outputs at -1. When FileID and FileRevisionID are both positive, it
        /// uses them with revision number 1 and makes no request. Otherwise it lists the folder
        /// filtered by the decoded name and takes the first exact name match. The second output
        /// receives the revision number.
        /// </summary>
        private bool getDocumentDetails(UserFile userFile, out int documentId, out int documentversion, out int documentRevisionId)
        {
            Boolean isSuccess = true;
            documentId = -1;
            documentversion = -1;
            documentRevisionId = -1;
            if (userFile.FetchDocumentId)
            {
                Log.WriteLog("filesCollection_SingleFileUploadFinished - Fetched document information - Start", Severity.Debug);
                // Both ids must be above zero; FileID 10 with FileRevisionID 0 still triggers the
                // lookup.
                bool advancedSearchInfoProvided = userFile.FileID > 0 && userFile.FileRevisionID > 0;
                if (!advancedSearchInfoProvided)
                {
                    GetProjectItemsResponse documents = GetProjectWiseDocumentList(userFile.ProjectId, userFile.FolderId, null, null,
                    userFile.DecodedFileName, 1, 0, "Name", "0", 0);
                    //filter the returned document or folder to match the service result
                    if (documents != null && documents.Documents != null && documents.Documents.Any(d => d.DocumentName == userFile.DecodedFileName))
                    {
                        Document fetchedDocument = documents.Documents.First(d => d.DocumentName == userFile.DecodedFileName);
                        documentId = fetchedDocument.ProjectDocumentID;
                        documentRevisionId = fetchedDocument.DocumentRevisionID;
                        documentversion = fetchedDocument.RevisionNumber;
                    }
                    else
                    {
                        Log.WriteLog("DocumentID not found: after successful upload::" + userFile.DecodedFileName, Severity.Error);
                        isSuccess = false;
                    }

                }
                else
                {
                    documentId = userFile.FileID;
                    documentRevisionId = userFile.FileRevisionID;
                    documentversion = 1;
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// Forwards the start of one file to FileStarted, only when someone subscribes.
        /// </summary>
        private void filesCollection_SingleFileUploadStarted(object sender, EventArgs e)
        {
            FileChangeEventArgs arguments = e as FileChangeEventArgs;
            if (arguments != null && FileStarted != null)
            {
                FileStarted.Invoke(this, new FileStartedEventArgs(arguments.File.FilePath, arguments.File.FolderId));
                Log.WriteLog("Upload Started::" + arguments.File.FilePath, Severity.Info);
            }
        }

        /// <summary>
        /// Forwards the collection's per-file percentage to FileProgress, with the file's project
        /// and folder ids.
        /// </summary>
        private void filesCollection_SingleFilePercentageChanged(object sender, EventArgs e)
        {
            FileChangeEventArgs arguments = e as FileChangeEventArgs;
            if (arguments != null && FileProgress != null)
            {
                FileProgress.Invoke(this, new FileProgressEventArgs(arguments.File.FilePath, arguments.File.ProjectId, arguments.File.FolderId, arguments.File.Percentage));
            }
        }

        /// <summary>
        /// Disposes the file's stream first, so the local file is no longer held open, then reports
        /// the error. The lookup result is ignored; the ids it finds, or -1, are passed along with
        /// the collection's error message.
        /// </summary>
        private void filesCollection_ErrorOccurred(object sender, EventArgs e)
        {
            FileChangeEventArgs arguments = e as FileChangeEventArgs;
            if (arguments != null)
            {
                if (arguments.File != null && arguments.File.FileStream != null)
                {
                    arguments.File.FileStream.Dispose();
                }
                Log.WriteLog("filesCollection_ErrorOccurred - File upload error***" + arguments.File.FilePath + "***" + arguments.File.ErrorMessage, Severity.Info);

                int userdocId = -1;
                int userfoldId = -1;
                int userdocRevisionId = -1;
                getDocumentDetails(arguments.File, out userdocId, out userfoldId, out userdocRevisionId);
                if (FileError != null)
                {
                    FileError.Invoke(this, new FileErrorEventArgs(arguments.File.FilePath, arguments.File.ProjectId, arguments.File.FolderId, userdocId, userfoldId, userdocRevisionId, arguments.File.ErrorMessage));
                }
            }
        }

        /// <summary>
        /// Runs when the whole batch ends. It closes every file stream, decides the final status,
        /// raises Finished and clears filesCollection so the next UploadFiles call builds a new
        /// collection.
        /// </summary>
        private void filesCollection_AllFilesFinished(object sender, EventArgs e)
        {
            if (filesCollection != null)
            {
                var fileCollection = sender as FileCollection;

                bool errorOccured = false;

                if (fileCollection != null)
                {
                    fileCollection.ToList().ForEach(file =>
                    {
                        if (file.FileStream != null)
                        {
                            file.FileStream.Close();
                        }

                        // Any single file in the Error state makes the batch an error; three files
                        // with one failed give UploadStatus.Error.
                        errorOccured = errorOccured || file.State == FileStates.Error;
                    });
                }

                // A Cancelled status set by any cancel method is kept rather than overwritten.
                if (fileUploadStatus != UploadStatus.Cancelled)
                {
                    fileUploadStatus = errorOccured ? UploadStatus.Error : UploadStatus.Success;
                }

                if (Finished != null)
                {
                    Finished.Invoke(this, new FinishedEventArgs(fileUploadStatus));
                }

                // Cleared only after Finished subscribers have run, so they can still query the
                // collection through GetFileStatus during that event.
                filesCollection = null;
            }
        }
        #endregion
    }
}
