/*
 * Sends HTTP calls from the partial JaldeRioWebApiNode class to the CollaborationAPI: it posts
 * project alerts, checks a heartbeat, and has four variants that list a folder's documents and
 * subfolders. The project-scoped calls build a query-parameter dictionary and an extra-header
 * dictionary, pass the headers and project id to addPinProjectIDToHeader, and send the request
 * through a new HttpHelper's InvokeService. InvokeService reports failure through an out error
 * string rather than an exception, and an empty string is the only success signal. On success the
 * listing methods deserialize the JSON body into ProjectItems, copy its two lists into arrays, and
 * read counts and paging from response headers. Exceptions are logged with LogManager.Trace and
 * turned into a failed result, and every method calls InvokeDisposer in a finally block, so it
 * runs after each return.
 */
using System;
using System.Net;
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;

namespace JaldeRio.WebApi.sdk
{
    using System.Collections.Generic;
    using System.Linq;

    using JaldeRio.WebApi.sdk.Entities;

    /// <summary>
    /// Object that can allow communication with the JaldeRioWebApi SKY.Site web API
    /// An Node is part of a conector instance. I.e. SKY.Site will have its own
    /// Node implementation that it will use. This means changes may be focussed to SKY.Site
    /// for it's implementation in case data comes in the wrong format
    /// </summary>
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        /// <summary>
        /// Create Alert
        /// </summary>
        /// <param name="projectId">ID of the Project</param>
        /// <remarks>For praticular resource the schema would be:           
        /// {schemeName}://{Host}/{pinProjectid}/ProjectAlert</remarks> 
        public SaveAlertResponse SaveAlert(IEnumerable<Alert> projectAlert, int projectId)
        {
            // Sends the alerts to ProjectFolderAlertResource as one POST and reports only success
            // or failure; the response body is never read, so nothing the service sends back
            // reaches the caller.
            try
            {
                // InvokeService fills this through its out parameter; after the call an empty
                // value means success, and any text becomes the message of the Exception placed in
                // the result.
                string error = string.Empty;

                //// additional parameters
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // The project id goes out as a query parameter here, and the same value is also
                // given to addPinProjectIDToHeader below for the header dictionary.
                parameters.Add("pinProjectId", projectId.ToString());

                // The whole collection is serialized as one JSON array body, so an empty
                // collection is sent as [] and a null one as the JSON literal null.
                string data = JsonConvert.SerializeObject(projectAlert);

                Dictionary<string, string> additionalHeaders = new Dictionary<string, string>();
                // The header dictionary must be filled before InvokeService runs, because it is
                // passed into that call and read there.
                this.addPinProjectIDToHeader(additionalHeaders, "pinProjectId", projectId.ToString());

                // The returned HttpWebResponse is not kept; the using block only makes sure it is
                // disposed, and using skips disposal when the value is null.
                using (new HttpHelper(3, "").InvokeService(ProjectFolderAlertResource, "POST", data, parameters, additionalHeaders, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Status and Error come from the same test on error: an empty string gives
                    // Successful with no Error, and any text gives Failed with new
                    // Exception(error).
                    return new SaveAlertResponse()
                    {
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error)
                    };
                }
            }
            catch (Exception ex)
            {
                // Any exception from serialization or the HTTP helper is logged and returned
                // inside the result instead of being rethrown, so callers must check Status rather
                // than catch.
                LogManager.Trace("JaldeRioWebApi.GetAlertFolderList", TraceCategoryType.ErrorApplication, ex.ToString());
                return new SaveAlertResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // A finally block runs after the return statements in both try and catch, so
                // InvokeDisposer is called on every exit from this method.
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Checks if the API is alive.
        /// </summary>
        /// <returns>true/false depending</returns>
        public bool CheckAPIIsAlive()
        {
            // Sends a GET to the fixed heartbeat path with no body, no parameters and no extra
            // headers. No project id is involved, so addPinProjectIDToHeader is not called.
            try
            {
                string error = string.Empty;
                // Only the error string decides the answer; the response body is never read, and
                // the response is disposed when the using block ends.
                using (new HttpHelper(3, "").InvokeService("/HeartBeat/IsAPIAlive", "GET", null, null, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        return true;
                    }
                }

                // Reached only when InvokeService reported a non-empty error.
                return false;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CheckAPIIsAlive", TraceCategoryType.ErrorApplication, ex.ToString());
                // An exception is also reported as false, so a caller cannot tell a thrown failure
                // from an error the service reported.
                return false;
            }
            finally
            {
                // Runs after either return, as in SaveAlert.
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Get the contents of a folder
        /// </summary>
        /// <param name="pinProjectId">Project ID</param>
        /// <param name="parentFolderId">ID of the parent folder</param>
        /// <param name="pageNo">Current page requested</param>
        /// <param name="pageSize">No of items to be retrieved.</param>
        /// <param name="fileNameContains">To allow items based of a file name</param>
        /// <param name="orderBy"> Order of the listing of items</param>
        /// <param name="PWUserId">User ID</param>
        /// <param name="isPublished">is Published</param>
        /// <remarks>For praticular resource the schema would be:           
        /// {schemeName}://{Host}/{pinProjectid}/ProjectItem?parentFolderId={parentFolderId}&fileNameContains={fileNameContains}&orderBy={orderBy}&pageNo={pageNo}&pageSize={pageSize}</remarks> 
        public GetProjectItemsResponse GetProjectItems(
            int pinProjectId,
            int parentFolderId,
            int? pageNo,
            int? pageSize,
            string fileNameContains = "",
            int orderBy = 1,
            int? PWUserId = 0,
            int? isPublished = 1)
        {
            // Lists one folder's items: it builds parameters and headers, GETs
            // ProjectItemResource, copies the deserialized lists into arrays, and reads totals and
            // page links from response headers.
            try
            {
                string error = string.Empty;

                //// initialize documents object.
                Document[] docs = null;
                // Both arrays stay null unless the call succeeds, so a result with Status Failed
                // has null Folders and Documents.
                Folder[] folders = null;

                //// additional parameters
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // The project id and parent folder id are always sent; every other parameter below
                // is optional.
                parameters.Add("pinProjectId", pinProjectId.ToString());
                parameters.Add("parentFolderId", parentFolderId.ToString());

                // PWUserId is sent only when it has a value other than 0, so both the default 0
                // and null leave it out.
                if (PWUserId.HasValue && PWUserId.Value != 0)
                {
                    parameters.Add("PWUserId", PWUserId.ToString());
                }

                // The name filter is sent under the key "start". Only null leaves it out; the
                // default empty string still adds the key with an empty value.
                if (fileNameContains != null)
                {
                    parameters.Add("start", fileNameContains.ToString());
                }

                // orderBy is always sent, with 1 as its default.
                parameters.Add("orderBy", orderBy.ToString());

                // isPublished defaults to 1 and is sent as "1"; only an explicit null leaves it
                // out.
                if (isPublished.HasValue)
                {
                    parameters.Add("isPublished", isPublished.ToString());
                }

                // Page number and page size travel as the Page and PerPage headers, not as query
                // parameters, and each is left out when null.
                Dictionary<string, string> additionalHeaders = new Dictionary<string, string>();
                if (pageNo.HasValue)
                {
                    additionalHeaders.Add("Page", pageNo.ToString());
                }

                if (pageSize.HasValue)
                {
                    additionalHeaders.Add("PerPage", pageSize.ToString());
                }

                // The project id is also added to the headers, in addition to the pinProjectId
                // query parameter above.
                this.addPinProjectIDToHeader(additionalHeaders, "pinProjectId", pinProjectId.ToString());

                // The response is disposed when the using block ends, after the result object
                // below has read its headers.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectItemResource, "GET", null, parameters, additionalHeaders, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        // The body is read only on success. On failure the response is not read at
                        // all.
                        string text = HttpHelper.GetText(response);

                        // This method does not check for null. If the body deserializes to null,
                        // or either list is missing, the member access or Count() throws, and the
                        // catch block returns Failed with no items.
                        var projectItems = JsonConvert.DeserializeObject<ProjectItems>(text);
                        ////populate the total count

                        docs = new Document[projectItems.Documents.Count()];
                        // Each array is sized from Count() and then filled by a second pass over
                        // the same list, so each list is enumerated twice.
                        folders = new Folder[projectItems.Folders.Count()];

                        // newindex is the next free slot. For example, with two documents the loop
                        // writes slots 0 and 1 and finishes with newindex at 2.
                        var newindex = 0;
                        foreach (var doc in projectItems.Documents)
                        {
                            docs[newindex++] = doc;
                        }

                        // Reset to 0 so that folders fill their own array from the first slot.
                        newindex = 0;
                        foreach (var folder in projectItems.Folders)
                        {
                            folders[newindex++] = folder;                         
                        }
                    }                    

                    // Each header is read only when error is empty, so the conditional operator
                    // never touches response.Headers after a failed call. A missing or empty
                    // header gives -1 for DocumentCount and the page numbers, 0 for the other
                    // three counts, and an empty ContentRange. For example, FileCount "42" with no
                    // Next-Page gives DocumentCount 42 and Next -1. A non-numeric header makes
                    // int.Parse throw, and the catch block then returns Failed.
                    return new GetProjectItemsResponse()
                    {
                        Folders = folders,
                        Documents = docs,
                        DocumentCount = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["FileCount"]) ? -1 : int.Parse(response.Headers["FileCount"])) : -1,
                        ShortcutCount = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["ShortcutFileCount"])? 0 : int.Parse(response.Headers["ShortcutFileCount"])) : 0,
                        ChildDocumentUnpublishCount = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["ChildDocumentUnpublishCount"]) ? 0 : int.Parse(response.Headers["ChildDocumentUnpublishCount"])) : 0,
                        TotalUnpublishCount = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["TotalUnpublishCount"]) ? 0 : int.Parse(response.Headers["TotalUnpublishCount"])) : 0,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },

                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error)
                    };
                }
            }
            catch (Exception ex)
            {
                // Logged under the GetDocumentList tag. GetProjectItemsSorted and
                // GetProjectItemsForFolderLinksearch use the same tag.
                LogManager.Trace("JaldeRioWebApi.GetDocumentList", TraceCategoryType.ErrorApplication, ex.ToString());
                // On an exception only Status and Error are set; the counts, paging and item
                // arrays are left unset.
                return new GetProjectItemsResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs after both returns, as in the other methods.
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Get the contents of a folder
        /// </summary>
        /// <param name="pinProjectId">Project ID</param>
        /// <param name="parentFolderId">ID of the parent folder</param>
        /// <param name="pageNo">Current page requested</param>
        /// <param name="pageSize">No of items to be retrieved.</param>
        /// <param name="fileNameContains">To allow items based of a file name</param>
        /// <param name="orderBy"> Order of the listing of items</param>
        /// <param name="PWUserId">User ID</param>
        /// <param name="isPublished">is Published</param>
        /// <remarks>For praticular resource the schema would be:           
        /// {schemeName}://{Host}/{pinProjectid}/ProjectItem?parentFolderId={parentFolderId}&fileNameContains={fileNameContains}&orderBy={orderBy}&pageNo={pageNo}&pageSize={pageSize}</remarks> 
        public GetProjectItemsResponse GetProjectItemsSortedForSubmittal(
            int pinProjectId,
            int parentFolderId,
            int? pageNo,
            int? pageSize,
            string fileNameContains,
            int orderBy,
            int? PWUserId = 0,
            int? isPublished = 1,
            string SortBy = "OrdinalNumber",
            string SortOrder = "0",
            int shareMode = 0,
            bool isHyperlinkReq = false)
        {
            // Works like GetProjectItems but calls the submittal endpoint. It adds fixed key
            // parameters, sort fields, optional share and hyperlink headers, and guards the copy
            // against a null or empty body.
            try
            {
                string error = string.Empty;

                //// initialize documents object.
                Document[] docs = null;
                // These stay null only when the call fails; on success the guards below always
                // assign both arrays.
                Folder[] folders = null;

                //// additional parameters
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", pinProjectId.ToString());
                parameters.Add("parentFolderId", parentFolderId.ToString());
                // key1 and key2 are always sent, each with an empty value.
                parameters.Add("key1", "");
                parameters.Add("key2", "");
                // PWUserId, start, orderBy and isPublished follow the same rules as in
                // GetProjectItems, except that fileNameContains and orderBy have no defaults here.
                if (PWUserId.HasValue && PWUserId.Value != 0)
                {
                    parameters.Add("PWUserId", PWUserId.ToString());
                }

                if (fileNameContains != null)
                {
                    parameters.Add("start", fileNameContains.ToString());
                }

                parameters.Add("orderBy", orderBy.ToString());

                if (isPublished.HasValue)
                {
                    parameters.Add("isPublished", isPublished.ToString());
                }

                // SortBy and SortOrder are always sent, defaulting to "OrdinalNumber" and "0". A
                // null argument is stored as a null value, which Dictionary accepts without
                // throwing.
                parameters.Add("SortBy", SortBy);
                parameters.Add("SortOrder", SortOrder);

                Dictionary<string, string> additionalHeaders = new Dictionary<string, string>();

                // Only a shareMode of exactly 1 adds the sharefolderprintorder header. The default
                // 0, or any other value, sends nothing.
                if (shareMode == 1)
                {
                    additionalHeaders.Add("sharefolderprintorder", "true");
                }

                // Paging goes in the Page and PerPage headers, as in GetProjectItems.
                if (pageNo.HasValue)
                {
                    additionalHeaders.Add("Page", pageNo.ToString());
                }

                if (pageSize.HasValue)
                {
                    additionalHeaders.Add("PerPage", pageSize.ToString());
                }

                // The HyperlinkReq header is sent only when the flag is true. When it is false the
                // header is left out rather than sent as "false".
                if (isHyperlinkReq)
                {
                    additionalHeaders.Add("HyperlinkReq", "true");
                }

                this.addPinProjectIDToHeader(additionalHeaders, "pinProjectId", pinProjectId.ToString());

                // Uses a fixed path for the submittal listing instead of ProjectItemResource;
                // otherwise the call matches GetProjectItemsSorted.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectItem/GetProjectItemsForSubmittal", "GET", null, parameters, additionalHeaders, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(response);

                        var projectItems = JsonConvert.DeserializeObject<ProjectItems>(text);

                        // A null body, or a null or empty list, gives a zero-length array, so a
                        // successful result always carries non-null Folders and Documents.
                        if (projectItems != null)
                        {
                            if (projectItems.Documents != null && projectItems.Documents.Any())
                            {
                                docs = new Document[projectItems.Documents.Count()];
                            }
                            else
                            {
                                docs = new Document[0];
                            }

                            if (projectItems.Folders != null && projectItems.Folders.Any())
                            {
                                folders = new Folder[projectItems.Folders.Count()];
                            }
                            else
                            {
                                folders = new Folder[0];
                            }
                        }
                        else
                        {
                            docs = new Document[0];
                            folders = new Folder[0];
                        }
                        ////populate the total count                       
                        var newindex = 0;
                        // The guard repeats the null and empty checks so the loop runs only over a
                        // list that got a correctly sized array above. Slots fill from 0, as in
                        // GetProjectItems.
                        if (projectItems != null && projectItems.Documents != null && projectItems.Documents.Any())
                        {
                            foreach (var doc in projectItems.Documents)
                            {
                                docs[newindex++] = doc;
                            }
                        }

                        // Reset so that folders start filling at slot 0.
                        newindex = 0;
                        if (projectItems != null && projectItems.Folders != null && projectItems.Folders.Any())
                        {
                            foreach (var folder in projectItems.Folders)
                            {
                                folders[newindex++] = folder;
                            }
                        }

                    }

                    // Header defaults and parsing follow the same rules as in GetProjectItems: -1
                    // for DocumentCount and page numbers, 0 for the other counts, and a Failed
                    // result if any header is not numeric.
                    return new GetProjectItemsResponse()
                    {
                        Folders = folders,
                        Documents = docs,
                        DocumentCount = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["FileCount"]) ? -1 : int.Parse(response.Headers["FileCount"])) : -1,
                        ShortcutCount = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["ShortcutFileCount"]) ? 0 : int.Parse(response.Headers["ShortcutFileCount"])) : 0,
                        ChildDocumentUnpublishCount = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["ChildDocumentUnpublishCount"]) ? 0 : int.Parse(response.Headers["ChildDocumentUnpublishCount"])) : 0,
                        TotalUnpublishCount = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["TotalUnpublishCount"]) ? 0 : int.Parse(response.Headers["TotalUnpublishCount"])) : 0,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error)
                    };
                }
            }
            catch (Exception ex)
            {
                // This method logs under its own name, unlike the other listing methods.
                LogManager.Trace("JaldeRioWebApi.GetProjectItemsSortedForSubmittal", TraceCategoryType.ErrorApplication, ex.ToString());
                return new GetProjectItemsResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs after both returns.
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Gets the project items sorted.
        /// </summary>
        /// <param name="pinProjectId">The pin project id.</param>
        /// <param name="parentFolderId">The parent folder id.</param>
        /// <param name="pageNo">The page no.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="fileNameContains">The file name contains.</param>
        /// <param name="orderBy">The order by.</param>
        /// <param name="PWUserId">The PW user id.</param>
        /// <param name="isPublished">The is published.</param>
        /// <param name="SortBy">The sort by.</param>
        /// <param name="SortOrder">The sort order.</param>
        /// <param name="shareMode">The share mode.</param>
        /// <param name="isHyperlinkReq">if set to <c>true</c> [is hyperlink req].</param>
        /// <remarks>For praticular resource the schema would be:           
        /// {schemeName}://{Host}/{pinProjectid}/ProjectItem?parentFolderId={parentFolderId}&fileNameContains={fileNameContains}&orderBy={orderBy}&pageNo={pageNo}&pageSize={pageSize}</remarks> 
        public GetProjectItemsResponse GetProjectItemsSorted(
            int pinProjectId,
            int parentFolderId,
            int? pageNo,
            int? pageSize,
            string fileNameContains,
            int orderBy,
            int? PWUserId = 0,
            int? isPublished = 1,
            string SortBy = "OrdinalNumber",
            string SortOrder = "0",
            int shareMode = 0,
            bool isHyperlinkReq = false)
        {
            // Same as GetProjectItemsSortedForSubmittal, except that it calls ProjectItemResource
            // and sends no key1 or key2 parameters.
            try
            {
                string error = string.Empty;

                //// initialize documents object.
                Document[] docs = null;
                // These stay null only when the call fails; the guarded branches below assign both
                // on success.
                Folder[] folders = null;

                //// additional parameters
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", pinProjectId.ToString());
                // The parameter rules match the submittal variant: PWUserId only when non-zero,
                // start only when not null, and orderBy, SortBy and SortOrder always.
                parameters.Add("parentFolderId", parentFolderId.ToString());

                if (PWUserId.HasValue && PWUserId.Value != 0)
                {
                    parameters.Add("PWUserId", PWUserId.ToString());
                }

                if (fileNameContains != null)
                {
                    parameters.Add("start", fileNameContains.ToString());
                }

                parameters.Add("orderBy", orderBy.ToString());

                if (isPublished.HasValue)
                {
                    parameters.Add("isPublished", isPublished.ToString());
                }

                parameters.Add("SortBy", SortBy);
                parameters.Add("SortOrder", SortOrder);

                Dictionary<string, string> additionalHeaders = new Dictionary<string, string>();

                // The share header is sent only for shareMode 1, and HyperlinkReq only when true,
                // as in the submittal variant.
                if (shareMode == 1)
                {
                    additionalHeaders.Add("sharefolderprintorder", "true");
                }

                if (pageNo.HasValue)
                {
                    additionalHeaders.Add("Page", pageNo.ToString());
                }

                if (pageSize.HasValue)
                {
                    additionalHeaders.Add("PerPage", pageSize.ToString());
                }

                if (isHyperlinkReq)
                {
                    additionalHeaders.Add("HyperlinkReq", "true");
                }

                this.addPinProjectIDToHeader(additionalHeaders, "pinProjectId", pinProjectId.ToString());

                // Same resource as GetProjectItems, so only the extra sort parameters and optional
                // headers set this call apart.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectItemResource, "GET", null, parameters, additionalHeaders, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(response);

                        var projectItems = JsonConvert.DeserializeObject<ProjectItems>(text);

                        // A null body, or a null or empty list, gives a zero-length array instead
                        // of an exception, unlike in GetProjectItems.
                        if (projectItems != null)
                        {
                            if (projectItems.Documents != null && projectItems.Documents.Any())
                            {
                                docs = new Document[projectItems.Documents.Count()];
                            }
                            else
                            {
                                docs = new Document[0];
                            }

                            if (projectItems.Folders != null && projectItems.Folders.Any())
                            {
                                folders = new Folder[projectItems.Folders.Count()];
                            }
                            else
                            {
                                folders = new Folder[0];
                            }
                        }
                        else
                        {
                            docs = new Document[0];
                            folders = new Folder[0];
                        }
                        ////populate the total count                       
                        var newindex = 0;
                        // The loops copy in list order into slots starting at 0, and only when the
                        // list has items.
                        if (projectItems != null && projectItems.Documents != null && projectItems.Documents.Any())
                        {
                            foreach (var doc in projectItems.Documents)
                            {
                                docs[newindex++] = doc;
                            }
                        }

                        newindex = 0;
                        if (projectItems != null && projectItems.Folders != null && projectItems.Folders.Any())
                        {
                            foreach (var folder in projectItems.Folders)
                            {
                                folders[newindex++] = folder;
                            }
                        }

                    }

                    // Counts and paging come from response headers with the same defaults as the
                    // other listing methods. A non-numeric header makes int.Parse throw and sends
                    // the call into the catch block.
                    return new GetProjectItemsResponse()
                    {
                        Folders = folders,
                        Documents = docs,
                        DocumentCount = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["FileCount"]) ? -1 : int.Parse(response.Headers["FileCount"])) : -1,
                        ShortcutCount = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["ShortcutFileCount"]) ? 0 : int.Parse(response.Headers["ShortcutFileCount"])) : 0,
                        ChildDocumentUnpublishCount = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["ChildDocumentUnpublishCount"]) ? 0 : int.Parse(response.Headers["ChildDocumentUnpublishCount"])) : 0,
                        TotalUnpublishCount = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["TotalUnpublishCount"]) ? 0 : int.Parse(response.Headers["TotalUnpublishCount"])) : 0,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error)
                    };
                }
            }
            catch (Exception ex)
            {
                // Logged under the same tag as GetProjectItems, so these log entries do not say
                // which of the two methods failed.
                LogManager.Trace("JaldeRioWebApi.GetDocumentList", TraceCategoryType.ErrorApplication, ex.ToString());
                return new GetProjectItemsResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs after both returns.
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Gets the project items for folder linksearch.
        /// </summary>
        /// <param name="pinProjectId">The pin project id.</param>
        /// <param name="parentFolderId">The parent folder id.</param>
        /// <param name="pageNo">The page no.</param>
        /// <param name="pageSize">Size of the page.</param>
        /// <param name="fileNameContains">The file name contains.</param>
        /// <param name="orderBy">The order by.</param>
        /// <param name="PWUserId">The PW user id.</param>
        /// <param name="isPublished">The is published.</param>
        /// <param name="SortBy">The sort by.</param>
        /// <param name="SortOrder">The sort order.</param>
        /// <param name="shareMode">The share mode.</param>
        /// <param name="absolutePath">The absolute path.</param>
        /// <param name="isLastDoc">The is last doc.</param>
        /// <remarks>For praticular resource the schema would be:           
        /// {schemeName}://{Host}/{pinProjectid}/ProjectItem?parentFolderId={parentFolderId}&fileNameContains={fileNameContains}&orderBy={orderBy}&pageNo={pageNo}&pageSize={pageSize}</remarks> 
        public GetProjectItemsResponse GetProjectItemsForFolderLinksearch(
            int pinProjectId,
            int parentFolderId,
            int? pageNo,
            int? pageSize,
            string fileNameContains = "",
            int orderBy = 1,
            int? PWUserId = 0,
            int? isPublished = -1,
            string SortBy = "OrdinalNumber",
            string SortOrder = "0",
            int shareMode = 0,
            string absolutePath = "",
            int isLastDoc = 0)
        {
            // A variant of GetProjectItemsSorted for the folder link search endpoint. It adds
            // isLastDoc and absolutePath and has no hyperlink flag. Its defaults are an empty
            // filter, orderBy 1 and isPublished -1.
            try
            {
                string error = string.Empty;

                //// initialize documents object.
                Document[] docs = null;
                // These stay null only on failure, as in the other guarded variants.
                Folder[] folders = null;

                //// additional parameters
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", pinProjectId.ToString());
                parameters.Add("parentFolderId", parentFolderId.ToString());
                // PWUserId is sent only when it is not 0. The filter goes under "start" only when
                // not null, so the default empty string is still sent.
                if (PWUserId.HasValue && PWUserId.Value != 0)
                {
                    parameters.Add("PWUserId", PWUserId.ToString());
                }

                if (fileNameContains != null)
                {
                    parameters.Add("start", fileNameContains.ToString());
                }

                parameters.Add("orderBy", orderBy.ToString());

                if (isPublished.HasValue)
                {
                    // The default -1 is sent as the text "-1"; only an explicit null leaves
                    // isPublished out.
                    parameters.Add("isPublished", isPublished.ToString());
                }


                // isLastDoc is always sent, including the default 0.
                parameters.Add("isLastDoc", isLastDoc.ToString());

                // absolutePath is sent whenever it is not null, so the default empty string is
                // sent with an empty value.
                if (absolutePath != null)
                {
                    parameters.Add("absolutePath", absolutePath.ToString());
                }

                parameters.Add("SortBy", SortBy);
                parameters.Add("SortOrder", SortOrder);

                Dictionary<string, string> additionalHeaders = new Dictionary<string, string>();

                // Only shareMode 1 adds the share header. This method never sends HyperlinkReq.
                if (shareMode == 1)
                {
                    additionalHeaders.Add("sharefolderprintorder", "true");
                }

                if (pageNo.HasValue)
                {
                    additionalHeaders.Add("Page", pageNo.ToString());
                }

                if (pageSize.HasValue)
                {
                    additionalHeaders.Add("PerPage", pageSize.ToString());
                }

                this.addPinProjectIDToHeader(additionalHeaders, "pinProjectId", pinProjectId.ToString());

                // Calls the link search path directly instead of ProjectItemResource.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectItem/GetProjectItemsForFolderLinksearch", "GET", null, parameters, additionalHeaders, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string text = HttpHelper.GetText(response);

                        var projectItems = JsonConvert.DeserializeObject<ProjectItems>(text);

                        // A null body, or null or empty lists, gives zero-length arrays, so a
                        // successful result never has null Folders or Documents.
                        if (projectItems != null)
                        {
                            if (projectItems.Documents != null && projectItems.Documents.Any())
                            {
                                docs = new Document[projectItems.Documents.Count()];
                            }
                            else
                            {
                                docs = new Document[0];
                            }

                            if (projectItems.Folders != null && projectItems.Folders.Any())
                            {
                                folders = new Folder[projectItems.Folders.Count()];
                            }
                            else
                            {
                                folders = new Folder[0];
                            }
                        }
                        else
                        {
                            docs = new Document[0];
                            folders = new Folder[0];
                        }
                        ////populate the total count                       
                        var newindex = 0;
                        // Copies documents into slots starting at 0, then folders after the index
                        // reset below, as in the other variants.
                        if (projectItems != null && projectItems.Documents != null && projectItems.Documents.Any())
                        {
                            foreach (var doc in projectItems.Documents)
                            {
                                docs[newindex++] = doc;
                            }
                        }

                        newindex = 0;
                        if (projectItems != null && projectItems.Folders != null && projectItems.Folders.Any())
                        {
                            foreach (var folder in projectItems.Folders)
                            {
                                folders[newindex++] = folder;
                            }
                        }

                    }

                    // Header parsing and defaults match the other listing methods; a failed call
                    // leaves counts at -1 or 0 and ContentRange empty.
                    return new GetProjectItemsResponse()
                    {
                        Folders = folders,
                        Documents = docs,
                        DocumentCount = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["FileCount"]) ? -1 : int.Parse(response.Headers["FileCount"])) : -1,
                        ShortcutCount = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["ShortcutFileCount"]) ? 0 : int.Parse(response.Headers["ShortcutFileCount"])) : 0,
                        ChildDocumentUnpublishCount = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["ChildDocumentUnpublishCount"]) ? 0 : int.Parse(response.Headers["ChildDocumentUnpublishCount"])) : 0,
                        TotalUnpublishCount = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["TotalUnpublishCount"]) ? 0 : int.Parse(response.Headers["TotalUnpublishCount"])) : 0,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(error) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error) ? null : new Exception(error)
                    };
                }
            }
            catch (Exception ex)
            {
                // Logged under the GetDocumentList tag shared with GetProjectItems and
                // GetProjectItemsSorted.
                LogManager.Trace("JaldeRioWebApi.GetDocumentList", TraceCategoryType.ErrorApplication, ex.ToString());
                return new GetProjectItemsResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs after both returns, so InvokeDisposer is called on success and on failure.
                this.InvokeDisposer();
            }
        }
    }
}
