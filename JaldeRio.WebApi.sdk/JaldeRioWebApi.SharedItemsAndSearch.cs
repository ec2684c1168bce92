/*
 * Client methods that call a remote collaboration service over HTTP for shared project items,
 * shared photo albums, document removal, download links, document export, search and saved search
 * criteria. Most methods fill one or two string dictionaries, call HttpHelper.InvokeService with
 * ExternalAPIs.CollaborationAPI, and read the body with HttpHelper.GetText only when the out error
 * string comes back empty, then deserialize it with Json.NET. Paged calls also turn the
 * Previous-Page, Next-Page, Max-Page and Content-Range response headers into a PageRange.
 * Exceptions are logged and mostly become a Failed response; Search and GetSearchedPhotosIDs
 * return null instead, and EnqueueForSolr returns nothing. Every method calls InvokeDisposer in
 * its finally block.
 */
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        /// <summary>
        /// Lists the folders, documents and share users under parentFolderId for a shared project,
        /// one page at a time. On success Status is Success with the arrays filled. On a service
        /// error the arrays stay null and Error wraps sErrMsg. If the service flags the project as
        /// deleted, the method returns early with only the deleted flags and a Failed status.
        /// </summary>
        public GetSharedProjectItemsResponse GetSharedProjectItems(int pinProjectId, int parentFolderId
            , Int32? pageNo, Int32? pageSize, string fileNameContains = "", int orderBy = 1, Int32? isPublished = 1
            , string SortBy = "", string SortOrder = "0", int UserId = 0, bool isOwner = false)
        {
            // Declared outside the try so the catch block can also report them; isFolderDeleted is
            // never changed in this method and is always returned as 0.
            int isProjectDeleted = 0;
            int isFolderDeleted = 0;
            try
            {
                string sErrMsg = string.Empty;
                Entities.Document[] Documents = null;
                Entities.Folder[] Folders = null;
                ShareUserDetails users = null;

                // This dictionary goes in InvokeService's fourth argument and carries the filter
                // values; the paging and sorting values go in the fifth argument, d, built below.
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("pinProjectId", pinProjectId.ToString());
                headers.Add("parentFolderId", parentFolderId.ToString());
                // The name filter is sent under the key "start". The default "" is still added;
                // only a null caller value leaves the key out.
                if (fileNameContains != null)
                {
                    headers.Add("start", fileNameContains.ToString());
                }
                headers.Add("orderBy", orderBy.ToString());
                // A null isPublished leaves the key out, so the service applies its own default;
                // the parameter's default of 1 sends "1".
                if (isPublished != null)
                {
                    headers.Add("isPublished", isPublished.ToString());
                }
                headers.Add("UserId", UserId.ToString());
                headers.Add("isOwner", isOwner.ToString());

                Dictionary<string, string> d = new Dictionary<string, string>();
                // A null page number or page size leaves the key out. Otherwise the nullable's
                // ToString gives the plain number, e.g. pageNo 2 gives "2".
                if (pageNo != null && pageNo.HasValue)
                {
                    d.Add("Page", pageNo.ToString());
                }

                if (pageSize != null && pageSize.HasValue)
                {
                    d.Add("PerPage", pageSize.ToString());
                }
                // SortBy and SortOrder are always sent, even when empty, with SortOrder defaulting
                // to "0".
                d.Add("SortBy", SortBy);
                d.Add("SortOrder", SortOrder);

                // Adds the project id to d under the key pinProjectId through the shared helper,
                // alongside the paging values.
                addPinProjectIDToHeader(d, "pinProjectId", pinProjectId.ToString());

                // The using block disposes the HTTP response once the return object is built,
                // before the finally block runs InvokeDisposer.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectItemShareResource, "GET", null, headers, d, out sErrMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // An empty sErrMsg is the only success test; the body is read and parsed only
                    // then.
                    if (String.IsNullOrEmpty(sErrMsg))
                    {
                        string EntityString = HttpHelper.GetText(response);
                        SharedProjectItems result = JsonConvert.DeserializeObject<SharedProjectItems>(EntityString);
                        // A deleted project stops processing here: the caller gets Failed with
                        // isProjectDeleted set to 1, but no Error, no items and no PageRange.
                        if(result.isProjectDeleted == 1)
                        {
                            isProjectDeleted = 1;
                           return new GetSharedProjectItemsResponse
                            {
                                isProjectDeleted=isProjectDeleted,
                                isFolderDeleted = isFolderDeleted,
                                Status = ResponseStatus.Failed,
                            }; 
                        }
                        // Each array is sized from Count() of the deserialized collection and
                        // stays null when the service omitted that collection, so callers must
                        // tell null (absent) apart from an empty array.
                        if (result.Documents != null)
                        {
                            Documents = new Entities.Document[result.Documents.Count()];
                        }
                        if (result.Folders != null)
                        {
                            Folders = new Entities.Folder[result.Folders.Count()];
                        }
                        {
                            // The same counter i is reused for both copies, so it is reset to 0
                            // before the folder loop. Each array is filled in the order the
                            // service returned the items.
                            int i = 0;
                            if (result.Documents != null)
                            {
                                foreach (var item in result.Documents)
                                {
                                    Documents[i++] = item;
                                }
                            }
                            i = 0;
                            if (result.Folders != null)
                            {
                                foreach (var item in result.Folders)
                                {
                                    Folders[i++] = item;
                                }
                            }
                            // Share user details are copied as-is from the parsed result and may
                            // be null.
                            users = result.ShareUserDetails;
                        }
                    }
                    // Each page number is parsed from its response header and becomes -1 when the
                    // call failed or the header is missing or empty. For example, Next-Page "3"
                    // gives Next = 3, and no Max-Page header gives Last = -1. A non-numeric header
                    // makes int.Parse throw, which lands in the catch below.
                    return new GetSharedProjectItemsResponse
                    {
                        Folders = Folders,
                        Documents = Documents,
                        Users = users,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(sErrMsg) ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(sErrMsg) ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(sErrMsg) ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(sErrMsg) ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"] : string.Empty,
                        },
                        Status = String.IsNullOrEmpty(sErrMsg) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(sErrMsg) ? null : new Exception(sErrMsg)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDocumentList", TraceCategoryType.General, ex.ToString());
                // Any exception, including a parse or deserialization error, becomes a Failed
                // response that carries the exception. The deleted flags are still returned, with
                // whatever values they held when the exception was raised.
                return new GetSharedProjectItemsResponse
                {
                    isProjectDeleted= isProjectDeleted,
                    isFolderDeleted=isFolderDeleted,
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }
            finally
            {
                // Runs on every exit path, after the return value has been built.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Lists the photos and sub-albums of one shared album page by page. It follows the same
        /// request, parse and PageRange pattern as GetSharedProjectItems, but without a
        /// deleted-project check.
        /// </summary>
        public GetProjectPhotoItemResponse GetSharedAlbumImageDetails(int pinProjectId, int parentAlbumId, Int32? pageNo, Int32? pageSize)
        {
            try
            {
                string sErrMsg = string.Empty;
                Photo[] lsImages = null;
                PhotosAlbum[] lsAlbums = null;

                Dictionary<string, string> headers = new Dictionary<string, string>();
                // These filter keys are ProjectID and albumID, while d still gets the project id
                // under pinProjectId through the helper below.
                headers.Add("ProjectID", pinProjectId.ToString());
                headers.Add("albumID", parentAlbumId.ToString());

                Dictionary<string, string> d = new Dictionary<string, string>();
                if (pageNo != null && pageNo.HasValue)
                {
                    d.Add("Page", pageNo.ToString());
                }

                if (pageSize != null && pageSize.HasValue)
                {
                    d.Add("PerPage", pageSize.ToString());
                }

                addPinProjectIDToHeader(d, "pinProjectId", pinProjectId.ToString());

                // The resource path is a fixed literal here instead of a class member.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectItemShare/GetSharedAlbumImageDetails", "GET", null, headers, d, out sErrMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(sErrMsg))
                    {
                        string EntityString = HttpHelper.GetText(response);
                        ProjectAlbumItems result = JsonConvert.DeserializeObject<ProjectAlbumItems>(EntityString);
                        // One counter serves both copies: it starts at 0 for images and is reset
                        // before the albums. A collection that is missing from the JSON leaves its
                        // array null.
                        int i = 0;
                        if (result.Images != null)
                        {
                            lsImages = new Photo[result.Images.Count()];
                            foreach (var item in result.Images)
                            {
                                lsImages[i++] = item;
                            }
                        }

                        if (result.Albums != null)
                        {
                            lsAlbums = new PhotosAlbum[result.Albums.Count()];
                            i = 0;
                            foreach (var item in result.Albums)
                            {
                                lsAlbums[i++] = item;
                            }
                        }
                    }
                    // PageRange is built the same way as in GetSharedProjectItems: headers are
                    // parsed to ints, and -1 is used on error or when a header is absent.
                    return new GetProjectPhotoItemResponse
                    {
                        Images = lsImages,
                        Albums = lsAlbums,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(sErrMsg) ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(sErrMsg) ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(sErrMsg) ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(sErrMsg) ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"] : string.Empty,
                        },
                        Status = String.IsNullOrEmpty(sErrMsg) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(sErrMsg) ? null : new Exception(sErrMsg)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDocumentList", TraceCategoryType.General, ex.ToString());
                // On an exception, Images, Albums and PageRange are left unset and only Status and
                // Error are filled.
                return new GetProjectPhotoItemResponse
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
        /// Removes documents in one of two modes and reports how many were deleted, or which
        /// documents the service returned, plus the ids whose deletion failed. Without a selection
        /// parameter it POSTs the docList to the project document resource. With one, it POSTs the
        /// selection to the select-all operation and ignores docList.
        /// </summary>
        public RemoveDocsRENTANOResponse RemoveDocsRENTANO(IEnumerable<Document> docList, int pinProjectId, SelectionParam objSelectioParam = null)
        {
            try
            {
                string sErrMsg = string.Empty;
                string body = "";
                string path = "";
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // List mode: the project id goes in the filter headers and the body is the
                // serialized document list.
                if (objSelectioParam == null)
                {
                    headers.Add("pinProjectId", pinProjectId.ToString());

                    body = JsonConvert.SerializeObject(docList);
                    path = ProjectDocumentResource;
                }
                else
                {
                    // Selection mode sends targetFolderId "0" and does not put pinProjectId in the
                    // filter headers; the project id can still reach the service through
                    // responseHeaders below.
                    headers.Add("targetFolderId", "0");
                    body = JsonConvert.SerializeObject(objSelectioParam);
                    path = "/ProjectDocument/SelectAllOperation";
                }
                

                Dictionary<string, string> responseHeaders = null;
                // The project id is added only for a positive pinProjectId; for 0 or a negative
                // value, null is passed as InvokeService's fifth argument.
                if(pinProjectId>0)
                {
                    responseHeaders = new Dictionary<string, string>();
                    addPinProjectIDToHeader(responseHeaders, "pinProjectId", pinProjectId.ToString());
                }

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(path, "POST", body, headers, responseHeaders, out sErrMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    IList<Document> documents = null;
                    // result stays -1 when the call failed, so DocumentsDeleted is -1 and
                    // Documents is null in that case.
                    int result = -1;
                    if (response != null && String.IsNullOrEmpty(sErrMsg))
                    {
                        string EntityString = HttpHelper.GetText(response);
                        // Reads the body in one of three ways. A plain integer such as "5" becomes
                        // the deleted count and Documents stays null. A body starting with "["
                        // fails TryParse and is set back to -1, so it is parsed as a document
                        // list. Any other non-numeric body, including an empty one, leaves the 0
                        // that TryParse writes on failure, so DocumentsDeleted is 0.
                        if (!int.TryParse(EntityString, out result) && EntityString.StartsWith("["))
                        {
                            result = -1;
                        }
                        // Only the -1 case deserializes documents; Documents in the response is
                        // filled solely when result is -1 and a list was parsed.
                        if (result == -1)
                        {
                            if (!string.IsNullOrEmpty(EntityString))
                            {
                                documents = JsonConvert.DeserializeObject<List<Document>>(EntityString);
                            }
                            else
                            {
                                documents = new List<Document>();
                            }
                        }
                    }

                   // The Failed-Deletion response header is read whatever the status of the call.
                   string failedDocsId = response.GetResponseHeader("Failed-Deletion").ToString();
                    List<string> failedDocs = new List<string>();
                    if (!string.IsNullOrEmpty(failedDocsId))
                    {
                        // A comma-separated header such as "12,15" becomes the strings "12" and
                        // "15". The ids are not converted to numbers or trimmed, and a missing or
                        // empty header gives an empty list, never null.
                        var arrayVals = failedDocsId.Split(',');
                        if (arrayVals != null && arrayVals.Any())
                        { 
                            failedDocs = arrayVals.ToList();
                        }
                    }

                    // Status depends only on sErrMsg, so a successful call can still list ids in
                    // FailedDocsId.
                    return new RemoveDocsRENTANOResponse
                    {
                        DocumentsDeleted = result,

                        FailedDocsId = failedDocs,
                        Documents = (result == -1) ? (documents != null ? documents.ToArray() : null) : null,

                        Status = String.IsNullOrEmpty(sErrMsg) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(sErrMsg) ? null : new Exception(sErrMsg)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.RemoveDocsRENTANO", TraceCategoryType.General, ex.ToString());
                return new RemoveDocsRENTANOResponse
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
        /// POSTs the serialized queue entry to SolrQueueResource and returns nothing to the caller.
        /// The response goes into the class-level response member instead of a local, and sErrMsg
        /// is not checked.
        /// </summary>
        public void EnqueueForSolr(SolrQueue objSolrQueue)
        {
            try
            {
                string sErrMsg = string.Empty;
                string body = JsonConvert.SerializeObject(objSolrQueue);
                response = new HttpHelper(3, "").InvokeService(SolrQueueResource, "POST", body, null, null, out sErrMsg, 2, true, ExternalAPIs.CollaborationAPI);
            }
            catch (Exception ex)
            {
                // Exceptions are only traced; the caller gets no signal of failure.
                LogManager.Trace("JaldeRioWebApi.CreateLinkRecipient", TraceCategoryType.General, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
        }
        /// <summary>
        /// Fetches the share-link data for the link identified by Key. Page and PerPage are always
        /// sent, with defaults of 1 and 10.
        /// </summary>
        public ShareLinkDataResponse GetDownloadItems(string Key, Int32 pageNo = 1, Int32 paramPageSize = 10)
        {
            try
            {
                string sErrMsg = string.Empty;
                ShareLinkData Folders = null;
                UserInfo users = null;

                Dictionary<string, string> headers = new Dictionary<string, string>();
                // The link key travels as a filter value under "Key"; a null Key is added as is.
                headers.Add("Key", Key);

                Dictionary<string, string> d = new Dictionary<string, string>();
                d.Add("Page", pageNo.ToString());
                d.Add("PerPage", paramPageSize.ToString());
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Download/GetDownloadItems", "GET", null, headers, d, out sErrMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(sErrMsg))
                    {
                        string EntityString = HttpHelper.GetText(response);
                        ShareLinkData result = JsonConvert.DeserializeObject<ShareLinkData>(EntityString);
                        // The whole deserialized body becomes ShareDetails. Senderdetails stays
                        // null because users is never assigned in this method.
                        Folders = result;
                    }
                    return new ShareLinkDataResponse
                    {
                        Status = String.IsNullOrEmpty(sErrMsg) ? ResponseStatus.Success : ResponseStatus.Failed,
                        ShareDetails = Folders,
                        Senderdetails = users,
                        Error = string.IsNullOrEmpty(sErrMsg) ? null : new Exception(sErrMsg)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDownloadItems", TraceCategoryType.General, ex.ToString());
                return new ShareLinkDataResponse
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
        /// Same request as GetDownloadItems, but against the GetDownloadItemsO resource, and the
        /// body is parsed as a JSON array of DownloadItems instead of one ShareLinkData.
        /// </summary>
        public GetDownloadItemResponse GetDownloadItemsO(string Key, Int32 pageNo = 1, Int32 paramPageSize = 10)
        {
            try
            {
                string sErrMsg = string.Empty;
                IEnumerable<DownloadItems> Items = null;
                UserInfo users = null;

                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("Key", Key);

                Dictionary<string, string> d = new Dictionary<string, string>();
                d.Add("Page", pageNo.ToString());
                d.Add("PerPage", paramPageSize.ToString());
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Download/GetDownloadItemsO", "GET", null, headers, d, out sErrMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(sErrMsg))
                    {
                        string EntityString = HttpHelper.GetText(response);
                        // The body is expected to be a JSON array; Json.NET builds the IEnumerable
                        // from it.
                        IEnumerable<DownloadItems> result = JsonConvert.DeserializeObject<IEnumerable<DownloadItems>>(EntityString);
                        Items = result;
                    }
                    // ObjectLinkItems is materialized with ToList and stays null on failure;
                    // Senderdetails is always null here.
                    return new GetDownloadItemResponse
                    {
                        Status = String.IsNullOrEmpty(sErrMsg) ? ResponseStatus.Success : ResponseStatus.Failed,
                        ObjectLinkItems = Items != null ? Items.ToList() : null,
                        Senderdetails = users,
                        Error = string.IsNullOrEmpty(sErrMsg) ? null : new Exception(sErrMsg)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDownloadItems", TraceCategoryType.General, ex.ToString());
                return new GetDownloadItemResponse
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
        /// Asks the project document resource for an export of one folder and returns the URL the
        /// service sends back.
        /// </summary>
        public ExportProjectResponse ExportDocuments(int projectID, int folderID, int includeUnpublished = 0, string SortBy = "OrdinalNumber", string SortOrder = "0")
        {
            try
            {
                string sErrMsg = string.Empty;
                string URL = string.Empty;
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("projectID", projectID.ToString());
                headers.Add("folderID", folderID.ToString());
                headers.Add("includeUnpublished", includeUnpublished.ToString());
                // The filter keys are positional: key2 to key5 go out empty, key6 carries SortBy
                // (default "OrdinalNumber") and key7 carries SortOrder (default "0").
                headers.Add("key2", string.Empty);
                headers.Add("key3", string.Empty);
                headers.Add("key4", string.Empty);
                headers.Add("key5", string.Empty);
                headers.Add("key6", SortBy);
                headers.Add("key7", SortOrder);

                Dictionary<string, string> d = new Dictionary<string, string>();
                // Unlike the other methods, the project id is added to d under the key
                // "projectID".
                addPinProjectIDToHeader(d, "projectID", projectID.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentResource, "GET", null, headers, d, out sErrMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(sErrMsg))
                    {
                        string EntityString = HttpHelper.GetText(response);
                        // The body is a JSON string literal, so it is deserialized to string to
                        // remove the quotes and escapes; URL stays empty when the call failed.
                        string result = JsonConvert.DeserializeObject<string>(EntityString);
                        URL = result;
                    }
                    return new ExportProjectResponse
                    {
                        URL = URL,
                        Status = String.IsNullOrEmpty(sErrMsg) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(sErrMsg) ? null : new Exception(sErrMsg)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ExportDocuments", TraceCategoryType.General, ex.ToString());
                return new ExportProjectResponse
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
        /// Runs a global search by POSTing the criteria together with the caller's context
        /// dictionary. It returns the parsed GlobalSearchEntity with a PageRange from the response
        /// headers, or null when the body is empty or any exception occurs. There is no Status
        /// field, so callers can only test for null.
        /// </summary>
        public GlobalSearchEntity Search(SearchCriteria objSearchCriteria, IDictionary<string, string> context)
        {
            GlobalSearchEntity searchResult = null;
            try
            {
                SearchEntity objSearchEntity = new SearchEntity();
                objSearchEntity.Criteria = objSearchCriteria;
                // The caller's context dictionary is sent to the service inside the body as Items.
                objSearchEntity.Items = context;

                string last = string.Empty;
                string body = JsonConvert.SerializeObject(objSearchEntity);
                // The out error string here is named last; it is not checked before the body is
                // read, only when the page headers are built.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Search/Search", "POST", body, null, null, out last, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    string EntityString = HttpHelper.GetText(response);

                    // Created this temp fix as the JSON response contains a string which is having "<uZ" in it and the DeseriaLIZED string fails
                    if(EntityString.Contains("<u    Z"))
                    {
                        EntityString = EntityString.Replace("<u    Z", "<u");
                    }

                    // Each form "<u" followed by zero to four spaces and then "Z" is collapsed to
                    // "<u" before parsing. Each Contains check only skips a Replace that would
                    // change nothing.
                    if (EntityString.Contains("<u   Z"))
                    {
                        EntityString = EntityString.Replace("<u   Z", "<u");
                    }

                    if (EntityString.Contains("<u  Z"))
                    {
                        EntityString = EntityString.Replace("<u  Z", "<u");
                    }

                    if (EntityString.Contains("<u Z"))
                    {
                        EntityString = EntityString.Replace("<u Z", "<u");
                    }

                    if (EntityString.Contains("<uZ"))
                    {
                        EntityString = EntityString.Replace("<uZ", "<u");
                    }

                    // An empty body leaves searchResult null. Any other body is deserialized, and
                    // the PageRange computed from the headers then replaces whatever PageRange the
                    // JSON held.
                    if (EntityString != string.Empty)
                    {
                        searchResult = JsonConvert.DeserializeObject<GlobalSearchEntity>(EntityString);
                        // Uses the same -1 and empty-string defaults as the other paged calls, but
                        // keyed on last instead of sErrMsg.
                        searchResult.PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(last) ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(last) ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(last) ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(last) ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"] : string.Empty
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including JSON errors from a malformed body, are only traced, so the
                // method returns null, or nothing beyond what was assigned before the failure.
                LogManager.Trace("JaldeRioWebApi.Search", TraceCategoryType.General, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return searchResult;
        }

        /// <summary>
        /// API to get list PhotoID of all Photo search.
        /// </summary>
        /// <param name="objSearchCriteria"> SearchCriteria object </param>        
        /// <returns> List of photo ids.</returns>
        public List<int> GetSearchedPhotosIDs(SearchCriteria objSearchCriteria)
        {
            // Stays null on an empty body or on any exception, so null means both "no data" and
            // "failed".
            List<int> lstPhotoId = null;

            try
            {
                SearchEntity objSearchEntity = new SearchEntity();
                objSearchEntity.Criteria = objSearchCriteria;

                string last = string.Empty;
                // Only the criteria are sent; unlike Search, no context Items are set on the
                // entity.
                string body = JsonConvert.SerializeObject(objSearchEntity);
                
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Search/GetSearchedPhotoIDs", "POST", body, null, null, out last, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    string EntityString = HttpHelper.GetText(response);
                   
                    // The body is expected to be a JSON array of integers, such as [4,9], which
                    // becomes a two-element list.
                    if (EntityString != string.Empty)
                    {
                        lstPhotoId = JsonConvert.DeserializeObject<List<int>>(EntityString);                        
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are only traced; the caller receives null.
                LogManager.Trace("JaldeRioWebApi.GetSearchedPhotosIDs", TraceCategoryType.General, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return lstPhotoId;
        }

        /// <summary>
        /// Used to save a new search criteria.
        /// </summary>
        /// <param name="objSearchCriteria"> Search Criteria object </param>
        /// <returns> Returns the response object  with status as success or failure and details of exceptionif any <see cref="JaldeRio.WebApi.sdk.Entities.ResponseStatus"/> </returns>
        public GetUserSearchCriteriaResponse SaveSearchCriteria(UserSearchCriteria objSearchCriteria)
        {
            try
            {
                string last = string.Empty;
                // The user's criteria object is serialized as the whole POST body.
                string body = JsonConvert.SerializeObject(objSearchCriteria);

                // The response body is not read; success is decided only by the out error string
                // last.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(SearchCriteriaResource, "POST", body, null, null, out last, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new GetUserSearchCriteriaResponse
                    {
                        Status = String.IsNullOrEmpty(last) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(last) ? null : new Exception(last)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.SaveSearchCriteria", TraceCategoryType.General, ex.ToString());
                return new GetUserSearchCriteriaResponse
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
        /// API to get list of user's saved search criterias.
        /// </summary>
        /// <returns> List of UserSearchCriteria objects and status <see cref="JaldeRio.WebApi.sdk.Entities.GetUserSearchCriteriaResponse"/> </returns>
        public GetUserSearchCriteriaResponse GetUserSearchCriteria()
        {
            try
            {
                string last = string.Empty;
                // Stays null when the call fails, so SearchCriteriaList is null rather than empty
                // in that case.
                IEnumerable<UserSearchCriteria> objSerchCriteria = null;
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // IsPublic is always sent as "true". This GET and the by-id GET hit the same
                // SearchCriteriaResource and differ only in their filter header.
                headers.Add("IsPublic", "true");

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(SearchCriteriaResource, "GET", null, headers, null, out last, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(last))
                    {
                        string EntityString = HttpHelper.GetText(response);
                        // The body is parsed as a JSON array of saved criteria.
                        objSerchCriteria = JsonConvert.DeserializeObject<IEnumerable<UserSearchCriteria>>(EntityString);
                    }
                    return new GetUserSearchCriteriaResponse
                    {
                        SearchCriteriaList = objSerchCriteria,
                        Status = String.IsNullOrEmpty(last) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(last) ? null : new Exception(last)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetUserSearchCriteria", TraceCategoryType.General, ex.ToString());
                return new GetUserSearchCriteriaResponse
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
        /// API to get detail of a serch criteria by id.
        /// </summary>
        /// <param name="SessionID"> Search Criteria Id.</param>
        /// <returns> UserSearchCriteria object with details and status <see cref="JaldeRio.WebApi.sdk.Entities.GetUserSearchCriteriaResponse"/> </returns>
        public GetUserSearchCriteriaResponse GetSearchCriteriaById(int SessionID)
        {
            try
            {
                string last = string.Empty;
                // Filled only on success; otherwise SearchCriteria is null in the response.
                UserSearchCriteria objSearchCriteria = null;
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // The criteria id is sent as the SessionID filter value, which selects a single
                // record instead of the list.
                headers.Add("SessionID", SessionID.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(SearchCriteriaResource, "GET", null, headers, null, out last, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(last))
                    {
                        string EntityString = HttpHelper.GetText(response);
                        // The body is parsed as a single UserSearchCriteria object, not an array,
                        // and placed in SearchCriteria instead of SearchCriteriaList.
                        objSearchCriteria = JsonConvert.DeserializeObject<UserSearchCriteria>(EntityString);
                    }
                    return new GetUserSearchCriteriaResponse
                    {
                        SearchCriteria = objSearchCriteria,
                        Status = String.IsNullOrEmpty(last) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(last) ? null : new Exception(last)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.SaveSearchCriteria", TraceCategoryType.General, ex.ToString());
                return new GetUserSearchCriteriaResponse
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
    }
}
