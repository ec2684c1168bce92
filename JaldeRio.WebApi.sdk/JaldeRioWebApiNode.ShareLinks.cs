/*
 * Wraps Collaboration API endpoints for share links, project documents, storage details and
 * project item listings, reading the node's shared _pinprojectid field and resource path members.
 * Each method builds a query dictionary, optionally adds a project header, serializes any body
 * with Json.NET and calls HttpHelper.InvokeService, which reports failure through its out message.
 * An empty message is the only success test: the body is then deserialized, while a non-empty
 * message becomes a Failed status or a null result. Exceptions are caught, logged as warnings
 * through LogManager.Trace and turned into Failed responses or null, and InvokeDisposer runs in
 * finally after every call. Several create and update calls return an integer LogId rather than
 * links, and two status methods take a LogId and send it back as a query value.
 */
using System;
using System.Web;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using ChunkUploader;
using System.Net.Http;
using Mirrorplus.FrameWork.FileSystem;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Xml.Serialization;
using System.Collections;
using Mirrorplus.FrameWork.Config;
using Mirrorplus.FrameWork.LogManagement;
using JaldeRio.WebApi.sdk.Entities;

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// JaldeRio Restful WebApi Node.
    /// </summary>
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region IJaldeRioWebApi

        /// <summary>
        /// Shares links format
        /// </summary>
        /// <param name="sharelinks"></param>
        /// <param name="duplicate"></param>
        /// <param name="autoUpdate"></param>
        /// <param name="enableViewer"></param>
        /// <param name="folderId"></param>
        public ShareLinkFileResponse ShareLinkFile(IEnumerable<ObjectLink> sharelinks, int duplicate, int autoUpdate, int enableViewer, int folderId)
        {
            // The try covers the request and the deserialization, so a malformed body or a
            // transport error comes back as a Failed response instead of being thrown to the
            // caller.
            try
            {
                // InvokeService fills this through its out parameter; every later branch tests
                // only whether it is empty to decide between success and failure.
                string message = string.Empty;
                // Stays 0 unless a successful body is parsed, so callers see LogId 0 on both
                // failure paths, the message path and the catch path.
                int logId = 0;

                // A new dictionary per call, because Dictionary.Add throws on a repeated key; each
                // key here is added once. The int flags go out as their decimal text, so duplicate
                // 1 becomes "1", and operation is always sent as "0".
                Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                queryParameters.Add("duplicate", duplicate.ToString());
                queryParameters.Add("autoUpdate", autoUpdate.ToString());
                queryParameters.Add("enableViewer", enableViewer.ToString());
                queryParameters.Add("operation", "0");
                queryParameters.Add("folderId", folderId.ToString());

                // Left null when there is no pin project, so InvokeService receives no header
                // dictionary at all.
                Dictionary<string, string> headers = null;

                // Only a positive project id adds the header; 0 or a negative value sends the
                // request without it.
                if (_pinprojectid > 0)
                {
                    headers = new Dictionary<string, string>();
                    // The empty second argument differs from GetProjectDocumentByDocumentName and
                    // GetProjectItems, which pass "projectID" and "pinProjectId" as that name.
                    this.addPinProjectIDToHeader(headers, "", _pinprojectid.ToString());
                }

                // The links go out as a JSON array; a null sharelinks argument serializes to the
                // JSON literal null rather than throwing.
                string body = JsonConvert.SerializeObject(sharelinks);
                // The path is a literal beginning with /ProjectFolder and not built from
                // ProjectFolderResource; string.Format with no placeholders returns it unchanged.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(
                    string.Format("/ProjectFolder/CreateShareLinksFile"),
                    "POST",
                    body, queryParameters, headers,
                    out message, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // On a non-empty message the response body is never read, and logId keeps its
                    // initial 0.
                    if (string.IsNullOrEmpty(message))
                    {
                        // Normal Case.
                        string text = HttpHelper.GetText(response);
                        // The body must be a bare JSON integer, so text "42" yields logId 42; any
                        // other shape throws here and is handled by the catch below.
                        logId = JsonConvert.DeserializeObject<int>(text);
                    }

                    // Status and Error are both taken from the same message test, so an OK status
                    // always comes with a null Error and Failed always with an Exception that
                    // carries the message text.
                    return new ShareLinkFileResponse
                    {
                        LogId = logId,
                        Status = string.IsNullOrEmpty(message) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(message) ? null : new Exception(message)
                    };
                }
            }
            catch (Exception ex)
            {
                // The full exception text, including the stack trace, is logged as a warning under
                // a fixed trace name.
                LogManager.Trace("JaldeRioWebApi.ShareLink", TraceCategoryType.Warning, ex.ToString());
                // Unlike the message path, Error here is the original exception rather than a new
                // one wrapping a string.
                return new ShareLinkFileResponse
                {
                    LogId = 0,
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs after the return value has been built, on the success, message-failure and
                // exception paths alike.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Gets Share links status
        /// </summary>
        /// <param name="LogId">LogId</param>
        public ShareLinkResponse GetShareLinkStatus(int LogId)
        {
            try
            {
                string message = string.Empty;
                // Starts as an empty list, so a message failure returns an empty list; the catch
                // path does not set objectLinks and leaves whatever ShareLinkResponse holds by
                // default.
                List<ObjectLink> result = new List<ObjectLink>();

                Dictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("LogId", LogId.ToString());
                // PINProjectID goes into the query on every call, even when it is 0, while the
                // header below is added only for a positive id.
                queryString.Add("PINProjectID", _pinprojectid.ToString());

                Dictionary<string, string> headers = null;

                if (_pinprojectid > 0)
                {
                    headers = new Dictionary<string, string>();
                    this.addPinProjectIDToHeader(headers, "", _pinprojectid.ToString());
                }
                // Unlike ShareLinkFile, this path is built from ProjectFolderResource plus the
                // endpoint name.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(
                    string.Format("{0}/GetShareLinkStatus", ProjectFolderResource),
                    "GET",
                    null, queryString, headers,
                    out message, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(message))
                    {
                        // Normal Case.
                        string text = HttpHelper.GetText(response);
                        // A body of JSON null replaces the empty list with null, so callers should
                        // not rely on objectLinks being non-null even when the status is OK.
                        result = JsonConvert.DeserializeObject<List<ObjectLink>>(text);
                    }

                    return new ShareLinkResponse
                    {
                        objectLinks = result,
                        Status = string.IsNullOrEmpty(message) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(message) ? null : new Exception(message)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetShareLinkStatus", TraceCategoryType.Warning, ex.ToString());
                return new ShareLinkResponse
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
        /// Creates sharelink for all files in the folder 
        /// </summary>
        public ShareAllLinkResponse CreateShareAllLink(SelectionParam param)
        {
            try
            {
                string message = string.Empty;
                int logId = 0;

                Dictionary<string, string> headers = null;

                if (_pinprojectid > 0)
                {
                    headers = new Dictionary<string, string>();
                    this.addPinProjectIDToHeader(headers, "", _pinprojectid.ToString());
                }

                // The whole SelectionParam is the request body, and no query parameters are sent
                // (null below), so any selection data travels only in the JSON.
                string body = JsonConvert.SerializeObject(param);

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(
                    string.Format("{0}/CreateShareAllLink", ProjectFolderResource),
                    "POST",
                    body, null, headers,
                    out message, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(message))
                    {
                        // Normal Case.
                        string text = HttpHelper.GetText(response);
                        // As with ShareLinkFile, the reply is a bare integer LogId, and 0 stands
                        // for failure.
                        logId = JsonConvert.DeserializeObject<int>(text);
                    }

                    return new ShareAllLinkResponse
                    {
                        LogId = logId,
                        Status = string.IsNullOrEmpty(message) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(message) ? null : new Exception(message)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateShareAllLink", TraceCategoryType.Warning, ex.ToString());
                return new ShareAllLinkResponse
                {
                    LogId = 0,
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
        /// Gets Share links status
        /// </summary>
        /// <param name="LogId">LogId</param>
        public SendLinkObjectResponse GetShareAllLinkStatus(int LogId)
        {
            try
            {
                string message = string.Empty;
                // A message failure returns this empty SendLinkObject, while the catch path
                // returns null, so callers need to check both Status and objectLinkUrl.
                SendLinkObject objectLinkUrl = new SendLinkObject();

                Dictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("LogId", LogId.ToString());
                // As in GetShareLinkStatus, the project id goes into the query unconditionally,
                // including the value 0.
                queryString.Add("PINProjectID", _pinprojectid.ToString());

                Dictionary<string, string> headers = null;

                if (_pinprojectid > 0)
                {
                    headers = new Dictionary<string, string>();
                    this.addPinProjectIDToHeader(headers, "", _pinprojectid.ToString());
                }

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(
                    string.Format("{0}/GetShareAllLinkStatus", ProjectFolderResource),
                    "GET",
                    null, queryString, headers,
                    out message, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(message))
                    {
                        // Normal Case.
                        string text = HttpHelper.GetText(response);
                        // The body is read as a single object; a JSON null body leaves
                        // objectLinkUrl null even though the status is OK.
                        objectLinkUrl = JsonConvert.DeserializeObject<SendLinkObject>(text);
                    }

                    return new SendLinkObjectResponse
                    {
                        objectLinkUrl = objectLinkUrl,
                        Status = string.IsNullOrEmpty(message) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(message) ? null : new Exception(message)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetShareAllLinkStatus", TraceCategoryType.Warning, ex.ToString());
                return new SendLinkObjectResponse
                {
                    objectLinkUrl = null,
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
        /// Update links format
        /// </summary>
        /// <param name="sharelinks"></param>
        /// <param name="autoUpdate"></param>
        /// <param name="enableViewer"></param>
        /// <param name="notifydownload"></param>
        /// <param name="LinkGroupID"></param>
        /// <param name="isShareHistryPageRequest"></param>
        public ShareLinkResponse UpdateShareLink(IEnumerable<ObjectLink> sharelinks, int autoUpdate, int enableViewer, int notifydownload, int LinkGroupID = 0, int isShareHistryPageRequest = 0)
        {
            try
            {
                string message = string.Empty;
                List<ObjectLink> result = new List<ObjectLink>();

                Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                // duplicate is always "0" here, whereas ShareLinkFile lets the caller choose it.
                queryParameters.Add("duplicate", "0");
                queryParameters.Add("autoUpdate", autoUpdate.ToString());
                queryParameters.Add("enableViewer", enableViewer.ToString());
                queryParameters.Add("operation", "0");
                queryParameters.Add("notifydownload", notifydownload.ToString());
                // LinkGroupID and isShareHistryPageRequest default to 0 and are always sent, so
                // omitting them still puts "0" on the query string.
                queryParameters.Add("LinkGroupID", LinkGroupID.ToString());
                queryParameters.Add("isShareHistryPageRequest", isShareHistryPageRequest.ToString());

                Dictionary<string, string> headers = null;

                if (_pinprojectid > 0)
                {
                    headers = new Dictionary<string, string>();
                    this.addPinProjectIDToHeader(headers, "", _pinprojectid.ToString());
                }
                string body = JsonConvert.SerializeObject(sharelinks);
                // A literal /ProjectFolder path, as in ShareLinkFile; the endpoint replies with
                // the updated links rather than a LogId.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(
                    string.Format("/ProjectFolder/UpdateShareLinks"),
                    "POST",
                    body, queryParameters, headers,
                    out message, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(message))
                    {
                        // Normal Case.
                        string text = HttpHelper.GetText(response);
                        // The updated links come back directly in the response, with no follow-up
                        // status call.
                        result = JsonConvert.DeserializeObject<List<ObjectLink>>(text);

                    }

                    return new ShareLinkResponse
                    {
                        objectLinks = result,
                        Status = string.IsNullOrEmpty(message) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(message) ? null : new Exception(message)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateShareLink", TraceCategoryType.Warning, ex.ToString());
                return new ShareLinkResponse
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
        /// Sends the same query and body as UpdateShareLink but posts to UpdateShareLinksNew and
        /// expects an integer LogId in a ShareLinkFileResponse instead of a list of links.
        /// </summary>
        public ShareLinkFileResponse UpdateShareLinkNew(IEnumerable<ObjectLink> sharelinks, int autoUpdate, int enableViewer, int notifydownload, int LinkGroupID = 0, int isShareHistryPageRequest = 0)
        {
            try
            {
                string message = string.Empty;
                int logId = 0;

                Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                queryParameters.Add("duplicate", "0");
                queryParameters.Add("autoUpdate", autoUpdate.ToString());
                queryParameters.Add("enableViewer", enableViewer.ToString());
                queryParameters.Add("operation", "0");
                queryParameters.Add("notifydownload", notifydownload.ToString());
                queryParameters.Add("LinkGroupID", LinkGroupID.ToString());
                queryParameters.Add("isShareHistryPageRequest", isShareHistryPageRequest.ToString());

                Dictionary<string, string> headers = null;

                if (_pinprojectid > 0)
                {
                    headers = new Dictionary<string, string>();
                    this.addPinProjectIDToHeader(headers, "", _pinprojectid.ToString());
                }
                string body = JsonConvert.SerializeObject(sharelinks);
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(
                    string.Format("/ProjectFolder/UpdateShareLinksNew"),
                    "POST",
                    body, queryParameters, headers,
                    out message, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(message))
                    {
                        // Normal Case.
                        string text = HttpHelper.GetText(response);
                        // A successful reply must be a bare integer; 0 stays the value on every
                        // failure path.
                        logId = JsonConvert.DeserializeObject<int>(text);

                    }

                    return new ShareLinkFileResponse
                    {
                        LogId = logId,
                        Status = string.IsNullOrEmpty(message) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(message) ? null : new Exception(message)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateShareLinkNew", TraceCategoryType.Warning, ex.ToString());
                return new ShareLinkFileResponse
                {
                    LogId = 0,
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
        /// Updates share all links format
        /// </summary>
        public ShareAllLinkResponse UpdateShareAllLink(int linkGroupId, DateTime expiryDate, int autoUpdate, int enableViewer, int notifydownload)
        {
            try
            {
                string message = string.Empty;
                int logId = 0;

                Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                queryParameters.Add("linkGroupId", linkGroupId.ToString());
                // DateTime.ToString with no format uses the current thread culture, so the text
                // sent for expiryDate depends on the culture of the calling process.
                queryParameters.Add("expiryDate", expiryDate.ToString());
                queryParameters.Add("autoUpdate", autoUpdate.ToString());
                queryParameters.Add("enableViewer", enableViewer.ToString());
                queryParameters.Add("operation", "0");
                queryParameters.Add("notifydownload", notifydownload.ToString());
                // Here a positive project id is sent both as the PinProjectId query value and as a
                // header; with 0 neither is sent, unlike the status methods, which always send it
                // in the query.
                if (_pinprojectid > 0)
                {
                    queryParameters.Add("PinProjectId", _pinprojectid.ToString());
                }
                Dictionary<string, string> headers = null;

                if (_pinprojectid > 0)
                {
                    headers = new Dictionary<string, string>();
                    this.addPinProjectIDToHeader(headers, "", _pinprojectid.ToString());
                }
                // POST with a null body: every value travels in the query string.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(
                    string.Format("{0}/UpdateShareAllLink", ProjectFolderResource),
                    "POST",
                    null, queryParameters, headers,
                    out message, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(message))
                    {
                        // Normal Case.
                        string text = HttpHelper.GetText(response);
                        logId = JsonConvert.DeserializeObject<int>(text);
                    }

                    return new ShareAllLinkResponse
                    {
                        LogId = logId,
                        Status = string.IsNullOrEmpty(message) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(message) ? null : new Exception(message)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateShareAllLink", TraceCategoryType.Warning, ex.ToString());
                return new ShareAllLinkResponse
                {
                    LogId = 0,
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
        /// Returns the deserialized ObjectLink, or null both when the service reports a message and
        /// when an exception is caught, so a null result does not tell the caller which of the two
        /// happened.
        /// </summary>
        public ObjectLink GetObjectLinkByLinkGroupID(int objectLinkGroupID, string condition)
        {
            string message = string.Empty;
            Dictionary<string, string> queryString = new Dictionary<string, string>();
            ObjectLink objeclink = new ObjectLink();
            try
            {
                queryString.Add("objectLinkGroupID", objectLinkGroupID.ToString());
                // condition is passed through unchanged; the dictionary accepts a null value, and
                // the encoding of that value is left to HttpHelper.
                queryString.Add("condition", condition);
                if (_pinprojectid > 0)
                {
                    // Unlike the status methods, the project id goes only into the query, under
                    // the key pinProjectID and only when positive, and the request carries no
                    // headers.
                    queryString.Add("pinProjectID", _pinprojectid.ToString());
                }
                // A GET on ShareLinkResource with no suffix; only the query keys distinguish this
                // lookup from GetProjectDocumentByID, which uses the same resource.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(
                ShareLinkResource,
                "GET",
                null, queryString, null,
                out message, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(message))
                    {
                        // Normal Case.
                        string text = HttpHelper.GetText(response);
                        objeclink = JsonConvert.DeserializeObject<ObjectLink>(text);
                        return objeclink;
                    }
                    // A message failure returns null here, rather than the ObjectLink created
                    // before the try.
                    return null;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetObjectLinkByLinkGroupID", TraceCategoryType.Warning, ex.ToString());
                // The exception is logged and swallowed; callers get the same null as for a
                // message failure.
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Uses the same ShareLinkResource GET as GetObjectLinkByLinkGroupID but sends only
        /// projectDocumentId, with no project id in the query or headers, and returns a Document or
        /// null.
        /// </summary>
        public Document GetProjectDocumentByID(int projectDocumentId)
        {
            string message = string.Empty;
            Dictionary<string, string> queryString = new Dictionary<string, string>();
            Document objeclink = new Document();
            try
            {
                queryString.Add("projectDocumentId", projectDocumentId.ToString());
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(
                ShareLinkResource,
                "GET",
                null, queryString, null,
                out message, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(message))
                    {
                        // Normal Case.
                        string text = HttpHelper.GetText(response);
                        // The Document created before the try is replaced by the deserialized one;
                        // only this value or null ever leaves the method.
                        objeclink = JsonConvert.DeserializeObject<Document>(text);
                        return objeclink;
                    }
                }
                // Reached when the message is non-empty, after the using block has disposed the
                // response.
                return null;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentByID", TraceCategoryType.Warning, ex.ToString());
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Looks up a document through ProjectDocumentResource using the project id passed in, not
        /// the node's _pinprojectid, and returns the Document or null.
        /// </summary>
        public Document GetProjectDocumentByDocumentName(int projectID, string documentName, bool getFileName, int documentID)
        {
            string message = string.Empty;
            Dictionary<string, string> queryString = new Dictionary<string, string>();
            Document objeclink = new Document();
            try
            {
                queryString.Add("projectID", projectID.ToString());
                queryString.Add("documentName", documentName);
                // bool.ToString yields "True" or "False" with a capital first letter, and that is
                // the text the service receives.
                queryString.Add("getFileName", getFileName.ToString());
                queryString.Add("documentID", documentID.ToString());
                Dictionary<string, string> headers = null;

                // The header is keyed off the projectID argument and is added only when it is
                // positive; the name passed is "projectID".
                if (projectID > 0)
                {
                    headers = new Dictionary<string, string>();
                    this.addPinProjectIDToHeader(headers, "projectID", projectID.ToString());
                }
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(
                ProjectDocumentResource,
                "GET",
                null, queryString, headers,
                out message, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(message))
                    {
                        // Normal Case.
                        string text = HttpHelper.GetText(response);
                        objeclink = JsonConvert.DeserializeObject<Document>(text);
                        return objeclink;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                // Entries from this method are logged under the GetProjectDocumentByID trace name,
                // so searches for that name return both methods.
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentByID", TraceCategoryType.Warning, ex.ToString());
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Fetches storage details for one storage and account pair and returns the StorageEntity,
        /// or null on any failure.
        /// </summary>
        public StorageEntity GetStorageInfoByID(int storageID, int PWAccountID)
        {
            string message = string.Empty;
            Dictionary<string, string> queryString = new Dictionary<string, string>();
            StorageEntity storageEntity = new StorageEntity();
            try
            {
                queryString.Add("storageID", storageID.ToString());
                // The PWAccountID argument goes out under the key pwAccountID; no project header
                // is sent.
                queryString.Add("pwAccountID", PWAccountID.ToString());
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(
                StorageInfoResource,
                "GET",
                null, queryString, null,
                out message, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(message))
                    {
                        // Normal Case.
                        string text = HttpHelper.GetText(response);
                        storageEntity = JsonConvert.DeserializeObject<StorageEntity>(text);
                        return storageEntity;
                    }
                }
                // A message failure reaches this return after the response is disposed; the
                // StorageEntity created earlier is never returned.
                return null;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetStorageInfoByID", TraceCategoryType.Warning, ex.ToString());
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Differs from GetStorageInfoByID only in sending an empty query dictionary to the same
        /// StorageInfoResource; it returns a StorageEntity or null.
        /// </summary>
        public StorageEntity GetCurrentStorageInfo()
        {
            string message = string.Empty;
            Dictionary<string, string> queryString = new Dictionary<string, string>();
            StorageEntity storageEntity = new StorageEntity();
            try
            {

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(
                StorageInfoResource,
                "GET",
                null, queryString, null,
                out message, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(message))
                    {
                        // Normal Case.
                        string text = HttpHelper.GetText(response);
                        storageEntity = JsonConvert.DeserializeObject<StorageEntity>(text);
                        return storageEntity;
                    }
                }
                return null;
            }
            catch (Exception ex)
            {
                // Logged under the GetStorageInfoByID trace name, so the two storage lookups share
                // one log category.
                LogManager.Trace("JaldeRioWebApi.GetStorageInfoByID", TraceCategoryType.Warning, ex.ToString());
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Lists the documents and folders of a project, optionally under one folder, and returns
        /// them with paging information read from the response headers.
        /// </summary>
        public GetProjectItemsResponse GetProjectItems(int projectID, int? folderID, int? pageNo, int? pageSize, int? recursive = 0, string nameContains = null, int PWUserID = 0)

        {
            try
            {
                string message = string.Empty;
                Document[] documents = null;
                Folder[] folders = null;

                Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                // The project id is always sent, both here and as a header below, with no check
                // that it is positive.
                queryParameters.Add("pinProjectId", projectID.ToString());
                if (folderID.HasValue)
                {
                    // Only a folder id that has a value is sent; a null folderID omits
                    // parentFolderId entirely.
                    queryParameters.Add("parentFolderId", folderID.ToString());
                }
                // A PWUserID of 0, the default, leaves the key out of the query.
                if (PWUserID != 0)
                    queryParameters.Add("PWUserID", PWUserID.ToString());

                // nameContains is sent under the key start; null omits it, while an empty string
                // is still sent as an empty value.
                if(nameContains != null) queryParameters.Add("start", nameContains.ToString());
                    
                // Any non-zero value, such as 5 or -1, is normalized to "1"; null and 0 both leave
                // recursive out of the query.
                if (recursive.HasValue && recursive.Value != 0)
                {
                    queryParameters.Add("recursive", "1");
                }
                // Unlike the other methods, a header dictionary is always created here, because
                // paging travels in headers as well as the project id.
                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "pinProjectId", projectID.ToString());
                if (pageNo.HasValue)
                {
                    // Paging requests go out as Page and PerPage headers, so pageNo 2 and pageSize
                    // 50 send "2" and "50"; null values send no header.
                    headers.Add("Page", pageNo.ToString());
                }
                if (pageSize.HasValue)
                {
                    headers.Add("PerPage", pageSize.ToString());
                }
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(
                    ProjectItemResource,
                    "GET",
                    null, queryParameters, headers,
                    out message, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(message))
                    {
                        string responseString = HttpHelper.GetText(response);
                        // Parsing into a JObject lets Documents and Folders be read independently;
                        // a key missing from the reply leaves that array null rather than empty.
                        JObject res = JsonConvert.DeserializeObject<JObject>(responseString);
                        if (res["Documents"] != null)
                        {
                            // Each token is turned back into JSON text and deserialized into a
                            // typed list before being copied into an array.
                            List<Document> documentList = JsonConvert.DeserializeObject<List<Document>>(res["Documents"].ToString());
                            documents = documentList != null ? documentList.ToArray() : null;
                        }
                        if (res["Folders"] != null)
                        {
                            List<Folder> folderList = JsonConvert.DeserializeObject<List<Folder>>(res["Folders"].ToString());
                            folders = folderList != null ? folderList.ToArray() : null;
                        }
                    }

                    // On a message failure documents and folders stay null, and every page field
                    // below falls back to -1 or an empty string.
                    return new GetProjectItemsResponse
                    {
                        Documents = documents,
                        Folders = folders,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(message) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(message) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(message) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(message) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        Status = string.IsNullOrEmpty(message) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(message) ? null : new Exception(message)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectItems", TraceCategoryType.Warning, ex.ToString());
                // The catch path sets only Status and Error; Documents, Folders and PageRange keep
                // whatever defaults GetProjectItemsResponse gives them.
                return new GetProjectItemsResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs on every exit, including after the response object has been returned from
                // inside the using block.
                InvokeDisposer();
            }
        }


        #endregion
    }
}
