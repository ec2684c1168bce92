/*
 * Wraps calls to a remote web service for project folders and documents (remove, rename, create,
 * read details and names), package, subscription and account queries, plus a ranged file download
 * and a bulk file upload. Every service method builds a query dictionary and a header dictionary
 * and calls InvokeService on a new HttpHelper constructed with 3. It treats an empty error string
 * from that call as success and anything else as a Failed response whose Error wraps the text.
 * Exceptions are logged through LogManager.Trace and returned as Failed responses, and
 * InvokeDisposer runs in every finally block. DownloadFile hands its results to a progress
 * callback rather than returning them, while UploadFiles and CancelUpload share the
 * filesCollection and fileUploadStatus fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.IO;
using System.Net;
using System.Collections;
using JaldeRio.WebApi.sdk.Entities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Mirrorplus.FrameWork.LogManagement;
using JaldeRio.FileAPI;
using Alphaleonis.Win32.Filesystem;
using System.Runtime.InteropServices;
using JaldeRio.WebApi.sdk.Common;

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// JaldeRio WebApi wrapper functionality.
    /// </summary>
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi,ISkysiteWebApiRFI,ISkysiteWebApiPunch,ISkysiteWebApiPhoto
    {
        #region Public Methods

        /// <summary>
        /// This method is used to remove the documents into the projects.
        /// </summary>
        /// <param name="folderID">folder id.</param>
        /// <param name="documentID">document id.</param>
        /// <param name="fileSize">Size of the file.</param>
        /// <param name="projectID">project id.</param>
        /// <param name="ErrMsg">out error message.</param>
        /// <returns>Remove documentresponse.</returns>
        public RemoveDocumentResponse RemoveDocument(int folderID, int documentID, string fileSize, int projectID,out string ErrMsg)
        {
            try
            {
                // The out parameter is set first so it has a value on every path; InvokeService
                // overwrites it with its error text, and the catch block replaces it with the
                // exception message.
                ErrMsg = string.Empty;
                // Query-string parameters for the call; the project id is sent here and again as a
                // header below.
                Dictionary<string, string> _dic = new Dictionary<string, string>();
                _dic.Add("pinProjectId", projectID.ToString());

                // Describes the one document to remove; the values are strings because the
                // dictionary is string-typed, so the numbers are serialized as quoted text.
                Dictionary<string, string> _docdic = new Dictionary<string, string>();
                _docdic.Add("ProjectFolderID", folderID.ToString());
                _docdic.Add("ProjectDocumentID", documentID.ToString());
                _docdic.Add("Filesize", fileSize);
                string _docdoc = Newtonsoft.Json.JsonConvert.SerializeObject(_docdic);
                // Wraps the single object in brackets so the body is a one-element JSON array, for
                // example [{"ProjectFolderID":"5","ProjectDocumentID":"9","Filesize":"120"}].
                string _inputJSONDocString = string.Format("[{0}]", _docdoc);
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // Adds the project id to the headers under the key pinProjectId, which matches the
                // query parameter name.
                addPinProjectIDToHeader(headers, "pinProjectId", projectID.ToString());
                // Success is judged only by whether ErrMsg comes back empty; the response body is
                // never read, and the using block disposes the response once the result object is
                // built.
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(ProjectDocumentResource, "POST", _inputJSONDocString, _dic,headers,out ErrMsg))
                {
                    return new RemoveDocumentResponse
                    {
                        Status = string.IsNullOrEmpty(ErrMsg) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(ErrMsg) ? null : new Exception(ErrMsg)
                    };
                }
            }
            catch (Exception ex)
            {
                // Errors thrown while building or sending the request reach the caller twice: as
                // the ErrMsg text and as the Error of the Failed response.
                ErrMsg = ex.Message;
                LogManager.Trace("JaldeRioWebApi.RemoveDocument", TraceCategoryType.Error, ex.ToString());
                return new RemoveDocumentResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs after every outcome of this method, whether it returned success, returned
                // failure or caught an exception.
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// This method is used to Rename the Document.
        /// </summary>
        /// <param name="folderID">Folder ID.</param>
        /// <param name="documentID">Document Id.</param>
        /// <param name="projectID">Project Id.</param>
        /// <param name="documentname">Document Name.</param>
        /// <returns>RenameDocumentResponse.</returns>
        public RenameDocumentResponse RenameDocument(int folderID, int documentID, int projectID, string documentname)
        {
            try
            {
                // Receives the error text from InvokeService; unlike RemoveDocument it is not
                // passed back to the caller, so failures are visible only through Error.
                string ErrMsg;
                Dictionary<string, string> _dic = new Dictionary<string, string>();
                // This call posts to the same document resource as RemoveDocument, but it sends
                // checkStatus=2 in the query instead of the project id.
                _dic.Add("checkStatus", "2");

                Dictionary<string, string> _docdic = new Dictionary<string, string>();
                _docdic.Add("ProjectFolderID", folderID.ToString());
                _docdic.Add("PINProjectID", projectID.ToString());
                _docdic.Add("ProjectDocumentID", documentID.ToString());
                _docdic.Add("DocumentName", documentname);                
                // The body here is a bare JSON object, not wrapped in an array as in
                // RemoveDocument.
                string _docdoc = Newtonsoft.Json.JsonConvert.SerializeObject(_docdic);
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // The header key for the project id is PINProjectID here, matching the spelling
                // used in the body.
                addPinProjectIDToHeader(headers, "PINProjectID", projectID.ToString());
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(ProjectDocumentResource, "POST", _docdoc, _dic,headers,out ErrMsg))
                {
                    return new RenameDocumentResponse
                    {
                        Status = string.IsNullOrEmpty(ErrMsg) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(ErrMsg) ? null : new Exception(ErrMsg)
                    };
                }
            }
            catch (Exception ex)
            {                
                // The exception is only logged and returned as Error; there is no out parameter to
                // carry its message.
                LogManager.Trace("JaldeRioWebApi.RenameDocument", TraceCategoryType.Error, ex.ToString());
                return new RenameDocumentResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// This method is used to remove the folders from projects.
        /// </summary>
        /// <param name="folderID">Folder ID</param>
        /// <param name="projectID">Project ID</param>
        /// <returns>RemoveFolderResponse.</returns>
        public RemoveFolderResponse RemoveFolder(int folderID, int projectID, bool hierarchyDeleteEnabled = false, int deleteFrom = 0, bool isGuestProject = false)
        {
            try
            {
                // Receives the error text from InvokeService; it stays empty when the call
                // succeeds.
                string outputSerialized;
                Dictionary<string, string> _dic = new Dictionary<string, string>();
                _dic.Add("pinProjectId", projectID.ToString());
                _dic.Add("projectFolderId", folderID.ToString());
                // deleteFrom is always sent, as "0" when the caller does not pass a value.
                _dic.Add("deleteFrom",deleteFrom.ToString());
                // The two flags are added only when true, so a false value leaves the key absent
                // instead of sending "0".
                if(hierarchyDeleteEnabled)
                {
                    _dic.Add("hierarchyDelete", "1");
                }
                if (isGuestProject)
                {
                    _dic.Add("isGuestProject", "1");
                }
                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "pinProjectId", projectID.ToString());
                // The body is an empty string; everything the service needs travels in the query
                // string and the header.
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(ProjectFolderResource, "POST", string.Empty, _dic, headers, out outputSerialized))
                {
                    return new RemoveFolderResponse
                    {
                        Status = string.IsNullOrEmpty(outputSerialized) ? ResponseStatus.Success : ResponseStatus.Failed,                       
                        Error = string.IsNullOrEmpty(outputSerialized) ? null : new Exception(outputSerialized)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.RemoveFolder", TraceCategoryType.Error, ex.ToString());
                return new RemoveFolderResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// This method is used to get the folder details based on the folder and project ID.
        /// </summary>
        /// <param name="pinProjectID">Project ID.</param>
        /// <param name="folderID">Folder ID.</param>
        /// <returns>GetFolderDetailsResponse.</returns>
        public GetFolderDetailsResponse GetFolderDetails(int pinProjectID, int folderID,string ServerToken = "", bool forShareUser = false)
        {
            try
            {
                string ErrMsg;
                Dictionary<string, string> _dic = new Dictionary<string, string>();
                _dic.Add("projectFolderId", folderID.ToString());
                _dic.Add("pinProjectId", pinProjectID.ToString());
                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "pinProjectId", pinProjectID.ToString());

                // The share-user flag goes in a header, not in the query string.
                if (forShareUser)
                {
                    headers.Add("sharefolderprintorder", "true");
                }

                // The default empty token leaves ServerToken out of the query entirely.
                if (!string.IsNullOrEmpty(ServerToken))
                {
                    _dic.Add("ServerToken", ServerToken);
                }


                // A GET with no body; the response text is deserialized into a Folder only when
                // ErrMsg is empty, otherwise Folder stays null and Error carries the message.
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(ProjectFolderResource + @"\GetProjectFolder", "GET", null, _dic,headers,out ErrMsg))
                {
                    return new GetFolderDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(ErrMsg) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Folder = string.IsNullOrEmpty(ErrMsg) ? JsonConvert.DeserializeObject<Folder>(HttpHelper.GetText(response)) : null,
                        Error = string.IsNullOrEmpty(ErrMsg) ? null : new Exception(ErrMsg)
                    };
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a failure to deserialize the Folder, ends here with
                // Folder left unset.
                LogManager.Trace("JaldeRioWebApi.GetFolderDetails", TraceCategoryType.Error, ex.ToString());
                return new GetFolderDetailsResponse
                    {
                        Status = ResponseStatus.Failed,
                        Error = ex
                    };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// This method is used to get the folder details for share files folders
        /// </summary>
        /// <param name="pinProjectID"></param>
        /// <param name="folderID"></param>
        /// <param name="ServerToken"></param>
        /// <returns></returns>
        public GetFolderDetailsResponse GetFolderDetailsShareFilesFolders(int pinProjectID, int folderID, string ServerToken = "", bool forShareUser = false)
        {
            try
            {
                string ErrMsg;
                Dictionary<string, string> _dic = new Dictionary<string, string>();
                _dic.Add("projectFolderId", folderID.ToString());
                _dic.Add("pinProjectId", pinProjectID.ToString());
                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "pinProjectId", pinProjectID.ToString());

                // Same optional header and token handling as GetFolderDetails.
                if (forShareUser)
                {
                    headers.Add("sharefolderprintorder", "true");
                }

                if (!string.IsNullOrEmpty(ServerToken))
                {
                    _dic.Add("ServerToken", ServerToken);
                }
                
                // The only difference from GetFolderDetails is the service action,
                // GetProjectFolderForShareFilesFolders; the result is mapped the same way.
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(ProjectFolderResource + @"/GetProjectFolderForShareFilesFolders", "GET", null, _dic, headers, out ErrMsg))
                {
                    return new GetFolderDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(ErrMsg) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Folder = string.IsNullOrEmpty(ErrMsg) ? JsonConvert.DeserializeObject<Folder>(HttpHelper.GetText(response)) : null,
                        Error = string.IsNullOrEmpty(ErrMsg) ? null : new Exception(ErrMsg)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetFolderDetails", TraceCategoryType.Error, ex.ToString());
                return new GetFolderDetailsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Returns the raw response text of a folder lookup as the folder name, or an empty string
        /// when the service reports an error or an exception is caught.
        /// </summary>
        public string GetFolderNameById(int folderID)
        {
            try
            {
                string folderName = string.Empty;
                string outputSerialized = string.Empty;

                Dictionary<string, string> _dic = new Dictionary<string, string>();
                _dic.Add("projectFolderId", folderID.ToString());
                // _pinprojectid is an instance field; the project id is added to the query only
                // when it is positive.
                if (_pinprojectid > 0)
                {
                    _dic.Add("PinProjectId", _pinprojectid.ToString());
                }
                // Six further keys, key2 through key7, are always sent with empty values.
                _dic.Add("key2", string.Empty);
                _dic.Add("key3", string.Empty);
                _dic.Add("key4", string.Empty);
                _dic.Add("key5", string.Empty);
                _dic.Add("key6", string.Empty);
                _dic.Add("key7", string.Empty);

                // With no project id set, null is passed as the headers, as
                // GetSubscriptionModelByAccountId also does.
                Dictionary<string, string> headers = null;
                if (_pinprojectid > 0)
                {
                    headers = new Dictionary<string, string>();
                    // The helper is given an empty string as the key name here, unlike the other
                    // methods, which pass pinProjectId or PINProjectID.
                    addPinProjectIDToHeader(headers, "", _pinprojectid.ToString());
                }

                using (HttpWebResponse response = new HttpHelper(3).InvokeService(ProjectFolderResource, "GET", null, _dic, headers,out outputSerialized))
                {
                    // The text is read only on success; on an error folderName keeps its empty
                    // initial value.
                    if (string.IsNullOrEmpty(outputSerialized))
                        folderName = HttpHelper.GetText(response).ToString();                    
                }

                return folderName;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetFolderNameById", TraceCategoryType.Error, ex.ToString());
                return string.Empty;
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// This method is used to create the project folder.
        /// </summary>
        /// <param name="folder">Folder object.</param>
        /// <param name="hierarchial">bool property as true of folder needs to be created by hierarchial structure.</param>
        /// <returns>CreateFolderResponse.</returns>
        public CreateFolderResponse CreateFolder(Folder folder, bool hierarchial = false, int isFromFilePublishing = 0)
        {
            try
            {
                // -1 is what FolderID reports when the request fails or the returned id cannot be
                // parsed.
                int folderID = -1;
                string outputSerialized = string.Empty;

                // Only these four folder properties are serialized into the body, each converted
                // to a string.
                Dictionary<string, string> _cdic = new Dictionary<string, string>();
                _cdic.Add("ParentFolderID", folder.ParentFolderID.ToString());
                _cdic.Add("FolderName", folder.FolderName);
                _cdic.Add("PINProjectID", folder.PINProjectID.ToString());
                _cdic.Add("IncludeInLatestSet", folder.IncludeInLatestSet.ToString());

                string __createFolderS = Newtonsoft.Json.JsonConvert.SerializeObject(_cdic);
                Dictionary<string, string> _dic = new Dictionary<string, string>();
                // operation=2 is sent only for hierarchical creation; see the ternary in the call
                // below.
                _dic.Add("operation", "2");

                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "PINProjectID", folder.PINProjectID.ToString());
                // isFromFilePublishing is always sent as a header, "0" by default.
                headers.Add("isFromFilePublishing", isFromFilePublishing.ToString());
                // When hierarchial is false the query dictionary is replaced by null, so only the
                // JSON body and the headers are sent.
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(ProjectFolderResource + "/CreateUpdateProjectFolder", "POST", __createFolderS, hierarchial ? _dic : null, headers, out outputSerialized))
                {
                    // On success the new id comes from the Location header: it is split on '?',
                    // the third piece is split on '=', and the second part is parsed. For example,
                    // a?b?id=42 gives the pieces a, b and id=42, and then 42. Text that does not
                    // parse gives -1, while a header with fewer pieces throws and lands in the
                    // catch.
                    return new CreateFolderResponse
                    {
                        Status = string.IsNullOrEmpty(outputSerialized) ? ResponseStatus.Success : ResponseStatus.Failed,
                        FolderID = string.IsNullOrEmpty(outputSerialized) ? (int.TryParse(response.Headers["Location"].Split('?')[2].Split('=')[1].ToString(), out folderID) ? folderID : -1) : -1,
                        Error = string.IsNullOrEmpty(outputSerialized) ? null : new Exception(outputSerialized)
                    };
                }
            }
            catch (Exception ex)
            {
                // Because FolderID is not assigned in this object initializer, callers should
                // check Status rather than FolderID after an exception.
                LogManager.Trace("JaldeRioWebApi.CreateFolder", TraceCategoryType.Error, ex.ToString());
                return new CreateFolderResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// This method is used to get the packege items.
        /// </summary>
        /// <returns>PackageItemResponse.</returns>
        public PackageItemResponse GetPackageItems(string Module = "", int pinProjectId = 0)
        {
            try
            {
                string outputSerialized = string.Empty;
                Dictionary<string, string> _dic = new Dictionary<string, string>();
                
                // Module is sent only when it is non-empty.
                if (!string.IsNullOrEmpty(Module))
                {
                    _dic.Add("Module", Module.ToString());
                }

                // The project id goes into the query only when positive, but the header below is
                // always added, with "0" when no id is given.
                if(pinProjectId>0)
                {
                    _dic.Add("pinProjectId", pinProjectId.ToString());
                }

                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "pinProjectId", pinProjectId.ToString());

                // PackageItems is parsed from the body whatever outputSerialized holds; if that
                // parse throws, the catch returns a Failed response instead.
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(PackageItemResource, "GET", null, _dic,headers,out outputSerialized))
                {
                    return new PackageItemResponse
                    {
                        Status = string.IsNullOrEmpty(outputSerialized) ? ResponseStatus.Success : ResponseStatus.Failed,
                        PackageItems = JsonConvert.DeserializeObject<PackageItem[]>(HttpHelper.GetText(response)),
                        Error = string.IsNullOrEmpty(outputSerialized) ? null : new Exception(outputSerialized)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPackageItems", TraceCategoryType.Error, ex.ToString());
                return new PackageItemResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Sends a GET to the subscription resource with null body, query and headers, and parses
        /// the body into a Subscription whether or not an error was reported.
        /// </summary>
        public SubscriptionResponse GetSubscriptionModelByAccountId()
        {
            try
            {
                string outputSerialized = string.Empty;
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(SubscriptionModelResource, "GET", null, null, null, out outputSerialized))
                {
                    return new SubscriptionResponse
                    {
                        Status = string.IsNullOrEmpty(outputSerialized) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Subscriptions = JsonConvert.DeserializeObject<Subscription>(HttpHelper.GetText(response)),
                        Error = string.IsNullOrEmpty(outputSerialized) ? null : new Exception(outputSerialized)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubscriptionModelByAccountId", TraceCategoryType.Error, ex.ToString());
                return new SubscriptionResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Posts the package upgrade object as the JSON body of a request to a fixed path.
        /// </summary>
        public PackageUpgradeResponse UpgradePackage(PackageUpgrade item)
        {
            try
            {
                string outputSerialized = string.Empty;
                string _inputJSONString = Newtonsoft.Json.JsonConvert.SerializeObject(item);
                Dictionary<string, string> dic = new Dictionary<string, string>();
                // This dictionary is passed in the header position of InvokeService, with null as
                // the query, so ModuleId is sent as a header, as in
                // GetPackageUpgradeRequestByAccountId.
                dic.Add("ModuleId", "RENTANO");

                using (HttpWebResponse response = new HttpHelper(3).InvokeService("/PackageUpgrade/UpgradePackage", "POST", _inputJSONString, null,dic, out outputSerialized))
                {
                    return new PackageUpgradeResponse
                    {
                        Status = string.IsNullOrEmpty(outputSerialized) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(outputSerialized) ? null : new Exception(outputSerialized)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpgradePackage", TraceCategoryType.Error, ex.ToString());
                return new PackageUpgradeResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Reads the pending upgrade request for an account; the account id goes in the query and
        /// ModuleId in a header.
        /// </summary>
        public PackageUpgradeResponse GetPackageUpgradeRequestByAccountId(int pwAccountId)
        {
            try
            {
                string outputSerialized = string.Empty;
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("pwAccountId", pwAccountId.ToString());

                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("ModuleId", "RENTANO");

                // The body is parsed into a PackageUpgrade only when no error text came back;
                // otherwise the property stays null.
                using (HttpWebResponse response = new HttpHelper(3).InvokeService("/PackageUpgrade/GetPackageUpgradeRequestByAccountId", "GET", null, dic,headers,out outputSerialized))
                {
                    return new PackageUpgradeResponse
                    {
                        Status = string.IsNullOrEmpty(outputSerialized) ? ResponseStatus.Success : ResponseStatus.Failed,
                        PackageUpgrade = string.IsNullOrEmpty(outputSerialized) ? JsonConvert.DeserializeObject<PackageUpgrade>(HttpHelper.GetText(response)) : null,
                        Error = string.IsNullOrEmpty(outputSerialized) ? null : new Exception(outputSerialized)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPackageUpgradeRequestByAccountId", TraceCategoryType.Error, ex.ToString());
                return new PackageUpgradeResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Fetches account settings with the extension key as the only query parameter and parses
        /// them only on success.
        /// </summary>
        public GetAccountSettingsResponse GetAccountSettings(int extensionKey)
        {
            try
            {
                string outputSerialized = string.Empty;
                Dictionary<string, string> dic = new Dictionary<string, string>();
                dic.Add("extension", extensionKey.ToString());

                using (HttpWebResponse response = new HttpHelper(3).InvokeService("/Account", "GET", null, dic,null, out outputSerialized))
                {
                    return new GetAccountSettingsResponse
                    {
                        Status = string.IsNullOrEmpty(outputSerialized) ? ResponseStatus.Success : ResponseStatus.Failed,
                        AccountSettings = string.IsNullOrEmpty(outputSerialized) ? JsonConvert.DeserializeObject<AccountSettings>(HttpHelper.GetText(response)) : null,
                        Error = string.IsNullOrEmpty(outputSerialized) ? null : new Exception(outputSerialized)
                    };
                }
            }
            catch (Exception ex)
            {
                // The trace label names the response type rather than the method.
                LogManager.Trace("JaldeRioWebApi.GetAccountSettingsResponse", TraceCategoryType.Error, ex.ToString());
                return new GetAccountSettingsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Starts an asynchronous download and returns before it finishes; every result, including
        /// completion and errors, is delivered through the progress callback.
        /// </summary>
        public void DownloadFile(string downloadURL, string downloadFolder, long? offset, long? length, Action<DownloadedFileInfo> progress)
        {
            // The value passed as downloadFolder is used as the full path of the file that is
            // created.
            string fileName = downloadFolder;

            // The Uri parsing and request creation come before the try, so a malformed URL throws
            // to the caller instead of being reported through progress.
            Uri url = new Uri(downloadURL);

            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(url);

            // A range is requested only when both offset and length are given. The end is
            // inclusive, so offset 100 with length 50 asks for bytes 100 to 149.
            if (offset.HasValue && length.HasValue)
            {
                webRequest.AddRange(offset.Value, offset.Value + length.Value - 1);
            }


            try
            {
                // The lambda runs when the response arrives, on a thread other than the caller's,
                // so progress must tolerate being invoked from that thread.
                webRequest.BeginGetResponse(asynchronousResult =>
                {
                    try
                    {
                        // Errors such as a failed HTTP status surface when EndGetResponse is
                        // called here and are handled by the inner catch.
                        HttpWebResponse response = (HttpWebResponse)webRequest.EndGetResponse(asynchronousResult);

                        // Data is copied in 1024-byte blocks, and one progress report is made per
                        // block.
                        var buffer = new byte[1024];
                        long totalBytesRead = 0;

                        Stream responseStream = response.GetResponseStream();
                        // The output file is created through the AlphaFS File class.
                        using (FileStream outputStream = Alphaleonis.Win32.Filesystem.File.Create(fileName))
                        {
                            int bytesRead;
                            do
                            {
                                //Reading from the input stream and writing to the output
                                bytesRead = responseStream.Read(buffer, 0, buffer.Length);
                                outputStream.Write(buffer, 0, bytesRead);
                                totalBytesRead += bytesRead;
                                // Progress is the percentage of ContentLength read so far; 512 of
                                // 2048 bytes gives 25.0. The last pass reads 0 bytes and still
                                // reports, so the final percentage is sent twice.
                                progress.Invoke(new DownloadedFileInfo
                                {
                                    BytesReceived = totalBytesRead,
                                    Progress = (totalBytesRead * 100.0) / response.ContentLength
                                });
                            } while (bytesRead > 0);

                            responseStream.Close();
                            responseStream.Flush();

                            // The completion report carries only the FileInfo; BytesReceived and
                            // Progress keep their default values, which is how it differs from the
                            // per-block reports.
                            progress.Invoke(new DownloadedFileInfo
                            {
                                File = new Alphaleonis.Win32.Filesystem.FileInfo(fileName)
                            });
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures after the request was sent are logged at Information level and
                        // reported with both the file and the error, and the file on disk may hold
                        // only part of the data.
                        LogManager.Trace("JaldeRioWebApi.DownloadFile", TraceCategoryType.Information, "File download error***" + downloadURL + "***" + fileName + "***" + ex.ToString());
                        progress.Invoke(new DownloadedFileInfo
                        {
                            File = new Alphaleonis.Win32.Filesystem.FileInfo(fileName),
                            Error = ex
                        });
                    }

                }, null);

            }
            catch (Exception ex)
            {
                // This catch covers only exceptions thrown synchronously by BeginGetResponse;
                // later failures are handled inside the callback.
                LogManager.Trace("JaldeRioWebApi.DownloadFile", TraceCategoryType.Information, "File download error***" + downloadURL + "***" + fileName + "***" + ex.ToString());
                progress.Invoke(new DownloadedFileInfo
                {
                    File = new Alphaleonis.Win32.Filesystem.FileInfo(fileName),
                    Error = ex
                });
            }

        }

        /// <summary>
        /// Bulk file upload method
        /// </summary>
        /// <param name="files">file list to upload</param>
        /// <returns></returns>
        public IEnumerable<UploadFile> UploadFiles(IEnumerable<UploadFile> files, int maxFile = 3, int retryCount = 3)
        {
            // filesCollection is an instance field shared with CancelUpload; it is created only on
            // the first call, sized by that batch's count, and later calls append to it.
            if (filesCollection == null)
            {
                filesCollection = new FileCollection(string.Empty, files.Count());
                // The status is reset to None only when a new collection is created, not on later
                // calls.
                fileUploadStatus = UploadStatus.None;
            }


            int numSegments = 1;

            var tempFiles = new List<UserFile>();
            foreach (var file in files)
            {
                double length = file.File.Length;
                // Every file is given three segments, whatever its length.
                numSegments = 3;

                // Each file gets a fresh GUID, which is written back onto the caller's UploadFile
                // so the returned objects carry the token used for the upload.
                string fileGuidName = Guid.NewGuid().ToString();
                file.FileToken = fileGuidName;

                // FileName falls back to the file's own name when none is given, and a
                // DuplicateAction of 0 is replaced by Revision.
                var userFile = new UserFile
                {
                    FilePath = file.File.FullName,
                    FileName = file.FileName ?? file.File.Name,
                    Title = file.Title,
                    Description = file.Description,
                    SearchTags = file.SearchTags,
                    FileGuidName = fileGuidName,
                    UploadHandlerName = Authenticator.CurrentHost.UploadUri,
                    DuplicateAction = (int)(file.DuplicateAction == 0 ? UploadAction.Revision : file.DuplicateAction),
                    FolderId = file.ParentFolderId,
                    RelativeFolder = file.RelativePath,
                    FileSize = length,
                    NumberOfSegments = numSegments,
                    ChunkSize = file.ChunkSize,
                    FetchDocumentId = file.FetchDocumentId,
                    ProjectId = file.ProjectId,
                    FileCustomInfo = file.CustomerProperty,
                    IsOcr=file.IsOcr
                };

                try
                {
                    // The upload location is computed by PrepareUploadParam only when the
                    // collection raises GetUploadParams, using the folder and project of that
                    // file.
                    userFile.GetUploadParams += () => userFile.UploadServerLocation = PrepareUploadParam(userFile.FolderId, userFile.ProjectId);

                    // Space is always reported as available; no size check is made here.
                    userFile.GetAvailableSpace += delegate { userFile.IsSpaceAvailable = true; };

                    tempFiles.Add(userFile);
                }
                catch (Exception)
                {
                    // On failure the document details are looked up for the error event, and the
                    // method returns null, so none of this batch is added to the collection.
                    int errorCode = -1, verNo = -1, documentId = -1;

                    getDocumentDetails(userFile, out errorCode, out verNo, out documentId);

                    if (FileError != null)
                        FileError(this, new FileErrorEventArgs(
                                    userFile.FilePath,
                                    userFile.ProjectId,
                                    userFile.FolderId,
                                    errorCode,
                                    verNo,
                                    documentId,
                                    "Not able to add to the file collection list."
                                ));

                    return null;
                }
            }

            // Files are added only after the whole batch has been converted, so an early return
            // leaves the collection unchanged.
            filesCollection.AddRange(tempFiles);

            // Each file records the total size and the bytes that come before it. Sizes 10, 20 and
            // 30 give TotalSize 60 and CurrentSize values of 0, 10 and 30. The sums include files
            // left from earlier batches.
            double currentSize = 0, totalSize = filesCollection.Sum(f => f.FileSize);
            filesCollection.ToList().ForEach(f =>
            {
                f.TotalSize = totalSize;
                f.CurrentSize = currentSize;
                currentSize += f.FileSize;

            });

            // Handlers are attached once per collection, so repeated calls do not subscribe them
            // twice.
            if (!filesCollection.EventsInitialized)
            {
                filesCollection.SingleFilePercentageChanged += filesCollection_SingleFilePercentageChanged;
                filesCollection.SingleFileUploadStarted += filesCollection_SingleFileUploadStarted;
                filesCollection.SingleFileUploadFinished += filesCollection_SingleFileUploadFinished;
                filesCollection.ErrorOccurred += filesCollection_ErrorOccurred;
                filesCollection.TotalPercentageChanged += filesCollection_TotalPercentageChanged;
                filesCollection.AllFilesFinished += filesCollection_AllFilesFinished;
                filesCollection.EventsInitialized = true;
            }

           // Starts the collection's upload using the given retry count and concurrent-file limit.
           filesCollection.UploadFiles(retryCount, maxFile, 0);

             // Returns the same sequence that was passed in, now carrying the FileToken values;
             // upload progress and errors are reported through the collection's events.
             return files;

        }

        /// <summary>
        /// Cancel Running upload Process
        /// </summary>
        public void CancelUpload()
        {
            // The status is set before stopping, and it is set even when no collection exists yet.
            fileUploadStatus = UploadStatus.Cancelled;
            // filesCollection is not cleared here, so a later UploadFiles reuses it, and because
            // it is not null that call does not reset fileUploadStatus to None.
            if (filesCollection != null)
            {
                filesCollection.ProcessForceStop();
            }
        }
        #endregion
    }


}
