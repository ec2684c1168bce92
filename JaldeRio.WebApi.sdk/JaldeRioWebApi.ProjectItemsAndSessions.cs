/*
 * Sends GET requests to the collaboration API to list a project's documents and folders and to
 * read document upload sessions and their counts. Each public method builds a query-string
 * dictionary and, for paged calls, a header dictionary with Page and PerPage. It sends them
 * through a new HttpHelper and deserializes the body with Newtonsoft.Json into a response whose
 * Status and Error follow the out errorResponse string. Paged methods copy the Previous-Page,
 * Next-Page, Max-Page and Content-Range response headers into a PageRange, using -1 or an empty
 * string when a header is absent or the call failed. Exceptions are traced through LogManager and
 * returned as a Failed response, or as an empty string from PopRENTANOSessionProject, and
 * InvokeDisposer runs in finally after every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JaldeRio.WebApi.sdk.Entities;
using JaldeRio.WebApi.sdk.Common;
using System.Web;
using System.Net.Http;
namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region Public Methods
        /// <summary>
        /// Lists documents and folders under a project, optionally below one folder, and returns
        /// both arrays plus paging values read from the response headers. The body must be a JSON
        /// object whose Documents and Folders properties are read separately.
        /// </summary>
        public GetProjectItemsResponse GetProjectItems(int projectID, int? folderID, int? pageNo, int? pageSize, int? recursive = 0, string nameContains = null, int PWUserID = 0)
        {
            try
            {
                string errorResponse = string.Empty;
                // Both arrays start null and are replaced only on a successful call whose body has
                // the matching property, so callers must handle null as well as empty arrays.
                Document[] documentParts = null;
                Folder[] folderParts = null;
                #region Querystrings
                Dictionary<string, string> dicQuerystring = new Dictionary<string, string>();

                // The project id goes into the query string here and also into the headers through
                // addPinProjectIDToHeader below.
                dicQuerystring.Add("pinProjectId", projectID.ToString());

                // A null folderID leaves parentFolderId out of the query rather than sending an
                // empty value.
                if (folderID.HasValue)
                {
                    dicQuerystring.Add("parentFolderId", folderID.ToString());
                }

                // Zero is the default and means no PWUserID parameter is sent.
                if (PWUserID != 0)
                {
                    dicQuerystring.Add("PWUserID", PWUserID.ToString());
                }

                // The filter text travels under the key start. Only null is skipped, so an empty
                // string is still sent as start with an empty value.
                if (nameContains != null)
                {
                    dicQuerystring.Add("start", nameContains.ToString());
                }

                // Any non-zero value becomes "1": recursive = 5 sends recursive=1, while null or 0
                // sends nothing.
                if (recursive.HasValue && recursive.Value != 0)
                {
                    dicQuerystring.Add("recursive", "1");
                }
                #endregion

                #region Headers
                Dictionary<string, string> dicHeader = new Dictionary<string, string>();
                // The header key is spelled pinProjectId here, but the two latest-set methods use
                // pinProjectID, so keep each method's casing as it is.
                addPinProjectIDToHeader(dicHeader, "pinProjectId", projectID.ToString());

                // Paging travels in the Page and PerPage request headers, not the query string. A
                // null value leaves the header off.
                if (pageNo.HasValue)
                {
                    dicHeader.Add("Page", pageNo.ToString());
                }
                if (pageSize.HasValue)
                {
                    dicHeader.Add("PerPage", pageSize.ToString());
                }
                #endregion

                // A new HttpHelper is created per call, and the GET carries no body (null).
                // errorResponse comes back through the out parameter, and the rest of the method
                // tests only that string to decide success.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectItemResource, "GET", null, dicQuerystring, dicHeader, out errorResponse, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorResponse))
                    {
                        // The body is read only when errorResponse is empty. Otherwise
                        // documentParts and folderParts stay null.
                        var result = HttpHelper.GetText(response);

                        JObject jsonObject = JsonConvert.DeserializeObject<JObject>(result);

                        // The property is turned back into JSON text with ToString and parsed
                        // again into a typed list. A missing Documents key gives null, not an
                        // empty array.
                        var documents = jsonObject["Documents"] != null ? JsonConvert.DeserializeObject<List<Document>>(jsonObject["Documents"].ToString()) : null;

                        if (documents != null)
                        {
                            documentParts = documents.ToArray();
                        }

                        var folders = jsonObject["Folders"] != null ? JsonConvert.DeserializeObject<List<Folder>>(jsonObject["Folders"].ToString()) : null;

                        if (folders != null)
                        {
                            folderParts = folders.ToArray();
                        }
                    }

                    // The response object is built inside the using block, so headers are read
                    // before the response is disposed. Each PageRange header is read only when
                    // errorResponse is empty, so the failure path never touches response.Headers.
                    // A present header goes through int.Parse: Next-Page "3" gives Next = 3, and a
                    // missing one gives -1. A non-numeric value throws, and the catch below turns
                    // it into a Failed response without the documents that had already parsed.
                    return new GetProjectItemsResponse
                    {
                        Documents = documentParts,
                        Folders = folderParts,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Previous-Page"])) ? int.Parse(response.Headers["Previous-Page"]) : -1) : -1,
                            Next = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Next-Page"])) ? int.Parse(response.Headers["Next-Page"]) : -1) : -1,
                            Last = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Max-Page"])) ? int.Parse(response.Headers["Max-Page"]) : -1) : -1,
                            ContentRange = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Content-Range"])) ? response.Headers["Content-Range"] : string.Empty) : string.Empty
                        },
                        Status = string.IsNullOrEmpty(errorResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorResponse) ? null : new Exception(errorResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                // Exceptions from building the request, the HTTP call, JSON parsing or header
                // parsing all end here. The returned response sets only Status and Error and
                // leaves Documents, Folders and PageRange unset.
                LogManager.Trace("JaldeRioWebApi.GetProjectItems", TraceCategoryType.Debug, ex.ToString());
                return new GetProjectItemsResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs on every exit, including the return inside the using block and the return
                // from catch, so InvokeDisposer follows each call.
                this.InvokeDisposer();
            }
        }

		/// <summary>
		/// Fetches the documents in one parent folder of a project, with ordering and sort options.
		/// It expects the body to be a bare JSON array of documents rather than the object shape
		/// GetProjectItems reads. Folders is always null, and DocumentCount comes from the
		/// FileCount response header.
		/// </summary>
		public GetProjectItemsResponse GetLatestSetItmes(int pinProjectID, int parentFolderID, int orderBy, int? pageNo, int? pageSize,string nameContains="", string SortBy = "OrdinalNumber", string SortOrder ="0", bool IsHyperlinkReq=false)
        {
            try
            {
                string errorResponse = string.Empty;
                Document[] documentParts = null;
                #region Querystrings
                Dictionary<string, string> dicQuerystring = new Dictionary<string, string>();

                dicQuerystring.Add("pinProjectID", pinProjectID.ToString());

                dicQuerystring.Add("parentFolderId", parentFolderID.ToString());

                // nameContains defaults to an empty string, so start is sent with an empty value
                // unless the caller passes null explicitly.
                if (nameContains != null)
                {
                    dicQuerystring.Add("start", nameContains.ToString());
                }
                dicQuerystring.Add("orderBy", orderBy.ToString());

                // SortBy and SortOrder are always sent, with the defaults OrdinalNumber and 0 when
                // the caller gives none.
                dicQuerystring.Add("SortBy", SortBy);
                dicQuerystring.Add("SortOrder", SortOrder);


                #endregion

                #region Headers
                Dictionary<string, string> dicHeader = new Dictionary<string, string>();
                // The header key here is pinProjectID with a capital D, unlike GetProjectItems.
                addPinProjectIDToHeader(dicHeader, "pinProjectID", pinProjectID.ToString());

                if (pageNo.HasValue)
                {
                    dicHeader.Add("Page", pageNo.ToString());
                }
                if (pageSize.HasValue)
                {
                    dicHeader.Add("PerPage", pageSize.ToString());
                }
                // HyperlinkReq is added only when the flag is true. false sends no header at all
                // rather than the value false.
                if (IsHyperlinkReq)
                {
                    dicHeader.Add("HyperlinkReq", "true");
                }
                #endregion

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentUploadResource, "GET", null, dicQuerystring, dicHeader, out errorResponse, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorResponse))
                    {
                        var result = HttpHelper.GetText(response);

                        // Deserializing straight into a list means the body must be a JSON array.
                        // A literal null body leaves documentParts null while Status still reports
                        // Success.
                        var documents = JsonConvert.DeserializeObject<IList<Document>>(result);
                        if (documents != null)
                        {
                            documentParts = documents.ToArray();
                        }
                    }
                    // DocumentCount follows the same rule as the PageRange fields: FileCount "42"
                    // gives 42, and a missing header or a failed call gives -1. A non-numeric
                    // FileCount throws into the catch.
                    return new GetProjectItemsResponse
                    {
                        Documents = documentParts,
                        Folders = null,
                        DocumentCount = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["FileCount"])) ? int.Parse(response.Headers["FileCount"]) : -1) : -1,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Previous-Page"])) ? int.Parse(response.Headers["Previous-Page"]) : -1) : -1,
                            Next = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Next-Page"])) ? int.Parse(response.Headers["Next-Page"]) : -1) : -1,
                            Last = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Max-Page"])) ? int.Parse(response.Headers["Max-Page"]) : -1) : -1,
                            ContentRange = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Content-Range"])) ? response.Headers["Content-Range"] : string.Empty) : string.Empty
                        },
                        Status = string.IsNullOrEmpty(errorResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorResponse) ? null : new Exception(errorResponse)
                    };
                }
            }
            catch (System.Exception ex)
            {
                // As in GetProjectItems, the failure response sets only Status and Error, so
                // DocumentCount and PageRange keep whatever defaults the response type gives them.
                LogManager.Trace("JaldeRioWebApi.GetLatestSetItmes", TraceCategoryType.Debug, ex.ToString());
                return new GetProjectItemsResponse()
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
        /// Makes the same request and does the same parsing as GetLatestSetItmes, but against a
        /// fixed submittal path instead of ProjectDocumentUploadResource. It also sends extra empty
        /// key, key1 and key2 query parameters.
        /// </summary>
        public GetProjectItemsResponse GetLatestSetItmesForSubmittal(int pinProjectID, int parentFolderID, int orderBy, int? pageNo, int? pageSize, string nameContains = "", string SortBy = "OrdinalNumber", string SortOrder = "0", bool IsHyperlinkReq = false)
        {
            try
            {
                string errorResponse = string.Empty;
                Document[] documentParts = null;
                #region Querystrings
                Dictionary<string, string> dicQuerystring = new Dictionary<string, string>();

                dicQuerystring.Add("pinProjectID", pinProjectID.ToString());

                dicQuerystring.Add("parentFolderId", parentFolderID.ToString());

                if (nameContains != null)
                {
                    dicQuerystring.Add("start", nameContains.ToString());
                }
                dicQuerystring.Add("orderBy", orderBy.ToString());
                // These three keys are always sent with empty values. They are the only query
                // difference from GetLatestSetItmes, so keep them as they stand.
                dicQuerystring.Add("key", "");
                dicQuerystring.Add("key1", "");
                dicQuerystring.Add("key2", "");
                dicQuerystring.Add("SortBy", SortBy);
                dicQuerystring.Add("SortOrder", SortOrder);


                #endregion

                #region Headers
                Dictionary<string, string> dicHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(dicHeader, "pinProjectID", pinProjectID.ToString());

                if (pageNo.HasValue)
                {
                    dicHeader.Add("Page", pageNo.ToString());
                }
                if (pageSize.HasValue)
                {
                    dicHeader.Add("PerPage", pageSize.ToString());
                }
                if (IsHyperlinkReq)
                {
                    dicHeader.Add("HyperlinkReq", "true");
                }
                #endregion

                // The resource path is a literal string here, so it does not follow any change
                // made to ProjectDocumentUploadResource.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectDocumentUpload/GetLatestSetItemsForSubmittal", "GET", null, dicQuerystring, dicHeader, out errorResponse, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorResponse))
                    {
                        var result = HttpHelper.GetText(response);

                        var documents = JsonConvert.DeserializeObject<IList<Document>>(result);
                        if (documents != null)
                        {
                            documentParts = documents.ToArray();
                        }
                    }
                    // The result mapping matches GetLatestSetItmes, including -1 for a missing
                    // FileCount and the int.Parse failure path through the catch.
                    return new GetProjectItemsResponse
                    {
                        Documents = documentParts,
                        Folders = null,
                        DocumentCount = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["FileCount"])) ? int.Parse(response.Headers["FileCount"]) : -1) : -1,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Previous-Page"])) ? int.Parse(response.Headers["Previous-Page"]) : -1) : -1,
                            Next = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Next-Page"])) ? int.Parse(response.Headers["Next-Page"]) : -1) : -1,
                            Last = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Max-Page"])) ? int.Parse(response.Headers["Max-Page"]) : -1) : -1,
                            ContentRange = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Content-Range"])) ? response.Headers["Content-Range"] : string.Empty) : string.Empty
                        },
                        Status = string.IsNullOrEmpty(errorResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorResponse) ? null : new Exception(errorResponse)
                    };
                }
            }
            catch (System.Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetLatestSetItmesForSubmittal", TraceCategoryType.Debug, ex.ToString());
                return new GetProjectItemsResponse()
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
        /// Lists upload-session records for an account and publish option, paged through the Page
        /// and PerPage headers. Unlike the project listings, no project id header is added, and the
        /// project id is an optional query parameter.
        /// </summary>
        public GetTMPDocumentUploadSessionListResponse GetPendingItmes(int AccountID,PublishOptions publishOption, int? pageNo, int? pageSize,int sessionID,int userID, string pinProjectId = "")
        {
            try
            {
                string errorResponse = string.Empty;
                TMPProjectDocumentUploadSession[] documentParts = null;
                #region Querystrings
                Dictionary<string, string> dicQuerystring = new Dictionary<string, string>();
                // ProjectDocumentUploadResource also serves GetLatestSetItmes and the session and
                // count methods below. Those GET requests differ in the query keys and headers
                // they carry, so key names and the set of keys here must stay together as written.
                dicQuerystring.Add("AccountID", AccountID.ToString());
                // The key is spelled pubishOption here but publishOption in the count methods. The
                // value is publishOption.GetHashCode(), which for an enum is the hash of its
                // underlying value; for an int-backed enum that is the number itself.
                dicQuerystring.Add("pubishOption", publishOption.GetHashCode().ToString());
                // orderBy is fixed at 0, and start and start1 always carry the literal strings
                // str1 and str2, whatever the caller passes.
                dicQuerystring.Add("orderBy", 0.ToString());
                dicQuerystring.Add("start", "str1");
                dicQuerystring.Add("start1", "str2");
                dicQuerystring.Add("sessionID", sessionID.ToString());
                dicQuerystring.Add("userID", userID.ToString());
                // Only an exact empty string skips pinPrjId. A null pinProjectId passes this test,
                // and the ToString call then throws, which the catch turns into a Failed response.
                // The value is sent as given, unlike GetPendingItemsCountForHeader, which sends
                // the EncriptInt form.
                if (pinProjectId != "")
                {
                    dicQuerystring.Add("pinPrjId", pinProjectId.ToString());
                }
                #endregion

                #region Headers
                // No project id header is built here, only the optional paging headers.
                Dictionary<string, string> dicHeader = new Dictionary<string, string>();

                if (pageNo.HasValue)
                {
                    dicHeader.Add("Page", pageNo.ToString());
                }
                if (pageSize.HasValue)
                {
                    dicHeader.Add("PerPage", pageSize.ToString());
                }
                #endregion

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentUploadResource, "GET", null, dicQuerystring, dicHeader, out errorResponse, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorResponse))
                    {
                        var result = HttpHelper.GetText(response);

                        // The body is a JSON array of session records, stored in the response's
                        // Documents property.
                        var documents = JsonConvert.DeserializeObject<IList<TMPProjectDocumentUploadSession>>(result);
                        if (documents != null)
                        {
                            documentParts = documents.ToArray();
                        }
                    }
                    return new GetTMPDocumentUploadSessionListResponse
                    {
                        Documents = documentParts,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Previous-Page"])) ? int.Parse(response.Headers["Previous-Page"]) : -1) : -1,
                            Next = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Next-Page"])) ? int.Parse(response.Headers["Next-Page"]) : -1) : -1,
                            Last = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Max-Page"])) ? int.Parse(response.Headers["Max-Page"]) : -1) : -1,
                            ContentRange = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Content-Range"])) ? response.Headers["Content-Range"] : string.Empty) : string.Empty
                        },
                        Status = string.IsNullOrEmpty(errorResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorResponse) ? null : new Exception(errorResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPendingItmes", TraceCategoryType.Debug, ex.ToString());
                return new GetTMPDocumentUploadSessionListResponse()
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
        /// Pages through in-process upload sessions for a user, account and rentanoSessionID.
        /// Request and result mapping follow GetPendingItmes, with a different query key set and no
        /// optional project filter.
        /// </summary>
        public GetTMPDocumentUploadSessionListResponse GetInProcessSessions(int userID,int accountID,int rentanoSessionID, int? pageNo, int? pageSize)
        {
            try
            {
                string errorResponse = string.Empty;
                TMPProjectDocumentUploadSession[] documentParts = null;
                #region Querystrings
                Dictionary<string, string> dicQuerystring = new Dictionary<string, string>();
                dicQuerystring.Add("userID", userID.ToString());
                dicQuerystring.Add("accountID", accountID.ToString());
                dicQuerystring.Add("rentanoSessionID", rentanoSessionID.ToString());
                // orderBy, start and start1 carry the same fixed values as in GetPendingItmes.
                dicQuerystring.Add("orderBy", 0.ToString());
                dicQuerystring.Add("start", "str1");
                dicQuerystring.Add("start1", "str2");
                #endregion

                #region Headers
                Dictionary<string, string> dicHeader = new Dictionary<string, string>();

                if (pageNo.HasValue)
                {
                    dicHeader.Add("Page", pageNo.ToString());
                }
                if (pageSize.HasValue)
                {
                    dicHeader.Add("PerPage", pageSize.ToString());
                }
                #endregion

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentUploadResource, "GET", null, dicQuerystring, dicHeader, out errorResponse, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorResponse))
                    {
                        var result = HttpHelper.GetText(response);

                        // A null body leaves documentParts null, while Status still depends only
                        // on errorResponse.
                        var documents = JsonConvert.DeserializeObject<IList<TMPProjectDocumentUploadSession>>(result);
                        if (documents != null)
                        {
                            documentParts = documents.ToArray();
                        }
                    }
                    return new GetTMPDocumentUploadSessionListResponse
                    {
                        Documents = documentParts,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Previous-Page"])) ? int.Parse(response.Headers["Previous-Page"]) : -1) : -1,
                            Next = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Next-Page"])) ? int.Parse(response.Headers["Next-Page"]) : -1) : -1,
                            Last = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Max-Page"])) ? int.Parse(response.Headers["Max-Page"]) : -1) : -1,
                            ContentRange = string.IsNullOrEmpty(errorResponse) ? (!(string.IsNullOrEmpty(response.Headers["Content-Range"])) ? response.Headers["Content-Range"] : string.Empty) : string.Empty
                        },
                        Status = string.IsNullOrEmpty(errorResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorResponse) ? null : new Exception(errorResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetInProcessSessions", TraceCategoryType.Debug, ex.ToString());
                return new GetTMPDocumentUploadSessionListResponse()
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
        /// Reads a single upload-session record for an account, publish option, session and user.
        /// No headers are sent (null), so there is no paging and the result has no PageRange.
        /// </summary>
        public GetTMPDocumentUploadSessionResponse GetPendingItemsCount(int accountID, PublishOptions publishOption, int sessionID, int userID)
        {
            try
            {
                string errorResponse = string.Empty;
                TMPProjectDocumentUploadSession resultObject = null;
                #region Querystrings
                Dictionary<string, string> dicQuerystring = new Dictionary<string, string>();
                dicQuerystring.Add("accountID", accountID.ToString());
                dicQuerystring.Add("publishOption", publishOption.GetHashCode().ToString());
                dicQuerystring.Add("sessionID", sessionID.ToString());
                dicQuerystring.Add("userID", userID.ToString());
                // start, start1 and start2 carry fixed strings. Together with the correctly
                // spelled publishOption key, this key set distinguishes this request from
                // GetPendingItmes on the same resource.
                dicQuerystring.Add("start", "str1");
                dicQuerystring.Add("start1", "str2");
                dicQuerystring.Add("start2", "str3");
              

                #endregion

               

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentUploadResource, "GET", null, dicQuerystring, null, out errorResponse, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorResponse))
                    {
                        var result = HttpHelper.GetText(response);

                        // The body is parsed as one object, not a list. A null result leaves
                        // Documents null while Status still reports Success, because Status
                        // depends only on errorResponse.
                        var tmpResultObject = JsonConvert.DeserializeObject<TMPProjectDocumentUploadSession>(result);
                        if (tmpResultObject != null)
                        {
                            resultObject = tmpResultObject;
                        }
                    }
                    return new GetTMPDocumentUploadSessionResponse
                    {
                        Documents = resultObject,
                        Status = string.IsNullOrEmpty(errorResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorResponse) ? null : new Exception(errorResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                // The catch returns a response with Documents unset, so callers should check
                // Status before reading it.
                LogManager.Trace("JaldeRioWebApi.GetPendingItemsCount", TraceCategoryType.Debug, ex.ToString());
                return new GetTMPDocumentUploadSessionResponse()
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
        /// Works like GetPendingItemsCount, plus a nouse flag and an encoded project id in the
        /// query string.
        /// </summary>
        public GetTMPDocumentUploadSessionResponse GetPendingItemsCountForHeader(int accountID, PublishOptions publishOption, int sessionID, int userID, int PINProjectID = 0)
        {
            try
            {
                string errorResponse = string.Empty;
                TMPProjectDocumentUploadSession resultObject = null;
                #region Querystrings
                Dictionary<string, string> dicQuerystring = new Dictionary<string, string>();
                dicQuerystring.Add("accountID", accountID.ToString());
                dicQuerystring.Add("publishOption", publishOption.GetHashCode().ToString());
                dicQuerystring.Add("sessionID", sessionID.ToString());
                dicQuerystring.Add("userID", userID.ToString());
                dicQuerystring.Add("start", "str1");
                dicQuerystring.Add("start1", "str2");
                dicQuerystring.Add("start2", "str3");
                // true.ToString() produces "True" with a capital T, so that exact text is sent.
                dicQuerystring.Add("nouse", true.ToString());
                // PINProjectID passes through ExtensionClass.EncriptInt before sending, and it is
                // sent even when left at its default of 0.
                dicQuerystring.Add("pinPrjID", ExtensionClass.EncriptInt(PINProjectID));
                #endregion



                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentUploadResource, "GET", null, dicQuerystring, null, out errorResponse, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorResponse))
                    {
                        var result = HttpHelper.GetText(response);

                        // Parsed as a single session object, as in GetPendingItemsCount.
                        var tmpResultObject = JsonConvert.DeserializeObject<TMPProjectDocumentUploadSession>(result);
                        if (tmpResultObject != null)
                        {
                            resultObject = tmpResultObject;
                        }
                    }
                    return new GetTMPDocumentUploadSessionResponse
                    {
                        Documents = resultObject,
                        Status = string.IsNullOrEmpty(errorResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorResponse) ? null : new Exception(errorResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                // The trace tag is the same as GetPendingItemsCount's, so log entries from both
                // methods share one name.
                LogManager.Trace("JaldeRioWebApi.GetPendingItemsCount", TraceCategoryType.Debug, ex.ToString());
                return new GetTMPDocumentUploadSessionResponse()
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
        /// Returns the raw response body as a string instead of a response object. A failed call
        /// and an exception both yield string.Empty, so the return value alone cannot tell failure
        /// from an empty body.
        /// </summary>
        public string PopRENTANOSessionProject(int sessionID, int userID)
        {
            try
            {
                string result = string.Empty;
                string errorResponse = string.Empty;

                #region Querystrings
                Dictionary<string, string> dicQuerystring = new Dictionary<string, string>();
                dicQuerystring.Add("sessionID", sessionID.ToString());
                dicQuerystring.Add("userID", userID.ToString());
                // key1 through key7 are always sent, each with an empty value. With sessionID and
                // userID they make up the whole query, and no headers are sent.
                dicQuerystring.Add("key1", string.Empty);
                dicQuerystring.Add("key2", string.Empty);
                dicQuerystring.Add("key3", string.Empty);
                dicQuerystring.Add("key4", string.Empty);
                dicQuerystring.Add("key5", string.Empty);
                dicQuerystring.Add("key6", string.Empty);
                dicQuerystring.Add("key7", string.Empty);

                

                #endregion

               

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentUploadResource, "GET", null, dicQuerystring, null, out errorResponse, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorResponse))
                    {
                        // The text is returned unparsed; nothing here checks its shape.
                        result = HttpHelper.GetText(response).ToString();

                       
                    }
                    
                    return result;
                }
            }
            catch (System.Exception ex)
            {
                // The exception is traced with its full ToString text before the empty string is
                // returned.
                LogManager.Trace("JaldeRioWebApi.PopRENTANOSessionProject", TraceCategoryType.Debug, ex.ToString());
                return string.Empty;
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Reads a single session record for a user's in-process sessions in an account and
        /// rentanoSessionID, with no headers and no paging.
        /// </summary>
        public GetTMPDocumentUploadSessionResponse GetInProcessSessionCount(int userId, int accountID, int rentanoSessionID)
        {
            try
            {
                string errorResponse = string.Empty;
                TMPProjectDocumentUploadSession resultObject= null;
                #region Querystrings
                Dictionary<string, string> dicQuerystring = new Dictionary<string, string>();
                dicQuerystring.Add("userID", userId.ToString());
                dicQuerystring.Add("accountID", accountID.ToString());
                dicQuerystring.Add("rentanoSessionID", rentanoSessionID.ToString());
                // Three fixed start keys follow the pattern of GetPendingItemsCount, but here they
                // sit alongside userID, accountID and rentanoSessionID instead of publishOption
                // and sessionID.
                dicQuerystring.Add("start", "str1");
                dicQuerystring.Add("start1", "str2");
                dicQuerystring.Add("start2", "str3");
                #endregion

                

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentUploadResource, "GET", null, dicQuerystring, null, out errorResponse, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorResponse))
                    {
                        var result = HttpHelper.GetText(response);

                        // Parsed as a single object. As in the other count methods, Status
                        // reflects only errorResponse, not whether the body produced an object.
                        var tmpResultObject = JsonConvert.DeserializeObject<TMPProjectDocumentUploadSession>(result);
                        if (tmpResultObject != null)
                        {
                            resultObject = tmpResultObject;
                        }
                    }
                    return new GetTMPDocumentUploadSessionResponse
                    {
                        Documents = resultObject,
                        Status = string.IsNullOrEmpty(errorResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorResponse) ? null : new Exception(errorResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetInProcessSessionCount", TraceCategoryType.Debug, ex.ToString());
                return new GetTMPDocumentUploadSessionResponse()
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
        #endregion
    }
}
