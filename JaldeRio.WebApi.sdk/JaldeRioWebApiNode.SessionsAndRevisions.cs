/*
 * Wraps GET calls to the collaboration API for project documents, upload-session records and
 * document revisions. Each method builds a query dictionary, and often a header dictionary, and
 * sends them through a new HttpHelper. It treats an empty statusDescription from InvokeService as
 * success. On success the JSON body is deserialized, and list calls also read paging values from
 * response headers. Exceptions inside each try are logged with LogManager.Trace and turned into a
 * Failed response, null or an empty string, and every method calls InvokeDisposer in its finally
 * block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Net;
using System.ComponentModel.DataAnnotations;
using Cyvaro.FrameWork.LogManagement;
using JaldeRio.WebApi.sdk.Common;
using JaldeRio.WebApi.sdk.Entities;
using JaldeRio.WebApi.sdk.Exceptions;
using JaldeRio.WebApi.sdk.Services;
using Newtonsoft.Json;
using ChunkClient;
using Newtonsoft.Json.Converters;


namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, IMellatiaWebApiRFI, IMellatiaWebApiPunch, IMellatiaWebApiPhoto
    {
        /// <summary>
        /// Resource paths are relative to the collaboration API. The revision list uses the
        /// revision path and the single-revision lookup uses the document path. Most other calls
        /// here target the upload path, and the submittal listing uses a literal sub-path of it.
        /// </summary>
        private const string ProjectDocumentResource = "/ProjectDocument";
        private const string ProjectDocumentRevisionResource = "/ProjectDocumentRevision";
        private const string ProjectDocumentUploadResource = "/ProjectDocumentUpload";

        #region SearchDocumentPage
        /// <summary>
        /// Fetches one page of documents under a folder of a project. The filter text goes out as
        /// the start query key and the sort settings as query keys, while paging goes in the Page
        /// and PerPage headers. Folders is always null in the result. DocumentCount and PageRange
        /// come from response headers and fall back to -1, or an empty Content-Range, when a header
        /// is missing or the call failed.
        /// </summary>
        public GetProjectItemsResponse GetLatestSetItmes(int pinProjectID, int parentFolderID, int orderBy, int? pageNo, int? pageSize, string nameContains = "", string SortBy = "OrdinalNumber", string SortOrder = "0", bool IsHyperlinkReq = false)
        {
            try
            {
                // Several methods below share this upload path. On the client side they differ
                // only in the query keys and headers they send.
                const string relativeResourceUri = ProjectDocumentUploadResource;
                string statusDescription = string.Empty;
                Entities.Document[] documentList = null;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("pinProjectID", pinProjectID.ToString());
                queryParams.Add("parentFolderId", parentFolderID.ToString());
                // The default empty filter still sends start with an empty value. Only an explicit
                // null leaves the key out.
                if (nameContains != null)
                {
                    queryParams.Add("start", nameContains.ToString());
                }
                queryParams.Add("orderBy", orderBy.ToString());
                queryParams.Add("SortBy", SortBy);
                queryParams.Add("SortOrder", SortOrder);

                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                // The project id goes into the headers through the shared helper under the name
                // pinProjectID, as well as into the pinProjectID query key.
                addPinProjectIDToHeader(headerParams, "pinProjectID", pinProjectID.ToString());
                // Paging is sent as headers, not query keys. A null pageNo or pageSize leaves that
                // header out entirely.
                if (pageNo != null)
                {
                    headerParams.Add("Page", pageNo.ToString());
                }
                if (pageSize != null)
                {
                    headerParams.Add("PerPage", pageSize.ToString());
                }
                // HyperlinkReq is added only when requested. Passing false sends no header at all
                // rather than the value false.
                if (IsHyperlinkReq)
                    headerParams.Add("HyperlinkReq", "true");
                // The response is read inside the using block, so the body and headers are taken
                // before it is disposed. statusDescription is the only success signal checked:
                // empty means success, any text means failure.
                using (HttpWebResponse webResponse = new HttpHelper(3, "").InvokeService(relativeResourceUri, "GET", null, queryParams, headerParams, out statusDescription, (int)ResponseType.JSON, true, ExternalAPIs.CollaborationAPI))
                {
                    // When statusDescription carries text the body is not read, so documentList
                    // stays null and Documents is null on failure.
                    if (string.IsNullOrEmpty(statusDescription))
                    {
                        IList<Entities.Document> documents = JsonConvert.DeserializeObject<IList<Entities.Document>>(HttpHelper.GetText(webResponse));
                        // A JSON body of null gives a null Documents while Status is still
                        // Success. An empty JSON array gives an empty array.
                        documentList = documents == null ? null : documents.ToArray();
                        //construct the response object
                    }
                    // Each paging header is parsed with int.Parse. For example, a Next-Page of 4
                    // gives Next = 4 and a missing Next-Page gives -1. A non-numeric value throws,
                    // which lands in the catch below and returns a Failed response without
                    // documents.
                    return new GetProjectItemsResponse()
                    {
                        Documents = documentList,
                        Folders = null,
                        DocumentCount = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["FileCount"]) ? -1 : int.Parse(webResponse.Headers["FileCount"]) : -1,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Previous-Page"]) ? -1 : int.Parse(webResponse.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Next-Page"]) ? -1 : int.Parse(webResponse.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Max-Page"]) ? -1 : int.Parse(webResponse.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Content-Range"]) ? string.Empty : webResponse.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(statusDescription) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(statusDescription) ? null : new Exception(statusDescription),
                    };
                }
            }
            catch (Exception ex)
            {
                // Any exception, including JSON or header parse errors, is logged and returned as
                // a Failed response in which only Status and Error are set.
                LogManager.Trace("JaldeRioWebApi.GetLatestSetItmes", TraceCategoryType.BusinessLogic, ex.ToString());
                return new GetProjectItemsResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally { this.InvokeDisposer(); }
        }
        #endregion SearchDocumentPage

        #region Publish
        #region Publish with folder Structure
        /// <summary>
        /// Uses the same flow and result shape as GetLatestSetItmes. It targets a sub-path of the
        /// upload resource and sends three extra query keys with empty values.
        /// </summary>
        public GetProjectItemsResponse GetLatestSetItmesForSubmittal(int pinProjectID, int parentFolderID, int orderBy, int? pageNo, int? pageSize, string nameContains = "", string SortBy = "OrdinalNumber", string SortOrder = "0", bool IsHyperlinkReq = false)
        {
            try
            {
                // This path is a literal rather than being built from
                // ProjectDocumentUploadResource, so changing that constant does not change this
                // request.
                const string relativeResourceUri = "/ProjectDocumentUpload/GetLatestSetItemsForSubmittal";
                string statusDescription = string.Empty;
                Entities.Document[] documentList = null;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("pinProjectID", pinProjectID.ToString());
                queryParams.Add("parentFolderId", parentFolderID.ToString());
                if (nameContains != null)
                {
                    queryParams.Add("start", nameContains.ToString());
                }
                queryParams.Add("orderBy", orderBy.ToString());
                // key, key1 and key2 always carry empty values. Nothing from the arguments feeds
                // them, so only their presence changes the query.
                queryParams.Add("key", "");
                queryParams.Add("key1", "");
                queryParams.Add("key2", "");
                queryParams.Add("SortBy", SortBy);
                queryParams.Add("SortOrder", SortOrder);

                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                addPinProjectIDToHeader(headerParams, "pinProjectID", pinProjectID.ToString());
                if (pageNo != null)
                {
                    headerParams.Add("Page", pageNo.ToString());
                }
                if (pageSize != null)
                {
                    headerParams.Add("PerPage", pageSize.ToString());
                }
                if (IsHyperlinkReq)
                    headerParams.Add("HyperlinkReq", "true");
                // The body and headers are handled exactly as in GetLatestSetItmes, including the
                // -1 fallbacks and the parse-failure path into the catch.
                using (HttpWebResponse webResponse = new HttpHelper(3, "").InvokeService(relativeResourceUri, "GET", null, queryParams, headerParams, out statusDescription, (int)ResponseType.JSON, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusDescription))
                    {
                        IList<Entities.Document> documents = JsonConvert.DeserializeObject<IList<Entities.Document>>(HttpHelper.GetText(webResponse));
                        documentList = documents == null ? null : documents.ToArray();
                        //construct the response object
                    }
                    return new GetProjectItemsResponse()
                    {
                        Documents = documentList,
                        Folders = null,
                        DocumentCount = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["FileCount"]) ? -1 : int.Parse(webResponse.Headers["FileCount"]) : -1,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Previous-Page"]) ? -1 : int.Parse(webResponse.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Next-Page"]) ? -1 : int.Parse(webResponse.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Max-Page"]) ? -1 : int.Parse(webResponse.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Content-Range"]) ? string.Empty : webResponse.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(statusDescription) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(statusDescription) ? null : new Exception(statusDescription),
                    };
                }
            }
            catch (Exception ex)
            {
                // The trace tag names this method, so its log entries are separate from those of
                // GetLatestSetItmes.
                LogManager.Trace("JaldeRioWebApi.GetLatestSetItmesForSubmittal", TraceCategoryType.BusinessLogic, ex.ToString());
                return new GetProjectItemsResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally { this.InvokeDisposer(); }
        }
        #endregion Publish with folder Structure

        /// <summary>
        /// Lists upload-session records for an account, session and user, one page at a time.
        /// Paging goes in headers as in the document listings, but no project header is added. The
        /// result carries PageRange but no DocumentCount.
        /// </summary>
        public GetTMPDocumentUploadSessionListResponse GetPendingItmes(int AccountID, PublishOptions publishOption, int? pageNo, int? pageSize, int sessionID, int userID, string pinProjectId = "")
        {
            try
            {
                const string relativeResourceUri = ProjectDocumentUploadResource;
                string statusDescription = string.Empty;
                TMPProjectDocumentUploadSession[] documentList = null;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("AccountID", AccountID.ToString());
                // The publish option is sent as its GetHashCode, which for an int-based enum
                // equals its numeric value. For example, a member with value 2 is sent as "2".
                queryParams.Add("pubishOption", publishOption.GetHashCode().ToString());
                // orderBy is fixed at 0, and start and start1 carry fixed text. None of these come
                // from the arguments.
                queryParams.Add("orderBy", 0.ToString());
                queryParams.Add("start", "str1");
                queryParams.Add("start1", "str2");
                queryParams.Add("sessionID", sessionID.ToString());
                queryParams.Add("userID", userID.ToString());
                // Only a non-empty project id adds pinPrjId. A null argument passes this check,
                // and the ToString call then throws, which the catch turns into a Failed response.
                if (pinProjectId != "")
                {
                    queryParams.Add("pinPrjId", pinProjectId.ToString());
                }
                // Only paging headers are sent here. With both paging values null, the dictionary
                // goes out empty.
                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                if (pageNo != null)
                {
                    headerParams.Add("Page", pageNo.ToString());
                }
                if (pageSize != null)
                {
                    headerParams.Add("PerPage", pageSize.ToString());
                }
                using (HttpWebResponse webResponse = new HttpHelper(3, "").InvokeService(relativeResourceUri, "GET", null, queryParams, headerParams, out statusDescription, (int)ResponseType.JSON, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusDescription))
                    {
                        // The body is a JSON list of session records, with the same null and
                        // empty-array outcomes as the document listing.
                        IList<TMPProjectDocumentUploadSession> documents = JsonConvert.DeserializeObject<IList<TMPProjectDocumentUploadSession>>(HttpHelper.GetText(webResponse));
                        documentList = documents == null ? null : documents.ToArray();
                        //construct the response object
                    }
                    // Status and Error follow statusDescription, and the paging fields use the
                    // same header-or--1 rule as above.
                    return new GetTMPDocumentUploadSessionListResponse()
                    {
                        Documents = documentList,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Previous-Page"]) ? -1 : int.Parse(webResponse.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Next-Page"]) ? -1 : int.Parse(webResponse.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Max-Page"]) ? -1 : int.Parse(webResponse.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Content-Range"]) ? string.Empty : webResponse.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(statusDescription) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(statusDescription) ? null : new Exception(statusDescription),
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPendingItmes", TraceCategoryType.BusinessLogic, ex.ToString());
                return new GetTMPDocumentUploadSessionListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally { this.InvokeDisposer(); }
        }

        #endregion Publish

        #region SearchSessionPage
        /// <summary>
        /// Lists sessions for a user and account tied to rentanoSessionID. It shares the upload
        /// path and result type with GetPendingItmes but sends no sessionID, publish option or
        /// project id.
        /// </summary>
        public GetTMPDocumentUploadSessionListResponse GetInProcessSessions(int userID, int accountID, int rentanoSessionID, int? pageNo, int? pageSize)
        {
            try
            {
                const string relativeResourceUri = ProjectDocumentUploadResource;
                string statusDescription = string.Empty;
                TMPProjectDocumentUploadSession[] documentList = null;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("userID", userID.ToString());
                queryParams.Add("accountID", accountID.ToString());
                queryParams.Add("rentanoSessionID", rentanoSessionID.ToString());
                // orderBy, start and start1 carry fixed values here too. The arguments feed only
                // userID, accountID and rentanoSessionID.
                queryParams.Add("orderBy", 0.ToString());
                queryParams.Add("start", "str1");
                queryParams.Add("start1", "str2");
                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                if (pageNo != null)
                {
                    headerParams.Add("Page", pageNo.ToString());
                }
                if (pageSize != null)
                {
                    headerParams.Add("PerPage", pageSize.ToString());
                }
                using (HttpWebResponse webResponse = new HttpHelper(3, "").InvokeService(relativeResourceUri, "GET", null, queryParams, headerParams, out statusDescription, (int)ResponseType.JSON, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusDescription))
                    {
                        IList<TMPProjectDocumentUploadSession> documents = JsonConvert.DeserializeObject<IList<TMPProjectDocumentUploadSession>>(HttpHelper.GetText(webResponse));
                        documentList = documents == null ? null : documents.ToArray();
                        //construct the response object
                    }
                    return new GetTMPDocumentUploadSessionListResponse()
                    {
                        Documents = documentList,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Previous-Page"]) ? -1 : int.Parse(webResponse.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Next-Page"]) ? -1 : int.Parse(webResponse.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Max-Page"]) ? -1 : int.Parse(webResponse.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Content-Range"]) ? string.Empty : webResponse.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(statusDescription) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(statusDescription) ? null : new Exception(statusDescription),
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetInProcessSessions", TraceCategoryType.BusinessLogic, ex.ToString());
                return new GetTMPDocumentUploadSessionListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally { this.InvokeDisposer(); }
        }
        #region Publish

        #region Count
        /// <summary>
        /// Asks for a single session record for the account, publish option, session and user,
        /// rather than a page of them. The body is one JSON object, and the result carries only
        /// that record, Status and Error, with no paging fields.
        /// </summary>
        public GetTMPDocumentUploadSessionResponse GetPendingItemsCount(int accountID, PublishOptions publishOption, int sessionID, int userID)
        {
            try
            {
                const string relativeResourceUri = ProjectDocumentUploadResource;
                string statusDescription = string.Empty;
                TMPProjectDocumentUploadSession _publishedDocumentPublishedSession = null;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("accountID", accountID.ToString());
                queryParams.Add("publishOption", publishOption.GetHashCode().ToString());
                queryParams.Add("sessionID", sessionID.ToString());
                queryParams.Add("userID", userID.ToString());
                // start, start1 and start2 carry fixed text that does not depend on any argument.
                queryParams.Add("start", "str1");
                queryParams.Add("start1", "str2");
                queryParams.Add("start2", "str3");

                // Headers are passed as null, so neither a project header nor a paging header is
                // sent for this call.
                using (HttpWebResponse webResponse = new HttpHelper(3, "").InvokeService(relativeResourceUri, "GET", null, queryParams, null, out statusDescription, (int)ResponseType.JSON, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusDescription))
                    {
                        TMPProjectDocumentUploadSession docs = JsonConvert.DeserializeObject<TMPProjectDocumentUploadSession>(HttpHelper.GetText(webResponse));
                        // The null check keeps docs unchanged. A JSON null body gives a null
                        // Documents while Status is still Success.
                        _publishedDocumentPublishedSession = docs == null ? null : docs;
                        //construct the response object
                    }
                    // Status and Error both come from statusDescription. Empty gives Success with
                    // no Error, and any text gives Failed with an Exception holding that text.
                    return new GetTMPDocumentUploadSessionResponse()
                    {
                        Documents = _publishedDocumentPublishedSession,
                        Status = string.IsNullOrEmpty(statusDescription) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(statusDescription) ? null : new Exception(statusDescription),
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPendingItemsCount", TraceCategoryType.BusinessLogic, ex.ToString());
                return new GetTMPDocumentUploadSessionResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally { this.InvokeDisposer(); }
        }
        /// <summary>
        /// Sends the same request as GetPendingItemsCount plus the nouse key and an encoded project
        /// id. PINProjectID defaults to 0, and that 0 is still encoded and sent, so callers that
        /// omit it also send pinPrjID.
        /// </summary>
        public GetTMPDocumentUploadSessionResponse GetPendingItemsCountForHeader(int accountID, PublishOptions publishOption, int sessionID, int userID, int PINProjectID = 0)
        {
            try
            {
                const string relativeResourceUri = ProjectDocumentUploadResource;
                string statusDescription = string.Empty;
                TMPProjectDocumentUploadSession _publishedDocumentPublishedSession = null;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("accountID", accountID.ToString());
                queryParams.Add("publishOption", publishOption.GetHashCode().ToString());
                queryParams.Add("sessionID", sessionID.ToString());
                queryParams.Add("userID", userID.ToString());
                queryParams.Add("start", "str1");
                queryParams.Add("start1", "str2");
                queryParams.Add("start2", "str3");
                // nouse is always sent as the text "True", produced by bool.ToString, whatever the
                // arguments.
                queryParams.Add("nouse", true.ToString());
                // The project id passes through ExtensionClass.EncriptInt before sending. This key
                // therefore carries that helper's output rather than the plain number used by
                // other methods in this class.
                queryParams.Add("pinPrjID", ExtensionClass.EncriptInt(PINProjectID));
                using (HttpWebResponse webResponse = new HttpHelper(3, "").InvokeService(relativeResourceUri, "GET", null, queryParams, null, out statusDescription, (int)ResponseType.JSON, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusDescription))
                    {
                        TMPProjectDocumentUploadSession docs = JsonConvert.DeserializeObject<TMPProjectDocumentUploadSession>(HttpHelper.GetText(webResponse));
                        _publishedDocumentPublishedSession = docs == null ? null : docs;
                        //construct the response object
                    }
                    return new GetTMPDocumentUploadSessionResponse()
                    {
                        Documents = _publishedDocumentPublishedSession,
                        Status = string.IsNullOrEmpty(statusDescription) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(statusDescription) ? null : new Exception(statusDescription),
                    };
                }
            }
            catch (Exception ex)
            {
                // The trace tag repeats the name used by GetPendingItemsCount, so entries from
                // both methods share one label in the log.
                LogManager.Trace("JaldeRioWebApi.GetPendingItemsCount", TraceCategoryType.BusinessLogic, ex.ToString());
                return new GetTMPDocumentUploadSessionResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally { this.InvokeDisposer(); }
        }
        #endregion Count
        #region pop pwo session
        /// <summary>
        /// Returns the raw response body as a string instead of a typed object. An empty string
        /// comes back for a failed status, for an exception and for an empty body alike. Callers
        /// therefore cannot tell those cases apart from the result.
        /// </summary>
        public string PopRENTANOSessionProject(int sessionID, int userID)
        {
            const string relativeResourceUri = ProjectDocumentUploadResource;
            String document = String.Empty;
            string statusDescription = string.Empty;
            try
            {
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("sessionID", sessionID.ToString());
                queryParams.Add("userID", userID.ToString());
                // key1 through key7 are all sent with empty values, and none depends on the
                // arguments. The arguments feed only sessionID and userID.
                queryParams.Add("key1", string.Empty);
                queryParams.Add("key2", string.Empty);
                queryParams.Add("key3", string.Empty);
                queryParams.Add("key4", string.Empty);
                queryParams.Add("key5", string.Empty);
                queryParams.Add("key6", string.Empty);
                queryParams.Add("key7", string.Empty);

                // No headers are sent, so this call carries no project or paging information
                // beyond the two ids in the query.
                using (HttpWebResponse webResponse = new HttpHelper(3, "").InvokeService(relativeResourceUri, "GET", null, queryParams, null, out statusDescription, (int)ResponseType.JSON, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusDescription))
                    {
                        // No JSON parsing is done here. Callers receive the body text as the
                        // server sent it, and ToString leaves the string unchanged.
                        document = HttpHelper.GetText(webResponse).ToString();
                    }
                }
                // Returned after the using block has closed the response, so document must already
                // hold the copied text.
                return document;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.PopRENTANOSessionProject", TraceCategoryType.BusinessLogic, ex.ToString());
                return string.Empty;
            }
            finally { this.InvokeDisposer(); }
        }
        #endregion pop pwo session
        #endregion Publish

        /// <summary>
        /// Single-record counterpart of GetInProcessSessions. It sends the same user, account and
        /// rentanoSessionID keys, but uses start, start1 and start2 instead of orderBy, sends no
        /// paging headers and gets one JSON object back.
        /// </summary>
        public GetTMPDocumentUploadSessionResponse GetInProcessSessionCount(int userId, int accountID, int rentanoSessionID)
        {
            try
            {
                const string relativeResourceUri = ProjectDocumentUploadResource;
                string statusDescription = string.Empty;
                TMPProjectDocumentUploadSession _publishedDocumentPublishedSession = null;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("userID", userId.ToString());
                queryParams.Add("accountID", accountID.ToString());
                queryParams.Add("rentanoSessionID", rentanoSessionID.ToString());
                queryParams.Add("start", "str1");
                queryParams.Add("start1", "str2");
                queryParams.Add("start2", "str3");
                using (HttpWebResponse webResponse = new HttpHelper(3, "").InvokeService(relativeResourceUri, "GET", null, queryParams, null, out statusDescription, (int)ResponseType.JSON, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusDescription))
                    {
                        // A JSON null body leaves the record null while Status stays Success. Only
                        // statusDescription decides the status.
                        TMPProjectDocumentUploadSession docs = JsonConvert.DeserializeObject<TMPProjectDocumentUploadSession>(HttpHelper.GetText(webResponse));
                        _publishedDocumentPublishedSession = docs == null ? null : docs;
                        //construct the response object
                    }
                    return new GetTMPDocumentUploadSessionResponse()
                    {
                        Documents = _publishedDocumentPublishedSession,
                        Status = string.IsNullOrEmpty(statusDescription) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(statusDescription) ? null : new Exception(statusDescription),
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetInProcessSessionCount", TraceCategoryType.BusinessLogic, ex.ToString());
                return new GetTMPDocumentUploadSessionResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally { this.InvokeDisposer(); }
        }

        #endregion SearchSessionPage


        #region DocumentRevisions
        /// <summary>
        /// Lists the revisions of one document in a project. The document id is taken as a string
        /// and passed straight through as projectDocumentId. No paging headers are sent, yet
        /// PageRange is still filled from the response headers when they are present.
        /// </summary>
        public GetDocumentRevisionListResponse GetDocumentRevisionList(int projectID, string documentID)
        {
            try
            {
                const string relativeResourceUri = ProjectDocumentRevisionResource;

                string statusDescription = string.Empty;
                DocumentRevision[] documentRevisionList = null;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("projectID", projectID.ToString());
                queryParams.Add("projectDocumentId",documentID);
                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                // The project id goes into the headers under the name projectID, matching this
                // resource's query key rather than pinProjectID.
                addPinProjectIDToHeader(headerParams, "projectID", projectID.ToString());
                using (HttpWebResponse webResponse = new HttpHelper(3, "").InvokeService(relativeResourceUri, "GET", null, queryParams, headerParams, out statusDescription, (int)ResponseType.JSON, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusDescription))
                    {
                        string stringResponse = HttpHelper.GetText(webResponse);
                        // The body is deserialized into a List. A JSON null body leaves
                        // documentRevisions null, and the Count read below then throws, which the
                        // catch converts into a Failed response.
                        IList<DocumentRevision> documentRevisions = JsonConvert.DeserializeObject<List<DocumentRevision>>(stringResponse);
                        // The list is copied element by element into an array sized to its Count.
                        // For three revisions, the loop fills indexes 0, 1 and 2 in the order the
                        // server returned them.
                        documentRevisionList = new DocumentRevision[documentRevisions.Count];
                        int i = 0;
                        foreach (DocumentRevision documentRevision in documentRevisions)
                        {
                            documentRevisionList[i++] = documentRevision;
                        }
                        //construct the response object
                    }
                    // The paging fields follow the same -1 fallback as the document listings. For
                    // example, with no Max-Page header, Last is -1.
                    return new GetDocumentRevisionListResponse()
                    {
                        DocumentRevisions = documentRevisionList,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Previous-Page"]) ? -1 : int.Parse(webResponse.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Next-Page"]) ? -1 : int.Parse(webResponse.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Max-Page"]) ? -1 : int.Parse(webResponse.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(statusDescription) ? string.IsNullOrEmpty(webResponse.Headers["Content-Range"]) ? string.Empty : webResponse.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(statusDescription) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(statusDescription) ? null : new Exception(statusDescription),
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDocumentRevisionList", TraceCategoryType.BusinessLogic, ex.ToString());
                return new GetDocumentRevisionListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally { this.InvokeDisposer(); }
        }
        /// <summary>
        /// Looks up one document record by project and revision id against the document resource.
        /// Unlike the list calls it returns the entity itself, not a response wrapper, so failure
        /// shows only as null.
        /// </summary>
        public Entities.Document GetProjectDocumentRevisionAttributesByRevID(int projectID, int revisionID)
        {
            try
            {
                const string relativeResourceUri = ProjectDocumentResource;

                string statusDescription = string.Empty;
                Entities.Document document = null;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("projectID", projectID.ToString());
                queryParams.Add("revisionID", revisionID.ToString());
                Dictionary<string, string> headerParams = new Dictionary<string, string>();
                // The header uses the name projectID, as in the revision list, rather than
                // pinProjectID.
                addPinProjectIDToHeader(headerParams, "projectID", projectID.ToString());
                using (HttpWebResponse webResponse = new HttpHelper(3, "").InvokeService(relativeResourceUri, "GET", null, queryParams, headerParams, out statusDescription, (int)ResponseType.JSON, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusDescription))
                    {
                        // The body is read only on success. document stays null when
                        // statusDescription carries text.
                        document = JsonConvert.DeserializeObject<Entities.Document>(HttpHelper.GetText(webResponse));
                    }
                }
                return document;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentRevisionAttributesByRevID", TraceCategoryType.BusinessLogic, ex.ToString());
                // An exception is logged and also gives null, the same value a failed status or a
                // JSON null body produces.
                return null;
            }
            finally { this.InvokeDisposer(); }
        }
        #endregion DocumentRevisions
    }
}
