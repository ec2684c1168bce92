/*
 * Tracks a batch of file uploads, with cancellation and status queries, and wraps lookup calls for
 * locations, company types, time zones and contact groups against the collaboration API. Upload
 * state lives in shared fields (filesCollection, fileUploadStatus, fileUploadProgress,
 * uploadedBytes). The cancel methods write these fields, and the filesCollection_ handlers update
 * them when they run for start, progress, per-file completion, errors and the end of a batch; the
 * handlers re-raise each of these as this class's own events. A cancel sets the status to
 * Cancelled, and the progress and finished handlers keep that value instead of overwriting it.
 * When the batch finishes, the collection reference is cleared, so later cancel and status calls
 * find nothing. Each remote call builds dictionaries, sends them through HttpHelper.InvokeService,
 * parses the response text (Json.NET or Convert), logs any exception and calls InvokeDisposer in a
 * finally block.
 */
#region Usings

using System;
using System.Text;
using System.Text.RegularExpressions;

using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Mirrorplus.FrameWork.LogManagement;
using System.IO;
using JaldeRio.WebApi.sdk.Entities;
using JaldeRio.WebApi.sdk.Entities.ContactGroup;

using JaldeRio.WebApi.sdk.Common;
#endregion

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// Class that implements the interface <see cref="IJaldeRioWebApi"/>
    /// and provides all formal methods of the classes as methods for the
    /// Skysite WEB API. See <see cref="IJaldeRioWebApi"/> for details about the available methods.
    /// </summary>
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        /// <summary>
        /// Function to Cancel individual file upload
        /// </summary>
        /// <param name="path">Full path of File</param>
        public void CancelFileUpload(string path)
        {
            // The collection is null before any upload starts and again after the all-finished
            // handler clears it; in that case this call only changes the status.
            if (filesCollection != null)
            {
                filesCollection.CancelFileUpload(path);
            }

            // Set even when no collection exists. The progress and all-finished handlers test for
            // Cancelled and leave it in place, so the final Finished event reports Cancelled
            // rather than Completed or Failed.
            fileUploadStatus = UploadStatus.Cancelled;
        }

        /// <summary>
        /// Function to Cancel all upload by project id
        /// </summary>
        /// <param name="projectId">Project Id</param>
        /// <returns>List of cancelled files</returns>
        public List<string> CancelFileUpload(int projectId)
        {
            // Starts empty, so callers get an empty list rather than null when no collection is
            // active.
            List<string> cancelledFiles = new List<string>();

            if (filesCollection != null)
            {
                cancelledFiles = filesCollection.CancelFileUpload(projectId);
            }

            // The shared status becomes Cancelled for the whole batch, although only this
            // project's files were passed to the collection, so Finished later reports Cancelled
            // for every file in the batch.
            fileUploadStatus = UploadStatus.Cancelled;

            return cancelledFiles;
        }

        /// <summary>
        /// Function to Cancel file upload using file token
        /// </summary>
        /// <param name="fileToken">File token</param>
        /// <returns>File name</returns>
        public string CancelUploadByToken(string fileToken)
        {
            // Stays empty when there is no active collection, and that empty string is what is
            // returned.
            string fileName = string.Empty;

            if (filesCollection != null)
            {
                fileName = filesCollection.CancelUploadByToken(fileToken);
            }

            // As in the other cancel overloads, the status is set whatever the collection returned
            // for the token.
            fileUploadStatus = UploadStatus.Cancelled;

            return fileName;
        }

        /// <summary>
        /// Function to Cancel file upload using file token
        /// </summary>
        /// <param name="lstToken">List of File token</param>
        /// <returns>List of cancelled files</returns>
        public List<string> CancelUploadByToken(List<string> lstToken)
        {
            // An empty list is returned when no collection is active.
            List<string> cancelledFiles = new List<string>();

            if (filesCollection != null)
            {
                cancelledFiles = filesCollection.CancelUploadByToken(lstToken);
            }

            fileUploadStatus = UploadStatus.Cancelled;

            return cancelledFiles;
        }

        /// <summary>
        /// Function to Get upload status information
        /// This function is called after the completed event is raised for file upload
        /// </summary>
        /// <returns>Upload status information</returns>
        public UploadStatusInfo GetUploadStatus()
        {
            // Copies the current values of the shared fields written by the cancel, progress and
            // finished paths into a new object. Later reassignments of those fields do not appear
            // in an instance that was already returned.
            return new UploadStatusInfo
            {
                Progress = fileUploadProgress,
                Status = fileUploadStatus,
                BytesUploaded = uploadedBytes,
                UploadCompletedFilePath = uploadedFilePath,
                Error = fileuploadError
            };
        }

        /// <summary>
        /// Function to Get File status information
        /// This function for get the status of individual files
        /// </summary>
        /// <returns>Upload status information</returns>
        public FileStatusInfo GetFileStatus(string fileToken)
        {
            // Null is returned when no collection exists, including after the all-finished handler
            // has released it.
            FileStatusInfo fileStatusInfo = null;
            if (filesCollection != null)
            {
                fileStatusInfo = filesCollection.GetFileStatus(fileToken);
            }
            return fileStatusInfo;
        }

        /// <summary>
        /// Function to Remove file after upload 
        /// This function removes an individual file from the upload collection
        /// </summary>
        public void RemoveUploadedFileByToken(string fileToken)
        {
            // Does nothing when no collection is active.
            if (filesCollection != null)
            {
                filesCollection.RemoveFileByToken(fileToken);
            }
        }

        /// <summary>
        /// This function's used to validate user against pin project
        /// </summary>
        /// <param name="pinProjectId"></param>
        /// <param name="userId"></param>
        /// <returns></returns>
        public bool ValidateUserForUploadFile(int pinProjectId, int userId)
        {
            // Receives the error text from InvokeService; a non-empty value means the response
            // body is not read.
            string error = string.Empty;

            try
            {
                bool isValidProject = false;

                // These go as query parameters. The project id is also passed, with postData, to
                // addPinProjectIDToHeader before the call.
                var parameters = new Dictionary<string, string>
                                 {
                                     { "pinProjectId", Convert.ToString(pinProjectId) },
                                     { "userId", Convert.ToString(userId) }
                                 };

                Dictionary<string, string> postData = new Dictionary<string, string>();
                addPinProjectIDToHeader(postData, "pinProjectId", Convert.ToString(pinProjectId));

                // The using block disposes the response before the finally block runs
                // InvokeDisposer.
                using (var response = new HttpHelper(3, "").InvokeService(
                                                "/ProjectDocument/ValidateUserForUploadFile",
                                                "POST",
                                                 null,
                                                parameters,
                                                postData,
                                               out error,
                                                2,
                                                true,
                                                ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        String text = HttpHelper.GetText(response);
                        // Convert.ToBoolean accepts "True" or "False" in any letter case, and null
                        // text gives false. Any other text throws FormatException, which the catch
                        // turns into false.
                        isValidProject = Convert.ToBoolean(text);
                    }
                }

                return isValidProject;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ValidateUserForUploadFile", TraceCategoryType.Critical, ex.ToString());
                // Every failure, whether from the network or from parsing, reads as "not valid".
                return false;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Handles one finished file. It resolves the stored document's id, version and revision,
        /// then raises FileCompleted, or FileError when no matching document is found.
        /// </summary>
        private void filesCollection_SingleFileUploadFinished(object sender, EventArgs e)
        {
            // For any other EventArgs type this gives null, and the handler does nothing.
            var args = e as FileAPI.FileChangeEventArgs;

            // With no FileCompleted subscriber, nothing here runs, and that includes the document
            // lookup.
            if (args != null && FileCompleted != null)
            {
                // The -1 values are what subscribers receive when the lookup is skipped.
                bool isValid = true;
                int documentId = -1;
                int documentVersion = -1;
                int documentRevisionId = -1;

                // The same AccountStorage text is later passed on as CompletedInfo.
                Log.WriteLog("filesCollection_SingleFileUploadFinished:AccountStorage:RemainingSpace - " + args.File.AccountStorage, Severity.Info);

                // May send a request through GetProjectWiseDocumentList when the upload did not
                // report both ids; see getDocumentDetails.
                isValid = getDocumentDetails(args.File, out documentId, out documentVersion, out documentRevisionId);

                if (isValid)
                {
                    if (FileCompleted != null)
                    {
                        // CompletedInfo carries the file's AccountStorage text next to the path,
                        // project, folder and resolved document identifiers.
                        FileCompleted(
                            this,
                            new FileCompletedEventArgs(args.File.FilePath, args.File.ProjectId, args.File.FolderId, documentId, documentVersion, documentRevisionId) { CompletedInfo = args.File != null ? args.File.AccountStorage : "NULL" });

                        Log.WriteLog("Upload Success::" + args.File.DecodedFileName, Severity.Info);
                    }

                }
                else
                {
                    // The message is fixed text, because getDocumentDetails returns false only
                    // when the lookup finds no document with the file's name.
                    if (FileError != null)
                    {
                        FileError(
                            this,
                            new FileErrorEventArgs(args.File.FilePath, args.File.ProjectId, args.File.FolderId, documentId, documentVersion, documentRevisionId, "After upload file was not found in the folder"));
                    }
                }
            }
        }

        /// <summary>
        /// Resolves document identifiers for an uploaded file. All three outputs start at -1 and
        /// change only on a successful path. The method returns false only when a lookup was needed
        /// and found no exact name match.
        /// </summary>
        private bool getDocumentDetails(FileAPI.UserFile userFile, out int documentId, out int documentversion, out int documentRevisionId)
        {
            var valid = true;
            documentId = -1;
            documentversion = -1;
            documentRevisionId = -1;

            // When FetchDocumentId is false, the method returns true with all three outputs still
            // -1.
            if (userFile.FetchDocumentId)
            {
                Log.WriteLog("filesCollection_SingleFileUploadFinished - Fetched document information - Start", Severity.Debug);
                // Both ids must be positive for the upload's own values to be used. For example,
                // FileID 57 with FileRevisionID 0 still goes to the server lookup.
                bool isExists = userFile.FileID > 0 && userFile.FileRevisionID > 0;

                if (!isExists)
                {
                    // Searches the file's project and folder for its decoded name. The remaining
                    // arguments are fixed literals passed straight to GetProjectWiseDocumentList.
                    var docList = GetProjectWiseDocumentList(userFile.ProjectId, userFile.FolderId, null, null, userFile.DecodedFileName, 1, 0, "Name", "0", 0);

                    // Only a document whose DocumentName equals the decoded file name exactly, as
                    // an ordinal case-sensitive comparison, is accepted. A null list or null
                    // Documents counts as not found.
                    if (docList != null && docList.Documents != null && docList.Documents.Any(d => d.DocumentName == userFile.DecodedFileName))
                    {
                        // When several documents match exactly, the first one in the returned
                        // order is used.
                        var doc = docList.Documents.First(d => d.DocumentName == userFile.DecodedFileName);
                        documentId = doc.ProjectDocumentID;
                        documentRevisionId = doc.DocumentRevisionID;
                        documentversion = doc.RevisionNumber;
                    }
                    else
                    {
                        Log.WriteLog("DocumentID not found: after successful upload::" + userFile.DecodedFileName, Severity.Error);
                        // Makes the finished handler raise FileError instead of FileCompleted.
                        valid = false;
                    }
                }
                else
                {
                    documentId = userFile.FileID;
                    documentRevisionId = userFile.FileRevisionID;
                    // No version is read from the upload on this path, so 1 is used; only the
                    // lookup path reads RevisionNumber.
                    documentversion = 1;
                }
            }

            return valid;
        }

        /// <summary>
        /// Forwards a start notification as FileStarted with the path and folder. The project id is
        /// not included in these arguments.
        /// </summary>
        private void filesCollection_SingleFileUploadStarted(object sender, EventArgs e)
        {
            var args = e as FileAPI.FileChangeEventArgs;

            if (args != null && FileStarted != null)
            {
                FileStarted(this, new FileStartedEventArgs(args.File.FilePath, args.File.FolderId));

                Log.WriteLog("Upload Started::" + args.File.FilePath, Severity.Info);
            }
        }

        /// <summary>
        /// Passes the per-file percentage through unchanged as FileProgress. The shared status
        /// fields are not touched.
        /// </summary>
        private void filesCollection_SingleFilePercentageChanged(object sender, EventArgs e)
        {
            var args = e as FileAPI.FileChangeEventArgs;

            if (args != null && FileProgress != null)
            {

                FileProgress(this, new FileProgressEventArgs(args.File.FilePath, args.File.ProjectId, args.File.FolderId, args.File.Percentage));
            }
        }

        /// <summary>
        /// Handles a failed file: it releases the file's stream, logs the message, and raises
        /// FileError with the collection's error text.
        /// </summary>
        private void filesCollection_ErrorOccurred(object sender, EventArgs e)
        {
            var args = e as FileAPI.FileChangeEventArgs;

            if (args != null)
            {
                // Frees the file handle when the failure happens. The all-finished handler calls
                // Close on the stream again, which has no effect on a stream that is already
                // disposed.
                if (args.File != null && args.File.FileStream != null)
                {
                    args.File.FileStream.Dispose();
                }

                Log.WriteLog("filesCollection_ErrorOccurred - File upload error***" + args.File.FilePath + "***" + args.File.ErrorMessage, Severity.Info);
                int documentId = -1;
                int documentVersion = -1;
                int documentRevisionId = -1;

                // The return value is ignored, because the identifiers are only extra detail for
                // the error event. This can still send a server lookup on the error path; a miss
                // leaves the identifiers at -1.
                getDocumentDetails(args.File, out documentId, out documentVersion, out documentRevisionId);
                if (FileError != null)
                {
                    FileError(
                        this,
                        new FileErrorEventArgs(args.File.FilePath, args.File.ProjectId, args.File.FolderId, documentId, documentVersion, documentRevisionId, args.File.ErrorMessage));
                }
            }
        }

        /// <summary>
        /// Runs when the collection reports the whole batch done. It closes every file stream,
        /// decides the final status, raises Finished and then releases the collection.
        /// </summary>
        private void filesCollection_AllFilesFinished(object sender, EventArgs e)
        {
            if (filesCollection != null)
            {
                // Enumerates the sender rather than the field, so the loop covers the collection
                // that raised the event.
                var fileCollection = sender as FileAPI.FileCollection;
                bool errorOccured = false;

                if (fileCollection != null)
                {
                    fileCollection.ToList().ForEach(
                        file =>
                        {
                            if (file.FileStream != null)
                            {
                                file.FileStream.Close();
                            }

                            // One file in the Error state is enough for the batch to fail. For
                            // example, three files where only the second is in Error give Failed.
                            errorOccured = errorOccured || file.State == FileAPI.FileStates.Error;
                        });
                }

                // A cancel overrides both outcomes, so Finished reports Cancelled even when no
                // file is in the Error state.
                if (fileUploadStatus != UploadStatus.Cancelled)
                {
                    fileUploadStatus = errorOccured
                                           ? UploadStatus.Failed
                                           : UploadStatus.Completed;
                }

                if (Finished != null)
                {
                    Finished(this, new FinishedEventArgs(fileUploadStatus));
                }

                // Clearing the field ends the batch. Until a new collection is assigned, cancels
                // only set the status, status queries return null, removals do nothing, and late
                // progress events are ignored.
                filesCollection = null;
            }
        }

        /// <summary>
        /// Copies the collection's overall percentage and byte count into the fields that
        /// GetUploadStatus reads, then raises Progress.
        /// </summary>
        private void filesCollection_TotalPercentageChanged(object sender, EventArgs e)
        {
            if (filesCollection != null)
            {
                // After a cancel these fields stop changing, so GetUploadStatus keeps the values
                // from the moment of cancellation. Progress is still raised with the live
                // percentage.
                if (fileUploadStatus != UploadStatus.Cancelled)
                {
                    fileUploadProgress = filesCollection.Percentage;
                    uploadedBytes = filesCollection.BytesUploaded;
                    // Each progress tick resets the status to Uploading unless the batch was
                    // cancelled.
                    fileUploadStatus = UploadStatus.Uploading;
                }

                if (Progress != null)
                {
                    Progress(this, new ProgressEventArgs(filesCollection.Percentage));
                }
            }
        }

        #region Private Methods

        /// <summary>
        /// Extracts the file name from a Content-Disposition style header and turns characters that
        /// Windows file names do not allow into spaces. For example, 'attachment;
        /// filename="plan/a.pdf"' splits into "attachment" and ' filename="plan/a.pdf"'. The second
        /// key trims to "filename", and its value ends as "plan a.pdf" after the replacements and
        /// trims.
        /// </summary>
        private string GetDownloadedFileName(string customeHeaderText)
        {
            string specialChars = "\\/:*?\"<>|";
            var fileName = String.Empty;
            // A null header throws here. A header with no filename part gives an empty string.
            var downloadHeader = customeHeaderText.Split(';');
            foreach (var headerSplit in downloadHeader)
            {
                // Only the text between the first and second '=' is kept, so filename=a=b.pdf
                // yields "a". A key written as "filename*" does not match.
                var downloadfileName = headerSplit.Split('=');
                // The match ignores letter case and surrounding spaces, and the first filename
                // part wins.
                if (downloadfileName[0].Trim().ToLower() == "filename")
                {
                    fileName = downloadfileName[1];
                    break;
                }
            }
            Array.ForEach(specialChars.ToCharArray(), specialChar =>
            {
                // Trims after every replacement, so quotes at either end become spaces and then
                // disappear.
                fileName = fileName.Replace(specialChar, ' ').Trim();
            });
            return fileName;
        }

        private string GetCommandstring()
        {
            string command = string.Empty;
            try
            {
                command = ((int)FileAPI.UploadApplicationSource.Collaboration).GetHashCode().ToString();
                command = command + "." + ((int)FileAPI.UploadModuleSource.ProjectDucument).GetHashCode().ToString();
                command = command + "." + ((int)FileAPI.UploadType.General).GetHashCode().ToString();
                command = command + "." + ((int)FileAPI.UploadDBHitRequired.Yes).GetHashCode().ToString();
            }
            catch (Exception)
            {
                // Falls back to an empty code, which PrepareUploadParam then writes as a bare
                // "CommandType=".
                command = "";
            }
            return command;
        }
        /// <summary>
        /// Joins key=value pairs with '~'. For example, folder 34 and project 12 give
        /// "CommandType=&lt;code&gt;~ProjectID=12~FolderID=34~UserID=&lt;id&gt;"; ProjectID comes
        /// before FolderID, the reverse of the argument order.
        /// </summary>
        private string PrepareUploadParam(int folderId, int projectId)
        {
            StringBuilder sb = new StringBuilder();

            sb.Append("CommandType=" + GetCommandstring());
            sb.Append("~ProjectID=" + projectId);
            sb.Append("~FolderID=" + folderId);
            // The user id is read from Authenticator.CurrentUser at the moment of the call.
            sb.Append("~UserID=" + Authenticator.CurrentUser.PWUserID);
            return sb.ToString();
        }
        #endregion

        #region Get Methodss


        #region Location Methods

        /// <summary>
        /// Function to get the Countries
        /// </summary>
        /// <param name="action">action value</param>
        /// <param name="PWAccountId">Account Id</param>
        /// <returns>Returns the Country Details</returns>
        public GetCountryListResponse GetCountryList(int action, int PWAccountId)
        {
            try
            {
                // Receives the service error text; the status and Error of the returned response
                // are derived from it.
                string error = string.Empty;

                var parameters = new Dictionary<string, string>
                                 {
                                     { "action", action.ToString() },
                                     { "PWAccountId", PWAccountId.ToString() }
                                 };

                // Countries and states both come from /Location/GetLocations; only the query
                // parameters differ between these calls.
                using (var response = new HttpHelper(3, "").InvokeService(
                    "/Location/GetLocations",
                    "GET",
                    null,
                    parameters,
                    null,
                    out error,
                    2,
                    true,
                    ExternalAPIs.CollaborationAPI))
                {
                    // Deserializes before error is checked. If the body is not a JSON array, the
                    // catch returns Failed carrying the parse exception rather than the service
                    // error text.
                    var countryInfo = JsonConvert.DeserializeObject<IEnumerable<CountryInfo>>(HttpHelper.GetText(response));
                    // Empty error text gives Success with a null Error; any other text gives
                    // Failed, with an Exception wrapping that text.
                    return new GetCountryListResponse { Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed, Country = countryInfo, Error = string.IsNullOrEmpty(error) ? null : new Exception(error) };
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetCountryList", TraceCategoryType.Critical, exception.ToString());
                // On an exception Country is left unset and Error carries the caught exception.
                return new GetCountryListResponse { Status = ResponseStatus.Failed, Error = exception };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Function to get the States
        /// </summary>
        /// <param name="action">action value</param>
        /// <param name="countryID">countryID For GetStateListof Country ID</param>
        /// <returns>Returns the State Details</returns>
        public GetStateListResponse GetStatesList(int action, int countryID, int PWAccountId)
        {
            try
            {
                // Stays null if the body deserializes to null, and the response then carries null
                // States.
                IEnumerable<StateInfo> state = null;
                string error = string.Empty;
                var parameters = new Dictionary<string, string>();
                parameters.Add("action", action.ToString());
                parameters.Add("countryId", countryID.ToString());
                parameters.Add("PWAccountId", PWAccountId.ToString());
                using (var response = new HttpHelper(3, "").InvokeService(
                    "/Location/GetLocations",
                     "GET",
                     null,
                    parameters,
                    null,
                    out error,
                    2,
                    true,
                    ExternalAPIs.CollaborationAPI))
                {
                    state = JsonConvert.DeserializeObject<IEnumerable<StateInfo>>(HttpHelper.GetText(response));
                    // Skipped for a null or empty result; otherwise every state is stamped with
                    // the requested country.
                    if (state != null && state.Count() > 0)
                        state.ToList().ForEach(s => s.CountryID = countryID);
                    // Status and Error follow the same error-text rule as GetCountryList.
                    return new GetStateListResponse { Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed, States = state, Error = string.IsNullOrEmpty(error) ? null : new Exception(error) };
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetStatesList", TraceCategoryType.Critical, exception.ToString());
                return new GetStateListResponse { Status = ResponseStatus.Failed, Error = exception };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Function to get the Countries
        /// </summary>
        /// <param name="action">action value</param>
        /// <param name="tokenKey">Token Key</param>
        /// <returns>Returns the Country Details</returns>
        public IEnumerable<CountryInfo> GetCountries(int action, string tokenKey, int PWAccountId)
        {
            // Null is returned on any failure, never an empty sequence.
            IEnumerable<CountryInfo> Country = null;
            try
            {
                string error = string.Empty;
                var parameters = new Dictionary<string, string>();
                parameters.Add("action", action.ToString());
                parameters.Add("PWAccountId", PWAccountId.ToString());
                var postData = new Dictionary<string, string>();
                // A null tokenKey throws here before any request is sent; the catch logs it, and
                // the method returns null.
                postData.Add("TokenKey", tokenKey.ToString());
                using (var response = new HttpHelper(3, "").InvokeService(
                    "/Location/GetLocations",
                     "GET",
                    null,
                    parameters,
                    postData,
                    out error,
                    2,
                    true,
                    ExternalAPIs.CollaborationAPI))
                {
                    // error is not checked; Country holds whatever the body deserializes to.
                    Country = JsonConvert.DeserializeObject<IEnumerable<CountryInfo>>(HttpHelper.GetText(response));
                }
            }
            catch (Exception exception)
            {
                // The exception is only logged; a null Country is the only sign of failure the
                // caller sees.
                LogManager.Trace("JaldeRioWebApi.GetCountries", TraceCategoryType.Critical, exception.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return Country;
        }

        /// <summary>
        /// Function to get the States
        /// </summary>
        /// <param name="action">action value</param>
        /// <param name="countryId">countryID For GetStateListof Country ID</param>
        /// <returns>Returns the State Details</returns>
        public GetStateListResponse GetStatesByCountryID(int action, int countryId, int PWAccountId)
        {
            // Status and Error are never set by this method, so the caller can detect failure only
            // from States being null.
            var stalist = new GetStateListResponse();
            try
            {
                string error = string.Empty;
                var postData = new Dictionary<string, string>();
                var parameters = new Dictionary<string, string>();
                parameters.Add("action", action.ToString());
                parameters.Add("countryId", countryId.ToString());
                parameters.Add("PWAccountId", PWAccountId.ToString());
                using (var response = new HttpHelper(3, "").InvokeService(
                    "/Location/GetLocations",
                     "GET",
                    null,
                    parameters,
                    postData,
                    out error,
                    2,
                    true,
                    ExternalAPIs.CollaborationAPI))
                {
                    // Unlike GetStatesList, this neither stamps CountryID on the items nor looks
                    // at the error text.
                    stalist.States = JsonConvert.DeserializeObject<IEnumerable<StateInfo>>(HttpHelper.GetText(response));
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetStatesByCountryID", TraceCategoryType.Critical, exception.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return stalist;
        }

        /// <summary>
        /// Function to get the Locations
        /// </summary>
        public GetLocationsResponse GetLocations(int action, int PWAccountId, int countryId = -1, string start = "", int startwith = 0)
        {
            // The query is always sent with all five parameters, including the defaults countryId
            // -1, start "" and startwith 0.
            var stalist = new GetLocationsResponse();
            try
            {
                string error = string.Empty;
                var parameters = new Dictionary<string, string>();
                parameters.Add("action", action.ToString());
                parameters.Add("countryId", countryId.ToString());
                parameters.Add("start", start);
                parameters.Add("startwith", startwith.ToString());
                parameters.Add("PWAccountId", PWAccountId.ToString());

                using (var response = new HttpHelper(3, "").InvokeService(
                    "/Location/GetLocations",
                     "GET",
                    null,
                    parameters,
                    null,
                    out error,
                    2,
                    true,
                    ExternalAPIs.CollaborationAPI))
                {
                    // No deserialization happens here; the caller receives the raw body text in
                    // ResultSet.
                    stalist.ResultSet = HttpHelper.GetText(response);
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetStatesByCountryID", TraceCategoryType.Critical, exception.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return stalist;
        }


        #endregion Location Methods

        #region Company And Company Type Methods

        /// <summary>
        /// Function to get the Companytype Details
        /// </summary>
        /// <returns>Returns the Companytype Details</returns>
        public GetCompanytypeListResponse GetCompanytypeList()
        {
            // A new response object is returned even on failure, with Companytype left unset.
            var companyType = new GetCompanytypeListResponse();
            try
            {
                string error = string.Empty;
                var parameters = new Dictionary<string, string>();
                // This fixed PropertyIdentifier value is the only parameter sent.
                parameters.Add("PropertyIdentifier", "CT");
                using (var response = new HttpHelper(3, "").InvokeService(
                                                "/User/GetCompanyList",
                                                 "GET",
                                                null,
                                                parameters,
                                                null,
                                               out error,
                                                2,
                                                true,
                                                ExternalAPIs.CollaborationAPI))
                {
                    // The error text is ignored; the body is deserialized whatever the outcome.
                    companyType.Companytype = JsonConvert.DeserializeObject<IEnumerable<CompanytypeInfo>>(HttpHelper.GetText(response));
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetCompanytype", TraceCategoryType.Critical, exception.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return companyType;
        }

        /// <summary>
        /// Returns 0 for a service error, a non-numeric body or any exception. For example, a body
        /// of "12" gives 12.
        /// </summary>
        public int GetCompanytypeId(string PropertyDesc, int PWAccountID)
        {
            try
            {
                string error = string.Empty;
                var parameters = new Dictionary<string, string>();
                parameters.Add("PropertyIdentifier", "CT");
                parameters.Add("PropertyDesc", PropertyDesc);
                parameters.Add("accountId", PWAccountID.ToString());
                using (var response = new HttpHelper(3, "").InvokeService(
                    "/Company/GetCompanytypeId",
                     "GET",
                    null,
                    parameters,
                    null,
                    out error,
                    2,
                    true,
                    ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        // Convert.ToInt32 returns 0 for null text and throws on non-numeric text;
                        // the catch then returns 0.
                        return Convert.ToInt32(HttpHelper.GetText(response));
                    }
                    return 0;
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetCompanytype", TraceCategoryType.Critical, exception.ToString());
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #endregion Company And Company Type Methods

        #region TimeZone Methods

        /// <summary>
        /// Function to get the Time Zones
        /// </summary>
        /// <param name="PWAccountId">Account Id</param>
        /// <returns>Returns the Time Zone Details</returns>
        public GetTimeZoneResponse GetTimeZones(int PWAccountId)
        {
            var timeZone = new GetTimeZoneResponse();
            try
            {
                string error = string.Empty;
                // These are never assigned, so key and key1 are always sent as empty strings.
                string CTRY_CD = string.Empty;
                string PRVN_CD = string.Empty;
                var parameters = new Dictionary<string, string>();
                parameters.Add("PWAccountId", PWAccountId.ToString());
                parameters.Add("key", CTRY_CD.ToString());
                parameters.Add("key1", PRVN_CD.ToString());
                using (var response = new HttpHelper(3, "").InvokeService(
                                                "/Location/TimeZones",
                                                 "GET",
                                                null,
                                                parameters,
                                                null,
                                               out error,
                                                2,
                                                true,
                                                ExternalAPIs.CollaborationAPI))
                {
                    // Json.NET turns the JSON property names into int keys, so {"5": {...}}
                    // becomes entry 5. A name that is not numeric throws, and the catch leaves
                    // ResultSet unset.
                    timeZone.ResultSet = JsonConvert.DeserializeObject<IDictionary<int, Entities.TimeZoneInfo>>(HttpHelper.GetText(response));
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetTimeZones", TraceCategoryType.Critical, exception.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return timeZone;
        }

        /// <summary>
        /// Function to get the Time Zone of a client
        /// </summary>
        /// <param name="Email">Email of the user</param>
        /// <param name="UserAccountid">Account Id of the user</param>
        /// <returns>Returns the Time Zone Id</returns>
        public Int32 ClientTimeZone(String Email, int UserAccountid)
        {
            try
            {
                // Stays 0 when the service reports an error or returns an empty body.
                Int32 returnvalue = 0;
                string error = string.Empty;
                var parameters = new Dictionary<string, string>();
                parameters.Add("Email", Email);
                parameters.Add("UserAccountid", UserAccountid.ToString());
                using (var response = new HttpHelper(3, "").InvokeService(
                                                "/Location/ClientTimeZone",
                                                 "GET",
                                                null,
                                                parameters,
                                                null,
                                               out error,
                                                2,
                                                true,
                                                ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        var text = HttpHelper.GetText(response);
                        if (!string.IsNullOrEmpty(text))
                        {
                            // Non-numeric text throws FormatException, and the catch then returns
                            // 0.
                            returnvalue = Convert.ToInt32(text);
                        }
                    }
                }
                return returnvalue;
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.ClientTimeZone", TraceCategoryType.Critical, exception.ToString());
                // The caller cannot tell 0 as a time-zone id apart from this failure result.
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #endregion TimeZone Methods

        #region ContactGroup

        /// <summary>
        /// Gets the list of groups
        /// </summary>
        /// <returns>Group info</returns>
        public GetGroupListResponse GetGroupList(
            int mode,
            int? pageNo,
            int? pageSize,
            string start = "")
        {
            try
            {
                string error = string.Empty;

                var parameters = new Dictionary<string, string>
                                 {
                                     { "mode", mode.ToString() },
                                     { "start", start }
                                 };
                // Paging values go in a separate dictionary, passed in the same position that
                // other calls use for post data. Each one is added only when it has a value.
                var param = new Dictionary<string, string>();

                if (pageNo.HasValue)
                {
                    param.Add("Page", Convert.ToString(pageNo));
                }

                if (pageSize.HasValue)
                {
                    param.Add("PerPage", Convert.ToString(pageSize));
                }

                // GroupResource supplies the endpoint path for this call.
                using (var response = new HttpHelper(3, "").InvokeService(
                    GroupResource,
                    "GET",
                    null,
                    parameters,
                    param,
                    out error,
                    2,
                    true,
                    ExternalAPIs.CollaborationAPI))
                {
                    // Stays null when error is set, so the response then carries no group details.
                    GroupInfo[] groups = null;

                    if (string.IsNullOrEmpty(error))
                    {
                        String text = HttpHelper.GetText(response);
                        var groupsList = JsonConvert.DeserializeObject<List<GroupInfo>>(text);
                        // The array is sized to the list, and the loop fills it in list order.
                        groups = new GroupInfo[groupsList.Count];
                        int iCount = 0;

                        foreach (var groupInfo in groupsList)
                        {
                            // Each group gets EncryptedPWGroupID computed from its PWGroupID by
                            // the EncriptInt extension before it goes into the array.
                            groupInfo.EncryptedPWGroupID = groupInfo.PWGroupID.EncriptInt();
                            groups[iCount++] = groupInfo;
                        }
                    }

                    // Paging headers are read only when error is empty. A missing header becomes
                    // -1, or an empty Content-Range, and a non-numeric value makes int.Parse
                    // throw, which the catch returns as Failed. For example, no Previous-Page
                    // header, Next-Page "3" and Max-Page "5" give Previous -1, Next 3 and Last 5.
                    return new GetGroupListResponse
                           {
                               Status = string.IsNullOrEmpty(error) ? ResponseStatus.Success : ResponseStatus.Failed,
                         
                               PageRange =
                                   new PageRange
                                   {
                                       Previous =
                                           string.IsNullOrEmpty(error)
                                               ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])
                                               : -1,
                                       Next =
                                           string.IsNullOrEmpty(error)
                                               ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])
                                               : -1,
                                       Last =
                                           string.IsNullOrEmpty(error)
                                               ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])
                                               : -1,
                                       ContentRange =
                                           string.IsNullOrEmpty(error)
                                               ? string.IsNullOrEmpty(response.Headers["Content-Range"])
                                                     ? string.Empty
                                                     : response.Headers["Content-Range"]
                                               : string.Empty
                                   },

                               Groupdetails = groups,
                               Error = string.IsNullOrEmpty(error) ? null : new Exception(error)
                           };
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetGroups", TraceCategoryType.Critical, exception.ToString());
                // PageRange and Groupdetails are left unset here; only Status and Error are
                // filled.
                return new GetGroupListResponse { Status = ResponseStatus.Failed, Error = exception };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #endregion

        #endregion Get Methods
    }
}
