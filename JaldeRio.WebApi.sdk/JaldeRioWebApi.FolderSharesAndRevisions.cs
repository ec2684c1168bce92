/*
 * Wraps calls to a remote collaboration service for folder sharing, document revisions and
 * disciplines, and returns the results as typed response objects. Each method puts its arguments
 * into string dictionaries and passes them, with a resource path, to HttpHelper.InvokeService
 * against ExternalAPIs.CollaborationAPI. The out error message decides Status and Error, and most
 * methods read the JSON body with Json.NET only when that message is empty. Paged calls also copy
 * the Previous-Page, Next-Page, Max-Page and Content-Range response headers into a PageRange.
 * Thrown exceptions are logged through LogManager.Trace and become a Failed response, or a null
 * result for the method that returns ShareUserDetails directly, and most methods call
 * InvokeDisposer in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Newtonsoft.Json;
using Mirrorplus.FrameWork.LogManagement;
using JaldeRio.WebApi.sdk.Entities;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Http;
using ChunkClient;
namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, IMellatiaWebApiRFI ,IMellatiaWebApiPunch,IMellatiaWebApiPhoto
    {
        #region [Public Methods]

        #region Folder Share

        /// <summary>
        /// Fetches one page of shared folders, documents and share user details for a user. Query
        /// values go in dynReqHeader and paging values in dynReqDynamicHeader, and the PageRange is
        /// built from response headers rather than from the body.
        /// </summary>
        public GetProjectFolderSharedResponse GetProjectFolderShared(int PWUserId, string strConditions, string strPWContactID, int pageNo, int pageSize, string sortFields = "", int actionType = 1, int orderBy = 1)
        {
            // Stays empty on success. InvokeService fills it through its out parameter when the
            // call fails, and every later branch and the Status test in this method depend on it.
            string responseMessage = string.Empty;
            // These start null, so a failed call or a section missing from the body leaves the
            // matching response property null instead of empty.
            Document[] Document = null;
            RENTANOFolderShareRecipient[] RentanoFolder=null;
            ProjectFolderShared projectFolderShared = null;
            CollaborativeShareUser[] collaborativeShareUserArray=null;
            ShareUserDetails projectShareUserDetail=null;
            try
            {
                Dictionary<string, string> dynReqHeader = new Dictionary<string, string>();

                dynReqHeader.Add("strConditions", strConditions);
                dynReqHeader.Add("PWUserId", PWUserId.ToString());
                dynReqHeader.Add("strPWContactID", strPWContactID);
                dynReqHeader.Add("actionType", actionType.ToString());
                // If a caller passes null explicitly, sortFields.ToString() throws
                // NullReferenceException, and the catch below then returns a Failed response
                // carrying that exception.
                dynReqHeader.Add("sortFields", sortFields.ToString());
                dynReqHeader.Add("orderBy", orderBy.ToString());
                //New headers used for pagination
                Dictionary<string, string> dynReqDynamicHeader = new Dictionary<string, string>();
                // Page and PerPage are sent as decimal strings, so pageNo 2 and pageSize 25 become
                // "2" and "25".
                dynReqDynamicHeader.Add("Page", pageNo.ToString());
                dynReqDynamicHeader.Add("PerPage", pageSize.ToString());
                
                // moduleId is added only when the tenant application id equals the string form of
                // TentApplicationAppID.RENTANO, so other tenants send no moduleId at all.
                if (Authenticator.TenentAppID == TentApplicationAppID.RENTANO.ToString())
                {
                    dynReqDynamicHeader.Add("moduleId", Authenticator.TenentAppID);
                }
                // The literal arguments 2 and true and the CollaborationAPI target are passed
                // unchanged in every call in this file, and a GET sends a null body.
                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService(ProjectItemShareResource, "GET",
                   null, dynReqHeader, dynReqDynamicHeader, out responseMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is read only when no error message came back. On failure the arrays
                    // stay null, but a response object is still built below.
                    if (string.IsNullOrEmpty(responseMessage))
                    {
                        string response = HttpHelper.GetText(httpWebResponse);
                        // A body holding the JSON literal null deserializes to null, and the next
                        // check then yields a Success response with every list null.
                        projectFolderShared = JsonConvert.DeserializeObject<ProjectFolderShared>(response);
                        int index = 0;
                        if (projectFolderShared != null)
                        {
                            if (projectFolderShared.Documents != null)
                            {
                                // Each section is copied into an array sized by LINQ Count(). For
                                // three documents the array has length 3, and index runs 0, 1, 2
                                // in enumeration order.
                                Document = new Document[projectFolderShared.Documents.Count()];
                                foreach (var doc in projectFolderShared.Documents)
                                {
                                    Document[index++] = doc;
                                }
                            }

                            if (projectFolderShared.Folders != null)
                            {
                                RentanoFolder = new RENTANOFolderShareRecipient[projectFolderShared.Folders.Count()];
                                // index is reset before each copy so that each array fills from
                                // slot 0.
                                index = 0;
                                foreach (var doc in projectFolderShared.Folders)
                                {
                                    RentanoFolder[index++] = doc;
                                }
                            }
                            if (projectFolderShared.ShareUserDetails != null)
                            {
                                projectShareUserDetail = projectFolderShared.ShareUserDetails;
                            }
                            if (projectFolderShared.collaborativeShareUsers != null)
                            {
                                collaborativeShareUserArray = new CollaborativeShareUser[projectFolderShared.collaborativeShareUsers.Count()];
                                index = 0;
                                foreach (var doc in projectFolderShared.collaborativeShareUsers)
                                {
                                    collaborativeShareUserArray[index++] = doc;
                                }
                            }
                        }
                    }
                    // Each PageRange field checks responseMessage first and then the header. A
                    // failed call or an absent header gives -1, or an empty ContentRange;
                    // otherwise the header is parsed with int.Parse. A non-numeric header throws
                    // FormatException, and the catch then returns Failed and drops the data
                    // already read.
                    return new GetProjectFolderSharedResponse
                    {
                        Folders = RentanoFolder,
                        Documents = Document,
                        Users = projectShareUserDetail,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(responseMessage) ?
                            string.IsNullOrEmpty(httpWebResponse.Headers["Previous-Page"]) ?
                            -1 : int.Parse(httpWebResponse.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(responseMessage) ?
                            string.IsNullOrEmpty(httpWebResponse.Headers["Next-Page"]) ?
                            -1 : int.Parse(httpWebResponse.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(responseMessage) ?
                            string.IsNullOrEmpty(httpWebResponse.Headers["Max-Page"]) ?
                            -1 : int.Parse(httpWebResponse.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(responseMessage) ?
                            string.IsNullOrEmpty(httpWebResponse.Headers["Content-Range"]) ?
                            string.Empty : httpWebResponse.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(responseMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseMessage) ? null : new Exception(responseMessage),
                    };

                }
                }
            catch (Exception exp)
            {
                
                // Any exception from building headers, the request, reading, deserializing or
                // parsing headers ends here, and the log entry holds the full exception text.
                LogManager.Trace("JaldeRioWebApi.GetProjectFolderShared", TraceCategoryType.WebApi, exp.ToString());
                
                // Only Status and Error are set; Folders, Documents, Users and PageRange are left
                // unset.
                return new GetProjectFolderSharedResponse
               {
                   Status = ResponseStatus.Failed,
                   Error = exp
               };

            }
            finally

            {
                // Runs on every exit path, including the return inside the using block, and only
                // after the response has already been disposed.
                InvokeDisposer();
            }

        }

        /// <summary>
        /// Posts a condition string and returns one page of CollaborativeShareUser entries for a
        /// project. The PageRange is built from headers in the same way as in
        /// GetProjectFolderShared.
        /// </summary>
        public GetCollaborativeShareUserResponse GetAllSharedActivityAndUsers(int pinProjectId, string strConditions, int pageNo, int pageSize, string sortFields = "",int actionType=0,int orderBy=1)
        {
            try
            {
                string errorMessage = string.Empty; string response = string.Empty; IEnumerable<CollaborativeShareUser> collaborativeShareUsers = null;
                Dictionary<string, string> dynReqHeader = new Dictionary<string, string>();
                // The keys differ from GetProjectFolderShared: the project id goes under
                // pinProjectId, no user or contact entry is sent, and actionType defaults to 0
                // here instead of 1.
                dynReqHeader.Add("orderBy", orderBy.ToString());
                dynReqHeader.Add("sortFields", sortFields.ToString());
                dynReqHeader.Add("actionType", actionType.ToString());
                dynReqHeader.Add("pinProjectId", pinProjectId.ToString());

                Dictionary<string, string> dynReqDynamicHeader = new Dictionary<string, string>();
               
                 // The paging and moduleId headers follow the same rules as in
                 // GetProjectFolderShared.
                 dynReqDynamicHeader.Add("Page", pageNo.ToString());
                dynReqDynamicHeader.Add("PerPage", pageSize.ToString());
                
                if (Authenticator.TenentAppID == TentApplicationAppID.RENTANO.ToString())
                {
                    dynReqDynamicHeader.Add("moduleId", Authenticator.TenentAppID);
                }
                
                // Serializing a string gives a JSON string literal, so abc becomes "abc" with
                // quotes, and any inner quotes or backslashes are escaped. A null strConditions
                // becomes the literal null.
                string strCondition_Json =
                                    JsonConvert.SerializeObject(strConditions);

                
                // The body goes by POST to the GetAllSharedActivityAndUsersJson sub-path, while
                // the other values still travel as headers.
                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService(ProjectItemShareResource + "/GetAllSharedActivityAndUsersJson", "POST",
                 strCondition_Json, dynReqHeader, dynReqDynamicHeader, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        response = HttpHelper.GetText(httpWebResponse);
                        // The JSON array maps straight to an IEnumerable<CollaborativeShareUser>,
                        // with no copy into an array as in GetProjectFolderShared.
                        collaborativeShareUsers = JsonConvert.DeserializeObject<IEnumerable<CollaborativeShareUser>>(response);

                    }
                    
                    // PageRange follows the same rule: -1 or empty when the call failed or the
                    // header is missing, and a non-numeric header throws into the catch.
                    return new GetCollaborativeShareUserResponse
                    {
                        collaborativeShareUsers = collaborativeShareUsers,

                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(errorMessage) ?
                                string.IsNullOrEmpty(httpWebResponse.Headers["Previous-Page"]) ?
                                    -1 : int.Parse(httpWebResponse.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(errorMessage) ?
                                string.IsNullOrEmpty(httpWebResponse.Headers["Next-Page"]) ?
                                    -1 : int.Parse(httpWebResponse.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(errorMessage) ?
                                string.IsNullOrEmpty(httpWebResponse.Headers["Max-Page"]) ?
                                    -1 : int.Parse(httpWebResponse.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(errorMessage) ?
                                string.IsNullOrEmpty(httpWebResponse.Headers["Content-Range"]) ?
                                    string.Empty : httpWebResponse.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };
                }
            }
            catch (Exception exp)
            {
                // Logs the exception and returns Failed; collaborativeShareUsers and PageRange are
                // not set.
                LogManager.Trace("JaldeRioWebApi.GetAllSharedActivityAndUsers", TraceCategoryType.WebApi, exp.ToString());
                return new GetCollaborativeShareUserResponse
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
        /// Looks up one ProjectItemShare by condition string and email. Both are sent as headers on
        /// a plain GET with no paging dictionary.
        /// </summary>
        public GetFolderItemShareResponse GetShareFolderRecipientDetails(string strConditions,string Email)
        {
            try
            {
                string errorMessage = string.Empty;
                ProjectItemShare projectItemShare = null;
                Dictionary<string, string> dynReqHeader = new Dictionary<string, string>();
                // Both values are added as given, with no ToString call, so a null strConditions
                // or Email is passed on to InvokeService without an exception here.
                dynReqHeader.Add("strConditions", strConditions);
                dynReqHeader.Add("Email", Email);

                // null is passed for the dynamic header dictionary because this lookup sends no
                // paging or module values.
                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService(ProjectItemShareResource, "GET",
                   null, dynReqHeader, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // projectItemShare stays null on failure, so callers need to check Status
                    // before they use it.
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string response = HttpHelper.GetText(httpWebResponse);
                        projectItemShare = JsonConvert.DeserializeObject<ProjectItemShare>(response);

                    }
                    return new GetFolderItemShareResponse
                    {
                        projectItemShare = projectItemShare,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.GetShareFolderRecipientDetails", TraceCategoryType.WebApi, exp.ToString());
                return new GetFolderItemShareResponse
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
        /// Does the same lookup as GetShareFolderRecipientDetails with the project id added. The id
        /// goes into dynReqHeader under pid and is also handed to addPinProjectIDToHeader with the
        /// dynamic dictionary under the same key.
        /// </summary>
        public GetFolderItemShareResponse GetShareFolderRecipientDetailsPID(string strConditions, string Email,int PINProjectID)
        {
            try
            {
                string errorMessage = string.Empty;
                ProjectItemShare projectItemShare = null;
                Dictionary<string, string> dynReqHeader = new Dictionary<string, string>();
                dynReqHeader.Add("strConditions", strConditions);
                dynReqHeader.Add("Email", Email);
                // PINProjectID is sent as a decimal string, so 42 becomes "42".
                dynReqHeader.Add("pid", PINProjectID.ToString());

                Dictionary<string, string> dynReqDynamicHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(dynReqDynamicHeader, "pid", PINProjectID.ToString());
                
                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService(ProjectItemShareResource, "GET",
                   null, dynReqHeader, dynReqDynamicHeader, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string response = HttpHelper.GetText(httpWebResponse);
                        projectItemShare = JsonConvert.DeserializeObject<ProjectItemShare>(response);

                    }
                    return new GetFolderItemShareResponse
                    {
                        projectItemShare = projectItemShare,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.GetShareFolderRecipientDetailsPID", TraceCategoryType.WebApi, exp.ToString());
                return new GetFolderItemShareResponse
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
        /// Returns the ShareUserDetails object directly instead of a response wrapper, so a failure
        /// shows up only as a null return.
        /// </summary>
        public ShareUserDetails GetShareFolderSenderRecipientDetails(string Email, string strConditions, int id, int actionType)
        {
            // Declared outside the try so that the value read inside it can be returned after the
            // finally block has run.
            ShareUserDetails fileSentUser = null;
            try
            {
                string errorMessage = string.Empty;
                Dictionary<string, string> dynReqHeader = new Dictionary<string, string>();
                dynReqHeader.Add("strConditions", strConditions);
                dynReqHeader.Add("id", id.ToString());
                dynReqHeader.Add("actionType", actionType.ToString());
                dynReqHeader.Add("Email", Email);
               
                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService(ProjectItemShareResource, "GET",
                   null, dynReqHeader, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // When errorMessage is set, the message is discarded and nothing passes it to
                    // the caller.
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string response = HttpHelper.GetText(httpWebResponse);
                        fileSentUser = JsonConvert.DeserializeObject<ShareUserDetails>(response);

                    }

                }
            }
            catch (Exception exp)
            {
                // The exception is logged but not rethrown, and fileSentUser stays null unless it
                // was assigned before the exception.
                LogManager.Trace("JaldeRioWebApi.GetShareFolderSenderRecipientDetails", TraceCategoryType.WebApi, exp.ToString());

            }

            finally
            {
                InvokeDisposer();
            }
            // Reached after success, after an error message and after a caught exception alike;
            // null means no data.
            return fileSentUser;

        }


        #endregion

        #region Document

        /// <summary>
        /// Fetches one document revision using the project id held in the _pinprojectid field, so
        /// that field has to be set before this call. The overload below takes the project id as an
        /// argument instead.
        /// </summary>
        public GetDocumentResponse GetProjectDocumentRevisionDetail(int documentRevisionId, bool requiredNewViewerData = false)
        {
            try
            {
                string errorMessage = string.Empty;
                Dictionary<string, string> dynReqHeader = new Dictionary<string, string>();
                dynReqHeader.Add("documentRevisionId", documentRevisionId.ToString());
                dynReqHeader.Add("pinProjectId", _pinprojectid.ToString());
                // bool.ToString gives "True" or "False", so the header value is capitalized.
                dynReqHeader.Add("requiredNewViewerData", requiredNewViewerData.ToString());
                // An empty dynamic dictionary is passed here rather than null.
                Dictionary<string, string> dynReqDynamicHeader = new Dictionary<string, string>();
                
                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService(
                    ProjectDocumentRevisionResource, "GET", null, dynReqHeader, dynReqDynamicHeader, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {

                    // The body is read and deserialized whether or not errorMessage is set, and
                    // Status and Error come from the message afterwards. A failed call can
                    // therefore still carry whatever Document the body produced, and a read or
                    // parse exception goes to the catch.
                    var response = JsonConvert.DeserializeObject<Document>(HttpHelper.GetText(httpWebResponse));
                    return new GetDocumentResponse
                    {
                        Document = response,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentRevisionDetail", TraceCategoryType.WebApi, exp.ToString());
                return new GetDocumentResponse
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
        /// Sends the same request as the overload above, with the project id taken from the
        /// pinprojectid argument. This overload has no finally block, so InvokeDisposer is not
        /// called on its exit paths.
        /// </summary>
        public GetDocumentResponse GetProjectDocumentRevisionDetail(int documentRevisionId,int pinprojectid, bool requiredNewViewerData = false)
        {
            try
            {
                string errorMessage = string.Empty;
                Dictionary<string, string> dynReqHeader = new Dictionary<string, string>();
                dynReqHeader.Add("documentRevisionId", documentRevisionId.ToString());
                dynReqHeader.Add("pinProjectId", pinprojectid.ToString());
                dynReqHeader.Add("requiredNewViewerData", requiredNewViewerData.ToString());
                Dictionary<string, string> dynReqDynamicHeader = new Dictionary<string, string>();

                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService(
                    ProjectDocumentRevisionResource, "GET", null, dynReqHeader, dynReqDynamicHeader, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {

                    // As in the other overload, the body is deserialized before errorMessage is
                    // checked.
                    var response = JsonConvert.DeserializeObject<Document>(HttpHelper.GetText(httpWebResponse));
                    return new GetDocumentResponse
                    {
                        Document = response,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };
                }
            }
            catch (Exception exp)
            {
                // The log name is the same as the other overload's, so log entries do not tell the
                // two apart.
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentRevisionDetail", TraceCategoryType.WebApi, exp.ToString());
                return new GetDocumentResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }

        }
        /// <summary>
        /// Lists the revisions of one project document as a DocumentRevision array.
        /// </summary>
        public GetDocumentRevisionListResponse GetProjectDocumentRevisions(int projectID, int projectdocumentID, int? pageNo, int? pageSize, bool fromPublishReview = false)
        {
            try
            {
                string errorMessage = string.Empty;
                Dictionary<string, string> dynReqHeader = new Dictionary<string, string>();
                // The project id is sent twice: as projectID in dynReqHeader, and through
                // addPinProjectIDToHeader into the dynamic dictionary.
                dynReqHeader.Add("projectID", projectID.ToString());
                dynReqHeader.Add("projectDocumentId", projectdocumentID.ToString());

                Dictionary<string, string> dynReqDynamicHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(dynReqDynamicHeader, "projectID", projectID.ToString());
                // FromPublishReview is sent as "True" or "False" from bool.ToString.
                dynReqDynamicHeader.Add("FromPublishReview", fromPublishReview.ToString());
                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService(
                    ProjectDocumentRevisionResource, "GET", null, dynReqHeader, dynReqDynamicHeader, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Deserialized without checking errorMessage first. A JSON array body maps to
                    // DocumentRevision[], and the literal null gives a null array.
                    var response = JsonConvert.DeserializeObject<DocumentRevision[]>(HttpHelper.GetText(httpWebResponse));
                    return new GetDocumentRevisionListResponse
                    {
                        DocumentRevisions = response,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentRevisions", TraceCategoryType.WebApi, exp.ToString());
                return new GetDocumentRevisionListResponse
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
        /// Queries revisions by revision name within a project. It uses the same revision resource
        /// and the same DocumentRevision[] result as GetProjectDocumentRevisions.
        /// </summary>
        public GetDocumentRevisionListResponse GetProjectDocumentRevisionDate(string revName, int PinProjectID)
        {
            try
            {
                string errorMessage = string.Empty;
                Dictionary<string, string> dynReqHeader = new Dictionary<string, string>();
                // revName.ToString() throws NullReferenceException for a null name, and the catch
                // turns that into a Failed response.
                dynReqHeader.Add("revName", revName.ToString());
                dynReqHeader.Add("PinProjectID", PinProjectID.ToString());

                Dictionary<string, string> dynReqDynamicHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(dynReqDynamicHeader, "PinProjectID", PinProjectID.ToString());

                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService(
                    ProjectDocumentRevisionResource, "GET", null, dynReqHeader, dynReqDynamicHeader, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // As in the other revision calls, the body is deserialized whether or not
                    // errorMessage is set.
                    var response = JsonConvert.DeserializeObject<DocumentRevision[]>(HttpHelper.GetText(httpWebResponse));
                    return new GetDocumentRevisionListResponse
                    {
                        DocumentRevisions = response,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentRevisionDate", TraceCategoryType.WebApi, exp.ToString());
                return new GetDocumentRevisionListResponse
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
        /// Returns the discipline names for a sheet name, together with a DocumentDesc text taken
        /// from a response header. It calls the upload resource rather than the revision resource.
        /// </summary>
        public GetDisiplineResponse GetDisiplineNameByShName(string snName, int PinProjectID)
        {
            try
            {
                string errorMessage = string.Empty;
               
                Dictionary<string, string> dynReqHeader = new Dictionary<string, string>();
                dynReqHeader.Add("snName", snName.ToString());
                dynReqHeader.Add("PinProjectID", PinProjectID.ToString());
               
                Dictionary<string, string> dynReqDynamicHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(dynReqDynamicHeader, "PinProjectID", PinProjectID.ToString());

                // Created before the call, so a failed request returns an empty list rather than
                // null, and DocumentDesc stays empty so the Replace below never runs on null.
                List<DocumentDiscipline> documentDisciplineList = new List<DocumentDiscipline>();
                string DocumentDesc=string.Empty;
                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService(
                    ProjectDocumentUploadResource, "GET", null, dynReqHeader, dynReqDynamicHeader, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string response = HttpHelper.GetText(httpWebResponse);
                        // DocumentDesc comes from a response header, not from the body, and is
                        // URL-decoded before use.
                        DocumentDesc = httpWebResponse.GetResponseHeader("DocumentDesc");
                        DocumentDesc = HttpUtility.UrlDecode(DocumentDesc);

                        // The body is a JSON array of strings. A null body makes this null, and
                        // the foreach below then throws, ending in the catch as Failed.
                        var disciplineNameStringList = JsonConvert.DeserializeObject<List<string>>(response);

                        // Null and empty names are skipped, so ["A", "", null, "B"] gives two
                        // DocumentDiscipline entries with only Discipline set.
                        foreach (string disciplineName in disciplineNameStringList)
                        {
                            if (!string.IsNullOrEmpty(disciplineName))
                            {
                                DocumentDiscipline documentDiscipline = new DocumentDiscipline();
                                documentDiscipline.Discipline = (disciplineName);
                                documentDisciplineList.Add(documentDiscipline);
                            }
                        }

                    }
                    // The Replace turns any literal %0a text still present after URL decoding into
                    // Environment.NewLine. On failure DocumentDesc is empty, so the result is
                    // empty.
                    return new GetDisiplineResponse
                    {
                        disciplineNameList = documentDisciplineList,
                        DocumentDesc = DocumentDesc.Replace("%0a", Environment.NewLine),//to replace escaped sequences for special characters with actual character
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.GetDisiplineNameByShName", TraceCategoryType.WebApi, exp.ToString());
                return new GetDisiplineResponse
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
        #endregion

        /// <summary>
        /// Takes the same inputs as GetDisiplineNameByShName but calls the /Getdisciplines
        /// sub-path. The sheet name is sent under sheetName and the project under pinProjectId.
        /// </summary>
        public GetDisiplineResponse Getdisciplines(string snName, int PinProjectID)
        {
            try
            {
                string errorMessage = string.Empty;

                Dictionary<string, string> dynReqHeader = new Dictionary<string, string>();
                dynReqHeader.Add("sheetName", snName.ToString());
                dynReqHeader.Add("pinProjectId", PinProjectID.ToString());

                Dictionary<string, string> dynReqDynamicHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(dynReqDynamicHeader, "pinProjectId", PinProjectID.ToString());

                List<DocumentDiscipline> documentDisciplineList = new List<DocumentDiscipline>();
                string DocumentDesc = string.Empty;
                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService(
                    ProjectDocumentUploadResource + "/Getdisciplines", "GET", null, dynReqHeader, dynReqDynamicHeader, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string response = HttpHelper.GetText(httpWebResponse);
                        DocumentDesc = httpWebResponse.GetResponseHeader("DocumentDesc");
                        DocumentDesc = HttpUtility.UrlDecode(DocumentDesc);
                        // The body maps straight to DocumentDiscipline objects instead of plain
                        // names, so empty names are not filtered. A JSON null body replaces the
                        // empty list with null.
                        documentDisciplineList = JsonConvert.DeserializeObject<List<DocumentDiscipline>>(response);
                        
                    }
                    // DocumentDesc gets the same URL decoding and %0a replacement as in
                    // GetDisiplineNameByShName.
                    return new GetDisiplineResponse
                    {
                        disciplineNameList = documentDisciplineList,
                        DocumentDesc = DocumentDesc.Replace("%0a", Environment.NewLine),//to replace escaped sequences for special characters with actual character
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.Getdisciplines", TraceCategoryType.WebApi, exp.ToString());
                return new GetDisiplineResponse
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
        /// Fetches all disciplines of a project from the upload resource, with the project id as
        /// the only query value.
        /// </summary>
        public GetDisiplineResponse GetDisiplinewithObjectCount(int PinProjectID)
        {
            try
            {
                string errorMessage = string.Empty;

                Dictionary<string, string> dynReqHeader = new Dictionary<string, string>();
                dynReqHeader.Add("PinProjectID", PinProjectID.ToString());

                Dictionary<string, string> dynReqDynamicHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(dynReqDynamicHeader, "PinProjectID", PinProjectID.ToString());

                List<DocumentDiscipline> documentDisciplineList = new List<DocumentDiscipline>();
                string DocumentDesc = string.Empty;
                using (HttpWebResponse httpWebResponse = new HttpHelper().InvokeService(
                    ProjectDocumentUploadResource, "GET", null, dynReqHeader, dynReqDynamicHeader, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string response = HttpHelper.GetText(httpWebResponse);
                        // Unlike the two methods above, the DocumentDesc header is returned as
                        // received, with no URL decoding and no %0a replacement.
                        DocumentDesc = httpWebResponse.GetResponseHeader("DocumentDesc");
                        // A JSON null body gives a null list here as well, replacing the empty
                        // list created before the call.
                        documentDisciplineList = JsonConvert.DeserializeObject<List<DocumentDiscipline>>(response);

                    }
                    return new GetDisiplineResponse
                    {
                        disciplineNameList = documentDisciplineList,
                        DocumentDesc = DocumentDesc,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                    };
                }
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.GetDisiplinewithObjectCount", TraceCategoryType.WebApi, exp.ToString());
                return new GetDisiplineResponse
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
        #endregion
    }
}
