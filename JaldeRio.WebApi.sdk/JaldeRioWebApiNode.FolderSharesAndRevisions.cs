/*
 * Calls the collaboration service's share, document-revision, discipline, publish and ordinal
 * endpoints and turns each reply into a typed result for callers of this partial class. Each
 * method builds query parameters and sometimes headers, calls HttpHelper.InvokeService, and reads
 * the body only when the error string it hands back is empty. Most methods wrap the reply in a
 * response object whose Status and Error come from that error string, while exceptions are logged
 * through LogManager.Trace and returned as a Failed response or a default value. InvokeDisposer
 * runs in a finally block in every method except the second GetProjectDocumentRevisionDetail
 * overload. Paged calls also copy the Previous-Page, Next-Page, Max-Page and Content-Range reply
 * headers into a PageRange.
 */
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        /// <summary>
        /// Get Project Folder Shared.
        /// </summary>
        /// <param name="PWUserId">PWUserId</param>
        /// <param name="strConditions">strConditions</param>
        /// <param name="strPWContactID">strPWContactID</param>
        /// <param name="pageNo">Page No</param>
        /// <param name="pageSize">Page Size</param>
        /// <param name="sortFields">Sort Fields</param>
        /// <param name="actionType">actionType</param>
        /// <param name="orderBy">orderBy</param>
        /// <returns>Document & Folder</returns>
        public GetProjectFolderSharedResponse GetProjectFolderShared(int PWUserId, string strConditions, string strPWContactID, int pageNo, int pageSize, string sortFields = "", int actionType = 1, int orderBy = 1)
        {
            // Any exception, including a bad page header that int.Parse rejects, ends in the catch
            // below as a Failed response that carries the exception.
            try
            {
                string strError = string.Empty;
                // These stay null when the call fails or the reply lacks a section, so callers get
                // null rather than empty arrays for missing Documents or Folders.
                Document[] _Document = null;
                RENTANOFolderShareRecipient[] _Folder = null;
                string _count = string.Empty;
                CollaborativeShareUser[] _CollaborativeShareUser = null;
                ShareUserDetails _ShareUserDetails = null;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("strConditions", strConditions);
                queryParams.Add("PWUserId", PWUserId.ToString());
                queryParams.Add("strPWContactID", strPWContactID);
                queryParams.Add("actionType", actionType.ToString());
                queryParams.Add("sortFields", sortFields.ToString());
                queryParams.Add("orderBy", orderBy.ToString());
                // Paging travels in the Page and PerPage request headers, not in the query string.
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("Page", pageNo.ToString());
                headers.Add("PerPage", pageSize.ToString());
                // The moduleId header is sent only when the tenant application id held by
                // Authenticator equals the name of the RENTANO enum member, so other tenants send
                // no module header.
                if (JaldeRio.WebApi.sdk.Authenticator.TenentAppID == TentApplicationAppID.RENTANO.ToString())
                {
                    headers.Add("moduleId", JaldeRio.WebApi.sdk.Authenticator.TenentAppID);
                }

                // The PageRange below reads res.Headers, so the response object has to be built
                // inside this using block, before res is disposed.
                using (System.Net.HttpWebResponse res = new HttpHelper(3, "").InvokeService(ProjectItemShareResource, "GET", null, queryParams, headers, out strError, 2, true, ExternalAPIs.CollaborationAPI))
                {

                    // strError is empty only when InvokeService reported no failure; otherwise the
                    // body is never read and every result field keeps its null default.
                    if (string.IsNullOrEmpty(strError))
                    {
                        string outtxt = HttpHelper.GetText(res);
                        ProjectFolderShared OutputData = JsonConvert.DeserializeObject<ProjectFolderShared>(outtxt);

                        // One counter serves all three copy loops, so it is reset to zero before
                        // each later loop.
                        int index = 0;

                        if (OutputData != null)
                        {
                            if (OutputData.Documents != null)
                            {
                                // Count() sizes the array, and then the foreach fills it in order.
                                // For a reply with three documents, indexes 0, 1 and 2 are filled.
                                _Document = new Document[OutputData.Documents.Count()];
                                foreach (Document _drow in OutputData.Documents)
                                {
                                    _Document[index++] = _drow;
                                }
                            }
                            
                            if (OutputData.Folders != null)
                            {
                                _Folder = new RENTANOFolderShareRecipient[OutputData.Folders.Count()];
                                index = 0;
                                foreach (RENTANOFolderShareRecipient _FolderRow in OutputData.Folders)
                                {
                                    _Folder[index++] = _FolderRow;

                                }

                            }
                            // The share user details are passed through unchanged and come back to
                            // the caller as Users.
                            if (OutputData.ShareUserDetails != null) { _ShareUserDetails = OutputData.ShareUserDetails; }
                            if (OutputData.collaborativeShareUsers != null)
                            {
                                _CollaborativeShareUser = new CollaborativeShareUser[OutputData.collaborativeShareUsers.Count()];
                                index = 0;
                                foreach (CollaborativeShareUser _CollaborativeShareUserRow in OutputData.collaborativeShareUsers)
                                {
                                    _CollaborativeShareUser[index++] = _CollaborativeShareUserRow;
                                }
                            }
                        }

                    }

                    // Each page field falls back to -1 on error or when its header is missing or
                    // empty. For example, "Next-Page: 4" gives Next = 4, and no Next-Page header
                    // gives -1. ContentRange falls back to an empty string instead.
                    return new GetProjectFolderSharedResponse
                    {
                        Folders = _Folder,
                        Documents = _Document,
                        Users = _ShareUserDetails,

                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(strError) ? string.IsNullOrEmpty(res.Headers["Previous-Page"]) ? -1 : int.Parse(res.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(strError) ? string.IsNullOrEmpty(res.Headers["Next-Page"]) ? -1 : int.Parse(res.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(strError) ? string.IsNullOrEmpty(res.Headers["Max-Page"]) ? -1 : int.Parse(res.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(strError) ? string.IsNullOrEmpty(res.Headers["Content-Range"]) ? string.Empty : res.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(strError) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError)
                    };
                }
            }
            catch (Exception ex)
            {
                // The trace is tagged with this method's name so the log entry shows which call
                // threw.
                LogManager.Trace("JaldeRioWebApi.GetProjectFolderShared", TraceCategoryType.EXCEPTION, ex.ToString());
                return new GetProjectFolderSharedResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            { 
                // Runs after either return value has been built, on success and on failure alike.
                InvokeDisposer();
            }
        }
        /// <summary>
        /// Get All Shared Activity And Users.
        /// </summary>
        /// <param name="strConditions">strConditions</param>
        /// <param name="pageNo">Page No</param>
        /// <param name="pageSize">Page Size</param>
        /// <param name="sortFields">Sort Fields</param>
        /// <param name="actionType">actionType</param>
        /// <param name="orderBy">orderBy</param>
        /// <returns>Shared Users</returns>
        public GetCollaborativeShareUserResponse GetAllSharedActivityAndUsers(int pinProjectId, string strConditions, int pageNo, int pageSize, string sortFields = "", int actionType = 0, int orderBy = 1)
        {
            // Follows the same request, paging and status pattern as GetProjectFolderShared, but
            // posts the conditions as a body to a fixed path rather than to
            // ProjectItemShareResource.
            try
            {
                string strError = string.Empty;
                string Outgtxt = string.Empty;
                string _count = string.Empty;
                IEnumerable<CollaborativeShareUser> _CollaborativeShareUsers = null;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("orderBy", orderBy.ToString());
                queryParams.Add("sortFields", sortFields.ToString());
                queryParams.Add("actionType", actionType.ToString());
                // Here pinProjectId goes in the query string only; no project header is added.
                queryParams.Add("pinProjectId", pinProjectId.ToString());
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("Page", pageNo.ToString());
                headers.Add("PerPage", pageSize.ToString());

                if (JaldeRio.WebApi.sdk.Authenticator.TenentAppID == TentApplicationAppID.RENTANO.ToString())
                {
                    headers.Add("moduleId", JaldeRio.WebApi.sdk.Authenticator.TenentAppID);
                }

                
                // Serializing a bare string gives a JSON string literal. For example, the
                // conditions a="x" become "a=\"x\"", with quotes and escapes, and the service
                // receives that as the POST body.
                string body = JsonConvert.SerializeObject(strConditions);
                
                using (System.Net.HttpWebResponse res = new HttpHelper(3, "").InvokeService("/ProjectItemShare/GetAllSharedActivityAndUsersJson", "POST", body, queryParams, headers, out strError, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strError))
                    {
                        Outgtxt = HttpHelper.GetText(res);
                        // The whole body is read as a JSON array of users, with no wrapping
                        // object; a JSON null body leaves the list null.
                        _CollaborativeShareUsers = JsonConvert.DeserializeObject<IEnumerable<CollaborativeShareUser>>(Outgtxt);
                    }

                    // Status and Error are both derived from strError alone, so a successful call
                    // with an empty array still reports Success.
                    return new GetCollaborativeShareUserResponse
                    {
                        collaborativeShareUsers = _CollaborativeShareUsers,

                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(strError) ? string.IsNullOrEmpty(res.Headers["Previous-Page"]) ? -1 : int.Parse(res.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(strError) ? string.IsNullOrEmpty(res.Headers["Next-Page"]) ? -1 : int.Parse(res.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(strError) ? string.IsNullOrEmpty(res.Headers["Max-Page"]) ? -1 : int.Parse(res.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(strError) ? string.IsNullOrEmpty(res.Headers["Content-Range"]) ? string.Empty : res.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(strError) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError)
                    };
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAllSharedActivityAndUsers", TraceCategoryType.EXCEPTION, ex.ToString());
                return new GetCollaborativeShareUserResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }        
        /// <summary>
        /// Get Share Folder Recipient Details.
        /// </summary>
        /// <param name="strConditions">strConditions</param>
        /// <param name="Email">Email</param>
        /// <returns>Project Item Share</returns>
        public GetFolderItemShareResponse GetShareFolderRecipientDetails(string strConditions, string Email)
        {
            // Looks up a single share record by conditions and email, with no paging and no extra
            // headers.
            try
            {
                string strError = string.Empty;
                ProjectItemShare _FolderRecipient = null;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("strConditions", strConditions);
                queryParams.Add("Email", Email);
                // The headers argument is null here, so neither the page headers nor the tenant
                // moduleId header is sent.
                using (System.Net.HttpWebResponse res = new HttpHelper(3, "").InvokeService(ProjectItemShareResource, "GET", null, queryParams,null, out strError, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strError))
                    {
                        string outtxt = HttpHelper.GetText(res);
                        // Produces one ProjectItemShare object, not a collection; it stays null if
                        // the call failed.
                        _FolderRecipient = JsonConvert.DeserializeObject<ProjectItemShare>(outtxt);
                    }

                    return new GetFolderItemShareResponse
                    {
                        projectItemShare = _FolderRecipient,

                        Status = string.IsNullOrEmpty(strError) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetShareFolderRecipientDetails", TraceCategoryType.EXCEPTION, ex.ToString());
                return new GetFolderItemShareResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
          
        }
        /// <summary>
        /// Get Share Folder Recipient Details.
        /// </summary>
        /// <param name="strConditions">strConditions</param>
        /// <param name="Email">Email</param>
        /// <param name="PINProjectID">PINProjectID</param>
        /// <returns>Project Item Share</returns>
        public GetFolderItemShareResponse GetShareFolderRecipientDetailsPID(string strConditions, string Email, int PINProjectID)
        {
            // Same lookup as GetShareFolderRecipientDetails, but scoped to a project id.
            try
            {
                string strError = string.Empty;
                ProjectItemShare _FolderRecipient = null;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("strConditions", strConditions);
                queryParams.Add("Email", Email);
                // The project id goes out twice: as the pid query parameter here, and through
                // addPinProjectIDToHeader under the same key just below.
                queryParams.Add("pid", PINProjectID.ToString());
                Dictionary<string, string> zzheaders = new Dictionary<string, string>();
                addPinProjectIDToHeader(zzheaders, "pid", PINProjectID.ToString());

                // This GET goes to the same ProjectItemShareResource as the other share lookups;
                // the service tells them apart by which query parameters are present.
                using (System.Net.HttpWebResponse res = new HttpHelper(3, "").InvokeService(ProjectItemShareResource, "GET", null, queryParams, zzheaders, out strError, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strError))
                    {
                        string outtxt = HttpHelper.GetText(res);
                        _FolderRecipient = JsonConvert.DeserializeObject<ProjectItemShare>(outtxt);
                    }

                    return new GetFolderItemShareResponse
                    {
                        projectItemShare = _FolderRecipient,
                        Status = string.IsNullOrEmpty(strError) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetShareFolderRecipientDetailsPID", TraceCategoryType.EXCEPTION, ex.ToString());
                return new GetFolderItemShareResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }

        }
        /// <summary>
        /// Get Share Folder Recipient Details.
        /// </summary>
        /// <param name="Email">Email</param>
        /// <param name="strConditions">strConditions</param>
        /// <param name="id">id</param>
        /// <param name="actionType">actionType</param>
        /// <returns>Share User Details</returns>
        public ShareUserDetails GetShareFolderSenderRecipientDetails(string Email, string strConditions, int id, int actionType)
        {
            // This method returns the details object itself instead of a response wrapper, so null
            // is the only sign of failure: an error string or an exception both leave it null.
            ShareUserDetails _Users = null;

            try
            {
                string strError = string.Empty;
                GetUserDetailsResponse Response = new GetUserDetailsResponse();
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("strConditions", strConditions);
                queryParams.Add("id", id.ToString());
                queryParams.Add("actionType", actionType.ToString());
                // id and actionType pick out the record on the service side; the caller passes
                // them through unchanged.
                queryParams.Add("Email", Email);                

                using (System.Net.HttpWebResponse res = new HttpHelper(3, "").InvokeService(ProjectItemShareResource, "GET", null, queryParams, null, out strError, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strError))
                    {
                        string outtxt = HttpHelper.GetText(res);
                        _Users = JsonConvert.DeserializeObject<ShareUserDetails>(outtxt);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged, not rethrown or returned, so the caller sees just
                // the null result.
                LogManager.Trace("JaldeRioWebApi.GetShareFolderSenderRecipientDetails", TraceCategoryType.EXCEPTION, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return _Users;
        }

         /// <summary>
        /// Get Project Document Revision Detail.
        /// </summary>
        /// <param name="documentRevisionId">Document RevisionId</param>
        /// <returns>Project Document Revision Detail</returns>
        public GetDocumentResponse GetProjectDocumentRevisionDetail(int documentRevisionId, bool requiredNewViewerData = false)
        {
            // The project id is not a parameter here; it comes from this instance's _pinprojectid
            // field, so that field must be set before this overload is called.
            try
            {
                string strError = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("documentRevisionId", documentRevisionId.ToString());
                queryParams.Add("pinProjectId", this._pinprojectid.ToString());
                // The bool is sent as the text from bool.ToString, for example "False" when the
                // default is kept.
                queryParams.Add("requiredNewViewerData", requiredNewViewerData.ToString());
                Dictionary<string, string> headers = new Dictionary<string, string>();
                using (System.Net.HttpWebResponse res = new HttpHelper(3, "").InvokeService(ProjectDocumentRevisionResource, "GET", null, queryParams, headers, out strError, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is read and deserialized without first checking strError; Status
                    // and Error below depend only on strError, whatever the Document ends up
                    // holding.
                    string outtxt = HttpHelper.GetText(res);
                    Document _docrevision = JsonConvert.DeserializeObject<Document>(outtxt);

                    return new GetDocumentResponse
                    {
                        Document = _docrevision,
                        Status = string.IsNullOrEmpty(strError) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentRevisionDetail", TraceCategoryType.EXCEPTION, ex.ToString());
                return new GetDocumentResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Get Project Document Revision Detail.
        /// </summary>
        /// <param name="documentRevisionId">Document RevisionId</param>
        /// <returns>Project Document Revision Detail</returns>
        public GetDocumentResponse GetProjectDocumentRevisionDetail(int documentRevisionId, int pinprojectid, bool requiredNewViewerData = false)
        {
            // Matches the overload above, except that the caller supplies the project id instead
            // of it being read from _pinprojectid.
            try
            {
                string strError = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("documentRevisionId", documentRevisionId.ToString());
                queryParams.Add("pinProjectId", pinprojectid.ToString());
                queryParams.Add("requiredNewViewerData", requiredNewViewerData.ToString());
                Dictionary<string, string> headers = new Dictionary<string, string>();
                using (System.Net.HttpWebResponse res = new HttpHelper(3, "").InvokeService(ProjectDocumentRevisionResource, "GET", null, queryParams, headers, out strError, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    string outtxt = HttpHelper.GetText(res);
                    Document _docrevision = JsonConvert.DeserializeObject<Document>(outtxt);

                    return new GetDocumentResponse
                    {
                        Document = _docrevision,
                        Status = string.IsNullOrEmpty(strError) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentRevisionDetail", TraceCategoryType.EXCEPTION, ex.ToString());
                return new GetDocumentResponse { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Get Project Document Revisions.
        /// </summary>
        /// <param name="projectID">Project ID</param>
        /// <param name="projectdocumentID">Project DocumentID</param>
        /// <param name="pageNo">page no</param>
        /// <param name="pageSize">page size</param>
        /// <returns>Project Document RevisionS</returns>
        public GetDocumentRevisionListResponse GetProjectDocumentRevisions(int projectID, int projectdocumentID, int? pageNo, int? pageSize, bool fromPublishReview = false)
        {
            // Only the project and document ids reach the request; the paging arguments and
            // fromPublishReview are not added to it.
            try
            {
                string strError = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("projectID", projectID.ToString());
                queryParams.Add("projectDocumentId", projectdocumentID.ToString());
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // The project id is passed to addPinProjectIDToHeader as well as sent in the query
                // string.
                addPinProjectIDToHeader(headers, "projectID", projectID.ToString());
                using (System.Net.HttpWebResponse res = new HttpHelper(3, "").InvokeService(ProjectDocumentRevisionResource, "GET", null, queryParams, headers, out strError, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    string outtxt = HttpHelper.GetText(res);
                    // The reply is read as a JSON array of revisions, and Status again depends
                    // only on strError.
                    DocumentRevision[] _docrevision = JsonConvert.DeserializeObject<DocumentRevision[]>(outtxt);

                    return new GetDocumentRevisionListResponse
                    {
                        DocumentRevisions = _docrevision,
                        Status = string.IsNullOrEmpty(strError) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentRevisions", TraceCategoryType.EXCEPTION, ex.ToString());
                return new GetDocumentRevisionListResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Get Project Document Revision Date.
        /// </summary>
        /// <param name="revName">Revision Name</param>
        /// <param name="PinProjectID">Pin Project ID</param>
        /// <returns>Project Document Revision list</returns>
        public GetDocumentRevisionListResponse GetProjectDocumentRevisionDate(string revName, int PinProjectID)
        {
            // Posts the same kind of GET to the revision resource as GetProjectDocumentRevisions,
            // but keyed by revision name and project instead of by document.
            try
            {
                string strError = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                // A null revName makes ToString throw here; the catch turns that into a Failed
                // response.
                queryParams.Add("revName", revName.ToString());
                queryParams.Add("PinProjectID", PinProjectID.ToString());
                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "PinProjectID", PinProjectID.ToString());
                using (System.Net.HttpWebResponse res = new HttpHelper(3, "").InvokeService(ProjectDocumentRevisionResource, "GET", null, queryParams, headers, out strError, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    string outtxt = HttpHelper.GetText(res);
                    DocumentRevision[] _docrevision = JsonConvert.DeserializeObject<DocumentRevision[]>(outtxt);

                    return new GetDocumentRevisionListResponse
                    {
                        DocumentRevisions = _docrevision,
                        Status = string.IsNullOrEmpty(strError) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentRevisionDate", TraceCategoryType.EXCEPTION, ex.ToString());
                return new GetDocumentRevisionListResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Get Discipline Name By ShName.
        /// </summary>
        /// <param name="snName">SnName</param>
        /// <param name="PinProjectID">Pin Project ID</param>
        /// <returns>Document</returns>
        public GetDisiplineResponse GetDisiplineNameByShName(string snName, int PinProjectID)
        {
            // Asks the upload resource for discipline names matching a short name, and returns
            // them together with a description taken from a reply header.
            try
            {
                string strError = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("snName", snName.ToString());
                queryParams.Add("PinProjectID", PinProjectID.ToString());
                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "PinProjectID", PinProjectID.ToString());
                List<DocumentDiscipline> DisciplineName = new List<DocumentDiscipline>();
                // This starts empty so that the Replace call further down still has a string to
                // work on when the call failed and the header was never read.
                string documentDesc = string.Empty;
                using (System.Net.HttpWebResponse res = new HttpHelper(3, "").InvokeService(ProjectDocumentUploadResource, "GET", null, queryParams, headers, out strError, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strError))
                    {
                        string outtxt = HttpHelper.GetText(res);
                        // The description comes from the DocumentDesc response header, not from
                        // the JSON body.
                        documentDesc = res.GetResponseHeader("DocumentDesc");
                        documentDesc = System.Web.HttpUtility.UrlDecode(documentDesc);//code introduced to handle response of http calls when sending special charaters in header (Ex: &, #, etc..)
                        // The body is a plain JSON array of strings, and each non-empty string
                        // becomes a DocumentDiscipline.
                        IList<string> _DisciplineName = JsonConvert.DeserializeObject<List<string>>(outtxt);
                        foreach (string return1 in _DisciplineName)
                        {
                            // Null and empty names are dropped. For example, ["Arch", "", "Civil"]
                            // yields two entries, Arch and Civil.
                            if (!string.IsNullOrEmpty(return1))
                            {
                                DocumentDiscipline _DisciplineNameRow1 = new DocumentDiscipline();
                                _DisciplineNameRow1.Discipline = return1;
                                DisciplineName.Add(_DisciplineNameRow1);
                            }
                        }
                    }
                    // Any literal %0a left in the description after URL-decoding is turned into
                    // Environment.NewLine.
                    return new GetDisiplineResponse
                    {
                        disciplineNameList = DisciplineName,
                        DocumentDesc = documentDesc.Replace("%0a", Environment.NewLine),
                        Status = string.IsNullOrEmpty(strError) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDisiplineNameByShName", TraceCategoryType.EXCEPTION, ex.ToString());
                return new GetDisiplineResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Uses the same upload resource and project header as GetDisiplineNameByShName, but the
        /// body is read straight into DocumentDiscipline objects and no short-name filter is sent.
        /// </summary>
        public GetDisiplineResponse GetDisiplinewithObjectCount(int PinProjectID)
        {
            try
            {
                string strError = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("PinProjectID", PinProjectID.ToString());
                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "PinProjectID", PinProjectID.ToString());
                List<DocumentDiscipline> DisciplineName = new List<DocumentDiscipline>();
                string documentDesc = string.Empty;
                using (System.Net.HttpWebResponse res = new HttpHelper(3, "").InvokeService(ProjectDocumentUploadResource, "GET", null, queryParams, headers, out strError, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strError))
                    {
                        string outtxt = HttpHelper.GetText(res);
                        // Unlike GetDisiplineNameByShName, this method neither URL-decodes the
                        // header value nor converts %0a.
                        documentDesc = res.GetResponseHeader("DocumentDesc");
                        List<DocumentDiscipline> _DisciplineName = JsonConvert.DeserializeObject<List<DocumentDiscipline>>(outtxt);
                        // The deserialized list replaces the empty default, so a JSON null body
                        // makes disciplineNameList null.
                        DisciplineName = _DisciplineName;
                    }
                    return new GetDisiplineResponse
                    {
                        disciplineNameList = DisciplineName,
                        DocumentDesc = documentDesc,
                        Status = string.IsNullOrEmpty(strError) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDisiplinewithObjectCount", TraceCategoryType.EXCEPTION, ex.ToString());
                return new GetDisiplineResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Store User Input For Publish.
        /// </summary>
        /// <param name="idocList">List of Project Document</param>
        /// <returns>true/false</returns>
        public bool StoreUserInputForPublish(IEnumerable<TMPProjectDocument> idocList)
        {
            // Status starts false, so an empty idocList returns false without making any request.
            bool Status = false;
            try
            {
                // Each document is sent as its own POST to ProjectFolderResource, one request per
                // item, in enumeration order.
                foreach (TMPProjectDocument document in idocList)
                {
                    string strError = string.Empty;

                    Dictionary<string, string> queryParams = new Dictionary<string, string>();
                    // Each request body is that single TMPProjectDocument serialized to JSON, with
                    // no query parameters.
                    string Body = JsonConvert.SerializeObject(document);

                    using (System.Net.HttpWebResponse res = new HttpHelper(3, "").InvokeService(ProjectFolderResource, "POST", Body, queryParams, null, out strError, 2, true, ExternalAPIs.CollaborationAPI))
                    {
                        if (string.IsNullOrEmpty(strError))
                        {
                            // The body is read and then discarded; a request counts as a success
                            // whenever strError is empty.
                            string outtxt = HttpHelper.GetText(res);
                            Status = true;
                        }
                        else
                        {
                            // The first failed post stops the loop and makes the method return
                            // false; documents posted before it are not rolled back here.
                            Status = false;
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.StoreUserInputForPublish", TraceCategoryType.EXCEPTION, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return Status;
        }


        /// <summary>
        /// Posts the whole ordinal list in a single request, with the project, user, session and
        /// batch numbers sent as query parameters.
        /// </summary>
        public Boolean UpdateOrdinal(ref IEnumerable<DocumentOrdinalItem> orddocList, int ProjectID, int UserID, int sessionID, int BatchNum)
        {
            Boolean Status = false;
            try
            {
                string strError = string.Empty;
                // The entire sequence is serialized into one JSON array for the body.
                string Body = JsonConvert.SerializeObject(orddocList);
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("pinProjectId", ProjectID.ToString());
                queryParams.Add("userID", UserID.ToString());
                queryParams.Add("sessionID", sessionID.ToString());
                queryParams.Add("BatchNum", BatchNum.ToString());

                Dictionary<string, string> headers = new Dictionary<string, string>();
                // Like the revision calls, the project id is sent both in the query string and
                // through addPinProjectIDToHeader.
                addPinProjectIDToHeader(headers, "pinProjectId", ProjectID.ToString());

                // The reply is stored in the class's response field instead of a local using
                // block, and only strError is checked afterwards.
                response = new HttpHelper(3, "").InvokeService(DocumentOrdinalResource, "POST", Body, queryParams, headers, out strError, 2, true, ExternalAPIs.CollaborationAPI);
                if (string.IsNullOrEmpty(strError))
                {
                    // Success means only that InvokeService reported no error; the reply body is
                    // not read.
                    Status = true;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateOrdinal", TraceCategoryType.EXCEPTION, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return Status;
        }
    }
}
