/*
 * Wraps document-publishing, sharing and link operations as methods that each build string
 * dictionaries of request values, send one request through HttpHelper.InvokeService, and turn the
 * outcome into a response object. Every method invokes the service inside a using block so the
 * HttpWebResponse is disposed, and reads the body only when the out error message comes back
 * empty. An empty message maps to ResponseStatus.Success and a non-empty one maps to
 * ResponseStatus.Failed, with the message wrapped in an Exception. Thrown exceptions are logged
 * through LogManager.Trace, and every method except ValidateBackendProcessAgainstSession returns
 * them as a Failed response that carries the exception. Every method calls InvokeDisposer in its
 * finally block. Seven methods target ProjectDocumentUploadResource and differ only in HTTP verb,
 * parameter keys and the type the reply is read as.
 */
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Entities;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Web;
namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region Project Links Implementation



        /// <summary>
        /// Sends the user's publish choices for an upload session as a POST to
        /// ProjectDocumentUploadResource, with docList as the request body. The response body is
        /// read but not returned, so the result carries only Status and Error and its Documents
        /// stays unset.
        /// </summary>
        public GetTMPDocumentUploadListResponse UpdateUserInputBeforePublish(int SessionID, string UserChoice, int UploadComleted = 0, string docList = "", bool isSyncFile = false, string strVal = "", string strVal2 = "", string notificationStatus = "1", string ServerToken = "", string copyToAll = "", string SessionName = "", int isSkipPublishAutoOCR = 0)
        {
            // Filled through the out argument of InvokeService; an empty value after the call is
            // the only success signal used below.
            string errorMessage = string.Empty;
            try
            {
                LogManager.Trace("ProjectDocumentController : UpdateUserInputBeforePublish() : ", TraceCategoryType.Information, "Started");
                // These keys are always sent; strVal3 always goes out empty. Dictionary keys are
                // compared case-sensitively, so strval2 is sent in lower case, unlike strVal.
                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                headerParams.Add("SessionID", SessionID.ToString());
                // A null UserChoice makes ToString throw here, and the catch turns that into a
                // Failed response.
                headerParams.Add("UserChoice", UserChoice.ToString());
                headerParams.Add("strVal", strVal);
                headerParams.Add("strval2", strVal2);
                headerParams.Add("strVal3", string.Empty);
                headerParams.Add("notificationStatus", notificationStatus);

                // isSyncFile is added only when true, and then as "True" from bool.ToString; false
                // leaves the key out rather than sending "False".
                if (isSyncFile == true)
                {
                    headerParams.Add("isSyncFile", isSyncFile.ToString());
                }

                // ServerToken and copyToAll are each skipped when null or empty, so an empty
                // string and a missing value look the same to the request.
                if(!string.IsNullOrEmpty(ServerToken)){
                    headerParams.Add("ServerToken",ServerToken);
                }
                if (!string.IsNullOrEmpty(copyToAll))
                {
                    headerParams.Add("copyToAll", copyToAll);
                }
                // SessionName is compared with "" only. An empty string is left out, but a null
                // SessionName passes this check and is added with a null value.
                if (SessionName != "")
                {
                    headerParams.Add("SessionName", SessionName);
                }
                // Only the exact value 1 adds the key, sent as "1"; 0, 2 or a negative value all
                // leave it out.
                if(isSkipPublishAutoOCR == 1)
                {
                    headerParams.Add("isSkipPublishAutoOCR", isSkipPublishAutoOCR.ToString());
                }
                LogManager.Trace("ProjectDocumentController : UpdateUserInputBeforePublish() : ", TraceCategoryType.Information, "UpdateComplete : " + UploadComleted.ToString());
                // if upload completed is not default 0 then add to params
                if (UploadComleted > 0)
                    headerParams.Add("UpldCompleted", UploadComleted.ToString());
                // docList is logged only when it has non-whitespace content, but it is sent as the
                // body either way, including when it is empty.
                if (!string.IsNullOrWhiteSpace(docList))
                    LogManager.Trace(docList, TraceCategoryType.Information);

                // GET is not used here because docList travels as a POST body; headerParams is the
                // only dictionary passed, and the second dictionary argument is null.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentUploadResource, "POST", docList, headerParams, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        LogManager.Trace("ProjectDocumentController : UpdateUserInputBeforePublish() : ", TraceCategoryType.Information, "Success : SessionID is :" + SessionID.ToString());
                        // The text is read but discarded on success; the result depends only on
                        // whether errorMessage is empty.
                        HttpHelper.GetText(response);
                    }

                    // Example: an errorMessage of "timeout" gives Status Failed and an Error whose
                    // message is "timeout"; an empty errorMessage gives Success and a null Error.
                    GetTMPDocumentUploadListResponse details = new GetTMPDocumentUploadListResponse()
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };

                    return details;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the steps above, including a failed ToString on a null
                // argument, is logged and returned as a Failed response holding the original
                // exception.
                LogManager.Trace("JaldeRioWebApi.UpdatePublishingFileList", TraceCategoryType.Error, ex.ToString());

                return new GetTMPDocumentUploadListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally
            {
                // Runs after either return and after the catch, so it executes once per call
                // whatever the outcome.
                InvokeDisposer();
            }
        }
        /// <summary>
        /// Validate background process againdt session id
        /// </summary>
        /// <param name="SessionID"></param>
        /// <param name="FileStatus"></param>
        /// <param name="ModuleType"></param>
        /// <returns></returns>
        public IEnumerable<TMPProjectDocumentUploadSession> ValidateBackendProcessAgainstSession(int SessionID, int FileStatus, bool ModuleType)
        {
            // Stays null unless the call succeeds and deserialization finishes, so callers get
            // null for a service error, a thrown exception or a JSON body of null, and must check
            // before enumerating.
            IEnumerable<TMPProjectDocumentUploadSession> sessionList = null;
            try
            {
                string errmsg = string.Empty;
                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                // ModuleType is a bool, so it is sent as "True" or "False", once under ModuleType
                // and again under ModuleType2. ModuleType3 and ModuleType4 are always sent empty.
                headerParams.Add("SessionID", SessionID.ToString());
                headerParams.Add("FileStatus", FileStatus.ToString());
                headerParams.Add("ModuleType", ModuleType.ToString());
                headerParams.Add("ModuleType2", ModuleType.ToString());
                headerParams.Add("ModuleType3", string.Empty);
                headerParams.Add("ModuleType4", string.Empty);
                // A GET with no body, on the same resource as GetPreProcessFileList, but with the
                // four ModuleType entries added to the SessionID and FileStatus pair.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentUploadResource, "GET", null, headerParams, null, out errmsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errmsg))
                    {
                        string jsondata = HttpHelper.GetText(response);
                        // Json.NET fills an IEnumerable<T> target with a concrete list, so the
                        // result can be enumerated more than once.
                        sessionList = JsonConvert.DeserializeObject<IEnumerable<TMPProjectDocumentUploadSession>>(jsondata);
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the other methods, the exception is only logged. The caller then receives
                // the same null as for a service error and cannot tell the two apart.
                LogManager.Trace("JaldeRioWebApi.UpdatePublishingFileList", TraceCategoryType.Error, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            // Reached after the finally block on both the success and the failure path.
            return sessionList;
        }
        /// <summary>
        /// Get Upload URL if we want to enable S3 Url for File upload
        /// </summary>
        /// <param name="document"></param>
        /// <returns></returns>
        public GetUploadResponseUrl GetUploadURL(Document document)
        {
            string errorMessage = string.Empty;

            try
            {
                // A null document throws NullReferenceException on the first access, which becomes
                // a Failed response. These four values are always sent, even when PINProjectID is
                // zero or negative.
                Dictionary<string, string> projDWGParams = new Dictionary<string, string>();
                projDWGParams.Add("pinProjectId", document.PINProjectID.ToString());
                projDWGParams.Add("projectFolderId", document.ProjectFolderID.ToString());
                projDWGParams.Add("duplicateAction", document.DuplicateAction.ToString());
                projDWGParams.Add("headerId", document.HeaderId.ToString());
                // The second dictionary stays null unless the project id is positive. For example,
                // PINProjectID 0 sends only the four parameters, while 42 also fills headersDict
                // through addPinProjectIDToHeader.
                Dictionary<string, string> headersDict = null;
                if (document.PINProjectID > 0)
                {
                    headersDict = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headersDict, "pinProjectId", document.PINProjectID.ToString());
                }
                // A GET with no body against ProjectDocumentResource, not the upload resource the
                // publishing methods use.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentResource, "GET", null, projDWGParams,headersDict, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Left empty when errorMessage is set, and still handed to the deserializer
                    // below.
                    string responseString = string.Empty;
                    if (string.IsNullOrEmpty(errorMessage))
                        responseString = HttpHelper.GetText(response);

                    // The body is parsed as a JSON string value, so a body of "abc" with its
                    // quotes yields abc. A bare, unquoted body fails to parse and ends in the
                    // catch as a Failed response.
                    GetUploadResponseUrl uploadResponse = new GetUploadResponseUrl
                    {
                        UploadURL = JsonConvert.DeserializeObject<string>(responseString),
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };

                    return uploadResponse;
                }
            }
            catch (Exception ex)
            {
                // Logged and returned as Failed with the exception; the upload URL is left unset
                // in that case.
                LogManager.Trace("JaldeRioWebApi.GetUploadURL", TraceCategoryType.Error, ex.ToString());

                return new GetUploadResponseUrl()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }



        /// <summary>
        /// get file lists to check status of associated tmpProjectDocumentUpload based upon session id and status
        /// </summary>
        /// <param name="SessionID"></param>
        /// <returns></returns>
        public GetTMPDocumentUploadListResponse GetPreProcessFileList(int SessionID, int Status)
        {
            string errorMessage = string.Empty;

            try
            {
                // Only SessionID and FileStatus are sent. GetPreProcessDocumentList sends exactly
                // this request and only reads the reply as Document instead.
                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                headerParams.Add("SessionID", SessionID.ToString());
                headerParams.Add("FileStatus", Status.ToString());
                // Remains null on a service error, so Documents is null rather than an empty array
                // then. A successful reply of an empty JSON array gives a zero-length array.
                TMPProjectDocumentUpload[] singleTmpProjDocumentUpload = null;
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentUploadResource, "GET", null, headerParams, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string jsondata = HttpHelper.GetText(response);
                        // A body of null deserializes to a null list, and TMPItems.Count then
                        // throws, so that case ends as a Failed response through the catch.
                        var TMPItems = JsonConvert.DeserializeObject<List<TMPProjectDocumentUpload>>(jsondata);
                        // The list is copied into an array of the same length, in the same order.
                        // For three items, i takes the values 0, 1 and 2 and ends at 3, which
                        // matches Count.
                        singleTmpProjDocumentUpload = new TMPProjectDocumentUpload[TMPItems.Count];
                        int i = 0;
                        foreach (TMPProjectDocumentUpload ITAttri in TMPItems)
                        {
                            singleTmpProjDocumentUpload[i++] = ITAttri;
                        }
                    }
                    GetTMPDocumentUploadListResponse uploadResponse = new GetTMPDocumentUploadListResponse
                    {
                        Documents = singleTmpProjDocumentUpload,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };

                    return uploadResponse;
                }
            }
            catch (Exception ex)
            {
                // The exception goes back to the caller in the response rather than being
                // rethrown.
                LogManager.Trace("JaldeRioWebApi.GetPreProcessFileList", TraceCategoryType.Error, ex.ToString());
                return new GetTMPDocumentUploadListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// Lists upload rows for a whole project rather than one session. It adds the publishing
        /// option and four ARC flags, and also sends ProjectID through a second dictionary built by
        /// addPinProjectIDToHeader.
        /// </summary>
        public GetTMPDocumentUploadListResponse GetPreProcessFileList(int ProjectID, int FileStatus, PublishOptions userOption)
        {
            string errorMessage = string.Empty;

            try
            {
                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                headerParams.Add("ProjectID", ProjectID.ToString());
                headerParams.Add("FileStatus", FileStatus.ToString());
                // The option is sent as the text of userOption.GetHashCode(), so the value that
                // goes out is a number, not a name.
                headerParams.Add("PublishingOption", userOption.GetHashCode().ToString());
                // All four ARC keys are always sent as "False" from bool.ToString; no argument of
                // this overload can change them.
                headerParams.Add("isARCFiles", false.ToString());
                headerParams.Add("isARCFiles1", false.ToString());
                headerParams.Add("isARCFiles2", false.ToString());
                headerParams.Add("isARCFiles3", false.ToString());

                TMPProjectDocumentUpload[] singleTmpProjDocumentUpload = null;
                // Unlike GetUploadURL, this dictionary is created and filled for any ProjectID,
                // including zero or negative values.
                Dictionary<string, string> pinProjHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(pinProjHeader, "ProjectID", ProjectID.ToString());

                // A GET with no body; the filled pinProjHeader goes in the second dictionary slot.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentUploadResource, "GET", null, headerParams, pinProjHeader, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string jsondata = HttpHelper.GetText(response);
                        // Same copy into an array as the session overload, with the same outcome
                        // for a null body or an empty list.
                        var TMPItems = JsonConvert.DeserializeObject<List<TMPProjectDocumentUpload>>(jsondata);
                        singleTmpProjDocumentUpload = new TMPProjectDocumentUpload[TMPItems.Count];
                        int i = 0;
                        foreach (TMPProjectDocumentUpload ITAttri in TMPItems)
                        {
                            singleTmpProjDocumentUpload[i++] = ITAttri;
                        }
                    }
                    GetTMPDocumentUploadListResponse uploadResponse = new GetTMPDocumentUploadListResponse
                    {
                        Documents = singleTmpProjDocumentUpload,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };

                    return uploadResponse;
                }
            }
            catch (Exception ex)
            {
                // Logged and returned as a Failed response with a null Documents array.
                LogManager.Trace("JaldeRioWebApi.GetPreProcessFileList", TraceCategoryType.Error, ex.ToString());

                return new GetTMPDocumentUploadListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// get file lists to check status of associated document based upon session id and status
        /// </summary>
        /// <param name="SessionID"></param>
        /// <returns></returns>
        public GetDocumentListResponse GetPreProcessDocumentList(int SessionID, int Status)
        {
            string errorMessage = string.Empty;

            try
            {
                // Same keys, resource and verb as the session overload of GetPreProcessFileList;
                // only the element type of the reply differs.
                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                headerParams.Add("SessionID", SessionID.ToString());
                headerParams.Add("FileStatus", Status.ToString());
                Document[] singleTmpProjDocumentUpload = null;
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentUploadResource, "GET", null, headerParams, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string jsondata = HttpHelper.GetText(response);
                        // Read as Document entities. A null body again makes Count throw, which
                        // the catch turns into a Failed response.
                        var TMPItems = JsonConvert.DeserializeObject<List<Document>>(jsondata);
                        // Copied in order into an array of exactly Count elements, so an empty
                        // reply gives a zero-length array.
                        singleTmpProjDocumentUpload = new Document[TMPItems.Count];
                        int i = 0;
                        foreach (Document ITAttri in TMPItems)
                        {
                            singleTmpProjDocumentUpload[i++] = ITAttri;
                        }
                    }
                    GetDocumentListResponse uploadResponse = new GetDocumentListResponse
                    {
                        Documents = singleTmpProjDocumentUpload,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };

                    return uploadResponse;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPreProcessDocumentList", TraceCategoryType.Error, ex.ToString());
                return new GetDocumentListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// copy file lists which are in "uploaded" status to "publishing" status in "TMPProjectDocument" table based upon session id and status
        /// </summary>
        /// <param name="SessionID"></param>
        /// <returns></returns>
        public GetTMPDocumentListResponse CreatePublishingFiles(int SessionID, int FileStatus)
        {
            try
            {
                string errorMessage = string.Empty;

                // A POST with only SessionID and FileStatus and no body. The same two keys sent
                // with GET read upload rows, so the verb is the only difference in the request.
                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                headerParams.Add("SessionID", SessionID.ToString());
                headerParams.Add("FileStatus", FileStatus.ToString());

                // The response body is never read; the result carries only Status and Error, with
                // no document list.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentUploadResource, "POST", null, headerParams, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    GetTMPDocumentListResponse uploadResponse = new GetTMPDocumentListResponse
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };

                    return uploadResponse;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreatePublishingFiles", TraceCategoryType.Error, ex.ToString());

                return new GetTMPDocumentListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// get file lists from "publishing" status in "TMPProjectDocument" table based upon session id and status
        /// </summary>
        /// <param name="SessionID"></param>
        /// <param name="Status"></param>
        /// <returns></returns>
        public GetTMPDocumentListResponse GetPublishingFileList(int SessionID, int Status, int ParentObjectID = 0, int stRow = 0, int pageSize = 10)
        {
            string errorMessage = string.Empty;

            try
            {
                // Two dictionaries: the filter values and the paging values. The paging values go
                // in the second dictionary slot, the slot other methods use for the pin project
                // id.
                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                Dictionary<string, string> headerPageParams = new Dictionary<string, string>();
                headerParams.Add("SessionID", SessionID.ToString());
                headerParams.Add("FileStatus", Status.ToString());
                headerParams.Add("ParentObjectID", ParentObjectID.ToString());
                // isDefault is always sent as "1".
                headerParams.Add("isDefault", "1");

                // Paging keys are added only when positive. With the defaults stRow 0 and pageSize
                // 10, only PerPage "10" is sent; stRow 2 with pageSize 0 sends only Page "2"; both
                // zero sends neither.
                if (stRow > 0)
                {
                    headerPageParams.Add("Page", stRow.ToString());
                }
                if (pageSize > 0)
                {
                    headerPageParams.Add("PerPage", pageSize.ToString());
                }

                // Null on a service error, so Documents is null then, not empty.
                TMPProjectDocument[] singleTmpProjDocument = null;

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentUploadResource, "GET", null, headerParams, headerPageParams, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string jsondata = HttpHelper.GetText(response);
                        // A body of null leaves TMPItems null, so Count throws and the catch
                        // returns Failed.
                        var TMPItems = JsonConvert.DeserializeObject<List<TMPProjectDocument>>(jsondata);
                        singleTmpProjDocument = new TMPProjectDocument[TMPItems.Count];
                        int i = 0;
                        foreach (TMPProjectDocument ITAttri in TMPItems)
                        {
                            singleTmpProjDocument[i++] = ITAttri;
                        }
                    }
                    // Paging metadata comes from response headers, read only on success. A missing
                    // TotalOrdinals gives 0 because Convert.ToInt32 maps a null string to 0, and a
                    // missing ClientCurrDate gives DateTime.MinValue the same way. Missing page
                    // headers give -1, so Previous-Page "3" yields 3. A present but non-numeric
                    // page header makes int.Parse throw, and the catch then returns Failed,
                    // dropping the documents already parsed.
                    GetTMPDocumentListResponse uploadResponse = new GetTMPDocumentListResponse
                    {
                        TotalItemCount = string.IsNullOrEmpty(errorMessage) ? Convert.ToInt32(response.Headers["TotalOrdinals"]) : 0,
                        clientCurrDate = string.IsNullOrEmpty(errorMessage) ? Convert.ToDateTime(response.Headers["ClientCurrDate"]) : DateTime.MinValue,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(errorMessage) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(errorMessage) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(errorMessage) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(errorMessage) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty,
                        },
                        Documents = singleTmpProjDocument,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };

                    return uploadResponse;
                }
            }
            catch (Exception ex)
            {
                // Logged and returned as Failed; paging fields then keep their type defaults.
                LogManager.Trace("JaldeRioWebApi.GetPublishingFileList", TraceCategoryType.Error, ex.ToString());

                return new GetTMPDocumentListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Create or update a project item share recipient
        /// </summary>
        /// <param name="objItemShare"></param>
        /// <returns></returns>
        public CommonResponse CreateUpdateProjectItemShareRecipent(ProjectItemShare objItemShare)
        {
            try
            {
                string errorMessage = string.Empty;
                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                //serialize object and send request to web api
                string strData = JsonConvert.SerializeObject(objItemShare);
                parameter.Add("objItemShare", strData.ToString());
                // The JSON text is the whole request body, and both dictionary arguments are null.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectItemShareResource, "POST", strData, null, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        // The reply text is read and discarded; only errorMessage decides the
                        // status.
                        HttpHelper.GetText(response);
                    }
                    CommonResponse shareResponse = new CommonResponse
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };

                    return shareResponse;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectItemShareResponse", TraceCategoryType.Error, ex.ToString());

                return new CommonResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// UPDATE/DELETE SHARE FOLDER
        /// </summary>
        /// <param name="projectItemShareRecipientID"></param>
        /// <param name="sharedByPWUserID"></param>
        /// <param name="strCondition"></param>
        /// <param name="expiryDate"></param>
        /// <param name="status"></param>
        /// <param name="actionType"></param>
        /// <returns></returns>
        public CommonResponse UpdateORDeleteShareFolder(int projectItemShareRecipientID, int sharedByPWUserID, string strCondition, string expiryDate, int status, int actionType)
        {
            try
            {
                string errorMessage = string.Empty;
                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                // strCondition and expiryDate are added as given, so null values go into the
                // dictionary unchanged. expiryDate is a plain string, sent in whatever format the
                // caller supplies.
                headerParams.Add("projectItemShareRecipientID", projectItemShareRecipientID.ToString());
                headerParams.Add("status", status.ToString());
                headerParams.Add("sharedByPWUserID", sharedByPWUserID.ToString());
                headerParams.Add("strCondition", strCondition);
                headerParams.Add("expiryDate", expiryDate);
                headerParams.Add("actionType", actionType.ToString());
                // Same resource and verb as CreateUpdateProjectItemShareRecipent, but the values
                // go as parameters instead of a JSON body.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectItemShareResource, "POST", null, headerParams, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        HttpHelper.GetText(response);
                    }
                    CommonResponse shareResponse = new CommonResponse
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };

                    return shareResponse;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateORDeleteShareFolder", TraceCategoryType.Error, ex.ToString());

                return new CommonResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// DELETE SHARE FOLDER
        /// </summary>
        /// <param name="ProjectItemShareRecipientID"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public CommonResponse DeleteShareFolder(int ProjectItemShareRecipientID, int status)
        {
            try
            {
                string errorMessage = string.Empty;
                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                // This key begins with an upper-case P, unlike projectItemShareRecipientID in
                // UpdateORDeleteShareFolder, and dictionary keys are compared case-sensitively.
                headerParams.Add("ProjectItemShareRecipientID", ProjectItemShareRecipientID.ToString());
                headerParams.Add("status", status.ToString());
                // Posts to GroupResource, not ProjectItemShareResource, with no body.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(GroupResource, "POST", null, headerParams, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        HttpHelper.GetText(response);
                    }
                    CommonResponse shareResponse = new CommonResponse
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };

                    return shareResponse;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DeleteShareFolder", TraceCategoryType.Error, ex.ToString());

                return new CommonResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #endregion Project Links Implementation

        #region Link Lib & Mobile API Implementation

        /// <summary>
        /// Create a folder link
        /// </summary>
        /// <param name="details"></param>
        /// <returns></returns>
        public GetRENTANOObjectLinkRecipientResponse CreateFolderLink(RENTANOFolderLinkDetails details)
        {
            try
            {
                string errorMessage = string.Empty;
                // A literal relative path is passed where the other methods pass a resource field.
                string path = "/RENTANOObjectLinkRecipient/CreateFolderLink";
                string strData = JsonConvert.SerializeObject(details);

                // The serialized details are the body. The reply body is not read, so the result
                // carries only Status and Error.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(path, "POST", strData, null, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    GetRENTANOObjectLinkRecipientResponse uploadResponse = new GetRENTANOObjectLinkRecipientResponse
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };

                    return uploadResponse;
                }
            }
            catch (Exception ex)
            {
                // Logged and returned as Failed with the exception, like the other methods.
                LogManager.Trace("JaldeRioWebApi.CreateLinkRecipient", TraceCategoryType.Error, ex.ToString());

                return new GetRENTANOObjectLinkRecipientResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary> 
        /// Sent Items
        /// </summary>
        /// <param name="rentaNoObjectLink"></param>
        /// <param name="activityType"></param>
        public GetRENTANOObjectLinkListResponse GetSentLinkFileFolderByObjectLinkID(IEnumerable<RENTANOObjectLink> rentaNoObjectLink, int activityType)
        {
            try
            {
                string errorMessage = string.Empty;
                // Stays null on a service error, so rentanoObjectLinkList is null then rather than
                // empty.
                List<RENTANOObjectLink> objLinkRecipient = null;

                // pass activity type as request header
                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                // activityType is the only parameter; the link objects themselves go in the body.
                headerParams.Add("activityType", activityType.ToString());

                // The whole collection is serialized as one JSON array body; a null argument
                // serializes as null and is still posted.
                string strData = JsonConvert.SerializeObject(rentaNoObjectLink);

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(RENTANOObjectLinkRecipientResource, "POST",
                    strData, headerParams, null, out errorMessage, 2,
                    true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string responseString = HttpHelper.GetText(response);
                        // The reply is read as a list of the same RENTANOObjectLink type that was
                        // sent. A body of null yields a null list here without throwing.
                        objLinkRecipient = JsonConvert.DeserializeObject<List<RENTANOObjectLink>>(responseString);
                    }

                    GetRENTANOObjectLinkListResponse linkResponse = new GetRENTANOObjectLinkListResponse
                    {
                        rentanoObjectLinkList = objLinkRecipient,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };

                    return linkResponse;
                }
            }
            catch (Exception ex)
            {
                // Logged and returned as Failed with a null list.
                LogManager.Trace("JaldeRioWebApi.GetRENTANOObjectLinkListResponse", TraceCategoryType.Error, ex.ToString());

                return new GetRENTANOObjectLinkListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #endregion Link Lib & Mobile API Implementation
    }



}
