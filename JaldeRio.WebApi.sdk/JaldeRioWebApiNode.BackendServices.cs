/*
 * Wraps back-end calls to the collaboration service for upload sessions, publishing file lists,
 * item shares and object links. Each method follows one pattern: it builds query parameters,
 * optional headers and an optional JSON body, then sends them through a new HttpHelper to a
 * resource with ExternalAPIs.CollaborationAPI. An empty strResponse out value counts as success; a
 * non-empty one becomes the Error of a Failed response. Exceptions are logged at Error level and
 * returned as Failed responses, except in ValidateBackendProcessAgainstSession, which returns
 * null. Every method calls InvokeDisposer in its finally block, so it runs after success, service
 * error and exception alike.
 */
namespace JaldeRio.WebApi.sdk
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Collections;
    using System.ComponentModel.DataAnnotations;
    using Newtonsoft.Json;
    using Cyvaro.FrameWork.LogManagement;
    using JaldeRio.WebApi.sdk.Entities;

    #endregion

    /// <summary>
    /// Support WebAPI for node server apis for JaldeRio
    /// </summary>
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region BacKend Services

        /// <summary>
        /// Sends the user's publishing choices for an upload session as a POST, with docList as the
        /// request body. Only Status and Error are returned, never documents. Optional values are
        /// sent only when set, so the server can tell "not given" from a default value.
        /// </summary>
        public Entities.GetTMPDocumentUploadListResponse UpdateUserInputBeforePublish(int SessionID, string UserChoice, int UploadComleted = 0, string docList = "",bool isSyncFile = false,string strVal = "", string strVal2 = "",string notificationStatus = "1", string ServerToken = "", string copyToAll = "", string SessionName = "", int isSkipPublishAutoOCR = 0)
        {
      
            try
            {
                // Logged with TraceCategoryType.Information when the method starts; the other
                // trace calls in this method mark the upload flag, the document list and success.
                LogManager.Trace("ProjectDocumentController : UpdateUserInputBeforePublish() : ", TraceCategoryType.Information, new string[] { "Started" });

                var strResponse = string.Empty;
                var queryString = new Dictionary<string, string>();

                queryString.Add("SessionID", SessionID.ToString());
                // If UserChoice is null, the ToString call throws NullReferenceException, and the
                // catch turns it into a Failed response.
                queryString.Add("UserChoice", UserChoice.ToString());
                queryString.Add("strVal", strVal);
                // Dictionary keys are case-sensitive by default, so "strVal" and "strval2" are
                // separate keys, and the server receives them with this exact casing. Add throws
                // on a duplicate key, so each key may appear only once in the list.
                queryString.Add("strval2", strVal2);
                // strVal3 is always sent, and always with an empty value.
                queryString.Add("strVal3", string.Empty);
                queryString.Add("notificationStatus",notificationStatus);

                // Sent only when true, and then as "True", because bool.ToString gives "True" or
                // "False". When false, the key is left out altogether.
                if(isSyncFile)
                {
                queryString.Add("isSyncFile", isSyncFile.ToString());
                }

                // Null and empty tokens are both skipped.
                if(!string.IsNullOrEmpty(ServerToken))
                {
                queryString.Add("ServerToken", ServerToken);

                }
                if (!string.IsNullOrEmpty(copyToAll))
                {
                    queryString.Add("copyToAll", copyToAll);
                }

                // This is a direct compare with the empty string rather than IsNullOrEmpty. So
                // only "" skips the key; any other value, null included, reaches the Add.
                if (SessionName != "")
                {
                    queryString.Add("SessionName", SessionName);
                }

                // Only the exact value 1 is sent, as "1". Values such as 0 or 2 leave the key out.
                if (isSkipPublishAutoOCR == 1)
                {
                    queryString.Add("isSkipPublishAutoOCR", isSkipPublishAutoOCR.ToString());
                }

                // The upload-completed count is logged before the check below, so it shows up in
                // the trace even when it is not sent.
                LogManager.Trace("ProjectDocumentController : UpdateUserInputBeforePublish() : ", TraceCategoryType.Information, new string[] { "UpdateComplete : " + UploadComleted.ToString() });

                // Sent only when positive. For example, 3 goes out as UpldCompleted=3, while 0 or
                // -1 is left out.
                if (UploadComleted > 0)
                {
                    queryString.Add("UpldCompleted", UploadComleted.ToString());
                }
                // The document list is traced only when it has non-whitespace content. It is still
                // passed as the body either way.
                if (!string.IsNullOrWhiteSpace(docList))
                {
                    LogManager.Trace(docList, TraceCategoryType.Information);
                }

                
                // docList is the POST body and queryString holds the parameters. No headers are
                // passed. Any error text from the service comes back in strResponse.
                using (var response = new HttpHelper().InvokeService(ProjectDocumentUploadResource, HttpMethods.POST, docList, queryString,null, out strResponse, extAPIs: ExternalAPIs.CollaborationAPI))
                {

                    if (string.IsNullOrEmpty(strResponse))
                    {
                        LogManager.Trace("ProjectDocumentController : UpdateUserInputBeforePublish() : ", TraceCategoryType.Information, new string[] { "Success : SessionID is :" + SessionID.ToString() });
                        // The response body is read on success, but its text is not used. The
                        // result carries only Status and Error.
                        HttpHelper.GetText(response);
                    }

                    // Success when strResponse is empty. Otherwise the service's error text is
                    // wrapped in a new Exception.
                    return new GetTMPDocumentUploadListResponse()
                    {
                        Status = string.IsNullOrEmpty(strResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strResponse) ? null : new Exception(strResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                // Any exception thrown while building or sending the request ends here and becomes
                // a Failed response that carries the exception.
                LogManager.Trace("JaldeRioWebApi.UpdatePublishingFileList",
                                TraceCategoryType.Error, new string[] { ex.ToString() });

                return new GetTMPDocumentUploadListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs on every path, including the early returns from both the try and the catch.
                InvokeDisposer();
            }
        }


        /// <summary>
        /// Fetches the upload-session records for a session and file status. Unlike the other
        /// methods here, it returns the bare collection. The result is null when the service
        /// reports an error or an exception is thrown, so callers must check for null.
        /// </summary>
        public IEnumerable<TMPProjectDocumentUploadSession> ValidateBackendProcessAgainstSession(int SessionID, int FileStatus, bool ModuleType)
        {



            // These locals are declared outside the try so that the single return at the end can
            // still see objectlst after the catch has run.
            IEnumerable<TMPProjectDocumentUploadSession> objectlst = null;
            var strResponse = string.Empty;
            var queryString = new Dictionary<string, string>();
            try
            {


                queryString.Add("SessionID", SessionID.ToString());
                queryString.Add("FileStatus", FileStatus.ToString());
                // The bool is sent as "True" or "False", and the same text goes under both
                // ModuleType and ModuleType2.
                queryString.Add("ModuleType", ModuleType.ToString());
                queryString.Add("ModuleType2", ModuleType.ToString());
                // ModuleType3 and ModuleType4 are always sent, with empty values.
                queryString.Add("ModuleType3", string.Empty);
                queryString.Add("ModuleType4", string.Empty);

                using (var response = new HttpHelper().InvokeService(ProjectDocumentUploadResource, HttpMethods.GET, null, queryString, null, out strResponse, extAPIs: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strResponse))
                    {
                        string responseAsString = HttpHelper.GetText(response);

                        // The JSON text is deserialized straight into the result. If the body is
                        // the JSON literal null, the result is null as well.
                        objectlst = JsonConvert.DeserializeObject<IEnumerable<TMPProjectDocumentUploadSession>>(responseAsString);

                    }

                }


            }
            catch (Exception ex)
            {
                // The exception is only logged. objectlst keeps its null value, and the method
                // returns null.
                LogManager.Trace("JaldeRioWebApi.UpdatePublishingFileList",
                                TraceCategoryType.Error, new string[] { ex.ToString() });
            }
            finally
            {
                InvokeDisposer();
            }


            return (objectlst);

        }

        /// <summary>
        /// Asks the service for an upload URL for a document's project folder and
        /// duplicate-handling choice. The URL is read from a JSON string in the response body.
        /// </summary>
        public GetUploadResponseUrl GetUploadURL(Document document)
        {
            try
            {
                var strResponse = string.Empty;
                var queryString = new Dictionary<string, string>();

                // If document is null, this line throws, and the catch returns a Failed response.
                queryString.Add("pinProjectId", document.PINProjectID.ToString());
                queryString.Add("projectFolderId", document.ProjectFolderID.ToString());
                queryString.Add("duplicateAction", document.DuplicateAction.ToString());
                queryString.Add("headerId", document.HeaderId.ToString());

                // Headers are built only when the project ID is positive. For 0 or a negative ID,
                // null goes to InvokeService and no extra headers are sent.
                Dictionary<string, string> headerString = null;
                if (document.PINProjectID > 0)
                {
                    headerString = new Dictionary<string, string>();
                    // The helper receives the new dictionary together with the key and the project
                    // ID as text.
                    addPinProjectIDToHeader(headerString, "pinProjectId", document.PINProjectID.ToString());
                }

                using (var response = new HttpHelper().InvokeService(ProjectDocumentResource, HttpMethods.GET, null, queryString, headerString, out strResponse, extAPIs: ExternalAPIs.CollaborationAPI))
                {
                    // strAsJson stays empty when the service reports an error, so only a
                    // successful call supplies text for UploadURL.
                    string strAsJson = string.Empty;

                    if (string.IsNullOrEmpty(strResponse))
                    {
                        strAsJson = HttpHelper.GetText(response);
                    }

                    return new GetUploadResponseUrl()
                    {
                        UploadURL = JsonConvert.DeserializeObject<string>(strAsJson),
                        Status = string.IsNullOrEmpty(strResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strResponse) ? null : new Exception(strResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetUploadURL",
                                TraceCategoryType.Error, new string[] { ex.ToString() });

                return new GetUploadResponseUrl()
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
        /// Returns the temporary upload rows for a session and file status. On success they come
        /// back as an array in Documents; on a service error Documents stays null.
        /// </summary>
        public GetTMPDocumentUploadListResponse GetPreProcessFileList(int SessionID, int Status)
        {
            try
            {
                var strResponse = string.Empty;
                var queryString = new Dictionary<string, string>();
                TMPProjectDocumentUpload[] documentLst = null;

                queryString.Add("SessionID", SessionID.ToString());
                queryString.Add("FileStatus", Status.ToString());

                using (var response = new HttpHelper().InvokeService(ProjectDocumentUploadResource, HttpMethods.GET, null, queryString, null, out strResponse, extAPIs: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strResponse))
                    {
                        string responseAsString = HttpHelper.GetText(response);

                        // Deserialized into a List so that Count is available. Sizing the array
                        // below needs the count before the copy starts.
                        IList<TMPProjectDocumentUpload> documentObjLst = JsonConvert.DeserializeObject<List<TMPProjectDocumentUpload>>(responseAsString);
                        // If the body is the JSON literal null, documentObjLst is null. Reading
                        // Count then throws, and the catch returns Failed with no documents.
                        documentLst = new TMPProjectDocumentUpload[documentObjLst.Count];

                        int i = 0;
                        // Copies the items in order into the array, which has exactly the right
                        // length. For example, three items fill indexes 0, 1 and 2.
                        foreach (var documentObj in documentObjLst)
                        {
                            documentLst[i++] = documentObj;
                        }
                    }

                    return new GetTMPDocumentUploadListResponse()
                    {
                        Documents = documentLst,
                        Status = string.IsNullOrEmpty(strResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strResponse) ? null : new Exception(strResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPreProcessFileList",
                                TraceCategoryType.Error, new string[] { ex.ToString() });

                return new GetTMPDocumentUploadListResponse()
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
        /// This overload queries by project rather than by session. It adds the publishing option
        /// and fixed flags, and always sends the project ID as a header.
        /// </summary>
        public GetTMPDocumentUploadListResponse GetPreProcessFileList(int ProjectID, int FileStatus, PublishOptions userOption)
        {
            try
            {
                var strResponse = string.Empty;
                var queryString = new Dictionary<string, string>();
                TMPProjectDocumentUpload[] documentLst = null;

                queryString.Add("ProjectID", ProjectID.ToString());
                queryString.Add("FileStatus", FileStatus.ToString());
                // The value sent is userOption.GetHashCode() written as text, so the server
                // receives a number, not a name.
                queryString.Add("PublishingOption", userOption.GetHashCode().ToString());
                // The four isARCFiles keys are always sent as "False", because false.ToString()
                // gives "False".
                queryString.Add("isARCFiles", false.ToString());
                queryString.Add("isARCFiles1", false.ToString());
                queryString.Add("isARCFiles2", false.ToString());
                queryString.Add("isARCFiles3", false.ToString());

                // Unlike the session overload, the header dictionary here is always created. The
                // project ID is added to it whatever its value.
                Dictionary<string, string> headerString = new Dictionary<string, string>();
                addPinProjectIDToHeader(headerString, "ProjectID", ProjectID.ToString());

                using (var response = new HttpHelper().InvokeService(ProjectDocumentUploadResource, HttpMethods.GET, null, queryString, headerString, out strResponse, extAPIs: ExternalAPIs.CollaborationAPI))
                {

                    if (string.IsNullOrEmpty(strResponse))
                    {
                        string responseAsString = HttpHelper.GetText(response);

                        // The same list-to-array copy as the session overload. A JSON null body
                        // makes Count throw, and the catch turns that into Failed.
                        IList<TMPProjectDocumentUpload> documentObjLst = JsonConvert.DeserializeObject<List<TMPProjectDocumentUpload>>(responseAsString);
                        documentLst = new TMPProjectDocumentUpload[documentObjLst.Count];

                        int i = 0;
                        foreach (var documentObj in documentObjLst)
                        {
                            documentLst[i++] = documentObj;
                        }
                    }

                    return new GetTMPDocumentUploadListResponse()
                    {
                        Documents = documentLst,
                        Status = string.IsNullOrEmpty(strResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strResponse) ? null : new Exception(strResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPreProcessFileList",
                                TraceCategoryType.Error, new string[] { ex.ToString() });

                return new GetTMPDocumentUploadListResponse()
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
        /// Sends the same session and file-status query as GetPreProcessFileList to the same
        /// resource. The body is deserialized as Document items and returned in a
        /// GetDocumentListResponse.
        /// </summary>
        public GetDocumentListResponse GetPreProcessDocumentList(int SessionID, int Status)
        {
            try
            {
                var strResponse = string.Empty;
                var queryString = new Dictionary<string, string>();
                Document[] documentLst = null;



                queryString.Add("SessionID", SessionID.ToString());
                queryString.Add("FileStatus", Status.ToString());

                using (var response = new HttpHelper().InvokeService(ProjectDocumentUploadResource, HttpMethods.GET, null, queryString, null, out strResponse, extAPIs: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strResponse))
                    {
                        string responseAsString = HttpHelper.GetText(response);

                        // The list gives Count for sizing the array. A JSON null body throws on
                        // Count and ends in the catch.
                        IList<Document> documentObjLst = JsonConvert.DeserializeObject<List<Document>>(responseAsString);
                        documentLst = new Document[documentObjLst.Count];

                        int i = 0;
                        foreach (var documentObj in documentObjLst)
                        {
                            documentLst[i++] = documentObj;
                        }
                    }

                    return new GetDocumentListResponse()
                    {
                        Documents = documentLst,
                        Status = string.IsNullOrEmpty(strResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strResponse) ? null : new Exception(strResponse)
                    };


                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPreProcessDocumentList",
                                TraceCategoryType.Error, new string[] { ex.ToString() });

                return new GetDocumentListResponse()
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
        /// Asks the service to create the publishing files for a session and file status. It is a
        /// POST with no body, and the response body is never read.
        /// </summary>
        public GetTMPDocumentListResponse CreatePublishingFiles(int SessionID, int FileStatus)
        {
            try
            {
                var strResponse = string.Empty;
                var queryString = new Dictionary<string, string>();

                queryString.Add("SessionID", SessionID.ToString());
                queryString.Add("FileStatus", FileStatus.ToString());

                using (var response = new HttpHelper().InvokeService(ProjectDocumentUploadResource, HttpMethods.POST, null, queryString, null, out strResponse, extAPIs: ExternalAPIs.CollaborationAPI))
                {
                    // Only success or failure is reported; no documents come back from this call.
                    return new GetTMPDocumentListResponse()
                    {
                        Status = string.IsNullOrEmpty(strResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strResponse) ? null : new Exception(strResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreatePublishingFiles",
                                TraceCategoryType.Error, new string[] { ex.ToString() });

                return new GetTMPDocumentListResponse()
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
        /// Returns one page of publishing files for a session, along with the total count, the
        /// server's current date and page links from the response headers. ParentObjectID defaults
        /// to 0, which is sent as is.
        /// </summary>
        public GetTMPDocumentListResponse GetPublishingFileList(int SessionID, int Status, int ParentObjectID = 0, 
            int stRow = 0, int pageSize = 10)
        {
            try
            {
                var strResponse = string.Empty;
                var queryString = new Dictionary<string, string>();
                TMPProjectDocument[] documentLst = null;
                var headerString = new Dictionary<string, string>();

                queryString.Add("SessionID", SessionID.ToString());
                queryString.Add("FileStatus", Status.ToString());
                queryString.Add("ParentObjectID", ParentObjectID.ToString());
                // isDefault is always sent as "1".
                queryString.Add("isDefault", "1");
                

                // Paging goes in headers rather than the query. Page is sent only when stRow is
                // positive, so the default of 0 leaves it out.
                if (stRow > 0)
                {
                    headerString.Add("Page", stRow.ToString());
                }

                // With the default pageSize of 10, PerPage is sent as "10". A value of 0 or less
                // leaves the header out.
                if (pageSize > 0)
                {
                    headerString.Add("PerPage", pageSize.ToString());
                }

                using (var response = new HttpHelper().InvokeService(ProjectDocumentUploadResource, HttpMethods.GET, null, queryString, headerString, out strResponse, extAPIs: ExternalAPIs.CollaborationAPI))
                {

                    if (string.IsNullOrEmpty(strResponse))
                    {
                        string responseAsString = HttpHelper.GetText(response);

                        // The page's items are copied into an array of matching length. A JSON
                        // null body makes Count throw, and the call ends in the catch.
                        IList<TMPProjectDocument> documentObjLst = JsonConvert.DeserializeObject<List<TMPProjectDocument>>(responseAsString);
                        documentLst = new TMPProjectDocument[documentObjLst.Count];

                        int i = 0;
                        foreach (var documentObj in documentObjLst)
                        {
                            documentLst[i++] = documentObj;
                        }
                    }

                    return new GetTMPDocumentListResponse()
                    {
                        TotalItemCount = Convert.ToInt32(response.Headers["TotalOrdinals"].ToString()),
                        clientCurrDate = Convert.ToDateTime(response.Headers["ClientCurrDate"].ToString()),
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(strResponse) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(strResponse) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(strResponse) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(strResponse) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        Documents = documentLst,
                        Status = string.IsNullOrEmpty(strResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strResponse) ? null : new Exception(strResponse)
                    };
                }// httphelper response
            }// try
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPublishingFileList",
                                TraceCategoryType.Error, new string[] { ex.ToString() });

                return new GetTMPDocumentListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }// catch
            finally
            {
                InvokeDisposer();
            }// finally
        }// GetPublishingFileList

        #endregion

        /// <summary>
        /// Sends a project item share as JSON in a POST body. Only Status and Error are returned.
        /// </summary>
        public CommonResponse CreateUpdateProjectItemShareRecipent(ProjectItemShare objItemShare)
        {
            try
            {
                string strResponse = string.Empty;
                Dictionary<string, string> queryString = new Dictionary<string, string>();
                Dictionary<string, string> bodyString = new Dictionary<string, string>();
                
                // The whole share object is serialized with default Newtonsoft settings, and this
                // string is the request body.
                string str = JsonConvert.SerializeObject(objItemShare);
                bodyString.Add("objItemShare", str.ToString());

                // The HTTP method is given as the literal "POST". No query string or headers are
                // passed.
                using (var response = new HttpHelper().InvokeService(ProjectItemShareResource, "POST", str, null, null, out strResponse, extAPIs: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strResponse))
                    {
                        // The body is read on success, but its text is not used.
                        HttpHelper.GetText(response);
                    }

                    return new CommonResponse()
                    {
                        Status = string.IsNullOrEmpty(strResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strResponse) ? null : new Exception(strResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectItemShareResponse",
                TraceCategoryType.Error, new string[] { ex.ToString() });

                return new CommonResponse()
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
        /// Updates or deletes a share recipient. Every argument goes in the query string of a POST
        /// with no body, and the server acts according to actionType and status.
        /// </summary>
        public CommonResponse UpdateORDeleteShareFolder(int projectItemShareRecipientID, int sharedByPWUserID, string strCondition, string expiryDate, int status, int actionType)
        {
            try
            {
                string strResponse = string.Empty;
                var queryString = new Dictionary<string, string>();
                queryString.Add("projectItemShareRecipientID", projectItemShareRecipientID.ToString());
                queryString.Add("status", status.ToString());
                queryString.Add("sharedByPWUserID", sharedByPWUserID.ToString());
                // strCondition and expiryDate are passed through unchanged. No date format is
                // applied here, so callers must supply the text in the form the server expects.
                queryString.Add("strCondition", strCondition);
                queryString.Add("expiryDate", expiryDate);
                queryString.Add("actionType", actionType.ToString());

                // Posts to ProjectItemShareResource with no body and no headers.
                using (var response = new HttpHelper().InvokeService(ProjectItemShareResource, HttpMethods.POST, null, queryString,null,out strResponse, extAPIs: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strResponse))
                    {
                        HttpHelper.GetText(response);

                    }

                    return new CommonResponse()
                    {
                        Status = string.IsNullOrEmpty(strResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strResponse) ? null : new Exception(strResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateORDeleteShareFolder",
                TraceCategoryType.Error, new string[] { ex.ToString() });

                return new CommonResponse()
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
        /// Sends a recipient ID and status as a POST to GroupResource, with no body.
        /// </summary>
        public CommonResponse DeleteShareFolder(int ProjectItemShareRecipientID, int status)
        {
            try
            {
                string strResponse = string.Empty;
                var queryString = new Dictionary<string, string>();
                // The key starts with an upper-case P here. In UpdateORDeleteShareFolder it is
                // projectItemShareRecipientID.
                queryString.Add("ProjectItemShareRecipientID", ProjectItemShareRecipientID.ToString());
                queryString.Add("status", status.ToString());

                using (var response = new HttpHelper().InvokeService(GroupResource, HttpMethods.POST, null, queryString, null, out strResponse, extAPIs: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strResponse))
                    {
                        HttpHelper.GetText(response);
                    }

                    return new CommonResponse()
                    {
                        Status = string.IsNullOrEmpty(strResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strResponse) ? null : new Exception(strResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DeleteShareFolder",
                                TraceCategoryType.Error, new string[] { ex.ToString() });

                return new CommonResponse()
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
        /// Serializes the folder link details into a POST body. The path is given inline as
        /// "/RENTANOObjectLinkRecipient/CreateFolderLink", not through a resource property.
        /// </summary>
        public GetRENTANOObjectLinkRecipientResponse CreateFolderLink(RENTANOFolderLinkDetails details)
        {
            try
            {
                string strResponse = string.Empty;
                string str = JsonConvert.SerializeObject(details);

                // The response body is never read. The result carries only Status and Error.
                using (var response = new HttpHelper().InvokeService("/" + "RENTANOObjectLinkRecipient" + "/" + "CreateFolderLink", HttpMethods.POST, str, null,null, out strResponse, extAPIs: ExternalAPIs.CollaborationAPI))
                {
                    return new GetRENTANOObjectLinkRecipientResponse()
                    {
                        Status = string.IsNullOrEmpty(strResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strResponse) ? null : new Exception(strResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateLinkRecipient",
                                TraceCategoryType.Error, new string[] { ex.ToString() });

                return new GetRENTANOObjectLinkRecipientResponse()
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
        /// Posts a set of object links as a JSON array, with activityType in the query. It returns
        /// the object links that the service sends back.
        /// </summary>
        public GetRENTANOObjectLinkListResponse GetSentLinkFileFolderByObjectLinkID(IEnumerable<RENTANOObjectLink> rentaNoObjectLink, int activityType)
        {
            try
            {
                string strResponse = string.Empty;
                List<RENTANOObjectLink> rentaNoObjectLinkList = null;
                Dictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("activityType", activityType.ToString());
                // The enumerable is serialized as it is given. An empty sequence is sent as an
                // empty JSON array.
                string payload = JsonConvert.SerializeObject(rentaNoObjectLink);

                // Posted to RENTANOObjectLinkRecipientResource, with no headers.
                using (var response = new HttpHelper().InvokeService(RENTANOObjectLinkRecipientResource, HttpMethods.POST, payload, queryString,null, out strResponse, extAPIs: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strResponse))
                    {
                        string responseAsString = HttpHelper.GetText(response);
                        // On a service error this step is skipped, so rentanoObjectLinkList stays
                        // null in the result.
                        rentaNoObjectLinkList = JsonConvert.DeserializeObject<List<RENTANOObjectLink>>(responseAsString);
                    }

                    return new GetRENTANOObjectLinkListResponse()
                    {
                        rentanoObjectLinkList = rentaNoObjectLinkList,
                        Status = string.IsNullOrEmpty(strResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strResponse) ? null : new Exception(strResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                // The exception is logged, and the Failed response leaves rentanoObjectLinkList
                // null.
                LogManager.Trace("JaldeRioWebApi.GetRENTANOObjectLinkListResponse",
                                TraceCategoryType.Error, new string[] { ex.ToString() });

                return new GetRENTANOObjectLinkListResponse()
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
    }
}
