/*
 * Wraps several collaboration-service calls that list project documents and folders, read an
 * upload session and create a guest link. Each method follows the same path: it builds a
 * query-parameter dictionary and a custom-header dictionary, calls HttpHelper.InvokeService
 * against ExternalAPIs.CollaborationAPI, and treats an empty reason string as success. On success
 * the JSON body is deserialized into entity arrays, and paging and count values are read from
 * response headers. Any exception is logged and turned into a Failed response, and InvokeDisposer
 * runs in a finally block on every exit path. The methods share no state and can be called in any
 * order.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Entities;
using System.Diagnostics;
using System.Net.Http;

namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, IMellatiaWebApiRFI, IMellatiaWebApiPunch, IMellatiaWebApiPhoto
    {
        #region Public Methods

        /// <summary>
        /// Fetches one page of documents and folders under parentFolderId from the submittal
        /// endpoint, and returns them with paging and count values taken from the response headers.
        /// The call fails softly: on a service error Status is Failed and Error wraps the reason,
        /// with Folders and Documents left null. On an exception Status is Failed and Error is that
        /// exception. The parameters are split between the query string and the headers, so a new
        /// option must go into the right dictionary.
        /// </summary>
        public GetProjectItemsResponse GetProjectItemsSortedForSubmittal(int pinProjectId, int parentFolderId, int? pageNo, int? pageSize, string fileNameContains, int orderBy, int? PWUserId = 0, int? isPublished = 1,
            string SortBy = "OrdinalNumber", string SortOrder = "0", int shareMode = 0, bool isHyperlinkReq = false)
        {
            // Everything, including header parsing, sits inside the try so that a parse failure
            // also ends in a Failed response instead of escaping to the caller.
            try
            {
                // InvokeService fills this as an out value, and an empty or null reason is the
                // single test for success used all through the method.
                var reason = string.Empty;
                // Both arrays stay null when the call fails, so a failed result carries null
                // collections, while a successful call with no items carries empty arrays.
                Entities.Document[] lstDocuments = null;
                Entities.Folder[] lstFolders = null;

                // Query-string values; each entry is sent under its key as given, so the key
                // spelling must match what the endpoint reads.
                var parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", pinProjectId.ToString());
                parameters.Add("parentFolderId", parentFolderId.ToString());
                parameters.Add("key1", "");
                parameters.Add("key2", "");
                // A null or zero PWUserId leaves the key out altogether, so the default of 0 sends
                // no user filter.
                if (PWUserId.HasValue && PWUserId.Value != 0)
                    parameters.Add("PWUserId", PWUserId.ToString());
                // Only null omits the filter; an empty string is still sent as start with no
                // value.
                if (fileNameContains != null)
                    parameters.Add("start", fileNameContains.ToString());
                // orderBy, SortBy and SortOrder are always sent, so SortBy "OrdinalNumber" with
                // SortOrder "0" applies whenever the caller passes nothing.
                parameters.Add("orderBy", orderBy.ToString());
                // isPublished defaults to 1, and only an explicit null removes it from the query.
                if (isPublished.HasValue)
                    parameters.Add("isPublished", isPublished.ToString());
                parameters.Add("SortBy", SortBy);
                parameters.Add("SortOrder", SortOrder);

                // Paging and feature switches travel as request headers, not query values; for
                // example, pageNo 3 and pageSize 50 send Page: 3 and PerPage: 50. Only shareMode
                // equal to 1 adds the print-order header, and any other value is ignored.
                var customHeaders = new Dictionary<string, string>();
                //Share Folder Print Order
                if (shareMode == 1)
                    customHeaders.Add("sharefolderprintorder", "true");
                // A null pageNo or pageSize leaves the header out, so that paging value is left to
                // the service side.
                if (pageNo.HasValue)
                    customHeaders.Add("Page", pageNo.ToString());
                if (pageSize.HasValue)
                    customHeaders.Add("PerPage", pageSize.ToString());
                // HyperlinkReq is sent only when true; false is never sent explicitly.
                if (isHyperlinkReq)
                    customHeaders.Add("HyperlinkReq", "true");

                //This method will add pinProjectId to header after encrypting pinProjectId
                addPinProjectIDToHeader(customHeaders, "pinProjectId", pinProjectId.ToString());

                // The response is disposed when this using block ends, so every header read below
                // must stay inside it, as the return statement does.
                using (var response = new HttpHelper().InvokeService("/ProjectItem/GetProjectItemsForSubmittal", "GET", null, parameters, customHeaders, out reason, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is read and parsed only on success; on failure the arrays stay null
                    // and the body is never touched.
                    if (string.IsNullOrEmpty(reason))
                    {
                        var responseString = HttpHelper.GetText(response);
                        // JsonConvert yields null for a JSON null body, which the else branch
                        // below turns into empty arrays.
                        var objProjectItems = JsonConvert.DeserializeObject<ProjectItems>(responseString);
                        if (objProjectItems != null)
                        {
                            // Each array is sized to the exact item count before the copy loop
                            // fills it; for example, 4 documents give an array of length 4 filled
                            // at indexes 0 to 3. A null or empty collection gives a zero-length
                            // array.
                            lstDocuments = (objProjectItems.Documents != null && objProjectItems.Documents.Any()) ? new Entities.Document[objProjectItems.Documents.Count()] : new Entities.Document[0];
                            lstFolders = (objProjectItems.Folders != null && objProjectItems.Folders.Any()) ? new Entities.Folder[objProjectItems.Folders.Count()] : new Entities.Folder[0];
                        }
                        else
                        {
                            // A null deserialization result still yields empty, non-null arrays on
                            // a successful call.
                            lstDocuments = new Entities.Document[0];
                            lstFolders = new Entities.Folder[0];
                        }

                        // The shared index fills the document array first and is then reused for
                        // folders.
                        var ictDocumentIndex = 0;
                        if (objProjectItems != null && objProjectItems.Documents != null && objProjectItems.Documents.Any())
                            foreach (var document in objProjectItems.Documents)
                            {
                                lstDocuments[ictDocumentIndex++] = document;
                            }

                        // The index is reset so that folders start at slot 0 of their own array.
                        ictDocumentIndex = 0;
                        if (objProjectItems != null && objProjectItems.Folders != null && objProjectItems.Folders.Any())
                            foreach (var folder in objProjectItems.Folders)
                            {
                                lstFolders[ictDocumentIndex++] = folder;
                            }
                    }

                    // The result is built on both success and failure; each header read is guarded
                    // by reason, so a failed call never reads headers. DocumentCount and the page
                    // numbers fall back to -1, and the other counts fall back to 0. A header that
                    // is present but not a whole number makes int.Parse throw, which sends the
                    // call to the catch block and discards the items already parsed.
                    return new GetProjectItemsResponse
                    {
                        Folders = lstFolders,
                        Documents = lstDocuments,
                        DocumentCount = string.IsNullOrEmpty(reason)
                            ? string.IsNullOrEmpty(response.Headers["FileCount"]) ? -1 : int.Parse(response.Headers["FileCount"])
                            : -1,
                        ShortcutCount = string.IsNullOrEmpty(reason)
                           ? string.IsNullOrEmpty(response.Headers["ShortcutFileCount"]) ? 0 : int.Parse(response.Headers["ShortcutFileCount"])
                           : 0,
                        ChildDocumentUnpublishCount = string.IsNullOrEmpty(reason)
                            ? string.IsNullOrEmpty(response.Headers["ChildDocumentUnpublishCount"]) ? 0 : int.Parse(response.Headers["ChildDocumentUnpublishCount"])
                            : 0,
                        TotalUnpublishCount = string.IsNullOrEmpty(reason)
                            ? string.IsNullOrEmpty(response.Headers["TotalUnpublishCount"]) ? 0 : int.Parse(response.Headers["TotalUnpublishCount"])
                            : 0,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(reason)
                                ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])
                                : -1,
                            Next = string.IsNullOrEmpty(reason)
                                ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])
                                : -1,
                            Last = string.IsNullOrEmpty(reason)
                                ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])
                                : -1,
                            ContentRange = string.IsNullOrEmpty(reason)
                                ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]
                                : string.Empty
                        },
                        Status = string.IsNullOrEmpty(reason) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(reason) ? null : new Exception(reason)
                    };
                }
            }
            catch (Exception exception)
            {
                // Logs the full exception text, including the stack trace, under this method's tag
                // before building the failed result.
                LogManager.Trace("JaldeRioWebApi.GetProjectItemsSortedForSubmittal", TraceCategoryType.Error,
                    exception.ToString());
                // Only Status and Error are set here, so Folders and Documents are left unassigned
                // in this failed result.
                return new GetProjectItemsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exception
                };
            }
            finally
            {
                //To release the memory.
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// API to get project items sorted.
        /// </summary>
        public GetProjectItemsResponse GetProjectItemsSorted(int pinProjectId, int parentFolderId, int? pageNo, int? pageSize, string fileNameContains, int orderBy, int? PWUserId = 0, int? isPublished = 1,
            string SortBy = "OrdinalNumber", string SortOrder = "0", int shareMode = 0, bool isHyperlinkReq = false)
        {
            // The same flow as GetProjectItemsSortedForSubmittal, with the same soft-failure
            // result and the same header-derived counts and paging.
            try
            {
                var reason = string.Empty;
                Entities.Document[] lstDocuments = null;
                Entities.Folder[] lstFolders = null;

                // Unlike the submittal variant, no key1 or key2 entries are added; all other query
                // entries follow the same null and zero rules.
                var parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", pinProjectId.ToString());
                parameters.Add("parentFolderId", parentFolderId.ToString());
                if (PWUserId.HasValue && PWUserId.Value != 0)
                    parameters.Add("PWUserId", PWUserId.ToString());
                if (fileNameContains != null)
                    parameters.Add("start", fileNameContains.ToString());
                parameters.Add("orderBy", orderBy.ToString());
                if (isPublished.HasValue)
                    parameters.Add("isPublished", isPublished.ToString());
                parameters.Add("SortBy", SortBy);
                parameters.Add("SortOrder", SortOrder);

                // The headers are built exactly as in the submittal variant: print order only for
                // shareMode 1, paging only when given, and HyperlinkReq only when true.
                var customHeaders = new Dictionary<string, string>();
                //Share Folder Print Order
                if (shareMode == 1)
                    customHeaders.Add("sharefolderprintorder", "true");
                if (pageNo.HasValue)
                    customHeaders.Add("Page", pageNo.ToString());
                if (pageSize.HasValue)
                    customHeaders.Add("PerPage", pageSize.ToString());
                if (isHyperlinkReq)
                    customHeaders.Add("HyperlinkReq", "true");

                //This method will add pinProjectId to header after encrypting pinProjectId
                addPinProjectIDToHeader(customHeaders, "pinProjectId", pinProjectId.ToString());

                // The resource path comes from the class's ProjectItemResource member rather than
                // a literal, and the rest of the call matches the submittal variant.
                using (var response = new HttpHelper().InvokeService(ProjectItemResource, "GET", null, parameters, customHeaders, out reason, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is parsed only when reason is empty; otherwise both arrays remain
                    // null in the returned result.
                    if (string.IsNullOrEmpty(reason))
                    {
                        var responseString = HttpHelper.GetText(response);
                        var objProjectItems = JsonConvert.DeserializeObject<ProjectItems>(responseString);
                        if (objProjectItems != null)
                        {
                            // The arrays are sized to the item counts and then filled in order by
                            // the loops below, so the returned order matches the order of the JSON
                            // body.
                            lstDocuments = (objProjectItems.Documents != null && objProjectItems.Documents.Any()) ? new Entities.Document[objProjectItems.Documents.Count()] : new Entities.Document[0];
                            lstFolders = (objProjectItems.Folders != null && objProjectItems.Folders.Any()) ? new Entities.Folder[objProjectItems.Folders.Count()] : new Entities.Folder[0];
                        }
                        else
                        {
                            lstDocuments = new Entities.Document[0];
                            lstFolders = new Entities.Folder[0];
                        }

                        // The same index is used for documents and then reset for folders.
                        var ictDocumentIndex = 0;
                        if (objProjectItems != null && objProjectItems.Documents != null && objProjectItems.Documents.Any())
                            foreach (var document in objProjectItems.Documents)
                            {
                                lstDocuments[ictDocumentIndex++] = document;
                            }

                        ictDocumentIndex = 0;
                        if (objProjectItems != null && objProjectItems.Folders != null && objProjectItems.Folders.Any())
                            foreach (var folder in objProjectItems.Folders)
                            {
                                lstFolders[ictDocumentIndex++] = folder;
                            }
                    }

                    // Fallbacks match the submittal variant: -1 for DocumentCount and for the page
                    // numbers, 0 for the other counts, and an empty string for ContentRange. A
                    // non-numeric header value throws and ends in the catch block.
                    return new GetProjectItemsResponse
                    {
                        Folders = lstFolders,
                        Documents = lstDocuments,
                        DocumentCount = string.IsNullOrEmpty(reason)
                            ? string.IsNullOrEmpty(response.Headers["FileCount"]) ? -1 : int.Parse(response.Headers["FileCount"])
                            : -1,
                        ShortcutCount = string.IsNullOrEmpty(reason)
                           ? string.IsNullOrEmpty(response.Headers["ShortcutFileCount"]) ? 0 : int.Parse(response.Headers["ShortcutFileCount"])
                           : 0,
                        ChildDocumentUnpublishCount = string.IsNullOrEmpty(reason)
                            ? string.IsNullOrEmpty(response.Headers["ChildDocumentUnpublishCount"]) ? 0 : int.Parse(response.Headers["ChildDocumentUnpublishCount"])
                            : 0,
                        TotalUnpublishCount = string.IsNullOrEmpty(reason)
                            ? string.IsNullOrEmpty(response.Headers["TotalUnpublishCount"]) ? 0 : int.Parse(response.Headers["TotalUnpublishCount"])
                            : 0,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(reason)
                                ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])
                                : -1,
                            Next = string.IsNullOrEmpty(reason)
                                ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])
                                : -1,
                            Last = string.IsNullOrEmpty(reason)
                                ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])
                                : -1,
                            ContentRange = string.IsNullOrEmpty(reason)
                                ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]
                                : string.Empty
                        },
                        Status = string.IsNullOrEmpty(reason) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(reason) ? null : new Exception(reason)
                    };
                }
            }
            catch (Exception exception)
            {
                // Logs the exception under the tag shown here, then returns Failed with the
                // exception and no items.
                LogManager.Trace("JaldeRioWebApi.GetDocumentList", TraceCategoryType.Error,
                    exception.ToString());
                return new GetProjectItemsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exception
                };
            }
            finally
            {
                //To release the memory.
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Lists documents and folders from the folder link-search endpoint. Its defaults differ
        /// from the sorted variants: fileNameContains "" still sends an empty start, orderBy is 1,
        /// and isPublished is -1 and is sent. It adds isLastDoc and absolutePath, sends no
        /// HyperlinkReq header, and returns results with the same soft-failure and header-derived
        /// paging rules.
        /// </summary>
        public GetProjectItemsResponse GetProjectItemsForFolderLinksearch(int pinProjectId, int parentFolderId, int? pageNo, int? pageSize, string fileNameContains = "", int orderBy = 1, int? PWUserId = 0, int? isPublished = -1,
           string SortBy = "OrdinalNumber", string SortOrder = "0", int shareMode = 0, string absolutePath = "",
           int isLastDoc = 0)
        {
            // Any exception, including a header that is not a whole number, is caught below and
            // turned into a Failed response.
            try
            {
                var reason = string.Empty;
                Entities.Document[] lstDocuments = null;
                Entities.Folder[] lstFolders = null;

                // The same query dictionary pattern; the folder-print block adds filters on top of
                // the project and parent folder ids.
                var parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", pinProjectId.ToString());
                parameters.Add("parentFolderId", parentFolderId.ToString());

                #region for Folder Print

                // A null or zero PWUserId is omitted, as in the other methods.
                if (PWUserId.HasValue && PWUserId.Value != 0)
                    parameters.Add("PWUserId", PWUserId.ToString());

                // With the default "" the start key is still sent empty; only an explicit null
                // removes it.
                if (fileNameContains != null)
                    parameters.Add("start", fileNameContains.ToString());
                parameters.Add("orderBy", orderBy.ToString());
                if (isPublished.HasValue)
                    parameters.Add("isPublished", isPublished.ToString());
                // isLastDoc is always sent, with 0 by default.
                parameters.Add("isLastDoc", isLastDoc.ToString());

                // absolutePath defaults to "" and is therefore sent empty unless the caller passes
                // null.
                if (absolutePath != null)
                    parameters.Add("absolutePath", absolutePath.ToString());

                #endregion for Folder Print

                parameters.Add("SortBy", SortBy);
                parameters.Add("SortOrder", SortOrder);

                // Only print-order and paging headers are built here; there is no hyperlink switch
                // in this method.
                var customHeaders = new Dictionary<string, string>();
                if (shareMode == 1)
                    customHeaders.Add("sharefolderprintorder", "true");
                if (pageNo.HasValue)
                    customHeaders.Add("Page", pageNo.ToString());
                if (pageSize.HasValue)
                    customHeaders.Add("PerPage", pageSize.ToString());

                //This method will add pinProjectId to header after encrypting pinProjectId
                addPinProjectIDToHeader(customHeaders, "pinProjectId", pinProjectId.ToString());

                // Calls the link-search resource with the same GET arguments as the other listing
                // methods, and disposes the response after the return object is built.
                using (var response = new HttpHelper().InvokeService("/ProjectItem/GetProjectItemsForFolderLinksearch", "GET", null, parameters, customHeaders, out reason, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(reason))
                    {
                        var responseString = HttpHelper.GetText(response);
                        var objProjectItems = JsonConvert.DeserializeObject<ProjectItems>(responseString);
                        // A null body gives empty arrays, and a successful non-null body gives
                        // arrays sized to the item counts.
                        if (objProjectItems != null)
                        {
                            lstDocuments = (objProjectItems.Documents != null && objProjectItems.Documents.Any()) ? new Entities.Document[objProjectItems.Documents.Count()] : new Entities.Document[0];
                            lstFolders = (objProjectItems.Folders != null && objProjectItems.Folders.Any()) ? new Entities.Folder[objProjectItems.Folders.Count()] : new Entities.Folder[0];
                        }
                        else
                        {
                            lstDocuments = new Entities.Document[0];
                            lstFolders = new Entities.Folder[0];
                        }

                        // Documents are copied first, then the index is reset for folders.
                        var ictDocumentIndex = 0;
                        if (objProjectItems != null && objProjectItems.Documents != null && objProjectItems.Documents.Any())

                            foreach (var document in objProjectItems.Documents)
                            {
                                lstDocuments[ictDocumentIndex++] = document;
                            }

                        ictDocumentIndex = 0;
                        if (objProjectItems != null && objProjectItems.Folders != null && objProjectItems.Folders.Any())
                            foreach (var folder in objProjectItems.Folders)
                            {
                                lstFolders[ictDocumentIndex++] = folder;
                            }
                    }

                    // Counts and paging are read from headers only on success, with the same -1
                    // and 0 fallbacks as the other listing methods.
                    return new GetProjectItemsResponse
                    {
                        Folders = lstFolders,
                        Documents = lstDocuments,
                        DocumentCount = string.IsNullOrEmpty(reason)
                            ? string.IsNullOrEmpty(response.Headers["FileCount"]) ? -1 : int.Parse(response.Headers["FileCount"])
                            : -1,
                        ShortcutCount = string.IsNullOrEmpty(reason)
                         ? string.IsNullOrEmpty(response.Headers["ShortcutFileCount"]) ? 0 : int.Parse(response.Headers["ShortcutFileCount"])
                         : 0,
                        ChildDocumentUnpublishCount = string.IsNullOrEmpty(reason)
                            ? string.IsNullOrEmpty(response.Headers["ChildDocumentUnpublishCount"]) ? 0 : int.Parse(response.Headers["ChildDocumentUnpublishCount"])
                            : 0,
                        TotalUnpublishCount = string.IsNullOrEmpty(reason)
                            ? string.IsNullOrEmpty(response.Headers["TotalUnpublishCount"]) ? 0 : int.Parse(response.Headers["TotalUnpublishCount"])
                            : 0,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(reason)
                                ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])
                                : -1,
                            Next = string.IsNullOrEmpty(reason)
                                ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])
                                : -1,
                            Last = string.IsNullOrEmpty(reason)
                                ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])
                                : -1,
                            ContentRange = string.IsNullOrEmpty(reason)
                                ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]
                                : string.Empty
                        },
                        Status = string.IsNullOrEmpty(reason) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(reason) ? null : new Exception(reason)
                    };
                }
            }
            catch (Exception exception)
            {
                // Logs and returns a Failed response holding the exception, with no items set.
                LogManager.Trace("JaldeRioWebApi.GetDocumentList", TraceCategoryType.Error,
                    exception.ToString());
                return new GetProjectItemsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exception
                };
            }
            finally
            {
                //To release the memory.
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Lists only the child folders of parentFolderId, with paging read from headers. The body
        /// is a bare JSON array of folders, not a ProjectItems object, so no documents or counts
        /// are returned. On failure the folders stay null and the page numbers are -1.
        /// </summary>
        public GetFolderListResponse GetChildFoldersSorted(int pinProjectId, int parentFolderId, int? pageNo, int? pageSize, string fileNameContains,
            int orderBy, int? PWUserId = 0, int? isPublished = 1,
            string SortBy = "OrdinalNumber", string SortOrder = "0", int shareMode = 0, bool isHyperlinkReq = false)
        {
            // The try covers header parsing as well, so a malformed page header ends in the catch
            // block.
            try
            {
                var reason = string.Empty;
                Entities.Folder[] lstFolders = null;

                // IsFolderMenu is always sent as "Y" in addition to the usual project, folder,
                // filter and sort entries.
                var parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", pinProjectId.ToString());
                parameters.Add("parentFolderId", parentFolderId.ToString());
                parameters.Add("IsFolderMenu", "Y");
                // The same omission rules as the other listing methods: a null or zero PWUserId
                // and a null filter are left out.
                if (PWUserId.HasValue && PWUserId.Value != 0)
                    parameters.Add("PWUserId", PWUserId.ToString());
                if (fileNameContains != null)
                    parameters.Add("start", fileNameContains.ToString());
                parameters.Add("orderBy", orderBy.ToString());
                if (isPublished.HasValue)
                    parameters.Add("isPublished", isPublished.ToString());

                parameters.Add("SortBy", SortBy);
                parameters.Add("SortOrder", SortOrder);

                // The headers follow the sorted variants, including HyperlinkReq when requested.
                var customHeaders = new Dictionary<string, string>();
                //Share Folder Print Order
                if (shareMode == 1)
                    customHeaders.Add("sharefolderprintorder", "true");
                if (pageNo.HasValue)
                    customHeaders.Add("Page", pageNo.ToString());
                if (pageSize.HasValue)
                    customHeaders.Add("PerPage", pageSize.ToString());
                if (isHyperlinkReq)
                    customHeaders.Add("HyperlinkReq", "true");

                //This method will add pinProjectId to header after encrypting pinProjectId
                addPinProjectIDToHeader(customHeaders, "pinProjectId", pinProjectId.ToString());

                // Calls the child-folder resource; the response must stay open for the header
                // reads in the return below.
                using (var response = new HttpHelper().InvokeService("/ProjectItem/GetChildFolders", "GET", null, parameters, customHeaders, out reason, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(reason))
                    {
                        var responseString = HttpHelper.GetText(response);
                        // The body is deserialized as a list of folders, so a body shaped as
                        // documents plus folders would not fit this type.
                        var lstTMPFolders = JsonConvert.DeserializeObject<List<Entities.Folder>>(responseString);
                        // A null or empty list gives a zero-length array; otherwise the list is
                        // copied to an array in its original order.
                        if (lstTMPFolders != null && lstTMPFolders.Any())
                        {
                            lstFolders = lstTMPFolders.ToArray();
                        }
                        else
                        {
                            lstFolders = new Entities.Folder[0];
                        }
                    }
                    // Only folders and page range are returned; a failed call leaves folders null
                    // and sets Previous, Next and Last to -1, with ContentRange empty.
                    return new GetFolderListResponse
                    {
                        folders = lstFolders,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(reason)
                                ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])
                                : -1,
                            Next = string.IsNullOrEmpty(reason)
                                ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])
                                : -1,
                            Last = string.IsNullOrEmpty(reason)
                                ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])
                                : -1,
                            ContentRange = string.IsNullOrEmpty(reason)
                                ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]
                                : string.Empty
                        },
                        Status = string.IsNullOrEmpty(reason) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(reason) ? null : new Exception(reason)
                    };
                }
            }
            catch (Exception exception)
            {
                // Logs the exception and returns a Failed folder response without folders or
                // paging.
                LogManager.Trace("JaldeRioWebApi.GetDocumentList", TraceCategoryType.Error,
                    exception.ToString());
                return new GetFolderListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exception
                };
            }
            finally
            {
                //To release the memory.
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Reads one upload session by id from the upload-session endpoint, with no custom headers
        /// and no project id header. It returns the deserialized session object, or null when the
        /// call fails or the body is JSON null.
        /// </summary>
        public GetTMPDocumentUploadSessionResponse GetSessionDetail(int sessionID)
        {
            // Exceptions from the call or from deserialization are converted into a Failed
            // response below.
            try
            {
                // reason is filled by InvokeService; pendingItems stays null unless a successful
                // call returns a non-null session.
                var reason = string.Empty;
                TMPProjectDocumentUploadSession pendingItems = null;

                // SessionID carries the requested id, and both flag entries are always sent with
                // the value "true".
                var parameters = new Dictionary<string, string>();
                parameters.Add("SessionID", sessionID.ToString());
                parameters.Add("ModuleType", "true");
                parameters.Add("ModuleType2", "true");
                // Passes null for the custom headers, unlike the project-item methods, so no
                // encrypted pinProjectId header is added.
                using (var response = new HttpHelper().InvokeService("/ProjectDocumentUpload/GetCurrentUploadSessionData", "GET", null, parameters, null, out reason, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is parsed only on success; on failure Documents in the result is
                    // null.
                    if (string.IsNullOrEmpty(reason))
                    {
                        var responseString = HttpHelper.GetText(response);
                        var objTMPProjectDocumentUploadSession = JsonConvert.DeserializeObject<TMPProjectDocumentUploadSession>(responseString);
                        // A null deserialization result leaves pendingItems null, so a successful
                        // call can still return no session.
                        pendingItems = objTMPProjectDocumentUploadSession != null
                            ? objTMPProjectDocumentUploadSession
                            : null;
                    }


                    // Status and Error depend only on reason; a null session with Status Success
                    // means the service answered but returned nothing.
                    return new GetTMPDocumentUploadSessionResponse
                    {
                        Documents = pendingItems,
                        Status = string.IsNullOrEmpty(reason) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(reason) ? null : new Exception(reason)
                    };
                }

            }
            catch (Exception exception)
            {
                // Logs the exception under the tag shown here and returns a Failed response with
                // no session.
                LogManager.Trace("JaldeRioWebApi.GetPendingItemsCount", TraceCategoryType.Error,
                    exception.ToString());
                return new GetTMPDocumentUploadSessionResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exception
                };
            }
            finally
            {
                //To release the memory.
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Posts a request that creates a guest entry for a project from an email and an object
        /// link, with optional contact, expiry and expired flag. The response body is never read,
        /// so success means only that InvokeService reported no reason. Exceptions are logged and
        /// returned as a Failed result.
        /// </summary>
        public GetRENTANOProjectGuestUserResponse CreateGuestProject(int pinProjectId, string emailId, string objectLinkKey, string objectLink, int? pWContactId = null, DateTime? expiryDate = null, bool isExpired = false)
        {
            // Any exception raised while building or sending the request ends in the catch block.
            try
            {
                var reason = string.Empty;
                // emailId, objectLinkKey and objectLink are always added, even when null, and go
                // out with whatever values the caller passes.
                var parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", pinProjectId.ToString());
                parameters.Add("emailId", emailId);
                parameters.Add("objectLinkKey", objectLinkKey);
                parameters.Add("objectLink", objectLink);

                // A contact id is sent only when one is given.
                if (pWContactId != null)
                    parameters.Add("pWContactId", pWContactId.ToString());

                // The expiry date is formatted by DateTime's default ToString, which follows the
                // current culture, so the text the service receives depends on the machine's
                // culture settings.
                if (expiryDate != null)
                    parameters.Add("expiryDate", expiryDate.ToString());


                // Only true is sent; false leaves the key out entirely.
                if (isExpired == true)
                    parameters.Add("isExpired", "true");



                // The encrypted project id header is the only custom header on this POST.
                var customHeaders = new Dictionary<string, string>();
                addPinProjectIDToHeader(customHeaders, "pinProjectId", pinProjectId.ToString());
                // Sends the request as a POST with a null body argument and the values in the
                // parameter dictionary, using the class's RENTANOGuestUserLinkResource path.
                using (var response = new HttpHelper().InvokeService(RENTANOGuestUserLinkResource, "POST", null, parameters, customHeaders, out reason, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Only the outcome is reported: Success when reason is empty, otherwise Failed
                    // with reason wrapped in an Exception.
                    return new GetRENTANOProjectGuestUserResponse
                    {
                        Status = string.IsNullOrEmpty(reason) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(reason) ? null : new Exception(reason)
                    };
                }

            }
            catch (Exception exception)
            {
                // Logs the exception text under this method's tag before returning the failed
                // result.
                LogManager.Trace("JaldeRioWebApi.CreateGuestProject", TraceCategoryType.Error,
                    exception.ToString());
                return new GetRENTANOProjectGuestUserResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exception
                };
            }
            finally
            {
                // Runs on both the success and the failure paths, after the return value has been
                // built.
                this.InvokeDisposer();
            }
        }
        #endregion
    }
}
