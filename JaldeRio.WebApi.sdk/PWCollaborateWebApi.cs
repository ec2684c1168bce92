/*
 * Wraps calls to a remote collaboration service for creating, updating, polling and deleting share
 * links, and for reading project documents and storage records. Every method follows one path: it
 * builds a dictionary of named values and, for some calls, a separate header dictionary,
 * serializes any body to JSON, sends it through HttpHelper.InvokeService, and treats empty
 * out-text as success before reading and deserializing the body. Calls that read the shared
 * _pinprojectid field attach it only when it is above zero. Each method catches exceptions, logs
 * them through LogManager.Trace, and calls InvokeDisposer in a finally block, so that cleanup runs
 * on every exit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeRio.WebApi.sdk.Entities;
using Newtonsoft.Json;
using Mirrorplus.FrameWork.LogManagement;
using System.Net;
using System.IO;

namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        /// <summary>
        /// Posts the share records to be removed and returns a Successful response only when the
        /// service reports no error text. Any error text or thrown exception gives null instead of
        /// a response object, so callers must check for null rather than read Status.
        /// </summary>
        public SharedHistoryResponse DeleteSharedDetails(List<ObjectSharedHistory> ShrDetails)
        {

            string responseContent = string.Empty;
            Dictionary<string, string> headers = new Dictionary<string, string>();
            // The whole list goes out as one JSON array in the request body, so an empty list is
            // still sent, as "[]".
            string objShareDetails = JsonConvert.SerializeObject(ShrDetails);
            SharedHistoryResponse shrictoownresponse = new SharedHistoryResponse();

            try
            {
                // The path is absolute here rather than built from ProjectFolderResource, and the
                // dictionary passed fourth is empty, so only the serialized body carries data.
                using (HttpWebResponse response = new HttpHelper().InvokeService("/RENTANOGuestUserLink/DeleteShareFolderShare", "POST", objShareDetails, headers, null, out responseContent, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Across this class, empty out-text from InvokeService is the success signal;
                    // any non-empty text is taken as the service's error message.
                    if (string.IsNullOrEmpty(responseContent))
                    {
                        shrictoownresponse.Status = ResponseStatus.Successful;
                        string linkData = HttpHelper.GetText(response);
                        return shrictoownresponse;
                    }
                    else
                    {
                        shrictoownresponse.Status = ResponseStatus.Failed;
                        return null;
                    }
                }
            }
            catch (Exception exception)
            {
                // The exception is swallowed after logging, so a network or serialization failure
                // looks the same to the caller as a service-reported failure: both return null.
                LogManager.Trace("JaldeRioWebApi.GetObjectLinkByID", TraceCategoryType.DefaultCategory, exception.ToString());

                return null;
            }
            finally
            {
                // Runs after either return above and after the catch, so the disposer is called
                // once per call whatever the outcome.
                InvokeDisposer();
            }
        }
        /// <summary>
        /// Creates share links in one synchronous call and returns the links the service created.
        /// The four integers travel as named text values rather than in the body. A service error
        /// gives a Failed response whose Error wraps the error text, and a thrown exception gives a
        /// Failed response whose Error is that exception.
        /// </summary>
        public ShareLinkResponse ShareLink(IEnumerable<ObjectLink> sharelinks, int duplicate, int autoUpdate, int enableViewer, int folderId)
        {
            try
            {
                string responseContent = string.Empty;
                var response = new ShareLinkResponse();

                // Starts as an empty list, so a service-reported failure still returns a non-null
                // objectLinks collection with no items.
                List<ObjectLink> objectLink = new List<ObjectLink>();
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                // Each int becomes its decimal text: duplicate=1, autoUpdate=0, enableViewer=1 and
                // folderId=42 send "1", "0", "1" and "42". The keys are all distinct, so none of
                // the Add calls can throw on a duplicate key.
                parameter.Add("duplicate", duplicate.ToString());
                parameter.Add("autoUpdate", autoUpdate.ToString());
                parameter.Add("enableViewer", enableViewer.ToString());
                // The operation value is fixed to the integer of Operation.Create and does not
                // depend on any argument.
                parameter.Add("operation", ((int)Operation.Create).ToString());
                parameter.Add("folderId", folderId.ToString());

                Dictionary<string, string> headerinfo = null;
                // When _pinprojectid is zero or negative, headerinfo stays null and no project
                // header is sent at all.
                if (_pinprojectid > 0)
                {
                    headerinfo = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headerinfo, "", _pinprojectid.ToString());
                }

                // Serializes whatever sequence the caller passed. A null sequence becomes the JSON
                // literal null rather than an exception.
                string requestContent = JsonConvert.SerializeObject(sharelinks);

                using (HttpWebResponse httpResponse = new HttpHelper().InvokeService(ProjectFolderResource + "/CreateShareLinks", "POST", requestContent, parameter, headerinfo, out responseContent, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is read only on success. If the service sends the JSON literal
                    // null, Newtonsoft returns null and objectLinks ends up null rather than
                    // empty.
                    if (string.IsNullOrEmpty(responseContent))
                    {
                        string linkData = HttpHelper.GetText(httpResponse);
                        objectLink = JsonConvert.DeserializeObject<List<ObjectLink>>(linkData);
                    }

                    response.objectLinks = objectLink;
                    // Status and Error are both derived from the same emptiness test, so
                    // Successful always comes with a null Error, and Failed always comes with an
                    // Exception whose message is the service text.
                    response.Status = string.IsNullOrEmpty(responseContent) ? ResponseStatus.Successful : ResponseStatus.Failed;
                    response.Error = string.IsNullOrEmpty(responseContent) ? null : new Exception(responseContent);

                    return response;
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.ShareLink", TraceCategoryType.DefaultCategory, exception.ToString());

                // The catch path does not set objectLinks, so callers should check Status before
                // reading the links.
                return new ShareLinkResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = exception
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        /// <summary>
        /// Sends the same named values and body as ShareLink to a different endpoint, but the reply
        /// body is a single integer log id rather than the link list. The caller keeps that id as
        /// LogId.
        /// </summary>
        public ShareLinkFileResponse ShareLinkFile(IEnumerable<ObjectLink> sharelinks, int duplicate, int autoUpdate, int enableViewer, int folderId)
        {
            try
            {
                string responseContent = string.Empty;
                var response = new ShareLinkFileResponse();

                // Stays 0 unless the service succeeds, so LogId 0 accompanies every Failed result
                // from this method.
                int logId=0;
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                parameter.Add("duplicate", duplicate.ToString());
                parameter.Add("autoUpdate", autoUpdate.ToString());
                parameter.Add("enableViewer", enableViewer.ToString());
                parameter.Add("operation", ((int)Operation.Create).ToString());
                parameter.Add("folderId", folderId.ToString());

                Dictionary<string, string> headerinfo = null;
                if (_pinprojectid > 0)
                {
                    headerinfo = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headerinfo, "", _pinprojectid.ToString());
                }

                string requestContent = JsonConvert.SerializeObject(sharelinks);

                using (HttpWebResponse httpResponse = new HttpHelper().InvokeService(ProjectFolderResource + "/CreateShareLinksFile", "POST", requestContent, parameter, headerinfo, out responseContent, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseContent))
                    {
                        string linkData = HttpHelper.GetText(httpResponse);
                        // The body must be a bare JSON integer. A reply of "57" gives LogId 57,
                        // while any other shape throws inside the using block and falls into the
                        // catch, which returns LogId 0.
                        logId = JsonConvert.DeserializeObject<int>(linkData);
                    }

                    response.LogId = logId;
                    response.Status = string.IsNullOrEmpty(responseContent) ? ResponseStatus.Successful : ResponseStatus.Failed;
                    response.Error = string.IsNullOrEmpty(responseContent) ? null : new Exception(responseContent);

                    return response;
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.ShareLink", TraceCategoryType.DefaultCategory, exception.ToString());

                // LogId is set to 0 here as well, matching the service-failure path, so callers
                // can treat 0 as "no id" in both cases.
                return new ShareLinkFileResponse()
                {
                    LogId =0,
                    Status = ResponseStatus.Failed,
                    Error = exception
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// This method get result from background mothod CreateShareLinks
        /// </summary>
        /// <param name="LogId">Log Id of the background job</param>
        /// <returns>return data of link object which was created by the background job</returns>
        public ShareLinkResponse GetShareLinkStatus(int LogId)
        {
            // Unlike the creating calls, this GET sends no body. The log id and project id go only
            // as named values, and the project id also goes as a header when it is positive.
            try
            {
                string responseContent = string.Empty;

                List<ObjectLink> objectLink = new List<ObjectLink>();
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                // LogId=15 with _pinprojectid=0 sends "15" and "0". PINProjectID is added even
                // when zero, whereas the header below is then skipped.
                parameter.Add("LogId", LogId.ToString());
                parameter.Add("PINProjectID", _pinprojectid.ToString());


                Dictionary<string, string> headerinfo = null;
                if (_pinprojectid > 0)
                {
                    headerinfo = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headerinfo, "", _pinprojectid.ToString());
                }

                // The null third argument means no request body is sent with this GET.
                using (HttpWebResponse httpResponse = new HttpHelper().InvokeService(ProjectFolderResource + "/GetShareLinkStatus", "GET", null, parameter, headerinfo, out responseContent, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseContent))
                    {
                        string linkData = HttpHelper.GetText(httpResponse);
                        objectLink = JsonConvert.DeserializeObject<List<ObjectLink>>(linkData);
                    }

                    // A new response object is built after the call, so the empty-list default
                    // from the start of the method carries through on service failure.
                    var veriableobjectLink = new ShareLinkResponse();

                    veriableobjectLink.objectLinks = objectLink;
                    veriableobjectLink.Status = string.IsNullOrEmpty(responseContent) ? ResponseStatus.Successful : ResponseStatus.Failed;
                    veriableobjectLink.Error = string.IsNullOrEmpty(responseContent) ? null : new Exception(responseContent);

                    return veriableobjectLink;
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetShareLinkStatus", TraceCategoryType.DefaultCategory, exception.ToString());

                return new ShareLinkResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = exception
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Posts a SelectionParam as JSON and returns only the integer log id the service answers
        /// with. Unlike the link calls, it passes no named-value dictionary, so everything the
        /// service needs must be inside param or the project header.
        /// </summary>
        public ShareAllLinkResponse CreateShareAllLink(SelectionParam param)
        {
            try
            {
                string responseContent = string.Empty;
                int logId = 0;


                Dictionary<string, string> headerinfo = null;
                if (_pinprojectid > 0)
                {
                    headerinfo = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headerinfo, "", _pinprojectid.ToString());
                }

                string requestContent = JsonConvert.SerializeObject(param);

                // The null fourth argument means no named values accompany the body. The project
                // id, when present, goes only as a header.
                using (HttpWebResponse httpResponse = new HttpHelper().InvokeService(ProjectFolderResource + "/CreateShareAllLink", "POST", requestContent, null, headerinfo, out responseContent, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseContent))
                    {
                        string linkData = HttpHelper.GetText(httpResponse);
                        // Any body that is not a bare JSON integer throws here and is reported
                        // through the catch with LogId 0.
                        logId = JsonConvert.DeserializeObject<int>(linkData);
                    }

                    var response = new ShareAllLinkResponse();

                    response.LogId = logId;
                    response.Status = string.IsNullOrEmpty(responseContent) ? ResponseStatus.Successful : ResponseStatus.Failed;
                    response.Error = string.IsNullOrEmpty(responseContent) ? null : new Exception(responseContent);

                    return response;
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.CreateShareAllLink", TraceCategoryType.DefaultCategory, exception.ToString());

                return new ShareAllLinkResponse()
                {
                    LogId = 0,
                    Status = ResponseStatus.Failed,
                    Error = exception
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Polls with a log id and returns the SendLinkObject the service sends back, wrapped with
        /// a status. The project id goes both as a named value and, when positive, as a header.
        /// </summary>
        public SendLinkObjectResponse GetShareAllLinkStatus(int LogId)
        {
            try
            {
                string responseContent = string.Empty;
                // Pre-filled with a new SendLinkObject, so a service-reported failure returns a
                // non-null but unfilled objectLinkUrl. The exception path below sets it to null,
                // so callers must handle both shapes.
                var response = new SendLinkObject();

                Dictionary<string, string> parameter = new Dictionary<string, string>();
                parameter.Add("LogId", LogId.ToString());
                parameter.Add("PINProjectID", _pinprojectid.ToString());


                Dictionary<string, string> headerinfo = null;
                if (_pinprojectid > 0)
                {
                    headerinfo = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headerinfo, "", _pinprojectid.ToString());
                }

                using (HttpWebResponse httpResponse = new HttpHelper().InvokeService(ProjectFolderResource + "/GetShareAllLinkStatus", "GET", null, parameter, headerinfo, out responseContent, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseContent))
                    {
                        string linkData = HttpHelper.GetText(httpResponse);
                        // Replaces the pre-filled object entirely. A body holding the JSON literal
                        // null would leave objectLinkUrl null even though Status is Successful.
                        response = JsonConvert.DeserializeObject<SendLinkObject>(linkData);
                    }

                    var variableresponse = new SendLinkObjectResponse();

                    variableresponse.objectLinkUrl = response;
                    variableresponse.Status = string.IsNullOrEmpty(responseContent) ? ResponseStatus.Successful : ResponseStatus.Failed;
                    variableresponse.Error = string.IsNullOrEmpty(responseContent) ? null : new Exception(responseContent);

                    return variableresponse;
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetShareAllLinkStatus", TraceCategoryType.DefaultCategory, exception.ToString());

                // objectLinkUrl is null only on this thrown-exception path, which lets a caller
                // tell it apart from a service-reported failure.
                return new SendLinkObjectResponse()
                {
                    objectLinkUrl = null,
                    Status = ResponseStatus.Failed,
                    Error = exception
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Updates existing links synchronously and returns the resulting link list. The caller
        /// cannot choose duplicate handling. LinkGroupID and isShareHistryPageRequest default to 0
        /// and are always sent, even when left at their defaults.
        /// </summary>
        public ShareLinkResponse UpdateShareLink(IEnumerable<ObjectLink> sharelinks, int autoUpdate, int enableViewer,
            int notifydownload, int LinkGroupID = 0, int isShareHistryPageRequest = 0)
        {
            try
            {
                string responseContent = string.Empty;
                var response = new ShareLinkResponse();

                List<ObjectLink> objectLink = new List<ObjectLink>();
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                // Duplicate is forced to the integer of Duplicate.DoNotDuplicate. The operation
                // value below is also fixed to Operation.Create.
                parameter.Add("duplicate", ((int)Duplicate.DoNotDuplicate).ToString());
                parameter.Add("autoUpdate", autoUpdate.ToString());
                parameter.Add("enableViewer", enableViewer.ToString());
                parameter.Add("operation", ((int)Operation.Create).ToString());
                parameter.Add("notifydownload", notifydownload.ToString());
                // With the defaults, both values are sent as "0", so the service always receives
                // these keys.
                parameter.Add("LinkGroupID", LinkGroupID.ToString());
                parameter.Add("isShareHistryPageRequest", isShareHistryPageRequest.ToString());

                Dictionary<string, string> headerinfo = null;
                if (_pinprojectid > 0)
                {
                    headerinfo = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headerinfo, "", _pinprojectid.ToString());
                }


                string requestContent = JsonConvert.SerializeObject(sharelinks);

                using (HttpWebResponse httpResponse = new HttpHelper().InvokeService(ProjectFolderResource + "/UpdateShareLinks", "POST", requestContent, parameter, headerinfo, out responseContent, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseContent))
                    {
                        string linkData = HttpHelper.GetText(httpResponse);
                        // As in ShareLink, the list is read only on success, and a failure leaves
                        // the empty list from the start of the method.
                        objectLink = JsonConvert.DeserializeObject<List<ObjectLink>>(linkData);
                    }

                    response.objectLinks = objectLink;
                    response.Status = string.IsNullOrEmpty(responseContent) ? ResponseStatus.Successful : ResponseStatus.Failed;
                    response.Error = string.IsNullOrEmpty(responseContent) ? null : new Exception(responseContent);

                    return response;
                }
            }
            catch (Exception exception)
            {
                // Thrown exceptions return a Failed response without objectLinks, so Status must
                // be checked first.
                LogManager.Trace("JaldeRioWebApi.UpdateShareLink", TraceCategoryType.DefaultCategory, exception.ToString());

                return new ShareLinkResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = exception
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        /// <summary>
        /// Takes the same inputs and sends the same named values as UpdateShareLink, but to the
        /// UpdateShareLinksNew endpoint. The reply is a single integer log id instead of the
        /// updated links.
        /// </summary>
        public ShareLinkFileResponse UpdateShareLinkNew(IEnumerable<ObjectLink> sharelinks, int autoUpdate, int enableViewer,
          int notifydownload, int LinkGroupID = 0, int isShareHistryPageRequest = 0)
        {
            try
            {
                string responseContent = string.Empty;
                var response = new ShareLinkFileResponse();

                // Remains 0 on any failure path, so a LogId of 0 never accompanies a Successful
                // status unless the service itself returns 0.
                int logId=0;
                Dictionary<string, string> parameter = new Dictionary<string, string>();
                parameter.Add("duplicate", ((int)Duplicate.DoNotDuplicate).ToString());
                parameter.Add("autoUpdate", autoUpdate.ToString());
                parameter.Add("enableViewer", enableViewer.ToString());
                parameter.Add("operation", ((int)Operation.Create).ToString());
                parameter.Add("notifydownload", notifydownload.ToString());
                parameter.Add("LinkGroupID", LinkGroupID.ToString());
                parameter.Add("isShareHistryPageRequest", isShareHistryPageRequest.ToString());

                Dictionary<string, string> headerinfo = null;
                if (_pinprojectid > 0)
                {
                    headerinfo = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headerinfo, "", _pinprojectid.ToString());
                }


                string requestContent = JsonConvert.SerializeObject(sharelinks);

                using (HttpWebResponse httpResponse = new HttpHelper().InvokeService(ProjectFolderResource + "/UpdateShareLinksNew", "POST", requestContent, parameter, headerinfo, out responseContent, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseContent))
                    {
                        string linkData = HttpHelper.GetText(httpResponse);
                        // A non-integer body throws and is turned into a Failed response with
                        // LogId 0 by the catch.
                        logId = JsonConvert.DeserializeObject<int>(linkData);
                    }

                    response.LogId = logId;
                    response.Status = string.IsNullOrEmpty(responseContent) ? ResponseStatus.Successful : ResponseStatus.Failed;
                    response.Error = string.IsNullOrEmpty(responseContent) ? null : new Exception(responseContent);

                    return response;
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateShareLinkNew", TraceCategoryType.DefaultCategory, exception.ToString());

                return new ShareLinkFileResponse()
                {
                    LogId=0,
                    Status = ResponseStatus.Failed,
                    Error = exception
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Updates a whole link group by id without sending any request body. Every input,
        /// including the expiry date, travels as named text values, and the reply is an integer log
        /// id.
        /// </summary>
        public ShareAllLinkResponse UpdateShareAllLink(int linkGroupId, DateTime expiryDate, int autoUpdate, int enableViewer,
            int notifydownload)
        {
            try
            {
                string responseContent = string.Empty;
                int logId = 0;

                Dictionary<string, string> parameter = new Dictionary<string, string>();
                parameter.Add("linkGroupId", linkGroupId.ToString());
                // DateTime.ToString() with no format uses the current culture's short date and
                // long time pattern, so the text sent depends on the culture of the calling
                // thread.
                parameter.Add("expiryDate", expiryDate.ToString());
                parameter.Add("autoUpdate", autoUpdate.ToString());
                parameter.Add("enableViewer", enableViewer.ToString());
                parameter.Add("operation", ((int)Operation.Create).ToString());
                parameter.Add("notifydownload", notifydownload.ToString());

                // The project id is added here as a named value and again as a header below when
                // it is positive. A value of 0 sends neither, since both checks need it above
                // zero.
                if (_pinprojectid > 0)
                {
                    parameter.Add("PinProjectId", _pinprojectid.ToString());
                }

                Dictionary<string, string> headerinfo = null;
                if (_pinprojectid > 0)
                {
                    headerinfo = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headerinfo, "", _pinprojectid.ToString());
                }

                // The null body argument means the POST carries all of its data in the parameter
                // dictionary.
                using (HttpWebResponse httpResponse = new HttpHelper().InvokeService(ProjectFolderResource + "/UpdateShareAllLink", "POST", null, parameter, headerinfo, out responseContent, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseContent))
                    {
                        string linkData = HttpHelper.GetText(httpResponse);
                        logId = JsonConvert.DeserializeObject<int>(linkData);
                    }

                    var response = new ShareAllLinkResponse();

                    response.LogId = logId;
                    response.Status = string.IsNullOrEmpty(responseContent) ? ResponseStatus.Successful : ResponseStatus.Failed;
                    response.Error = string.IsNullOrEmpty(responseContent) ? null : new Exception(responseContent);

                    return response;
                }
            }
            catch (Exception exception)
            {
                // The log id is reset to 0 on this path, the same value left by a service-reported
                // failure.
                LogManager.Trace("JaldeRioWebApi.UpdateShareAllLink", TraceCategoryType.DefaultCategory, exception.ToString());

                return new ShareAllLinkResponse()
                {
                    LogId=0,
                    Status = ResponseStatus.Failed,
                    Error = exception
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Fetches one ObjectLink for a link group, filtered by the caller's condition text. It
        /// returns the deserialized link on success and null on a service error or exception, with
        /// no status object.
        /// </summary>
        public ObjectLink GetObjectLinkByLinkGroupID(int objectLinkGroupID, string condition)
        {
            string responseContent = string.Empty;
            Dictionary<string, string> headers = new Dictionary<string, string>();
            ObjectLink objectLink = new ObjectLink();

            try
            {
                // These values go in the named-value dictionary passed fourth to InvokeService.
                // The fifth, header, argument is null, so pinProjectID is sent as a named value
                // rather than through addPinProjectIDToHeader.
                headers.Add("objectLinkGroupID", objectLinkGroupID.ToString());
                // A null condition is stored as a null value, which Dictionary allows. What is
                // then sent depends on InvokeService.
                headers.Add("condition", condition);
                if (_pinprojectid > 0)
                {
                    headers.Add("pinProjectID", _pinprojectid.ToString());
                }

                using (HttpWebResponse response = new HttpHelper().InvokeService(ShareLinkResource, "GET", null, headers, null, out responseContent, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseContent))
                    {
                        string linkData = HttpHelper.GetText(response);
                        objectLink = JsonConvert.DeserializeObject<ObjectLink>(linkData);
                        return objectLink;
                    }

                    // Reached only when the service returned error text. The text itself is
                    // dropped, so the caller sees only null.
                    return null;
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetObjectLinkByLinkGroupID", TraceCategoryType.DefaultCategory, exception.ToString());

                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Looks up a project document by its id through ShareLinkResource, sending only
        /// projectDocumentId as a named value. It returns the deserialized Document, or null on
        /// service error or exception.
        /// </summary>
        public Document GetProjectDocumentByID(int projectDocumentId)
        {
            string responseContent = string.Empty;
            Dictionary<string, string> headers = new Dictionary<string, string>();
            Document projectDocument = new Document();

            try
            {
                // No project id is sent on this call, not even when _pinprojectid is set.
                headers.Add("projectDocumentId", projectDocumentId.ToString());

                using (HttpWebResponse response = new HttpHelper().InvokeService(ShareLinkResource, "GET", null, headers, null, out responseContent, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseContent))
                    {
                        string projectDocumentInfo = HttpHelper.GetText(response);
                        projectDocument = JsonConvert.DeserializeObject<Document>(projectDocumentInfo);
                        return projectDocument;
                    }
                }

                // Reached when the service reported error text. Like the catch, it gives null, so
                // the two causes can't be told apart.
                return null;
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentByID", TraceCategoryType.DefaultCategory, exception.ToString());

                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }
        /// <summary>
        /// Looks up a document by project, name and id through ProjectDocumentResource. It returns
        /// the deserialized Document, or null on any failure.
        /// </summary>
        public Document GetProjectDocumentByDocumentName(int projectID,string documentName,Boolean getFileName,int documentID)
        {
            string responseContent = string.Empty;
            Dictionary<string, string> headers = new Dictionary<string, string>();
            Document projectDocument = new Document();

            try
            {
                headers.Add("projectID", projectID.ToString());
                headers.Add("documentName", documentName);
                // Boolean.ToString() yields "True" or "False" with a capital letter, so that is
                // the text the service receives.
                headers.Add("getFileName", getFileName.ToString());
                headers.Add("documentID", documentID.ToString());

                Dictionary<string, string> headerinfo = null;
                // This uses the projectID argument, not the _pinprojectid field, and passes
                // "projectID" as the header name. A projectID of 0 or less sends no header, though
                // projectID is still sent as a named value.
                if (projectID > 0)
                {
                    headerinfo = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headerinfo, "projectID", projectID.ToString());
                }

                using (HttpWebResponse response = new HttpHelper().InvokeService(ProjectDocumentResource, "GET", null, headers, headerinfo, out responseContent, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseContent))
                    {
                        string projectDocumentInfo = HttpHelper.GetText(response);
                        projectDocument = JsonConvert.DeserializeObject<Document>(projectDocumentInfo);
                        return projectDocument;
                    }
                }

                return null;
            }
            catch (Exception exception)
            {
                // The log entry is labelled with the GetProjectDocumentByID name, so traces from
                // both document lookups share that label.
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentByID", TraceCategoryType.DefaultCategory, exception.ToString());

                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// Reads one storage record by storage id and account id from StorageInfoResource. It
        /// returns the deserialized StorageEntity on success and null on service error or
        /// exception.
        /// </summary>
        public StorageEntity GetStorageInfoByID(int storageID, int PWAccountID)
        {
            string responseContent = string.Empty;
            Dictionary<string, string> headers = new Dictionary<string, string>();
            StorageEntity storage = new StorageEntity();

            try
            {
                headers.Add("storageID", storageID.ToString());
                // The key is lower-camel "pwAccountID", while the argument is PWAccountID. The
                // dictionary key is what gets sent.
                headers.Add("pwAccountID", PWAccountID.ToString());
                using (HttpWebResponse response = new HttpHelper().InvokeService(StorageInfoResource, "GET", null, headers, null, out responseContent, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseContent))
                    {
                        string storageInfo = HttpHelper.GetText(response);
                        storage = JsonConvert.DeserializeObject<StorageEntity>(storageInfo);
                        return storage;

                    }
                }

                // Any error text from the service is discarded here, and the caller only gets
                // null.
                return null;
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetStorageInfoByID", TraceCategoryType.DefaultCategory, exception.ToString());

                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }
        /// <summary>
        /// Calls the same StorageInfoResource as GetStorageInfoByID, but with no identifying
        /// values. Which record comes back depends entirely on the service.
        /// </summary>
        public StorageEntity GetCurrentStorageInfo()
        {
            string responseContent = string.Empty;
            // This dictionary is never filled, so the request carries no named values.
            Dictionary<string, string> headers = new Dictionary<string, string>();
            StorageEntity storage = new StorageEntity();

            try
            {
                using (HttpWebResponse response = new HttpHelper().InvokeService(StorageInfoResource, "GET", null, headers, null, out responseContent, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseContent))
                    {
                        string storageInfo = HttpHelper.GetText(response);
                        storage = JsonConvert.DeserializeObject<StorageEntity>(storageInfo);
                        return storage;

                    }
                }

                return null;
            }
            catch (Exception exception)
            {
                // The log entry reuses the GetStorageInfoByID label, so traces from both storage
                // lookups look alike.
                LogManager.Trace("JaldeRioWebApi.GetStorageInfoByID", TraceCategoryType.DefaultCategory, exception.ToString());

                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }
    }
}
