/*
 * Calls the collaboration web service for shared project items, shared photo albums, document
 * removal, search index queue entries, download links, document export, and global and saved
 * searches. Most methods follow one path: fill a dictionary of request parameters and one of
 * headers, call HttpHelper.InvokeService with a resource path and HTTP verb, and read the body
 * with HttpHelper.GetText only when the out error message is empty. The body is then deserialized
 * with Json.NET and wrapped in a response whose Status and Error follow that message. Exceptions
 * are logged through LogManager.Trace and become a Failed response, or a null result for the
 * search calls, and InvokeDisposer runs in every finally block. Paged calls copy the
 * Previous-Page, Next-Page, Max-Page and Content-Range response headers into a PageRange.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Net;
using System.Net.Http;
using Cyvaro.FrameWork.LogManagement;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Entities;
using System.Net.Http.Headers;

namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        ///<summary>
        /// Returs list of Documents and Folders.
        ///</summary>
        /// <param name="pinProjectId">Project Id</param>
        /// <param name="parentFolderId">Current Folder Id</param>
        /// <param name="pageNo">Page of the resource collection. Used for paging</param>
        /// <param name="pageSize">Number of resources per page</param>
        public GetSharedProjectItemsResponse GetSharedProjectItems(int pinProjectId,
            int parentFolderId,
            int? pageNo,
            int? pageSize, string fileNameContains = "",
            int orderBy = 1, int? isPublished = 1, string SortBy = "", string SortOrder = "0", int UserId = 0, bool isOwner = false
            )
        {
            // Declared outside the try so the catch block can still put them in its response.
            int isProjectDeleted = 0;
            int isFolderDeleted = 0;
            try
            {
                string errorMessage = string.Empty;
                Document[] documents = null;
                Folder[] folders = null;
                ShareUserDetails sud = null;

                // Request parameters. The file-name filter is sent under the name "start" and is
                // left out only when null, so the default empty string is still sent as an empty
                // value. isPublished is left out only when null.
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", pinProjectId.ToString());
                parameters.Add("parentFolderId", parentFolderId.ToString());
                if (fileNameContains != null)
                {
                    parameters.Add("start", fileNameContains.ToString());
                }
                parameters.Add("orderBy", orderBy.ToString());
                if (isPublished != null)
                {
                    parameters.Add("isPublished", isPublished.ToString());
                }
                parameters.Add("UserId", UserId.ToString());
                // bool.ToString gives "True" or "False", and that text is what goes in the
                // parameter.
                parameters.Add("isOwner", isOwner.ToString());


                // Paging values travel as Page and PerPage headers and are left out when null.
                Dictionary<string, string> headerParameters = new Dictionary<string, string>();
                if (pageNo != null)
                {
                    headerParameters.Add("Page", pageNo.ToString());
                }

                if (pageSize != null)
                {
                    headerParameters.Add("PerPage", pageSize.ToString());
                }

                // SortBy and SortOrder are always added, even when SortBy is the default empty
                // string; SortOrder defaults to "0".
                headerParameters.Add("SortBy", SortBy);
                headerParameters.Add("SortOrder", SortOrder);
                // Adds the project id to the headers under the name pinProjectId, after the paging
                // and sort headers are in place.
                addPinProjectIDToHeader(headerParameters, "pinProjectId", pinProjectId.ToString());
                using (
                    HttpWebResponse wr =
                        new HttpHelper(3,
                                       "").InvokeService(ProjectItemShareResource,
                                                "GET", null, parameters, headerParameters, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is read and parsed only when InvokeService reported no error.
                    // Otherwise the arrays and share details stay null and only the status, error
                    // and fallback page range are filled in.
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string result = HttpHelper.GetText(wr);
                        SharedProjectItems sharedProjectItems =
                            JsonConvert.DeserializeObject<SharedProjectItems>(result);

                        // A deleted project ends the call here: the method returns Failed with the
                        // flag set and no items, users or page range. The using block still
                        // disposes the response, and the finally block still runs InvokeDisposer.
                        if (sharedProjectItems.isProjectDeleted == 1)
                        {
                            isProjectDeleted = 1;
                           
                            return new GetSharedProjectItemsResponse
                            {
                                isProjectDeleted = isProjectDeleted,
                                isFolderDeleted = isFolderDeleted,
                                Status = ResponseStatus.Failed
                            };
                        }

                        // Each array is sized from the count of the deserialized collection and
                        // filled in order below. A null collection leaves its array null rather
                        // than empty, so callers must check Documents and Folders for null.
                        if (sharedProjectItems.Documents != null)
                        {
                            documents = new Document[sharedProjectItems.Documents.Count()];
                        }
                        if (sharedProjectItems.Folders != null)
                        {
                            folders = new Folder[sharedProjectItems.Folders.Count()];
                        }

                        {
                            int count = 0;
                            if (sharedProjectItems.Documents != null)
                            {
                                foreach (Document document in sharedProjectItems.Documents)
                                {
                                    documents[count++] = document;
                                }
                            }

                            // The shared counter is reset so the folder array is also filled from
                            // index zero.
                            count = 0;
                            if (sharedProjectItems.Folders != null)
                            {
                                foreach (Folder folder in sharedProjectItems.Folders)
                                {
                                    folders[count++] = folder;
                                }
                            }
                            // The share user details are passed through exactly as deserialized
                            // and may be null.
                            sud = sharedProjectItems.ShareUserDetails;

                        }
                    }
                    // Built for both success and error paths. Each paging header is read with
                    // int.Parse when present: a Next-Page of "3" gives 3, and a missing header
                    // gives -1. A non-numeric header throws into the catch, which returns Failed
                    // with no items. After an error, every PageRange field falls back to -1 or an
                    // empty string without reading the headers.
                    return new GetSharedProjectItemsResponse
                    {

                        Folders = folders,
                        Documents = documents,
                        Users = sud,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(errorMessage) ? (string.IsNullOrEmpty(wr.Headers["Previous-Page"]) ? -1 : int.Parse(wr.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(errorMessage) ? (string.IsNullOrEmpty(wr.Headers["Next-Page"]) ? -1 : int.Parse(wr.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(errorMessage) ? (string.IsNullOrEmpty(wr.Headers["Max-Page"]) ? -1 : int.Parse(wr.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(errorMessage) ? (string.IsNullOrEmpty(wr.Headers["Content-Range"]) ? string.Empty : wr.Headers["Content-Range"]) : string.Empty
                        },
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };

                }
            }
            catch (Exception ex)
            {
                // Logs the full exception text and returns Failed with the exception attached. The
                // deletion flags keep whatever values were set before the failure.
                LogManager.Trace("JaldeRioWebApi.GetDocumentList", TraceCategoryType.Error, ex.ToString());
                return new GetSharedProjectItemsResponse
                {
                    isProjectDeleted = isProjectDeleted,
                    isFolderDeleted = isFolderDeleted,
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs on every path, including the early return for a deleted project.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Fetches the images and sub-albums of a shared album using the same request, parse and
        /// paging steps as GetSharedProjectItems. It sends ProjectID and albumID as parameters and
        /// has no sort, filter or deleted-project handling.
        /// </summary>
        public GetProjectPhotoItemResponse GetSharedAlbumImageDetails(
            int pinProjectId, int parentAlbumId,
            int? pageNo,
            int? pageSize)
        {
            try
            {
                string errorMessage = string.Empty;
                Photo[] photos = null;
                PhotosAlbum[] albums = null;

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("ProjectID", pinProjectId.ToString());
                parameters.Add("albumID", parentAlbumId.ToString());

                Dictionary<string, string> headerParameters = new Dictionary<string, string>();

                // Page and PerPage headers are sent only when given.
                if (pageNo != null)
                {
                    headerParameters.Add("Page", pageNo.ToString());
                }

                if (pageSize != null)
                {
                    headerParameters.Add("PerPage", pageSize.ToString());
                }
                // The project id also goes into the headers through the shared helper, as in the
                // other project calls.
                addPinProjectIDToHeader(headerParameters, "pinProjectId", pinProjectId.ToString());
                using (
                    HttpWebResponse wr =
                        new HttpHelper(3, ""
                                       ).InvokeService(
                                                       "/ProjectItemShare/GetSharedAlbumImageDetails", "GET", null, parameters, headerParameters,
                                                       out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string result = HttpHelper.GetText(wr);
                        ProjectAlbumItems albumItems =
                            JsonConvert.DeserializeObject<ProjectAlbumItems>(result);

                        // One counter serves both copies and is reset before the album loop, so
                        // each array starts at index zero. A null Images or Albums collection
                        // leaves its array null.
                        int count = 0;
                        if (albumItems.Images != null)
                        {
                            photos = new Photo[albumItems.Images.Count()];
                            foreach (Photo photo in albumItems.Images)
                            {
                                photos[count++] = photo;
                            }
                        }
                        if (albumItems.Albums != null)
                        {
                            albums = new PhotosAlbum[albumItems.Albums.Count()];
                            count = 0;
                            foreach (PhotosAlbum photosAlbum in albumItems.Albums)
                            {
                                albums[count++] = photosAlbum;
                            }
                        }
                    }
                    // The paging fields come from the same response headers as in
                    // GetSharedProjectItems, with -1 or an empty string when a header is absent or
                    // the call failed.
                    return new GetProjectPhotoItemResponse
                    {
                        Images = photos,
                        Albums = albums,

                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(errorMessage) ? (string.IsNullOrEmpty(wr.Headers["Previous-Page"]) ? -1 : int.Parse(wr.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(errorMessage) ? (string.IsNullOrEmpty(wr.Headers["Next-Page"]) ? -1 : int.Parse(wr.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(errorMessage) ? (string.IsNullOrEmpty(wr.Headers["Max-Page"]) ? -1 : int.Parse(wr.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(errorMessage) ? (string.IsNullOrEmpty(wr.Headers["Content-Range"]) ? string.Empty : wr.Headers["Content-Range"]) : string.Empty
                        },
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a non-numeric paging header or malformed JSON, is
                // logged and returned as Failed with no images or albums.
                LogManager.Trace("JaldeRioWebApi.GetDocumentList", TraceCategoryType.Error, ex.ToString());
                return new GetProjectPhotoItemResponse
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
        /// Removes documents in one of two modes chosen by objSelectioParam. Without it, the
        /// document list itself is the request body. With it, the serialized selection is posted to
        /// the select-all operation instead, and docList is not sent.
        /// </summary>
        public RemoveDocsRENTANOResponse RemoveDocsRENTANO(IEnumerable<Document> docList, int pinProjectId, SelectionParam objSelectioParam = null)
        {
            try
            {
                string errorMessage = string.Empty;
                string param = "";
                string rsc = "";
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                if (objSelectioParam == null)
                {
                    // List mode: the project id goes in the parameters, and the body is the JSON
                    // array of the given Document objects posted to the project document resource.
                    parameters.Add("pinProjectId", pinProjectId.ToString());
                    param = JsonConvert.SerializeObject(docList);
                    rsc = ProjectDocumentResource;
                }
                else
                {
                    // Selection mode sends a fixed targetFolderId of "0" and no pinProjectId
                    // parameter.
                    parameters.Add("targetFolderId", "0");
                    param = JsonConvert.SerializeObject(objSelectioParam);
                    rsc = "/ProjectDocument/SelectAllOperation";
                }
                // Headers are created only for a positive project id; for zero or a negative id,
                // null is passed to InvokeService.
                Dictionary<string, string> headerParameters = null;
                if (pinProjectId > 0)
                {
                    headerParameters = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headerParameters, "pinProjectId", pinProjectId.ToString());
                }
                using (
                    HttpWebResponse wr =
                        new HttpHelper(3,
                                       "").InvokeService(rsc,
                                                "POST", param, parameters, headerParameters, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    IList<Document> result = null;
                    // -1 means no count was returned. It stays -1 when the call fails or the body
                    // is not a plain integer.
                    int successedItems = -1;
                    if (wr != null)
                    {
                        if (string.IsNullOrEmpty(errorMessage))
                        {
                            string r = HttpHelper.GetText(wr);
                            // The reply is either a count of removed items or a JSON list of
                            // documents. A body of "5" gives DocumentsDeleted 5 and no document
                            // list. A non-numeric body keeps -1 and is parsed as a Document list,
                            // and an empty body gives an empty list.
                            if (!int.TryParse(r, out successedItems)) successedItems = -1;
                            if (successedItems == -1)
                            {
                                result = !string.IsNullOrEmpty(r)
                                     ? JsonConvert.DeserializeObject<List<Document>>(r)
                                     : new List<Document>();

                            }
                        }
                    }

                    // The Failed-Deletion header holds comma-separated ids of documents that were
                    // not removed. It is read whether or not the call reported an error.
                    string failedToDelete = wr.GetResponseHeader("Failed-Deletion").ToString();
                    List<string> objFailedDocsId = new List<string>();
                    if (!string.IsNullOrEmpty(failedToDelete))
                    {
                        // A value of "12,15" becomes the strings "12" and "15". The ids stay
                        // strings and are not parsed, and spaces around commas are not trimmed.
                        string[] failedToDeleteArray = failedToDelete.Split(new char[] { ',' });
                        if (failedToDeleteArray != null && failedToDeleteArray.Any())
                        {
                            objFailedDocsId = failedToDeleteArray.ToList();
                        }
                    }

                    // Documents is null unless the body was parsed as a list. FailedDocsId is an
                    // empty list, not null, when the header is empty.
                    return new RemoveDocsRENTANOResponse
                    {
                        DocumentsDeleted = successedItems,
                        FailedDocsId = objFailedDocsId,
                        Documents = result != null ? result.ToArray() : null,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.RemoveDocsRENTANO", TraceCategoryType.Error, ex.ToString());
                // The failure response carries only Status and the caught exception.
                return new RemoveDocsRENTANOResponse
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
        /// Posts a search index queue entry as JSON to SolrQueueResource and returns nothing, so
        /// callers get no sign of success or failure.
        /// </summary>
        public void EnqueueForSolr(SolrQueue objSolrQueue)
        {
            try
            {


                string result = string.Empty;
                string param = JsonConvert.SerializeObject(objSolrQueue);
                // The reply is kept in the class's shared response field. The out error message
                // lands in result and is not checked afterwards.
                response = new HttpHelper(3, "").InvokeService(SolrQueueResource,
                "POST", param, null, null, out result, 2, true, ExternalAPIs.CollaborationAPI);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the caller carries on as though the call
                // succeeded.
                LogManager.Trace("JaldeRioWebApi.CreateLinkRecipient", TraceCategoryType.Error, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
        }
        /// <summary>
        /// This API call get the Document dowload links.
        /// </summary>

        public ShareLinkDataResponse GetDownloadItems(string Key, int pageNo = 1, int paramPageSize = 10)
        {
            // Looks up download link data by key. Page and PerPage are always sent because they
            // default to 1 and 10. senderdetails is never filled here and goes back as null.
            try
            {
                string errorMessage = string.Empty;

                ShareLinkData shareLinkData = null;
                UserInfo senderdetails = null;

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("Key", Key);

                Dictionary<string, string> headerParameters = new Dictionary<string, string>();
                headerParameters.Add("Page", pageNo.ToString());
                headerParameters.Add("PerPage", paramPageSize.ToString());


                using (HttpWebResponse wr =
                    new HttpHelper(3, "").InvokeService(
                        "/Download/GetDownloadItems", "GET", null, parameters, headerParameters, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Only a call without an error reads the body; on failure ShareDetails stays
                    // null.
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string result = HttpHelper.GetText(wr);
                        shareLinkData = JsonConvert.DeserializeObject<ShareLinkData>(result);

                    }
                    return new ShareLinkDataResponse
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        ShareDetails = shareLinkData,
                        Senderdetails = senderdetails,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDownloadItems", TraceCategoryType.Error, ex.ToString());
                return new ShareLinkDataResponse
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
        /// Same request as GetDownloadItems, sent to the GetDownloadItemsO resource, but the body
        /// is parsed as a JSON list of DownloadItems.
        /// </summary>
        public GetDownloadItemResponse GetDownloadItemsO(string Key, int pageNo = 1, int paramPageSize = 10)
        {
            try
            {
                string errorMessage = string.Empty;

                IEnumerable<DownloadItems> objectlinkitemsList = null;      
                UserInfo senderdetails = null;

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("Key", Key);

                Dictionary<string, string> headerParameters = new Dictionary<string, string>();
                headerParameters.Add("Page", pageNo.ToString());
                headerParameters.Add("PerPage", paramPageSize.ToString());


                using (HttpWebResponse wr =
                    new HttpHelper(3, "").InvokeService(
                        "/Download/GetDownloadItemsO", "GET", null, parameters, headerParameters, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string result = HttpHelper.GetText(wr);
                        objectlinkitemsList = JsonConvert.DeserializeObject<IEnumerable<DownloadItems>>(result);

                    }
                    // The list is materialized with ToList. It is null when the call failed or the
                    // body deserialized to null.
                    return new GetDownloadItemResponse
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        ObjectLinkItems = objectlinkitemsList != null ? objectlinkitemsList.ToList() : null,
                        Senderdetails = senderdetails,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDownloadItems", TraceCategoryType.Error, ex.ToString());
                return new GetDownloadItemResponse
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
        /// Asks the service to export a folder's documents and returns the string it sends back as
        /// URL.
        /// </summary>
        public ExportProjectResponse ExportDocuments(int projectID, int folderID, int includeUnpublished = 0, string SortBy = "OrdinalNumber", string SortOrder = "0")
        {
            try
            {
                string errorMessage = string.Empty;
                string objScheduleResult = string.Empty;

                // key2 to key5 are always empty strings, key6 carries SortBy (default
                // "OrdinalNumber") and key7 carries SortOrder (default "0").
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("projectID", projectID.ToString());
                parameters.Add("folderID", folderID.ToString());
                parameters.Add("includeUnpublished", includeUnpublished.ToString());
                parameters.Add("key2", string.Empty);
                parameters.Add("key3", string.Empty);
                parameters.Add("key4", string.Empty);
                parameters.Add("key5", string.Empty);
                parameters.Add("key6", SortBy);
                parameters.Add("key7", SortOrder);

                Dictionary<string, string> headerParameters = new Dictionary<string, string>();
                // The project id header is added under the name projectID here, not the
                // pinProjectId name used by the other project calls.
                addPinProjectIDToHeader(headerParameters, "projectID", projectID.ToString());

                using (HttpWebResponse wr =
                    new HttpHelper(3, "")
                        .InvokeService(
                                        ProjectDocumentResource, "GET", null, parameters, headerParameters,
                                       out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string result = HttpHelper.GetText(wr);
                        // The body is a JSON string literal, so deserializing it as a string
                        // removes the quotes and escapes: a body of "\"abc\"" gives abc. On error
                        // URL stays an empty string rather than null.
                        objScheduleResult = JsonConvert.DeserializeObject<string>(result);

                    }
                    return new ExportProjectResponse
                    {
                        URL = objScheduleResult,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ExportDocuments", TraceCategoryType.Error, ex.ToString());
                return new ExportProjectResponse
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
        /// Runs a global search by posting the criteria and the caller's context dictionary
        /// together as one SearchEntity. Returns the parsed result, or null.
        /// </summary>
        public GlobalSearchEntity Search(SearchCriteria objSearchCriteria, IDictionary<string, string> context)
        {
            GlobalSearchEntity result = null;
            try
            {
                SearchEntity searchEntity = new SearchEntity();
                searchEntity.Criteria = objSearchCriteria;
                searchEntity.Items = context;
                string errorMessage = string.Empty;
                // Criteria and Items are serialized together as one JSON object in the POST body.
                string searchdata = JsonConvert.SerializeObject(searchEntity);
                using (
                    HttpWebResponse wr =
                        new HttpHelper(3,
                                       "").InvokeService("/Search/Search",
                                                "POST", searchdata, null, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {

                    // The body is read without checking errorMessage, so whatever text comes back
                    // is cleaned and passed to the deserializer. A parse failure ends in the catch
                    // with a null result.
                    string jsondata = HttpHelper.GetText(wr);
                    // Each step replaces "<u" followed by zero to four spaces and a Z with a plain
                    // "<u" in the raw JSON before parsing. Replace changes every occurrence, and
                    // Contains only guards each call.
                    if (jsondata.Contains("<u    Z"))
                    {
                        jsondata = jsondata.Replace("<u    Z", "<u");
                    }
                    if (jsondata.Contains("<u   Z"))
                    {
                        jsondata = jsondata.Replace("<u   Z", "<u");
                    }
                    if (jsondata.Contains("<u  Z"))
                    {
                        jsondata = jsondata.Replace("<u  Z", "<u");
                    }
                    if (jsondata.Contains("<u Z"))
                    {
                        jsondata = jsondata.Replace("<u Z", "<u");
                    }
                    if (jsondata.Contains("<uZ"))
                    {
                        jsondata = jsondata.Replace("<uZ", "<u");
                    }
                    // An empty body leaves result null. No Status or Error is returned, so callers
                    // see null both for an empty reply and for any exception.
                    if (jsondata != string.Empty)
                    {
                        result = JsonConvert.DeserializeObject<GlobalSearchEntity>(jsondata);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, and the method falls through to return
                // result, which is null unless deserialization had finished.
                LogManager.Trace("JaldeRioWebApi.Search", TraceCategoryType.Error, ex.ToString());

            }
            finally
            {
                InvokeDisposer();
            }
            return result;
        }
        /// <summary>
        /// Posts only the search criteria, with no context items, and returns the matching photo
        /// ids. Returns null when the body is empty or the call throws.
        /// </summary>
        public List<int> GetSearchedPhotosIDs(SearchCriteria objSearchCriteria)
        {
            List<int> result = null;
            try
            {
                SearchEntity searchEntity = new SearchEntity();
                searchEntity.Criteria = objSearchCriteria;

                string errorMessage = string.Empty;
                string searchdata = JsonConvert.SerializeObject(searchEntity);
                using (
                    HttpWebResponse wr =
                        new HttpHelper(3,
                                       "").InvokeService("/Search/GetSearchedPhotoIDs",
                                                "POST", searchdata, null, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // As in Search, errorMessage is not checked and the body is parsed whatever
                    // the outcome, but the text is not cleaned here.
                    string jsondata = HttpHelper.GetText(wr);

                    if (jsondata != string.Empty)
                    {
                        result = JsonConvert.DeserializeObject<List<int>>(jsondata);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSearchedPhotosIDs", TraceCategoryType.Error, ex.ToString());

            }
            finally
            {
                InvokeDisposer();
            }
            return result;
        }

        /// <summary>
        /// Saves a search criteria record by posting it as JSON. The reply body is not read, so the
        /// response carries only Status and Error.
        /// </summary>
        public GetUserSearchCriteriaResponse SaveSearchCriteria(UserSearchCriteria objSearchCriteria)
        {
            try
            {
                string errorMessage = string.Empty;
                string searchdata = JsonConvert.SerializeObject(objSearchCriteria);
                using (
                    HttpWebResponse wr =
                        new HttpHelper(3,
                                       "").InvokeService(SearchCriteriaResource,
                                                "POST", searchdata, null, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // SearchCriteria and SearchCriteriaList stay unset even on success.
                    return new GetUserSearchCriteriaResponse
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.SaveSearchCriteria", TraceCategoryType.Error, ex.ToString());
                return new GetUserSearchCriteriaResponse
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
        /// Fetches saved search criteria as a list from the same resource, always sending IsPublic
        /// as "true".
        /// </summary>
        public GetUserSearchCriteriaResponse GetUserSearchCriteria()
        {
            try
            {
                string errorMessage = string.Empty;
                IEnumerable<UserSearchCriteria> searchCriteriaList = null;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("IsPublic", "true");

                using (
                    HttpWebResponse wr =
                        new HttpHelper(3,
                                       "").InvokeService(SearchCriteriaResource,
                                                "GET", null, parameters, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // SearchCriteriaList stays null on error. On success it holds whatever the
                    // service returned, possibly an empty sequence.
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string jsondata = HttpHelper.GetText(wr);
                        searchCriteriaList = JsonConvert.DeserializeObject<IEnumerable<UserSearchCriteria>>(jsondata);
                    }

                    return new GetUserSearchCriteriaResponse
                    {
                        SearchCriteriaList = searchCriteriaList,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)

                    };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetUserSearchCriteria", TraceCategoryType.Error, ex.ToString());
                return new GetUserSearchCriteriaResponse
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
        /// Reads one saved search criteria by SessionID from the same resource as
        /// GetUserSearchCriteria. It differs only in the parameter sent and in parsing a single
        /// object instead of a list.
        /// </summary>
        public GetUserSearchCriteriaResponse GetSearchCriteriaById(int SessionID)
        {
            try
            {
                string errorMessage = string.Empty;
                UserSearchCriteria searchCriteria = null;

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("SessionID", SessionID.ToString());

                using (
                    HttpWebResponse wr =
                        new HttpHelper(3,
                                       "").InvokeService(SearchCriteriaResource,
                                                "GET", null, parameters, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // On error SearchCriteria stays null and Error wraps the message.
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        string jsondata = HttpHelper.GetText(wr);
                        searchCriteria = JsonConvert.DeserializeObject<UserSearchCriteria>(jsondata);
                    }

                    return new GetUserSearchCriteriaResponse
                    {
                        SearchCriteria = searchCriteria,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)

                    };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.SaveSearchCriteria", TraceCategoryType.Error, ex.ToString());
                return new GetUserSearchCriteriaResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs after the return value is built, on success and failure alike.
                InvokeDisposer();
            }
        }
    }


}
