/*
 * Client calls that send document ordinal, folder, publish and activity-log requests to a remote
 * web API and turn the replies into plain values or response objects. Each method follows the same
 * path: it builds a parameters dictionary and a headers dictionary, passes both to
 * HttpHelper.InvokeService, and reads the reply body with HttpHelper.GetText, deserializing JSON
 * bodies with Json.NET. An empty serviceResponse out string marks success; a non-empty one is
 * wrapped as the Error of a Failed response or leads to a default value. Exceptions are caught and
 * logged through LogManager.Trace instead of being rethrown. Each method calls InvokeDisposer in
 * its finally block. LogActivity also reads the shared _pinprojectid member.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Web;
using JaldeRio.WebApi.sdk.Entities;
using Cyvaro.FrameWork.LogManagement;
using Newtonsoft.Json;

namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region Document Ordinal
        /// <summary>
        /// SaveOrdinal
        /// </summary>
        /// <param name="ProjectID"></param>
        /// <param name="UserID"></param>
        /// <param name="sessionID"></param>
        /// <param name="NewOrdinalNum"></param>
        /// <param name="TotalDocsToChange"></param>
        /// <param name="NextOrdinal"></param>
        /// <param name="dtSaveDateTime"></param>
        /// <returns></returns>
        public bool SaveOrdinal(int ProjectID, int UserID, int sessionID, int NewOrdinalNum, int TotalDocsToChange, int NextOrdinal, DateTime dtSaveDateTime)
        {
            // Stays false unless the call below completes with an empty serviceResponse, so false
            // covers both a service error and a thrown exception.
            bool result = false;
            try
            {
                string serviceResponse = string.Empty;

                //Parameters
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // The project id goes out twice: as the pinProjectId query parameter here, and
                // through addPinProjectIDToHeader below under the same key.
                parameters.Add("pinProjectId", ProjectID.ToString());
                parameters.Add("userID", UserID.ToString());
                parameters.Add("sessionID", sessionID.ToString());
                parameters.Add("NewOrdinalNum", NewOrdinalNum.ToString());
                parameters.Add("TotalDocsToChange", TotalDocsToChange.ToString());
                parameters.Add("NextOrdinal", NextOrdinal.ToString());
                // DateTime.ToString() with no format uses the current thread culture, so the text
                // the server receives changes with the client's regional settings.
                parameters.Add("SaveDateTime", dtSaveDateTime.ToString());

                // http headers
                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "pinProjectId", ProjectID.ToString());

                HttpHelper httpHelper = new HttpHelper(3);
                // The returned response goes into the class member response, not a local, and only
                // the out string is checked afterwards.
                response = httpHelper.InvokeService("/DocumentOrdinal/SaveDocumentOrdinalList", HttpRequestMethodType.Post, null, parameters, headers, out serviceResponse);

                // Success rests only on the out string being empty; the reply body is never read,
                // so any body the server sends is ignored.
                if (string.IsNullOrEmpty(serviceResponse))
                {
                    result = true;
                }
            }
            catch (Exception ex)
            {
                // Resetting here means any failure, including one thrown after the flag was set,
                // reports false to the caller.
                result = false;
                LogManager.Trace("JaldeRioWebApi.SaveOrdinal", TraceCategoryType.General, ex.ToString());
            }
            finally
            {
                // Runs on success and on failure alike, after the return value is fixed.
                InvokeDisposer();
            }
            return result;
        }

        /// <summary>
        /// CheckConcurrencyForOrdinals
        /// </summary>
        /// <param name="ProjectID"></param>
        /// <param name="UserID"></param>
        /// <param name="sessionID"></param>
        /// <param name="dtLoadDateTime"></param>
        /// <returns></returns>
        public string CheckConcurrencyForOrdinals(int ProjectID, int UserID, int sessionID, DateTime dtLoadDateTime)
        {
            // The empty string doubles as the failure value: a service error, an empty body and a
            // caught exception all return "".
            string result = "";
            try
            {
                string serviceResponse = string.Empty;

                //Parameters
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", ProjectID.ToString());
                parameters.Add("userID", UserID.ToString());
                parameters.Add("sessionID", sessionID.ToString());
                // Formatted with the current culture, like SaveDateTime in SaveOrdinal, so both
                // methods send the date in the same client-dependent form.
                parameters.Add("LoadDateTime", dtLoadDateTime.ToString());

                // http headers
                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "pinProjectId", ProjectID.ToString());

                HttpHelper httpHelper = new HttpHelper(3);
                // The using block disposes the HttpWebResponse even when GetText throws, before
                // control reaches the catch.
                using (HttpWebResponse response = httpHelper.InvokeService("/DocumentOrdinal/CheckConcurrencyForOrdinals", HttpRequestMethodType.Post, null, parameters, headers, out serviceResponse))
                {
                    if (string.IsNullOrEmpty(serviceResponse))
                    {
                        // The body is returned as raw text, with no parsing, so callers must
                        // interpret the server's concurrency reply themselves.
                        result = HttpHelper.GetText(response).ToString();
                    }
                }
                // This return runs the finally block first; the return after the catch is reached
                // only when an exception was logged.
                return result;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CheckConcurrencyForOrdinals", TraceCategoryType.General, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return result;
        }
        #endregion


        #region AddFolderToProject
        /// <summary>
        /// GetFolderDetail
        /// </summary>
        /// <param name="PinProjectId"></param>
        /// <param name="folderID"></param>
        /// <param name="forShareUser"></param>
        /// <returns></returns>
        public GetFolderDetailsResponse GetFolderDetail(int PinProjectId, int folderID, bool forShareUser = false)
        {
            // Declared outside the try so it stays in scope; its value decides all three fields of
            // the returned response.
            string serviceResponse = string.Empty;
            try
            {
                int pinProjectId = 0;
                int key1 = 0;
                int key2 = 0;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("projectFolderId", folderID.ToString());
                parameters.Add("PinProjectId", PinProjectId.ToString());
                parameters.Add("key", pinProjectId.ToString());
                parameters.Add("key1", key1.ToString());
                parameters.Add("key2", key2.ToString());

                // http headers
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // Adds an extra header only for share users. Unlike most methods here, no
                // project-id header is added through addPinProjectIDToHeader.
                if (forShareUser)
                {
                    headers.Add("sharefolderprintorder", "true");
                }

                HttpHelper httpHelper = new HttpHelper(3);
                // ProjectItemShareResource is a class member; several methods below send different
                // parameter sets to this same resource.
                using (HttpWebResponse response = httpHelper.InvokeService(ProjectItemShareResource, HttpRequestMethodType.Get, null, parameters, headers, out serviceResponse))
                {
                    // Each field tests the same condition separately: on success Folder holds the
                    // deserialized body and Error is null; on failure Folder is null and Error
                    // carries the server text. A deserialization error is thrown here and handled
                    // by the catch below.
                    return new Entities.GetFolderDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(serviceResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Folder = string.IsNullOrEmpty(serviceResponse) ? JsonConvert.DeserializeObject<Entities.Folder>(HttpHelper.GetText(response)) : null,
                        Error = string.IsNullOrEmpty(serviceResponse) ? null : new Exception(serviceResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetFolderDetails",TraceCategoryType.General, ex.ToString());
                // The catch returns a Failed response holding the exception itself, so callers can
                // test Status without catching anything.
                return new Entities.GetFolderDetailsResponse()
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
        #endregion

        /// <summary>
        /// Asks the ProjectItemShare service for a count and returns it as an int, with 0 for an
        /// empty body, a service error or any exception. A real count of zero therefore looks the
        /// same as a failure.
        /// </summary>
        public int GetLatestCount(int projectFolderID, int projectID)
        {
            string serviceResponse = string.Empty;
            // Default result; left at 0 when serviceResponse is non-empty or the body is empty.
            int count = 0;
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("projectFolderID", projectFolderID.ToString());
                parameters.Add("projectID", projectID.ToString());

                // http headers
                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "projectID", projectID.ToString());

                HttpHelper httpHelper = new HttpHelper(3);
                using (HttpWebResponse response = httpHelper.InvokeService("/ProjectItemShare/GetLatestCount", HttpRequestMethodType.Get, null, parameters, headers, out serviceResponse))
                {
                    if (string.IsNullOrEmpty(serviceResponse))
                    {
                        var count1 = HttpHelper.GetText(response);
                        // An empty body is skipped rather than converted. A non-numeric body such
                        // as "abc" makes Convert.ToInt32 throw a FormatException, which the catch
                        // turns into 0.
                        if (!string.IsNullOrEmpty(count1))
                            count = Convert.ToInt32(count1);
                    }
                }
                return count;

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetLatestCount", TraceCategoryType.General, ex.ToString());
                // Returned after logging, so the exception never reaches the caller.
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Fetches one Document for a project from ProjectDocumentResource. It returns a response
        /// whose Status shows a service error, or null when an exception is thrown.
        /// </summary>
        public GetDocumentResponse AnyProjectSheet(int projectID)
        {
            string serviceResponse = string.Empty;
            // Stays null unless the call succeeds and the body deserializes, so a Failed response
            // always carries a null Document.
            Document document = null;
            try
            {
                // Each key is added only once; adding the same key twice to a Dictionary throws
                // ArgumentException, so any new parameter needs a name not yet used.
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("projectID", projectID.ToString());
                parameters.Add("key1", string.Empty);
                parameters.Add("key2", string.Empty);
                parameters.Add("key3", string.Empty);
                parameters.Add("key4", string.Empty);
                parameters.Add("key5", string.Empty);
                parameters.Add("key6", string.Empty);
                parameters.Add("key7", string.Empty);
                parameters.Add("key8", string.Empty);
                parameters.Add("key9", string.Empty);

                // http headers
                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "projectID", projectID.ToString());

                HttpHelper httpHelper = new HttpHelper(3);
                using (HttpWebResponse response = httpHelper.InvokeService(ProjectDocumentResource, HttpRequestMethodType.Get, null, parameters, headers, out serviceResponse))
                {
                    if (string.IsNullOrEmpty(serviceResponse))
                    {
                        // Json.NET returns null for a body of "null", which gives a Success
                        // response with a null Document.
                        document = JsonConvert.DeserializeObject<Document>(HttpHelper.GetText(response));
                    }
                    return new GetDocumentResponse()
                    {

                        Document = document,
                        Status = (string.IsNullOrEmpty(serviceResponse) ? ResponseStatus.Success : ResponseStatus.Failed),
                        Error = string.IsNullOrEmpty(serviceResponse) ? null : new Exception(serviceResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.AnyProjectSheet", TraceCategoryType.General, ex.ToString());
                // Unlike most methods in this file, the exception path returns null instead of a
                // Failed response, so callers must check for null before reading Status.
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Sends a folder and project id to ProjectItemShareResource and returns the raw reply
        /// text, or an empty string on a service error or exception.
        /// </summary>
        public string ProjectFolderFlag(int projectFolderID, int projectID, int Key)
        {
            string result = string.Empty;
            string serviceResponse = string.Empty;
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("projectFolderID", projectFolderID.ToString());
                parameters.Add("projectID", projectID.ToString());
                // The value sent for "Key" is the literal "1" and does not depend on the Key
                // argument.
                parameters.Add("Key", "1");

                // http headers
                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "projectID", projectID.ToString());

                HttpHelper httpHelper = new HttpHelper(3);
                using (HttpWebResponse response = httpHelper.InvokeService(ProjectItemShareResource, HttpRequestMethodType.Get, null, parameters, headers, out serviceResponse))
                {
                    if (string.IsNullOrEmpty(serviceResponse))
                    {
                        // GetText's result is returned as text; the caller interprets any flag
                        // value it holds.
                        result = HttpHelper.GetText(response).ToString();
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ProjectFolderFlag", TraceCategoryType.General, ex.ToString());
                // Same empty string as the service-error path, so an empty result cannot tell a
                // failure from an empty reply.
                return string.Empty;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Sends folder, project, condition and action values to ProjectItemShareResource and wraps
        /// the reply as a Folder, in the same response shape as GetFolderDetail.
        /// </summary>
        public GetFolderDetailsResponse GetProjectFolderDeleteDetailsprojectID(int projectID, int projectFolderID, string strCondition, int actionType)
        {
            string serviceResponse = string.Empty;
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("projectFolderId", projectFolderID.ToString());
                parameters.Add("projectID", projectID.ToString());
                // A null strCondition throws NullReferenceException on ToString(); the catch then
                // returns a Failed response carrying that exception.
                parameters.Add("strCondition", strCondition.ToString());
                parameters.Add("actionType", actionType.ToString());

                // http headers
                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "projectID", projectID.ToString());

                HttpHelper httpHelper = new HttpHelper(3);
                using (HttpWebResponse response = httpHelper.InvokeService(ProjectItemShareResource, HttpRequestMethodType.Get, null, parameters, headers, out serviceResponse))
                {
                    // On success the body is deserialized into a Folder; on a service error Folder
                    // is null and Error wraps the server text.
                    return new GetFolderDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(serviceResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Folder = string.IsNullOrEmpty(serviceResponse) ? JsonConvert.DeserializeObject<Folder>(HttpHelper.GetText(response)) : null,
                        Error = string.IsNullOrEmpty(serviceResponse) ? null : new Exception(serviceResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetFolderDetails", TraceCategoryType.General, ex.ToString());
                return new GetFolderDetailsResponse()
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

        #region Published/Unpublished checked

        /// <summary>
        /// whether the downloading folder has unpublished checked documents
        /// </summary>
        /// <param name="projectFolderID"></param>
        /// <param name="projectID"></param>
        /// <returns></returns>
        public bool IsFolderDownloadable(int projectFolderID, int projectID)
        {
            // Remains empty when the service reports an error, which the parse step below turns
            // into an exception.
            string result = string.Empty;
            string serviceResponse = string.Empty;
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("projectFolderId", projectFolderID.ToString());
                parameters.Add("projectId", projectID.ToString());
                // An empty "Folder" parameter is still added, so the query carries the key with no
                // value.
                parameters.Add("Folder", "");

                // http headers
                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "projectId", projectID.ToString());

                HttpHelper httpHelper = new HttpHelper(3);
                using (HttpWebResponse response = httpHelper.InvokeService(ProjectItemShareResource, HttpRequestMethodType.Get, null, parameters, headers, out serviceResponse))
                {
                    if (string.IsNullOrEmpty(serviceResponse))
                    {
                        result = HttpHelper.GetText(response).ToString();
                    }
                }

                bool isBln = false;
                // bool.TryParse accepts "True" or "false" in any letter case, with surrounding
                // spaces allowed. An empty result (after a service error) or any other text
                // throws, and the catch returns false.
                if(!bool.TryParse(result, out isBln))
                    throw new InvalidCastException("Could not cast response to boolean");

                return isBln;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.IsFolderDownloadable", TraceCategoryType.General, ex.ToString());
                // False is the answer for both a real false reply and any failure, so the caller
                // cannot tell them apart.
                return false;
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

        /// <summary>
        /// Get project document list based on search conditions
        /// </summary>
        /// <param name="pinProjectId"></param>
        /// <param name="parentFolderId"></param>
        /// <param name="pageNo"></param>
        /// <param name="pageSize"></param>
        /// <param name="fileNameContains"></param>
        /// <param name="isPublished"></param>
        /// <param name="SortBy"></param>
        /// <param name="SortOrder"></param>
        /// <returns></returns>
        public GetProjectItemsResponse GetProjectWiseDocumentList(int pinProjectId, int? parentFolderId, int? pageNo, int? pageSize, string fileNameContains = "", int orderBy = 1, int? isPublished = 1, string SortBy = "Name", string SortOrder = "0", int rentanoProjectUserId=0)
        {
            // The doubled semicolon is an empty statement and has no effect.
            string serviceResponse = string.Empty; ;
            // Stays null when the service reports an error, so a Failed response has null
            // Documents.
            Document[] documents = null;
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", pinProjectId.ToString());

                // A folder id is sent only when it is present and positive; null, 0 or a negative
                // value leaves the parameter out of the query.
                if (parentFolderId.HasValue && parentFolderId.Value > 0)
                    parameters.Add("parentFolderId", parentFolderId.ToString());

                // Only null is skipped: an empty string is still sent as "start" with no value,
                // which differs from leaving it out.
                if (fileNameContains != null)
                    parameters.Add("start", fileNameContains.ToString());
                
                parameters.Add("orderBy", orderBy.ToString());
                
                // The default of 1 is sent unless the caller passes null explicitly, which leaves
                // isPublished out of the query.
                if (isPublished.HasValue)
                    parameters.Add("isPublished", isPublished.ToString());

                parameters.Add("SortBy", SortBy);
                parameters.Add("SortOrder", SortOrder);
                // Sent even when it is 0, the default.
                parameters.Add("RENTANOProjectUserID", rentanoProjectUserId.ToString());

                // http headers
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add("ModuleID", "RENTANO");
                // Paging travels in the Page and PerPage request headers, not in the query string;
                // a null page or size leaves its header out.
                if (pageNo.HasValue)
                    headers.Add("Page", pageNo.ToString());
                if (pageSize.HasValue)
                    headers.Add("PerPage", pageSize.ToString());
                addPinProjectIDToHeader(headers, "pinProjectId", pinProjectId.ToString());

                HttpHelper httpHelper = new HttpHelper(3);
                using (HttpWebResponse response = httpHelper.InvokeService("/ProjectDocument/GetProjectDocuments", HttpRequestMethodType.Get, null, parameters, headers, out serviceResponse))
                {
                    if (string.IsNullOrEmpty(serviceResponse))
                    {
                        var responseText = HttpHelper.GetText(response);

                        // A body of "null" makes collDocs null, so collDocs.Count throws
                        // NullReferenceException and the catch returns a Failed response.
                        var collDocs = JsonConvert.DeserializeObject<List<Document>>(responseText);
                        // The array has exactly as many slots as the list has items, so indexer
                        // never runs past the end; an empty list gives an empty, non-null array.
                        documents = new Document[collDocs.Count];
                        int indexer = 0;
                        foreach (Document doc in collDocs)
                        {
                            documents[indexer++] = doc;
                        }
                    }
                    // The response is built inside the using block, so the paging headers are read
                    // before the response is disposed.
                    return new GetProjectItemsResponse()
                    {
                        Documents = documents,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(serviceResponse) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(serviceResponse) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(serviceResponse) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(serviceResponse) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        Status = (string.IsNullOrEmpty(serviceResponse) ? ResponseStatus.Success : ResponseStatus.Failed),
                        Error = string.IsNullOrEmpty(serviceResponse) ? null : new Exception(serviceResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectWiseDocumentList", TraceCategoryType.General, ex.ToString());
                // Exceptions, including a bad paging header, give a Failed response with null
                // Documents and no PageRange.
                return new GetProjectItemsResponse()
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
        /// Count of the unpublished documents
        /// </summary>
        /// <param name="pinProjectId"></param>
        /// <param name="parentFolderId"></param>
        /// <param name="isPublished"></param>
        /// <returns></returns>
        public int GetUnpublishedDocsCount(int pinProjectId, int parentFolderId, int isPublished, int rentanoProjectUserId)
        {
            // Remains empty when the service reports an error, which the parse step below turns
            // into an exception.
            string result = string.Empty;
            string serviceResponse = string.Empty;
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", pinProjectId.ToString());
                parameters.Add("parentFolderId", parentFolderId.ToString());
                parameters.Add("isPublished", isPublished.ToString());
                parameters.Add("RENTANOProjectUserID", rentanoProjectUserId.ToString());

                // http headers
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // The same ModuleID header value as GetProjectWiseDocumentList, so both requests
                // carry matching module identification.
                headers.Add("ModuleID", "RENTANO");
                addPinProjectIDToHeader(headers, "pinProjectId", pinProjectId.ToString());

                HttpHelper httpHelper = new HttpHelper(3);
                using (HttpWebResponse response = httpHelper.InvokeService("/ProjectDocument/GetProjectUnpublishDocumentsCount", HttpRequestMethodType.Get, null, parameters, headers, out serviceResponse))
                {
                    if (string.IsNullOrEmpty(serviceResponse))
                    {
                        result = HttpHelper.GetText(response).ToString();
                    }
                }

                int isBln = 0;
                // Parses the reply as a whole number: "12" returns 12, while an empty or
                // non-numeric reply throws InvalidCastException and the catch returns 0.
                if(!int.TryParse(result, out isBln))
                    throw new InvalidCastException("Could not cast response to boolean");

                return isBln;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetUnpublishedDocsCount", TraceCategoryType.General, ex.ToString());
                // 0 is both a valid count and the failure value, so callers cannot tell an empty
                // folder from an error.
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }
        }
        /// <summary>
        /// Call API for Logging Activity
        /// </summary>
        /// <param name="objectId"></param>
        /// <param name="activityType"></param>
        /// <param name="loggedInUserId"></param>
        /// <param name="action">anonymous user and logout action string will be 'anonymous' and 'uu' respectively. Regular site user just loged out of the site will be 'uu'</param>
        /// <param name="ObjectColl">An object collectiion</param>
        /// <param name="ServerToken">Server token to verify request</param>
        /// <returns></returns>
        public CommonResponse LogActivity(int objectId, int activityType, int loggedInUserId, string action = "uu", object ObjectColl = null, string ServerToken = "")
        {
            // Declared outside the try so the response can be built from it after the using block
            // returns.
            string serviceResponse = string.Empty;
            try
            {
                // The endpoint starts as ProjectActivityResource and is switched only for the
                // download_by_recipient action.
                string serviceUri = ProjectActivityResource;
                // That one action goes to ProjectActivityNoAuthResource, and the action text is
                // blanked so it is sent as an empty "action" parameter.
                if (action == "download_by_recipient")
                {
                    serviceUri = ProjectActivityNoAuthResource;
                    action = "";
                }
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("objectId", objectId.ToString());
                parameters.Add("activityType", activityType.ToString());
                parameters.Add("loggedInUserId", loggedInUserId.ToString());
                // A null action throws NullReferenceException on ToString(); the catch returns a
                // Failed response.
                parameters.Add("action", action.ToString());
                // ServerToken is sent only when non-empty, so the default "" leaves the parameter
                // out.
                if (!string.IsNullOrEmpty(ServerToken))
                {
                    parameters.Add("ServerToken", ServerToken);
                }
                // _pinprojectid is class-level state read here, not an argument; the project id is
                // sent only when that member holds a positive value.
                if (_pinprojectid > 0)
                {
                    parameters.Add("pinProjectID", _pinprojectid.ToString());
                }

                // http headers
                Dictionary<string, string> headers = new Dictionary<string, string>();

                // Json.NET serializes a null ObjectColl to the text "null", so a body is sent even
                // when no collection is given.
                string body = Newtonsoft.Json.JsonConvert.SerializeObject(ObjectColl);
                HttpHelper httpHelper = new HttpHelper(3);
                // Unlike the other calls in this file, null is passed for the headers argument, so
                // the headers dictionary built above is not sent.
                using (HttpWebResponse response = httpHelper.InvokeService(serviceUri, HttpRequestMethodType.Post, body, parameters, null, out serviceResponse))
                {
                    // If the reply cannot be read as a DocumentRevision array, this line throws
                    // and the catch returns a Failed response.
                    JsonConvert.DeserializeObject<DocumentRevision[]>(HttpHelper.GetText(response));
                    // Status and Error depend only on serviceResponse; the deserialized data is
                    // not put into the returned object.
                    return new CommonResponse
                    {
                        Status = string.IsNullOrEmpty(serviceResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(serviceResponse) ? null : new Exception(serviceResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CommonResponse", TraceCategoryType.General, ex.ToString());
                return new CommonResponse()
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
        /// Get project document Ordinal list based on search conditions of ProjectID
        /// </summary>
        /// <param name="projectID"></param>
        /// <param name="pageNo"></param>
        /// <param name="pageSize"></param>
        /// <param name="totalRecordCount"></param>
        /// <returns></returns>
        public GetDocumentListResponse GetDocumentOrdinalList(int projectID, int? pageNo, int? pageSize, ref int totalRecordCount)
        {
            string serviceResponse = string.Empty;
            // Stays null on a service error, and also when the body deserializes to null.
            Document[] documents = null;
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", projectID.ToString());

                // http headers
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // Paging is sent through the Page and PerPage headers; a null value leaves its
                // header out.
                if (pageNo.HasValue)
                    headers.Add("Page", pageNo.ToString());
                if (pageSize.HasValue)
                    headers.Add("PerPage", pageSize.ToString());
                addPinProjectIDToHeader(headers, "pinProjectId", projectID.ToString());

                
                HttpHelper httpHelper = new HttpHelper(3);
                using (HttpWebResponse response = httpHelper.InvokeService("/DocumentOrdinal/GetDocumentOrdinalList", HttpRequestMethodType.Get, null, parameters, headers, out serviceResponse))
                {
                    if (string.IsNullOrEmpty(serviceResponse))
                    {
                        var responseText = HttpHelper.GetText(response);

                        var collDocs = JsonConvert.DeserializeObject<List<Document>>(responseText);
                        // The total comes from the TotalOrdinals response header. If that header
                        // is missing, Headers returns null and ToString() throws, so the catch
                        // returns a Failed response and totalRecordCount keeps the caller's value.
                        totalRecordCount = Convert.ToInt32(response.Headers["TotalOrdinals"].ToString());
                        // A null list is checked here, unlike in GetProjectWiseDocumentList, so a
                        // "null" body gives a Success response with null Documents.
                        documents = collDocs != null ? collDocs.ToArray() : null;
                    }
                    // Each paging field becomes -1 when its header is missing, and ContentRange
                    // becomes empty. For example, a Next-Page of "3" gives Next = 3, while a
                    // missing Max-Page gives Last = -1.
                    return new GetDocumentListResponse()
                    {
                        Documents = documents,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(serviceResponse) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(serviceResponse) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(serviceResponse) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(serviceResponse) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        Status = (string.IsNullOrEmpty(serviceResponse) ? ResponseStatus.Success : ResponseStatus.Failed),
                        Error = string.IsNullOrEmpty(serviceResponse) ? null : new Exception(serviceResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDocumentOrdinalList", TraceCategoryType.General, ex.ToString());
                // On an exception, totalRecordCount keeps whatever value was already assigned, and
                // the response carries no documents or paging data.
                return new GetDocumentListResponse()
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
        /// Publish the unpublished file
        /// </summary>
        /// <param name="UserID"></param>
        /// <param name="ProjectID"></param>
        /// <param name="FolderID"></param>
        /// <param name="ProjectDocumentID"></param>
        /// <param name="RevisionID"></param>
        /// <returns></returns>
        public int PublishFile(int UserID, int ProjectID, int FolderID, int ProjectDocumentID, int RevisionID,int publishingOption, string docList, int Userid=0, bool IsSelfOnly = false )
        {
            // Holds the integer parsed from the reply; it stays 0 on a service error or an
            // exception.
            int result = 0;
            string serviceResponse = string.Empty;
            try
            {
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // The project-id header is added before the branch, so the single-file and
                // file-list requests both carry it.
                addPinProjectIDToHeader(headers, "ProjectID", ProjectID.ToString());

                // With no docList, one document and revision are published through a GET. With a
                // docList, its text is sent as the POST body to PublishFileList, and the document
                // and revision ids are not sent.
                if (string.IsNullOrEmpty(docList))
                {
                    parameters.Add("UserID", UserID.ToString());
                    parameters.Add("ProjectID", ProjectID.ToString());
                    parameters.Add("FolderID", FolderID.ToString());
                    parameters.Add("ProjectDocumentID", ProjectDocumentID.ToString());
                    parameters.Add("RevisionID", RevisionID.ToString());
                    parameters.Add("publishingOption", publishingOption.ToString());

                    HttpHelper httpHelper = new HttpHelper(3);
                    using (HttpWebResponse response = httpHelper.InvokeService("/UnPublishedDocument/PublishFile", HttpRequestMethodType.Get, null, parameters, headers, out serviceResponse))
                    {
                        if (string.IsNullOrEmpty(serviceResponse))
                        {
                            var responseText = HttpHelper.GetText(response);
                            // An empty or non-numeric reply makes Convert.ToInt32 throw a
                            // FormatException, which the catch turns into 0.
                            result = Convert.ToInt32(responseText);
                        }
                    }
                }
                else
                {
                    // docList is sent exactly as given; it is not serialized again here, so it
                    // must already be in the form the endpoint reads.
                    string body = docList;

                    parameters.Add("UserID", UserID.ToString());
                    parameters.Add("ProjectID", ProjectID.ToString());
                    parameters.Add("FolderID", FolderID.ToString());
                    parameters.Add("publishingOption", publishingOption.ToString());
                    // IsSelfOnly is sent only on the list path; bool.ToString() sends "True" or
                    // "False".
                    parameters.Add("IsSelfOnly", IsSelfOnly.ToString());
                    HttpHelper httpHelper = new HttpHelper(3);
                    using (HttpWebResponse response = httpHelper.InvokeService("/UnPublishedDocument/PublishFileList", HttpRequestMethodType.Post, body, parameters, headers, out serviceResponse))
                    {
                        if (string.IsNullOrEmpty(serviceResponse))
                        {
                            var responseText = HttpHelper.GetText(response);
                            result = Convert.ToInt32(responseText);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception gives 0, the same value as a service error.
                result = 0;
                LogManager.Trace("JaldeRioWebApi.GetDocumentRevisionList", TraceCategoryType.General, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return result;
        }

        public PublishResponse PublishFolder(int pinProjectId, int projectFolderId, int publishingOption, int hierarchyPublish=0, int Userid = 0, bool IsSelfOnly = false)
        {
            // The parsed reply is returned as SessionID in the response below.
            int result = 0;
            // Count taken from the FailedPublishedDocs header and returned as
            // AccesDeniedDocsCount; stays 0 when the header is missing or empty.
            int failedItems = 0;
            try
            {
                string serviceResponse = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", pinProjectId.ToString());
                parameters.Add("projectFolderId", projectFolderId.ToString());
                parameters.Add("publishingOption", publishingOption.ToString());
                parameters.Add("hierarchyPublish", hierarchyPublish.ToString());
                // Unlike PublishFile, this method does send Userid, along with the
                // hierarchyPublish and IsSelfOnly flags.
                parameters.Add("Userid", Userid.ToString());
                parameters.Add("IsSelfOnly", IsSelfOnly.ToString());

                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "pinProjectId", pinProjectId.ToString());

                HttpHelper httpHelper = new HttpHelper(3);
                using (HttpWebResponse response = httpHelper.InvokeService("/UnPublishedDocument/PublishFolder", HttpRequestMethodType.Get, null, parameters, headers, out serviceResponse))
                {
                    if (string.IsNullOrEmpty(serviceResponse))
                    {
                        var responseText = HttpHelper.GetText(response);
                        // The body must be a whole number; anything else throws, and the catch
                        // returns a Failed response with SessionID 0.
                        result = Convert.ToInt32(responseText);
                        var response_FailedPublishedDocs = 
                        response.GetResponseHeader("FailedPublishedDocs").ToString();
                        if(!string.IsNullOrEmpty(response_FailedPublishedDocs))
                            failedItems = Convert.ToInt32(response_FailedPublishedDocs);
                    }
                    // Built inside the using block; a service error gives SessionID 0 and
                    // AccesDeniedDocsCount 0 with Status Failed.
                    return new PublishResponse()
                    {
                        SessionID = result,
                        AccesDeniedDocsCount = failedItems,
                        Status = (string.IsNullOrEmpty(serviceResponse) ? ResponseStatus.Success : ResponseStatus.Failed),
                        Error = string.IsNullOrEmpty(serviceResponse) ? null : new Exception(serviceResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                result = 0;
                LogManager.Trace("JaldeRioWebApi.PublishFolder", TraceCategoryType.General, ex.ToString());
                // The exception response leaves SessionID and AccesDeniedDocsCount at their
                // default 0 and carries the exception as Error.
                return new PublishResponse()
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
    }
}
