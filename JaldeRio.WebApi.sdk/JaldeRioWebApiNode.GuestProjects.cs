/*
 * Wraps calls to the CollaborationAPI service for folder listing, upload-session lookup and
 * guest-user share links. Each method builds string dictionaries of query and header values, calls
 * HttpHelper.InvokeService, and treats an empty errorMessage out value as success. On success the
 * body is read with HttpHelper.GetText and deserialized with Newtonsoft.Json, and paging methods
 * also read the Previous-Page, Next-Page, Max-Page and Content-Range headers. Exceptions are
 * logged through LogManager.Trace and turned into a Failed response, or a null or 0 return. Every
 * method calls InvokeDisposer in its finally block, and UpdateProjectGuestUser reads the shared
 * _pinprojectid field.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using JaldeRio.WebApi.sdk.Entities;
using JaldeRio.WebApi.sdk.BridgingLayer; 
using Mirrorplus.FrameWork.LogManagement;
using JaldeRio.WebApi.sdk.Common;
using Newtonsoft.Json;
using System;
namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, IMellatiaWebApiRFI, IMellatiaWebApiPunch, IMellatiaWebApiPhoto
    {
        /// <summary>
        /// Get child folder list
        /// </summary>
        /// <param name="pinProjectId">The PIN Project ID</param>
        /// <param name="parentFolderId">The parent folder ID</param>
        /// <param name="pageNo">Optional specific page number.</param>
        /// <param name="pageSize">Optional per page number of folders.</param>
        /// <param name="PWUserId">Optional PW User ID (LoginID).</param>
        /// <param name="isPublished">Optional filter based on publish status</param>
        /// <param name="shareMode">Optional share mode</param>
        /// <returns>GetFolderListResponse Object</returns>
        public GetFolderListResponse GetChildFoldersSorted(int pinProjectId, int parentFolderId, int? pageNo, int? pageSize, string fileNameContains, int orderBy, int? PWUserId = 0, int? isPublished = 1, string SortBy = "OrdinalNumber", string SortOrder = "0", int shareMode = 0, bool isHyperlinkReq = false)
        {
            // The header parsing below also sits inside this try, so a non-numeric paging header
            // that makes int.Parse throw ends in the catch's Failed response instead of escaping
            // to the caller.
            try
            {
                string errorMessage = string.Empty;
                // Stays null when the call reports an error, so callers see folders as null on
                // failure and as an empty array, never null, on a successful call with no rows.
                Folder[] folders = null;

                #region Query
                Dictionary<string, string> qParams = new Dictionary<string, string>();

                qParams.Add("pinProjectId", pinProjectId.ToString());
                qParams.Add("parentFolderId", parentFolderId.ToString());
                qParams.Add("IsFolderMenu", "Y");
                // A null PWUserId and the default of 0 both leave the key out entirely, so the
                // service gets no user value rather than a user of 0.
                if (PWUserId.HasValue && PWUserId.Value != 0)
                {
                    qParams.Add("PWUserId", PWUserId.ToString());
                }

                // Only null is skipped: an empty string is still sent, with an empty value. The
                // filter text travels under the key start, not under its own name.
                if (fileNameContains != null)
                {
                    qParams.Add("start", fileNameContains.ToString());
                }


                // orderBy, SortBy and SortOrder are always sent, so when the caller passes nothing
                // the service receives the defaults OrdinalNumber and 0.
                qParams.Add("orderBy", orderBy.ToString());

                // isPublished defaults to 1, so this filter is sent unless the caller explicitly
                // passes null.
                if (isPublished.HasValue)
                {
                    qParams.Add("isPublished", isPublished.ToString());
                }
                qParams.Add("SortBy", SortBy);
                qParams.Add("SortOrder", SortOrder);
                #endregion
		
                #region Header
                // A header is added only when its option is set, so a call with null paging and
                // default options sends only the project id header.
                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                // Only shareMode 1 adds this header; any other value, including the default 0,
                // sends nothing for it.
                if (shareMode == 1)
                {
                    headerParams.Add("sharefolderprintorder", "true");
                }
                // Paging travels in the Page and PerPage headers here, not in the query string; a
                // null pageNo or pageSize leaves its header out.
                if (pageNo.HasValue)
                {
                    headerParams.Add("Page", pageNo.ToString());
                }

                if (pageSize.HasValue)
                {
                    headerParams.Add("PerPage", pageSize.ToString());
                }
                if (isHyperlinkReq)
                    headerParams.Add("HyperlinkReq", "true");

                // The project id is also passed to addPinProjectIDToHeader with the header
                // dictionary and the key pinProjectId, in addition to the query value added above.
                addPinProjectIDToHeader(headerParams, "pinProjectId", pinProjectId.ToString());
                #endregion

                // The response is disposed when this using block ends, which happens before the
                // finally block runs, so every read of the body or headers has to stay inside it.
                using (HttpWebResponse response = new HttpHelper(3).InvokeService("/ProjectItem/GetChildFolders", HttpVerb.GET, null, qParams, headerParams, out errorMessage, timeout: 2, convertToJson: true, externalAPIServiceType: ExternalAPIs.CollaborationAPI))
                {
                    // The out errorMessage is the only success test; the body is read and
                    // deserialized only when it is null or empty.
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string content = HttpHelper.GetText(response);
                        List<Folder> lstfolders = JsonConvert.DeserializeObject<List<Folder>>(content);
                        // A body of JSON null deserializes to a null list, and both that and an
                        // empty JSON array become a zero-length array.
                        if (lstfolders != null && lstfolders.Any())
                        {
                            folders = lstfolders.ToArray();
                        }
                        else
                        {
                            folders = new Folder[0];
                        }
                    }

                    // Each paging value comes from a response header. Example: Next-Page "3" and
                    // no Previous-Page header give Next 3 and Previous -1. When errorMessage is
                    // set, all three are -1 and ContentRange is empty, and no header is read.
                    GetFolderListResponse foldersListResponse = new GetFolderListResponse
                    {

                        folders = folders,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(errorMessage) ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(errorMessage) ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(errorMessage) ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(errorMessage) ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };
                    return foldersListResponse;
                }
            }
            catch (Exception exp)
            {
                // Failures here are logged under the tag JaldeRioWebApi.GetDocumentList, so trace
                // searches need that name, not the method name.
                LogManager.Trace("JaldeRioWebApi.GetDocumentList", TraceCategoryType.Exceptions, exp.ToString());
                // The catch result sets neither folders nor PageRange, only Status and the caught
                // exception.
                return new GetFolderListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                // Runs on every exit path, after the using block has disposed the response or
                // after the catch has built its result.
                InvokeDisposer();
            }
        } 

        /// <summary>
        /// This method is to get document Upload Session
        /// </summary>
        public GetTMPDocumentUploadSessionResponse GetSessionDetail(int sessionID)
        {
            try
            {
                string errorMessage = string.Empty;
                TMPProjectDocumentUploadSession documentUploadSession = null;
                
                #region Query
                Dictionary<string, string> qParams = new Dictionary<string, string>();
                // The session id is the only value the caller supplies; ModuleType and ModuleType2
                // are always sent as the literal true.
                qParams.Add("SessionID", sessionID.ToString());
                qParams.Add("ModuleType", "true");
                qParams.Add("ModuleType2", "true");
                #endregion

                // A null header dictionary is passed, so unlike the folder listing this call adds
                // no project id header.
                using (HttpWebResponse response = new HttpHelper(3).InvokeService("/ProjectDocumentUpload/GetCurrentUploadSessionData", HttpVerb.GET, null, qParams, null, out errorMessage, timeout: 2, convertToJson: true, externalAPIServiceType: ExternalAPIs.CollaborationAPI))
                {
                    // documentUploadSession stays null when errorMessage is set, and also when the
                    // body is JSON null.
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string content = HttpHelper.GetText(response);
                        TMPProjectDocumentUploadSession documentLinkRes = JsonConvert.DeserializeObject<TMPProjectDocumentUploadSession>(content);
                        documentUploadSession = documentLinkRes ?? null;
                    }
                   
                    // Documents holds the single TMPProjectDocumentUploadSession read from the
                    // body, or null.
                    GetTMPDocumentUploadSessionResponse documentListResponse = new GetTMPDocumentUploadSessionResponse
                    {
                        Documents = documentUploadSession, 
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };
                    return documentListResponse;
                }
            }
            catch (Exception exp)
            {
                // Failures here are logged under the tag JaldeRioWebApi.GetPendingItemsCount.
                LogManager.Trace("JaldeRioWebApi.GetPendingItemsCount", TraceCategoryType.Exceptions, exp.ToString());
                return new GetTMPDocumentUploadSessionResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// This method is to create a guest user link for a project
        /// </summary>
        /// <param name="pinProjectId">project id</param>
        /// <param name="emailId">guest e-mail id</param>
        /// <returns></returns>
        public GetRENTANOProjectGuestUserResponse CreateGuestProject(int pinProjectId, string emailId, string objectLinkKey, string objectLink, int? pWContactId = null, DateTime? expiryDate = null, bool isExpired = false)
        {
            try
            {
                string errorMessage = string.Empty;

                #region Query
                // emailId, objectLinkKey and objectLink are always added, even when null, since a
                // Dictionary accepts null values.
                Dictionary<string, string> qParams = new Dictionary<string, string>();
                qParams.Add("pinProjectId", pinProjectId.ToString());
                qParams.Add("emailId", emailId);
                qParams.Add("objectLinkKey", objectLinkKey);
                qParams.Add("objectLink", objectLink);
                if (pWContactId != null)
                {
                    qParams.Add("pWContactId", pWContactId.ToString());
                }
                // expiryDate is formatted with DateTime's parameterless ToString, which follows
                // the current thread culture, so the same date can produce different text on
                // differently configured machines.
                if (expiryDate != null)
                {
                    qParams.Add("expiryDate", expiryDate.ToString());
                }

                // isExpired is sent only when true; false is expressed by leaving the key out.
                if (isExpired == true)
                {
                    qParams.Add("isExpired", "true");
                }

                #endregion

                #region Header
                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                addPinProjectIDToHeader(headerParams, "pinProjectId", pinProjectId.ToString());
                #endregion

                #region Setting Invocation Response
                // The body of this POST response is never read; the result reports only whether
                // errorMessage came back empty.
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(RENTANOGuestUserLinkResource, HttpVerb.POST, null, qParams, headerParams, out errorMessage, timeout: 2, convertToJson: true, externalAPIServiceType: ExternalAPIs.CollaborationAPI))
                {

                    // Only Status and Error are set, so this overload returns no ids, lists or
                    // email data to the caller.
                    GetRENTANOProjectGuestUserResponse countResponse = new GetRENTANOProjectGuestUserResponse()
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };
                    return countResponse;
                }
                #endregion
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.CreateGuestProject", TraceCategoryType.Exceptions, exp.ToString());
                return new GetRENTANOProjectGuestUserResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// This method is to create a guest project from the share details
        /// </summary>
        /// <param name="projectShareDetails">Project Share Object</param>
        /// <returns>Result of operation</returns>
        public GetRENTANOProjectGuestUserResponse CreateGuestProject(RENTANOShareLink projectShareDetails)
        {
            try
            {
                string errorMessage = string.Empty;
                // The whole share object goes as the JSON body, with no query or header
                // dictionaries.
                string jsonData = JsonConvert.SerializeObject(projectShareDetails);
                using (HttpWebResponse response = new HttpHelper(3).InvokeService("/RENTANOGuestUserLink/CreateGuestProject", HttpVerb.POST, jsonData, null, null, out errorMessage, timeout: 2, convertToJson: true, externalAPIServiceType: ExternalAPIs.CollaborationAPI))
                {
                    RENTANOProjectGuestUserEmailInfo returnInfos = null;
                    // returnInfos, exposed as ShareFailEmailList, stays null when the call reports
                    // an error.
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string content = HttpHelper.GetText(response);
                        returnInfos = JsonConvert.DeserializeObject<RENTANOProjectGuestUserEmailInfo>(content);
                    }
                    // A missing ExtentendedSheetLeft header gives -1 and a missing FailureMode
                    // header gives UserCreationFailureStatus.None. Enum.Parse accepts a member
                    // name or a numeric string, and any other FailureMode text throws into the
                    // catch below, as does non-numeric ExtentendedSheetLeft text.
                    var result = new GetRENTANOProjectGuestUserResponse
                    {
                        ShareFailEmailList = returnInfos,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                        ExtentendedSheetLeft = string.IsNullOrEmpty(response.Headers["ExtentendedSheetLeft"]) ? -1 : int.Parse(response.Headers["ExtentendedSheetLeft"]),
                        istatus = string.IsNullOrEmpty(response.Headers["FailureMode"]) ? UserCreationFailureStatus.None : (UserCreationFailureStatus)Enum.Parse(typeof(UserCreationFailureStatus), response.Headers["FailureMode"])
                    };
                    return result;
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.CreateGuestProject", TraceCategoryType.Exceptions, exp.ToString());
                return new GetRENTANOProjectGuestUserResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Posts a list of share details for one project and folder (folderId 0 by default) and
        /// returns the deserialized result object, or null when an exception is thrown before it is
        /// assigned.
        /// </summary>
        public RENTANOProjectGuestUserEmailInfoReturnObject CreateGuestProjectOrFolderNew(IEnumerable<RENTANOShareLink> lstProjectShareDetails, int PINProjectID, int folderId = 0)
        {
            RENTANOProjectGuestUserEmailInfoReturnObject returnInfos = null;
            try
            {
                string errorMessage = string.Empty;
                #region Query

                Dictionary<string, string> qParams = new Dictionary<string, string>();
                // PINProjectID and folderId are sent both as query values and as headers, under
                // the same keys.
                qParams.Add("PINProjectID", PINProjectID.ToString());
                qParams.Add("folderId", folderId.ToString());
                #endregion
                #region Header

                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                headerParams.Add("PINProjectID", PINProjectID.ToString());
                headerParams.Add("folderId", folderId.ToString());

                #endregion

                // The whole enumerable is serialized as one JSON array, so an empty one is sent as
                // [].
                string jsonData = JsonConvert.SerializeObject(lstProjectShareDetails);
                // errorMessage is not consulted in this method: the body is read and deserialized
                // whatever the call reports, so a reported error does not by itself produce a null
                // return.
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(RENTANOGuestUserLinkResource + "/CreateGuestProjectOrFolderAsync", HttpVerb.POST, jsonData, qParams, headerParams, out errorMessage, timeout: 2, convertToJson: true, externalAPIServiceType: ExternalAPIs.CollaborationAPI))
                {
                    returnInfos = JsonConvert.DeserializeObject<RENTANOProjectGuestUserEmailInfoReturnObject>(HttpHelper.GetText(response));
                }
            }
            catch (Exception exp)
            {
                // Only logged; execution then falls through to return returnInfos, which is null
                // unless deserialization had already finished.
                LogManager.Trace("JaldeRioWebApi.CreateGuestProjectOrFolderNew", TraceCategoryType.Exceptions, exp.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return returnInfos;
        }
        /// <summary>
        /// Requests a shared-history export and returns the deserialized string in URL. Paging,
        /// sort, folder, user and flag values are split over two dictionaries, with folderId,
        /// RENTANOUserID and Email first passed through Common.ExtensionClass.Encript.
        /// </summary>
        public ExportProjectResponse ExportSharedHistoryList(int projectID, int accountID, string searchText,
            int? pageNo, int? pageSize, int? SortOrder, string SortBy = "CreateDate", int folderId = 0, int RENTANOUserID = 0, string Email = "",
             int isContact = 0, int isForSharedProject = 0)
        {
            // Paired with the trace after the response, so the two timestamps bracket the service
            // call in the log.
            LogManager.Trace("SDK:JaldeRioWebApi ExportSharedHistoryList", TraceCategoryType.BusinessLogic, "Time:" + DateTime.Now);
            try
            {
                string errorMessage = string.Empty;
                string returnString = "";
                #region Query

                Dictionary<string, string> qParams = new Dictionary<string, string>();
                if (pageNo.HasValue)
                {
                    qParams.Add("Page", pageNo.ToString());
                }

                if (pageSize.HasValue)
                {
                    qParams.Add("PerPage", pageSize.ToString());
                }
                #endregion
                #region Header

                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                headerParams.Add("projectID", projectID.ToString());
                headerParams.Add("accountID", accountID.ToString());
                headerParams.Add("searchText", searchText);
                // SortOrder is a nullable int; when it has no value, ToString yields an empty
                // string, so the key is still sent with an empty value rather than dropped.
                headerParams.Add("SortOrder", SortOrder.ToString());
                headerParams.Add("folderId", Common.ExtensionClass.Encript(folderId.ToString()));
                headerParams.Add("isContact", isContact.ToString());
                headerParams.Add("isForSharedProject", isForSharedProject.ToString());

                // The sort, folder and flag values are added again to the second dictionary. Each
                // dictionary holds each key once, so Add raises no duplicate-key exception.
                qParams.Add("SortBy", SortBy);
                qParams.Add("SortOrder", SortOrder.ToString());
                qParams.Add("folderId", Common.ExtensionClass.Encript(folderId.ToString()));
                qParams.Add("RENTANOUserID", Common.ExtensionClass.Encript(RENTANOUserID.ToString()));
                qParams.Add("Email", Common.ExtensionClass.Encript(Email));
                qParams.Add("isContact", isContact.ToString());
                qParams.Add("isForSharedProject", isForSharedProject.ToString());
                #endregion

                using (HttpWebResponse response = new HttpHelper(3).InvokeService(RENTANOGuestUserLinkResource + "/ExportSharedHistory", HttpVerb.POST, null, headerParams, qParams, out errorMessage, timeout: 2, convertToJson: true, externalAPIServiceType: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string content = HttpHelper.GetText(response);
                        // The body is expected to be a JSON string literal, and deserializing it
                        // as string strips the quotes: "abc" in quotes becomes abc. On error
                        // returnString keeps its empty initial value, so URL is empty.
                        returnString = JsonConvert.DeserializeObject<string>(content);
                    }
                    // Logged on both success and error, after any body has been read.
                    LogManager.Trace("SDK:JaldeRioWebApi ExportSharedHistoryList", TraceCategoryType.BusinessLogic, "Time:" + DateTime.Now);
                    ExportProjectResponse projectResponse = new ExportProjectResponse
                    {
                        URL = returnString,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };
                    return projectResponse;
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.ExportSharedHistoryList", TraceCategoryType.Exceptions, exp.ToString());
                return new ExportProjectResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                
                InvokeDisposer();
            }
        }
        /// <summary>
        /// Uses the same filters and dictionary layout as ExportSharedHistoryList, but returns one
        /// page of guest-user share records together with paging values from the response headers.
        /// </summary>
        public GetRENTANOProjectGuestUserResponse GetSharedProjectsHistory(int projectID, int accountID, string searchText, int? pageNo, int? pageSize, int? SortOrder, string SortBy = "CreateDate",
            int folderId = 0, int RENTANOUserID = 0, string Email = "", int isContact = 0, int isForSharedProject = 0)
        {
            try
            {
                string errorMessage = string.Empty;
                RENTANOProjectGuestUser[] projectGuestUserArray = null;
                #region Query

                Dictionary<string, string> qParams = new Dictionary<string, string>();
                if (pageNo.HasValue)
                {
                    qParams.Add("Page", pageNo.ToString());
                }

                if (pageSize.HasValue)
                {
                    qParams.Add("PerPage", pageSize.ToString());
                }
                #endregion
                #region Header

                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                headerParams.Add("projectID", projectID.ToString());
                headerParams.Add("accountID", accountID.ToString());
                headerParams.Add("searchText", searchText);
                headerParams.Add("SortOrder", SortOrder.ToString());
                headerParams.Add("folderId", Common.ExtensionClass.Encript(folderId.ToString()));
                headerParams.Add("isContact", isContact.ToString());
                headerParams.Add("isForSharedProject", isForSharedProject.ToString());

                qParams.Add("SortBy", SortBy);
                qParams.Add("SortOrder", SortOrder.ToString());
                qParams.Add("folderId", Common.ExtensionClass.Encript(folderId.ToString()));
                qParams.Add("RENTANOUserID", Common.ExtensionClass.Encript(RENTANOUserID.ToString()));
                qParams.Add("Email", Common.ExtensionClass.Encript(Email));
                qParams.Add("isContact", isContact.ToString());
                qParams.Add("isForSharedProject", isForSharedProject.ToString());
                addPinProjectIDToHeader(qParams, "projectID", projectID.ToString());
                #endregion

                // errorMessage alone decides success; the body is read only when it is empty.
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(RENTANOGuestUserLinkResource, "GET", null, headerParams, qParams, out errorMessage, timeout: 2, convertToJson: true, externalAPIServiceType: ExternalAPIs.CollaborationAPI))
                {

                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string content = HttpHelper.GetText(response);
                        List<RENTANOProjectGuestUser> myDeserializedObjList = JsonConvert.DeserializeObject<List<RENTANOProjectGuestUser>>(content);
                        // A null deserialization leaves GuestUsersList null. Otherwise the list is
                        // copied element by element into an array of the same length, so three
                        // records give an array of length three and an empty JSON array gives a
                        // zero-length array.
                        if (myDeserializedObjList != null)
                        {
                            projectGuestUserArray = new RENTANOProjectGuestUser[myDeserializedObjList.Count];
                            int count = 0;
                            foreach (RENTANOProjectGuestUser projectGuestObj in myDeserializedObjList)
                            {
                                projectGuestUserArray[count++] = projectGuestObj;
                            }
                        }
                    }
                    // PageRange follows the same rule as the folder listing: a missing header
                    // gives -1, and any error gives -1 for all three values and an empty
                    // ContentRange.
                    GetRENTANOProjectGuestUserResponse projectGuestUserResponse = new GetRENTANOProjectGuestUserResponse
                    {
                        GuestUsersList = projectGuestUserArray,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(errorMessage) ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(errorMessage) ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(errorMessage) ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(errorMessage) ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };
                    return projectGuestUserResponse;
                }
            }
            catch (Exception exp)
            {
                // Failures here are logged under the tag
                // JaldeRioWebApi.GetRENTANOProjectGuestUserResponse.
                LogManager.Trace("JaldeRioWebApi.GetRENTANOProjectGuestUserResponse", TraceCategoryType.Exceptions, exp.ToString());
                return new GetRENTANOProjectGuestUserResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        /// <summary>
        /// Fetches every share record for a project, with no paging, sort or filter values. The
        /// project id goes in the query and, through addPinProjectIDToHeader, to the header
        /// dictionary.
        /// </summary>
        public GetRENTANOProjectGuestUserResponse GetSharedProjectsHistoryAll(int projectID)
        {
            try
            {
                string errorMessage = string.Empty;
                RENTANOProjectGuestUser[] projectGuestUserArray = null;

                #region Query

                Dictionary<string, string> qParams = new Dictionary<string, string>();

                qParams.Add("projectID", projectID.ToString());

                #endregion
                #region Header

                Dictionary<string, string> headerParams = new Dictionary<string, string>();

                addPinProjectIDToHeader(headerParams, "projectID", projectID.ToString());
                #endregion
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(RENTANOGuestUserLinkResource, "GET", null, qParams, headerParams, out errorMessage, timeout: 2, convertToJson: true, externalAPIServiceType: ExternalAPIs.CollaborationAPI))
                {

                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string content = HttpHelper.GetText(response);
                        // If the body deserializes to null, reading Count throws, and the catch
                        // below returns a Failed response; an empty JSON array gives a zero-length
                        // array.
                        List<RENTANOProjectGuestUser> myDeserializedObjList = JsonConvert.DeserializeObject<List<RENTANOProjectGuestUser>>(content);
                        projectGuestUserArray = new RENTANOProjectGuestUser[myDeserializedObjList.Count];
                        int count = 0;
                        foreach (RENTANOProjectGuestUser projectGuestObj in myDeserializedObjList)
                        {
                            projectGuestUserArray[count++] = projectGuestObj;
                        }
                    }
                    GetRENTANOProjectGuestUserResponse projectGuestUserResponse = new GetRENTANOProjectGuestUserResponse
                    {
                        GuestUsersList = projectGuestUserArray,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };
                    return projectGuestUserResponse;
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.GetSharedProjectsHistoryAll", TraceCategoryType.Exceptions, exp.ToString());
                return new GetRENTANOProjectGuestUserResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        /// <summary>
        /// Posts the serialized guest-user record and treats a positive integer in the response
        /// body as success.
        /// </summary>
        public GetRENTANOProjectGuestUserResponse UpdateProjectGuestUserExpiryDate(RENTANOProjectGuestUser objUser)
        {
            try
            {
                string errorMessage = string.Empty;
                int result = 0;
                #region Query

                Dictionary<string, string> qParams = new Dictionary<string, string>();

                // key1 and key2 are always sent as 0, and this call passes no header dictionary.
                qParams.Add("key1", "0");
                qParams.Add("key2", "0");
                #endregion
                string jsonData = JsonConvert.SerializeObject(objUser);
                // The POST goes to RENTANOGuestUserLinkResource with no sub-path, the same
                // resource used by UpdateProjectGuestUser, the share-history lookups and the first
                // CreateGuestProject overload.
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(RENTANOGuestUserLinkResource, "POST", jsonData, qParams, null, out errorMessage, timeout: 2, convertToJson: true, externalAPIServiceType: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string content = HttpHelper.GetText(response);
                        // The body has to be a bare JSON integer; any other content throws into
                        // the catch.
                        result = JsonConvert.DeserializeObject<int>(content);
                    }
                    // result changes from 0 only when errorMessage is empty, so inside this branch
                    // Status is always Success and Error null. Example: a body of 2 gives Success,
                    // while 0 or -1 gives Failed.
                    if (result > 0)
                    {
                        LogManager.Trace("JaldeRioWebApi.UpdateProjectGuestUserExpiryDate", TraceCategoryType.BusinessLogic, "Error: Update success: " + result);
                        GetRENTANOProjectGuestUserResponse projectGuestUserResponse = new GetRENTANOProjectGuestUserResponse
                        {
                            Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                            Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                        };
                        return projectGuestUserResponse;
                    }
                    else
                    {
                        // This branch returns Failed with no Error both when the service returned
                        // 0 or less and when errorMessage was set, since result then stays at 0.
                        LogManager.Trace("JaldeRioWebApi.UpdateProjectGuestUserExpiryDate", TraceCategoryType.Error, "Error: Update not success: -1");
                        return new GetRENTANOProjectGuestUserResponse
                        {
                            Status = ResponseStatus.Failed
                        };
                    }
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateProjectGuestUserExpiryDate", TraceCategoryType.Exceptions, exp.ToString());
                return new GetRENTANOProjectGuestUserResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Follows the same flow as UpdateProjectGuestUserExpiryDate, but sends a caller-chosen
        /// mode and may add a project header taken from the instance's _pinprojectid rather than
        /// from a parameter.
        /// </summary>
        public GetRENTANOProjectGuestUserResponse UpdateProjectGuestUser(RENTANOProjectGuestUser objUser, int mode)
        {
            try
            {
                string errorMessage = string.Empty;
                int result = 0;
                #region Query

                Dictionary<string, string> qParams = new Dictionary<string, string>();

                qParams.Add("mode", mode.ToString());
                #endregion
                Dictionary<string, string> headerParams = null;
                // When _pinprojectid is 0 or negative, headerParams stays null and no header
                // dictionary is passed. When it is set, the helper is called with an empty key.
                if (_pinprojectid > 0)
                {
                    headerParams = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headerParams, "", this._pinprojectid.ToString());
                }
                string jsonData = JsonConvert.SerializeObject(objUser);
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(RENTANOGuestUserLinkResource, "POST", jsonData, qParams, headerParams, out errorMessage, timeout: 2, convertToJson: true, externalAPIServiceType: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string content = HttpHelper.GetText(response);
                        result = JsonConvert.DeserializeObject<int>(content);
                    }
                    // A positive result means success: a body of 1 gives Success, while 0, a
                    // negative number or a reported error gives Failed without an Error object.
                    if (result > 0)
                    {
                        LogManager.Trace("JaldeRioWebApi.UpdateProjectGuestUser", TraceCategoryType.BusinessLogic, "Error: Update success: " + result);
                        GetRENTANOProjectGuestUserResponse projectGuestUserResponse = new GetRENTANOProjectGuestUserResponse
                        {
                            Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                            Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                        };
                        return projectGuestUserResponse;
                    }
                    else
                    {
                        LogManager.Trace("JaldeRioWebApi.UpdateProjectGuestUser", TraceCategoryType.Error, "Error: Update not success: -1");
                        return new GetRENTANOProjectGuestUserResponse
                        {
                            Status = ResponseStatus.Failed
                        };
                    }
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateProjectGuestUser", TraceCategoryType.Exceptions, exp.ToString());
                return new GetRENTANOProjectGuestUserResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Returns the billable guest project count as a plain int. 0 stands for both a real zero
        /// and any failure, since neither errors nor exceptions are reported to the caller in any
        /// other way.
        /// </summary>
        public int GetBillableGuestProjectCount()
        {
            try
            {
                string errorMessage = string.Empty;
                // No query or header values are passed for this request.
                using (HttpWebResponse response = new HttpHelper(3).InvokeService("/RENTANOGuestUserLink/GetBillableGuestProjectCount", HttpVerb.GET, null, null, null, out errorMessage, timeout: 2, convertToJson: true, externalAPIServiceType: ExternalAPIs.CollaborationAPI))
                {

                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        // The raw body text goes straight to Convert.ToInt32 without JSON parsing.
                        // Null text gives 0, and non-numeric text, including a number wrapped in
                        // quotes, throws FormatException, which the catch below turns into 0.
                        return Convert.ToInt32(HttpHelper.GetText(response));
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.GetBillableGuestProjectCount", TraceCategoryType.Exceptions, exp.ToString());
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }
        }
    }
}
