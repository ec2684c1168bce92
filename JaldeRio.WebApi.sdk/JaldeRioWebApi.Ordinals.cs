/*
 * Wraps calls to the remote collaboration service for document ordering (ordinals), folder details
 * and flags, project document listings, publishing and activity logging. Every method follows one
 * pattern: it fills a parameters dictionary and a header dictionary, often through
 * addPinProjectIDToHeader, then calls HttpHelper.InvokeService against
 * ExternalAPIs.CollaborationAPI. An empty Resp out-string counts as success, and any text in Resp
 * is treated as the error. Response bodies are read with HttpHelper.GetText and parsed with
 * Json.NET or with plain number and boolean parsing. Exceptions are logged through
 * LogManager.Trace and become a default value or a Failed response object, and every method calls
 * InvokeDisposer in its finally block, with resource paths, the response field and _pinprojectid
 * coming from class members.
 */
using System;
using System.Net;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Entities;
using System.Collections.Generic;
using Mirrorplus.FrameWork.LogManagement;
using System.Linq;
using Mirrorplus.FrameWork;

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// Contains the methods that can be called on project wise API
    /// </summary>
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        /// <summary>
        /// Posts each TMPProjectDocument as its own JSON body to ProjectFolderResource and returns
        /// true only when every post reports success. An empty sequence leaves the result false. A
        /// null sequence throws on enumeration, and the catch turns that into false.
        /// </summary>
        public bool StoreUserInputForPublish(IEnumerable<TMPProjectDocument> idocList)
        {
            bool retVal = false;
            try
            {
                foreach (TMPProjectDocument item in idocList)
                {
                    string Resp = string.Empty;
                    Dictionary<string, string> header = new Dictionary<string, string>();
                    string id = JsonConvert.SerializeObject(item);
                    // Each item gets its own request and its own disposed response; Resp is an out
                    // argument, so every call assigns it afresh and one item's error text never
                    // carries into the next item's check.
                    using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectFolderResource, "POST", id, header, null, out Resp, 2, true, ExternalAPIs.CollaborationAPI))
                    {
                        if (String.IsNullOrEmpty(Resp))
                        {
                            // On success the body is read but not used; only Resp decides the
                            // outcome for the item.
                            HttpHelper.GetText(response);
                            retVal = true;
                        }
                        else
                        {
                            retVal = false;
                            // Posts are not undone: with three items where the second fails, the
                            // first stays stored, the loop stops here, the third is never sent,
                            // and the method still returns false.
                            break;
                        }
                    }
                }
              

            }
            catch (Exception exc)
            {
                LogManager.Trace("JaldeRioWebApi.StoreUserInputForPublish", TraceCategoryType.Error, exc.ToString());
                retVal = false;
            }
            finally { InvokeDisposer(); }

            return retVal;

        }

        /// <summary>
        /// Sends the whole ordinal list as one JSON array body to DocumentOrdinalResource, with
        /// project, user, session and batch number as query parameters. It returns true only when
        /// the service returns no error text; any exception is logged and yields false.
        /// </summary>
        public bool UpdateOrdinal(ref IEnumerable<DocumentOrdinalItem> orddocList, int ProjectID, int UserID, int sessionID, int BatchNum)
        {
            bool retVal = false;

            try
            {
                string Resp = string.Empty;
                // The sequence is serialized as it stands at call time; a null list serializes to
                // the JSON text null and is still posted.
                string id = JsonConvert.SerializeObject(orddocList);

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", ProjectID.ToString());
                parameters.Add("userID", UserID.ToString());
                parameters.Add("sessionID", sessionID.ToString());
                parameters.Add("BatchNum", BatchNum.ToString());

                Dictionary<string, string> header = new Dictionary<string, string>();
                // The project ID is also handed to addPinProjectIDToHeader under the same key name
                // that the query uses.
                addPinProjectIDToHeader(header, "pinProjectId", ProjectID.ToString());

                // The response goes into the class-level response field rather than a local in a
                // using block, and its body is not read here.
                response = new HttpHelper(3, "").InvokeService(DocumentOrdinalResource, "POST", id, parameters, header, out Resp, 2, true, ExternalAPIs.CollaborationAPI);
                if (String.IsNullOrEmpty(Resp))
                    retVal = true;
               
                
            }
            catch (Exception exc)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateOrdinal", TraceCategoryType.Error, exc.ToString());
            }
            finally { InvokeDisposer(); }

            return retVal;
        }

        /// <summary>
        /// Asks the service to save the ordinal list through
        /// /DocumentOrdinal/SaveDocumentOrdinalList, returning true when Resp comes back empty and
        /// false on a service error or exception.
        /// </summary>
        public bool SaveOrdinal(int ProjectID, int UserID, int sessionID, int NewOrdinalNum, int TotalDocsToChange, int NextOrdinal, DateTime dtSaveDateTime)
        {
            bool retVal = false;

            try
            {
                string Resp = string.Empty;

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", ProjectID.ToString());
                parameters.Add("userID", UserID.ToString());
                parameters.Add("sessionID", sessionID.ToString());
                parameters.Add("NewOrdinalNum", NewOrdinalNum.ToString());
                parameters.Add("TotalDocsToChange", TotalDocsToChange.ToString());
                parameters.Add("NextOrdinal", NextOrdinal.ToString());
                // DateTime.ToString() with no format uses the current thread culture, so the text
                // sent depends on the machine's culture settings and must be a form the service
                // can parse.
                parameters.Add("SaveDateTime", dtSaveDateTime.ToString());

                Dictionary<string, string> header = new Dictionary<string, string>();
                addPinProjectIDToHeader(header, "pinProjectId", ProjectID.ToString());

                // No request body is sent, so every input travels as a query parameter; as in
                // UpdateOrdinal, the response is kept in the shared response field.
                response = new HttpHelper(3, "").InvokeService("/DocumentOrdinal/SaveDocumentOrdinalList", "POST", null, parameters, header, out Resp, 2, true, ExternalAPIs.CollaborationAPI);
                if (String.IsNullOrEmpty(Resp))
                    retVal = true;


            }
            catch (Exception exc)
            {
                LogManager.Trace("JaldeRioWebApi.SaveOrdinal", TraceCategoryType.Error, exc.ToString());
            }
            finally { InvokeDisposer(); }

            return retVal;
        }

        /// <summary>
        /// Sends the time the ordinals were loaded and returns the service's body text unchanged.
        /// An empty string comes back on a service error, on an exception, and on an empty reply
        /// alike, so callers cannot tell these three cases apart.
        /// </summary>
        public string CheckConcurrencyForOrdinals(int ProjectID, int UserID, int sessionID, DateTime dtLoadDateTime)
        {
            string resp = "";

            try
            {
                string Resp = string.Empty;

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", ProjectID.ToString());
                parameters.Add("userID", UserID.ToString());
                parameters.Add("sessionID", sessionID.ToString());
                // Formatted with the current culture, the same way as the save time in
                // SaveOrdinal.
                parameters.Add("LoadDateTime", dtLoadDateTime.ToString());

                Dictionary<string, string> header = new Dictionary<string, string>();
                addPinProjectIDToHeader(header, "pinProjectId", ProjectID.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/DocumentOrdinal/CheckConcurrencyForOrdinals", "POST", null, parameters, header, out Resp, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(Resp))
                        resp = HttpHelper.GetText(response).ToString();
                }

                // Returning inside try still runs InvokeDisposer in the finally block before the
                // caller receives resp.
                return resp;
            }
            catch (Exception exc)
            {
                LogManager.Trace("JaldeRioWebApi.CheckConcurrencyForOrdinals", TraceCategoryType.Error, exc.ToString());
            }
            finally { InvokeDisposer(); }

            return resp;
        }

        /// <summary>
        /// Gets the folder details.
        /// </summary>
        /// <param name="folderID">The folder ID.</param>
        /// <param name="forShareUser"> For share user pass this flag, to get documents in order of it's inserted document according to the folder print order. </param>
        /// <returns></returns>
        public GetFolderDetailsResponse GetFolderDetail(int PinProjectId, int folderID, bool forShareUser = false)
        {
            try
            {
                string Resp = string.Empty;

                // key, key1 and key2 are always sent as "0". Together with projectFolderId and
                // PinProjectId, they make up the query sent to ProjectItemShareResource.
                int key = 0, key1 = 0, key2 = 0;


                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("projectFolderId", folderID.ToString());
                parameters.Add("PinProjectId", PinProjectId.ToString());
                parameters.Add("key", key.ToString());
                parameters.Add("key1", key1.ToString());
                parameters.Add("key2", key2.ToString());


                Dictionary<string, string> header = new Dictionary<string, string>();
                if (forShareUser)
                {
                    // The sharefolderprintorder header is added only when forShareUser is true;
                    // otherwise the header dictionary stays empty, since this method does not call
                    // addPinProjectIDToHeader.
                    header.Add("sharefolderprintorder", "true");
                }

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectItemShareResource, "GET", null, parameters, header, out Resp, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Status, Folder and Error all branch on the same Resp test. Success always
                    // carries a Folder parsed from the body and no Error, while failure carries a
                    // null Folder and an Exception wrapping the service's error text. If the body
                    // is not valid Folder JSON, the throw lands in the catch and the result is
                    // Failed with that exception.
                    return new GetFolderDetailsResponse()
                    {
                        Status = String.IsNullOrEmpty(Resp)
                                        ? ResponseStatus.Success
                                        : ResponseStatus.Failed,
                        Folder = String.IsNullOrEmpty(Resp)
                                     ? JsonConvert.DeserializeObject<Folder>(HttpHelper.GetText(response))
                                     : null,
                        Error = String.IsNullOrEmpty(Resp)
                                     ? null
                                     : new Exception(Resp)
                    };
                }
            }
            catch (Exception exc)
            {
                LogManager.Trace("JaldeRioWebApi.GetFolderDetails", TraceCategoryType.Error, exc.ToString());
                return new GetFolderDetailsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exc
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Reads a count for a folder from /ProjectItemShare/GetLatestCount, so 0 is both a
        /// possible real count and the value returned for every kind of failure.
        /// </summary>
        public int GetLatestCount(int projectFolderID, int projectID)
        {
            try
            {
                int latestCount = 0;

                string Resp = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("projectFolderID", projectFolderID.ToString());
                parameters.Add("projectID", projectID.ToString());

                Dictionary<string, string> header = new Dictionary<string, string>();
                // The header key passed here is "projectID", matching this endpoint's query name
                // rather than "pinProjectId".
                addPinProjectIDToHeader(header, "projectID", projectID.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectItemShare/GetLatestCount", "GET", null, parameters, header, out Resp, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(Resp))
                    {
                        string respStr = HttpHelper.GetText(response);

                        if (!String.IsNullOrEmpty(respStr))
                        {
                            // Convert.ToInt32 turns "7" into 7. An empty body or a service error
                            // leaves 0. A non-numeric body such as "7.5" throws FormatException,
                            // which the catch logs and turns into 0.
                            latestCount = Convert.ToInt32(respStr);
                        }
                    }

                    return latestCount;
                }


            }
            catch (Exception exc)
            {
                LogManager.Trace("JaldeRioWebApi.GetLatestCount", TraceCategoryType.Error, exc.ToString());
                return 0;
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Fetches one Document for a project from ProjectDocumentResource. On a service error it
        /// returns a Failed response with a null Document and an Exception built from Resp.
        /// </summary>
        public GetDocumentResponse AnyProjectSheet(int projectID)
        {
            try
            {
                string Resp = string.Empty;
                Document document = null;

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("projectID", projectID.ToString());

                // key1 through key9 are present in the query but always carry empty values.
                parameters.Add("key1", string.Empty);
                parameters.Add("key2", string.Empty);
                parameters.Add("key3", string.Empty);
                parameters.Add("key4", string.Empty);
                parameters.Add("key5", string.Empty);
                parameters.Add("key6", string.Empty);
                parameters.Add("key7", string.Empty);
                parameters.Add("key8", string.Empty);
                parameters.Add("key9", string.Empty);

                Dictionary<string, string> header = new Dictionary<string, string>();
                addPinProjectIDToHeader(header, "projectID", projectID.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentResource, "GET", null, parameters, header, out Resp, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(Resp))
                    {
                        // Document stays null unless Resp is empty; a body of JSON null also
                        // leaves it null while Status still reads Success.
                        document = JsonConvert.DeserializeObject<Document>(HttpHelper.GetText(response));
                    }

                    return new GetDocumentResponse
                                {
                                    Document = document,
                                    Status = String.IsNullOrEmpty(Resp) ? ResponseStatus.Success : ResponseStatus.Failed,
                                    Error = String.IsNullOrEmpty(Resp) ? null : new Exception(Resp)
                                };
                }

               

            }
            catch (Exception exc)
            {
                LogManager.Trace("JaldeRioWebApi.AnyProjectSheet", TraceCategoryType.Error, exc.ToString());
                // On an exception this method returns null instead of a Failed response object, so
                // callers must check for null before reading Status.
                return null;
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Returns the raw body text from ProjectItemShareResource for a folder, or an empty string
        /// on a service error or exception.
        /// </summary>
        public string ProjectFolderFlag(int projectFolderID, int projectID, int Key)
        {
            try
            {
                string retStatus = string.Empty;
                string Resp = string.Empty;


                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("projectFolderID", projectFolderID.ToString());
                parameters.Add("projectID", projectID.ToString());
                parameters.Add("Key", "1");

                Dictionary<string, string> header = new Dictionary<string, string>();
                addPinProjectIDToHeader(header, "projectID", projectID.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectItemShareResource, "GET", null, parameters, header, out Resp, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(Resp))
                        retStatus = HttpHelper.GetText(response).ToString();
                }

                return retStatus;
            }
            catch (Exception exc)
            {
                LogManager.Trace("JaldeRioWebApi.ProjectFolderFlag", TraceCategoryType.Error, exc.ToString());
                return string.Empty;
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Same request and response shape as GetFolderDetail, sent to ProjectItemShareResource,
        /// but with strCondition and actionType in the query and the project ID added to the
        /// header. Errors are logged under the label JaldeRioWebApi.GetFolderDetails, the same
        /// label GetFolderDetail uses.
        /// </summary>
        public GetFolderDetailsResponse GetProjectFolderDeleteDetailsprojectID(int projectID, int projectFolderID, string strCondition, int actionType)
        {
            try
            {
                string Resp = string.Empty;


                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("projectFolderId", projectFolderID.ToString());
                parameters.Add("projectID", projectID.ToString());
                // A null strCondition throws here on ToString, and the catch turns that into a
                // Failed response carrying the NullReferenceException.
                parameters.Add("strCondition", strCondition.ToString());
                parameters.Add("actionType", actionType.ToString());

                Dictionary<string, string> header = new Dictionary<string, string>();
                addPinProjectIDToHeader(header, "projectID", projectID.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectItemShareResource, "GET", null, parameters, header, out Resp, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new GetFolderDetailsResponse()
                    {
                        Status = String.IsNullOrEmpty(Resp)
                                        ? ResponseStatus.Success
                                        : ResponseStatus.Failed,
                        Folder = String.IsNullOrEmpty(Resp)
                                     ? JsonConvert.DeserializeObject<Folder>(HttpHelper.GetText(response))
                                     : null,
                        Error = String.IsNullOrEmpty(Resp)
                                     ? null
                                     : new Exception(Resp)
                    };
                }

            }
            catch (Exception exc)
            {
                LogManager.Trace("JaldeRioWebApi.GetFolderDetails", TraceCategoryType.Error, exc.ToString());
                return new GetFolderDetailsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exc
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Answers whether a folder can be downloaded by reading a boolean body from
        /// ProjectItemShareResource. False is also the value returned for every failure, so a false
        /// result does not prove the folder is not downloadable.
        /// </summary>
        public bool IsFolderDownloadable(int projectFolderID, int projectID)
        {
            try
            {
                string resp = string.Empty;
                string Resp = string.Empty;


                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("projectFolderId", projectFolderID.ToString());
                parameters.Add("projectId", projectID.ToString());
                // Folder is sent with an empty value; this parameter set differs from the other
                // ProjectItemShareResource calls in this class, which send key, Key, or
                // strCondition and actionType instead.
                parameters.Add("Folder", "");

                Dictionary<string, string> header = new Dictionary<string, string>();
                addPinProjectIDToHeader(header, "projectId", projectID.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectItemShareResource, "GET", null, parameters, header, out Resp, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(Resp))
                        resp = HttpHelper.GetText(response).ToString();
                }

                bool retVal = false;
                // bool.TryParse accepts "true" or "False" in any letter case. A body of "true"
                // returns true. A body of "1", an empty body, or a service error (which leaves
                // resp empty) fails the parse, and the thrown InvalidCastException is logged by
                // the catch, which returns false.
                if (!bool.TryParse(resp, out retVal))
                {
                    throw new InvalidCastException("Could not cast response to boolean");
                }

                return retVal;
            }
            catch (Exception exc)
            {
                LogManager.Trace("JaldeRioWebApi.IsFolderDownloadable", TraceCategoryType.Error, exc.ToString());
                return false;
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Gets the folder and the documents under it
        /// </summary>
        /// <param name="pinProjectId">The project ID</param>
        /// <param name="parentFolderId">The parent folder that you need the items for</param>
        /// <param name="pageNo">The page number</param>
        /// <param name="pageSize">The page size</param>
        /// <returns></returns>
        public GetProjectItemsResponse GetProjectWiseDocumentList(int pinProjectId, int? parentFolderId,
                                                        int? pageNo, int? pageSize, string fileNameContains = "",
                                                        int orderBy = 1, int? isPublished = 1,
                                                        string SortBy = "Name", string SortOrder = "0",
                                                        int rentanoProjectUserId = 0)
        {
            try
            {
                string Resp = string.Empty;
                Document[] documents = null;

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", pinProjectId.ToString());

                // parentFolderId is sent only when it has a value above zero; null, 0 or a
                // negative ID leave it out of the query.
                if (parentFolderId != null && parentFolderId > 0)
                    parameters.Add("parentFolderId", parentFolderId.ToString());

                // Only null skips the start filter; the default empty string is still sent as an
                // empty start value.
                if (fileNameContains != null)
                    parameters.Add("start", fileNameContains.ToString());

                parameters.Add("orderBy", orderBy.ToString());


                // isPublished defaults to 1 and is left out only when the caller passes null
                // explicitly.
                if (isPublished != null)
                    parameters.Add("isPublished", isPublished.ToString());

                parameters.Add("SortBy", SortBy);
                parameters.Add("SortOrder", SortOrder);
                parameters.Add("RENTANOProjectUserID", rentanoProjectUserId.ToString());

                Dictionary<string, string> header = new Dictionary<string, string>();

                // Paging travels in headers, not the query. Page and PerPage are added only when
                // given, and the ModuleID header is always RENTANO.
                header.Add("ModuleID", "RENTANO");
                if (pageNo != null)
                {
                    header.Add("Page", pageNo.ToString());
                }

                if (pageSize != null)
                {
                    header.Add("PerPage", pageSize.ToString());
                }
                addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectDocument/GetProjectDocuments", "GET", null, parameters, header, out Resp, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(Resp))
                    {
                        string respData = HttpHelper.GetText(response);
                        // A body of JSON null gives a null result, so result.Count throws and the
                        // catch returns Failed. An empty JSON array gives a zero-length Documents
                        // array with Success.
                        IList<Document> result = JsonConvert.DeserializeObject<List<Document>>(respData);
                        documents = new Document[result.Count];
                        int i = 0;
                        foreach (Document item in result)
                        {
                            documents[i++] = item;
                        }
                    }
                    // Each page header is parsed with int.Parse when present and becomes -1 when
                    // missing or when the call failed. For Previous-Page 1, Next-Page 3 and
                    // Max-Page 5, the range is Previous 1, Next 3, Last 5. A non-numeric header
                    // value throws, and the whole call returns Failed.
                    return new GetProjectItemsResponse
                                {

                                    Documents = documents,
                                    PageRange = new PageRange
                                    {
                                        Previous = String.IsNullOrEmpty(Resp) ?
                                            String.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])
                                            : -1,
                                        Next = String.IsNullOrEmpty(Resp) ?
                                            String.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])
                                            : -1,
                                        Last = String.IsNullOrEmpty(Resp) ?
                                            String.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])
                                            : -1,
                                        ContentRange = String.IsNullOrEmpty(Resp) ?
                                            String.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]
                                            : string.Empty
                                    },
                                    Status = String.IsNullOrEmpty(Resp) ? ResponseStatus.Success : ResponseStatus.Failed,
                                    Error = String.IsNullOrEmpty(Resp) ? null : new Exception(Resp)

                                };
                }


            }
            catch (Exception exc)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectWiseDocumentList", TraceCategoryType.Error, exc.ToString());
                // This catch result does not set Documents or PageRange, unlike the service-error
                // path, which fills the range with -1 values and an empty ContentRange.
                return new GetProjectItemsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exc
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Returns the count of unpublished documents under a folder. It has the same shape as
        /// IsFolderDownloadable but parses an int: a body of "12" gives 12. An empty body, a
        /// service error or any non-integer body throws InvalidCastException, which the catch logs,
        /// returning 0.
        /// </summary>
        public int GetUnpublishedDocsCount(int pinProjectId, int parentFolderId, int isPublished, int rentanoProjectUserId)
        {
            try
            {
                string resp = string.Empty;
                string Resp = string.Empty;


                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", pinProjectId.ToString());
                parameters.Add("parentFolderId", parentFolderId.ToString());
                parameters.Add("isPublished", isPublished.ToString());
                parameters.Add("RENTANOProjectUserID", rentanoProjectUserId.ToString());

                Dictionary<string, string> header = new Dictionary<string, string>();
                // The RENTANO ModuleID header matches GetProjectWiseDocumentList, but no Page or
                // PerPage headers are sent here.
                header.Add("ModuleID", "RENTANO");
                addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectDocument/GetProjectUnpublishDocumentsCount", "GET", null, parameters, header, out Resp, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(Resp))
                        resp = HttpHelper.GetText(response).ToString();
                }

                int retVal = 0;
                if (!int.TryParse(resp, out retVal))
                {
                    throw new InvalidCastException("Could not cast response to boolean");
                }

                return retVal;
            }
            catch (Exception exc)
            {
                LogManager.Trace("JaldeRioWebApi.GetUnpublishedDocsCount", TraceCategoryType.Error, exc.ToString());
                return 0;
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// objectId  For GUID : ObjectID else ProjectID;ProjectItemShareId  activityType =GuidID /ActivityType.cs
        /// loggedInUserId = authentication token / user ID
        /// action = "uu = custom access; pp = primary access; rr = read only access; rw = read write access; rwd = read write download access;rwde= read write download access with email notication; rwdu read with download & upload.
        /// tmpProjectDocumentIdCollection = ProjectDocument id's that are publised 
        /// ServerToken : token generated by Skysite Login for Future Authentication. it can be username or user GUID.
        /// </summary>
        /// <returns></returns>
        public CommonResponse LogActivity(int objectId/*DocID/FolderID*/, int activityType, int loggedInUserId,
            string action = "uu", object ObjectColl = null,
            string ServerToken = "")
        {
            try
            {
                // The default endpoint is ProjectActivityResource. The action value
                // "download_by_recipient" switches to ProjectActivityNoAuthResource and then sends
                // an empty action, so that marker never reaches the service as an action.
                string method = ProjectActivityResource;
                if (action == "download_by_recipient")
                {
                    method = ProjectActivityNoAuthResource;
                    action = "";
                }
                string Resp = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("objectId", objectId.ToString());
                parameters.Add("activityType", activityType.ToString());
                parameters.Add("loggedInUserId", loggedInUserId.ToString());
                // A null action throws here on ToString, and the catch turns that into a Failed
                // response.
                parameters.Add("action", action.ToString());
                // ServerToken is added only when non-empty, and pinProjectID only when the
                // instance field _pinprojectid is above zero, so the query depends on state set on
                // this instance before the call.
                if (!String.IsNullOrEmpty(ServerToken))
                    parameters.Add("ServerToken", ServerToken);
                if (_pinprojectid > 0)
                    parameters.Add("pinProjectID", _pinprojectid.ToString());

            

                Dictionary<string, string> header = new Dictionary<string, string>();
                // The optional object collection becomes the JSON body; with the default null,
                // Json.NET writes the text null as the body.
                string id = JsonConvert.SerializeObject(ObjectColl);
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(method, "POST", id, parameters, null, out Resp, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is parsed as a DocumentRevision array before the status is built,
                    // so a body that is not such an array throws, and the call returns Failed even
                    // when Resp is empty.
                    string respData = HttpHelper.GetText(response);

                    JsonConvert.DeserializeObject<DocumentRevision[]>(respData);

                    return new CommonResponse
                    {
                        Status = String.IsNullOrEmpty(Resp) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = String.IsNullOrEmpty(Resp) ? null : new Exception(Resp)

                    };
                }
            }
            catch (Exception exc)
            {
                LogManager.Trace("JaldeRioWebApi.CommonResponse", TraceCategoryType.Error, exc.ToString());
                return new CommonResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exc
                };
            }
            finally { InvokeDisposer(); }
        }


        /// <summary>
        /// Fetches one page of ordered documents and writes the total ordinal count into
        /// totalRecordCount from the TotalOrdinals response header. totalRecordCount is written
        /// only on success; on a service error or an exception it keeps the caller's value.
        /// </summary>
        public GetDocumentListResponse GetDocumentOrdinalList(int projectID, int? pageNo, int? pageSize, ref int totalRecordCount)
        {
            try
            {
                string Resp = string.Empty;
                Document[] documents = null;


                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", projectID.ToString());

                Dictionary<string, string> header = new Dictionary<string, string>();
                if (pageNo != null)
                {
                    header.Add("Page", pageNo.ToString());
                }

                if (pageSize != null)
                {
                    header.Add("PerPage", pageSize.ToString());
                }
                addPinProjectIDToHeader(header, "pinProjectId", projectID.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/DocumentOrdinal/GetDocumentOrdinalList", "GET", null, parameters, header, out Resp, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(Resp))
                    {
                        string respData = HttpHelper.GetText(response);
                        IList<Document> result = JsonConvert.DeserializeObject<List<Document>>(respData);

                        // A header value of "250" sets totalRecordCount to 250. If the
                        // TotalOrdinals header is missing, the ToString call throws before
                        // documents is set, and the method returns Failed even though the body was
                        // read.
                        totalRecordCount = Convert.ToInt32(response.Headers["TotalOrdinals"].ToString());
                        // A JSON null body leaves Documents null here rather than throwing, unlike
                        // GetProjectWiseDocumentList.
                        documents = result != null ? result.ToArray() : null;
                    }
                    // The page range is built as in GetProjectWiseDocumentList: missing headers
                    // and failed calls give -1 for each page number and an empty ContentRange.
                    return new GetDocumentListResponse
                    {

                        Documents = documents,
                        PageRange = new PageRange
                        {
                            Previous = String.IsNullOrEmpty(Resp) ?
                                String.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])
                                : -1,
                            Next = String.IsNullOrEmpty(Resp) ?
                                String.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])
                                : -1,
                            Last = String.IsNullOrEmpty(Resp) ?
                                String.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])
                                : -1,
                            ContentRange = String.IsNullOrEmpty(Resp) ?
                                String.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]
                                : string.Empty
                        },
                        Status = String.IsNullOrEmpty(Resp) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = String.IsNullOrEmpty(Resp) ? null : new Exception(Resp)

                    };
                }


            }
            catch (Exception exc)
            {
                LogManager.Trace("JaldeRioWebApi.GetDocumentOrdinalList", TraceCategoryType.Error, exc.ToString());
                return new GetDocumentListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exc
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Returns the integer the service sends back after publishing. A service error, a
        /// non-numeric body or an exception all give 0, so 0 doubles as the failure value. With a
        /// null or empty docList it publishes one document through a GET carrying the document and
        /// revision IDs; otherwise it posts docList to PublishFileList.
        /// </summary>
        public int PublishFile(int UserID, int ProjectID, int FolderID, int ProjectDocumentID, int RevisionID, int publishingOption, string docList, int Userid = 0, bool IsSelfOnly = false)
        {

            // Used api Mehtod from UnPublishedDocumentController.cs

            int resp = 0;

            try
            {

                string Resp = string.Empty;

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                Dictionary<string, string> header = new Dictionary<string, string>();
                // The project ID goes into the header under the key name "ProjectID" for both
                // branches.
                addPinProjectIDToHeader(header, "ProjectID", ProjectID.ToString());


                if (String.IsNullOrEmpty(docList))
                {
                    parameters.Add("UserID", UserID.ToString());
                    parameters.Add("ProjectID", ProjectID.ToString());

                    parameters.Add("FolderID", FolderID.ToString());
                    parameters.Add("ProjectDocumentID", ProjectDocumentID.ToString());
                    parameters.Add("RevisionID", RevisionID.ToString());
                    parameters.Add("publishingOption", publishingOption.ToString());

                    using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/UnPublishedDocument/PublishFile", "GET", null, parameters, header, out Resp, 2, true, ExternalAPIs.CollaborationAPI))
                    {
                        if (String.IsNullOrEmpty(Resp))
                        {
                            string respData = HttpHelper.GetText(response);
                            resp = Convert.ToInt32(respData);
                        }

                    }
                }
                else
                {
                    // docList is sent unchanged as the request body, not serialized again, so it
                    // must already be in the form the service expects.
                    string id = docList;

                    parameters.Add("UserID", UserID.ToString());
                    parameters.Add("ProjectID", ProjectID.ToString());
                    parameters.Add("FolderID", FolderID.ToString());
                    parameters.Add("publishingOption", publishingOption.ToString());
                    // IsSelfOnly is sent as "True" or "False" by bool.ToString(), and only on the
                    // list branch; ProjectDocumentID and RevisionID are sent only on the
                    // single-document branch.
                    parameters.Add("IsSelfOnly", IsSelfOnly.ToString());

                    using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/UnPublishedDocument/PublishFileList", "POST", id, parameters, header, out Resp, 2, true, ExternalAPIs.CollaborationAPI))
                    {
                        if (String.IsNullOrEmpty(Resp))
                        {
                            string respData = HttpHelper.GetText(response);
                            resp = Convert.ToInt32(respData);
                        }
                    }

                }


            }
            catch (Exception exc)
            {
                resp = 0;
                // Failures from either branch are logged under the label
                // JaldeRioWebApi.GetDocumentRevisionList.
                LogManager.Trace("JaldeRioWebApi.GetDocumentRevisionList", TraceCategoryType.Error, exc.ToString());

            }
            finally { InvokeDisposer(); }

            return resp;
        }


    }
}
