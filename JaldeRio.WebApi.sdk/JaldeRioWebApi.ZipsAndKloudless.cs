/*
 * Wraps a set of calls to the collaboration service: app notices, zip-download status, zip info
 * updates, markup and hyperlink XML, document counts, and file-upload sessions. Each method
 * follows the same path: it builds query parameters, headers and an optional JSON body, sends one
 * request through a new HttpHelper, and turns the reply into a response object, a count or an
 * entity. A non-empty responseErrorMessage from InvokeService marks a failed call, and most
 * methods also catch exceptions and report them as a failed result instead of rethrowing. Many
 * methods share the instance's _pinprojectid, addPinProjectIDToHeader and InvokeDisposer, and
 * release resources through InvokeDisposer in a finally block.
 */
namespace JaldeRio.WebApi.sdk
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;

    using Mirrorplus.FrameWork.LogManagement;
    using JaldeRio.WebApi.sdk.Entities;


    using Newtonsoft.Json;
    using System.Net.Http;

    /// <summary>
    /// The JaldeRio web api.
    /// </summary>
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, IMellatiaWebApiRFI, IMellatiaWebApiPunch, IMellatiaWebApiPhoto
    {
        #region Methods

        /// <summary>
        /// Fetches the notices for a user and app type as an AppNoticeListResponse; a failed call
        /// yields Status Failed with null AppNotices, and a thrown exception is logged and returned
        /// in Error.
        /// </summary>
        public AppNoticeListResponse GetAppNoticeListByLoggedInUserId(int rentanoUserId,int appType)
        {
            try
            {
                // Filled by InvokeService through its out parameter; an empty value is the only
                // sign of success the method checks.
                string responseErrorMessage = string.Empty;
                Dictionary<string, string> paramDictionary = new Dictionary<string, string>()
                {
                    {"rentanoUserId",rentanoUserId.ToString() },
                    {"appType",appType.ToString()}
                };
                // Every call in this method is tagged with the fixed module header rather than the
                // pin project header that other methods use.
                Dictionary<string, string> headerDictionary = new Dictionary<string, string>() { { "ModuleID", "RENTANO" } };
                // The using block disposes the HttpWebResponse on every path, including the early
                // return inside it.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/AppNoticeUserResponse/GetNoticeListByUserId", "GET", null, paramDictionary, headerDictionary, out responseErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    AppNotice[] appNotices = null;
                    // The body is read only on success; on failure appNotices stays null and the
                    // error message becomes the Error exception.
                    if (string.IsNullOrEmpty(responseErrorMessage))
                    {
                        string responseText = HttpHelper.GetText(response);

                        List<AppNotice> lstRes = JsonConvert.DeserializeObject<List<AppNotice>>(responseText);
                        // A body of JSON null deserializes to a null list, so AppNotices can be
                        // null even when Status is Successful; callers must check both.
                        appNotices= lstRes != null ? lstRes.ToArray() : null;
                    }
                    return new AppNoticeListResponse
                    {
                        Status = string.IsNullOrEmpty(responseErrorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        AppNotices = appNotices,
                        Error = string.IsNullOrEmpty(responseErrorMessage) ? null : new Exception(responseErrorMessage)
                    };
                }
            }
            catch (Exception exception)
            {
                // Any exception, including a JSON parse failure, is logged with its full text and
                // turned into a Failed response, so this method does not throw.
                LogManager.Trace("JaldeRioWebApi.GetAppNoticeListByLoggedInUserId", TraceCategoryType.Error, exception.ToString());
                return new AppNoticeListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exception
                };
            }
            finally
            {
                // Runs after both the normal return and the catch return.
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Marks a notice as handled for a user and reports success only when the service returns a
        /// positive id.
        /// </summary>
        public AppNoticeUserResponseDetailsResponse UpdateNotificationResponseStatus(int noticeId, int rentanoUserId)
        {
            var responseErrorMessage = string.Empty;
            // Starts at 0 so that any path that does not parse a reply falls into the failure
            // branch below.
            int recentlyAffectedId = 0;
            try
            {
                // The query keys differ from the method's parameter names, so renaming them here
                // would change what the service receives.
                Dictionary<string, string> paramDictionary = new Dictionary<string, string>()
                {
                    {"pwUserID",rentanoUserId.ToString() },
                    {"noticeID",noticeId.ToString() }
                };
                Dictionary<string, string> headerDictionary = new Dictionary<string, string>() { { "ModuleID", "RENTANO" } };
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/AppNoticeUserResponse/UpdateNotificationResponseStatus", "POST", null, paramDictionary, headerDictionary, out responseErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseErrorMessage))
                    {
                        string responseText = HttpHelper.GetText(response);

                        // The reply body is expected to be a bare JSON integer; for a body of 12
                        // the id becomes 12.
                        recentlyAffectedId = JsonConvert.DeserializeObject<Int32>(responseText);
                    }
                    // Because the id is set only when the error message is empty, this branch
                    // always has an empty message and so reports Successful with a null Error. For
                    // example, a reply of 12 gives Successful, while a reply of 0 or a failed call
                    // gives Failed.
                    if (recentlyAffectedId > 0)
                    {
                        LogManager.Trace("JaldeRioWebApi.UpdateNotificationResponseStatus", TraceCategoryType.Info, "Error: Update success: " + recentlyAffectedId);
                        return new AppNoticeUserResponseDetailsResponse
                        {
                            Status = string.IsNullOrEmpty(responseErrorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,

                            Error = string.IsNullOrEmpty(responseErrorMessage) ? null : new Exception(responseErrorMessage)
                        };
                    }
                    else
                    {
                        // This branch covers both a failed call and a zero or negative id, and it
                        // returns no Error object in either case.
                        LogManager.Trace("JaldeRioWebApi.UpdateNotificationResponseStatus", TraceCategoryType.Warning, "Error: Update not success: -1" );
                        return new AppNoticeUserResponseDetailsResponse
                        {
                            Status = ResponseStatus.Failed
                        };
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions from the request or from parsing the integer are logged and returned
                // as a Failed response rather than rethrown.
                LogManager.Trace("JaldeRioWebApi.UpdateNotificationResponseStatus", TraceCategoryType.Error, exception.ToString());

                return new AppNoticeUserResponseDetailsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exception
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Asks for the status of a zip built from several files; the selection is sent as JSON,
        /// and null is returned when the body is empty or anything throws.
        /// </summary>
        public ZipEntity GetZipStatusMultiFile(SelectionParam param)
        {
            ZipEntity result = null;
            try
            {
                var responseErrorMessage = string.Empty;
                // The whole SelectionParam object becomes the request body, so its JSON shape must
                // match what the service expects.
                string docIDs = JsonConvert.SerializeObject(param);

                Dictionary<string, string> header = null;
                // The pin project header is sent only when this instance has a positive
                // _pinprojectid; otherwise the header dictionary stays null.
                if (_pinprojectid > 0)
                {
                    header = new Dictionary<string, string>();
                    this.addPinProjectIDToHeader(header, "", _pinprojectid.ToString());
                }
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Zip/GetZipStatusMultiFile", "POST", docIDs, null, header, out responseErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is read whether or not responseErrorMessage is set, so an error
                    // reply with a non-empty body still goes through the deserializer.
                    string responseText = HttpHelper.GetText(response);
                    // An empty body leaves result null; a body that is not valid ZipEntity JSON
                    // throws, and the catch below leaves result null as well.
                    if (responseText != string.Empty)
                    {
                        result = JsonConvert.DeserializeObject<ZipEntity>(responseText);
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors are only logged; the caller sees them as a null return and cannot tell
                // them apart from an empty reply.
                LogManager.Trace("JaldeRioWebApi.GetZipStatusMultiFile", TraceCategoryType.Error, exception.ToString());
            }
            finally
            {
                this.InvokeDisposer();
            }
            return result;
        }

        /// <summary>
        /// Same flow as GetZipStatusMultiFile but against the guest controller, so no pin project
        /// header is added, whatever _pinprojectid holds.
        /// </summary>
        public ZipEntity GetZipStatusMultiFileForGuestUser(SelectionParam param)
        {
            ZipEntity result = null;
            try
            {
                var responseErrorMessage = string.Empty;
                string docIDs = JsonConvert.SerializeObject(param);  
                // The header argument is null, so only HttpHelper's own defaults go with this
                // guest request.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ZipGuest/GetZipStatusMultiFile", "POST", docIDs, null, null, out responseErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    string responseText = HttpHelper.GetText(response);
                    if (responseText != string.Empty)
                    {
                        result = JsonConvert.DeserializeObject<ZipEntity>(responseText);
                    }
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetZipStatusMultiFileForGuestUser", TraceCategoryType.Error, exception.ToString());
            }
            finally
            {
                this.InvokeDisposer();
            }
            return result;
        }

        /// <summary>
        /// Photo counterpart of GetZipStatusMultiFile: same body, same conditional pin project
        /// header, same null-on-failure rule, with a different resource path.
        /// </summary>
        public ZipEntity GetPhotosZipStatusMultiFile(SelectionParam param)
        {
            ZipEntity result = null;
            try
            {
                var responseErrorMessage = string.Empty;
                string docIDs = JsonConvert.SerializeObject(param);

                Dictionary<string, string> header = null;
                if (_pinprojectid > 0)
                {
                    header = new Dictionary<string, string>();
                    this.addPinProjectIDToHeader(header, "", _pinprojectid.ToString());
                }
                // Posts the serialized selection; the reply is read and deserialized regardless of
                // the error message, as in the other zip status methods.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Zip/GetPhotosZipStatusMultiFile", "POST", docIDs, null, header, out responseErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    string responseText = HttpHelper.GetText(response);
                    if (responseText != string.Empty)
                    {
                        result = JsonConvert.DeserializeObject<ZipEntity>(responseText);
                    }
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetPhotosZipStatusMultiFile", TraceCategoryType.Error, exception.ToString());
            }
            finally
            {
                this.InvokeDisposer();
            }
            return result;
        }

        /// <summary>
        /// Guest photo zip status; no header dictionary is passed, and failures surface only as a
        /// null return after logging.
        /// </summary>
        public ZipEntity GetPhotosZipStatusMultiFileForGuestUser(SelectionParam param)
        {
            ZipEntity result = null;
            try
            {
                var responseErrorMessage = string.Empty;
                string docIDs = JsonConvert.SerializeObject(param);  
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ZipGuest/GetPhotosZipStatusMultiFile", "POST", docIDs, null, null, out responseErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    string responseText = HttpHelper.GetText(response);
                    if (responseText != string.Empty)
                    {
                        result = JsonConvert.DeserializeObject<ZipEntity>(responseText);
                    }
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetPhotosZipStatusMultiFileForGuestUser", TraceCategoryType.Error, exception.ToString());
            }
            finally
            {
                this.InvokeDisposer();
            }
            return result;
        }

        /// <summary>
        /// Posts a ZipEntity as JSON and reports only whether the call succeeded; no data from the
        /// reply is returned.
        /// </summary>
        public UpdateZipInfoResponse UpdateZipInfo(ZipEntity zipEntity)
        {
            var responseErrorMessage = string.Empty;
            try
            {
                string obj = JsonConvert.SerializeObject(zipEntity);

                // No headers are passed, so the pin project id is not added even when
                // _pinprojectid is set.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Zip/UpdateZipInfo", "POST", obj, null, null, out responseErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseErrorMessage))
                    {
                        string responseText = HttpHelper.GetText(response);
                    }

                    // Status and Error depend only on responseErrorMessage.
                    return new UpdateZipInfoResponse
                    {
                        Status = string.IsNullOrEmpty(responseErrorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseErrorMessage) ? null : new Exception(responseErrorMessage)
                    };
                }
            }
            catch (Exception exception)
            {
                // Exceptions are returned in Error but not logged here.
                return new UpdateZipInfoResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exception
                };
            }
        }

        /// <summary>
        /// Sends markup info as JSON and returns the service's DocumentMarkup reply.
        /// </summary>
        public GetMarkUpXMLFromJSONResponse GetMarkUpXMLfromJSON(DocumentMarkup documentMarkUpInfo)
        {
            var responseErrorMessage = string.Empty;
            try
            {
                string jsonDocumentMarkUpInfo = JsonConvert.SerializeObject(documentMarkUpInfo);

                // Status comes from responseErrorMessage, but the body is deserialized on both
                // outcomes.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/DocumentMarkup/GetMarkUpXMLFronJSON", "POST", jsonDocumentMarkUpInfo, null, null, out responseErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // If reading or parsing the body throws, the catch below replaces this
                    // response with a Failed one that carries the exception.
                    return new GetMarkUpXMLFromJSONResponse
                    {
                        Status = string.IsNullOrEmpty(responseErrorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseErrorMessage) ? null : new Exception(responseErrorMessage),
                        DocumentMarkUpInfo = JsonConvert.DeserializeObject<DocumentMarkup>(HttpHelper.GetText(response))
                    };
                }
            }
            catch (Exception exception)
            {
                // DocumentMarkUpInfo is null in this result.
                return new GetMarkUpXMLFromJSONResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exception,
                    DocumentMarkUpInfo = null
                };
            }
        }

        /// <summary>
        /// Returns the number reported by the service for a project and condition, with 0 standing
        /// for both a real zero and any failure.
        /// </summary>
        public int GetDocumentCount(int pinProjectId, string condition)
        {
            {
                try
                {
                    int count = 0;
                    string responseErrorMessage = string.Empty;
                    // condition.ToString() throws on a null condition; the catch turns that into a
                    // return of 0.
                    Dictionary<string, string> paramDictionary = new Dictionary<string, string>()
                {
                    {"pinProjectId",pinProjectId.ToString()},
                    {"condition",condition.ToString()}
                };
                    Dictionary<string, string> header = null;

                    // The dictionary is always created here, so the pin project header is always
                    // sent for this call, unlike the zip status methods.
                    header = new Dictionary<string, string>();
                    this.addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());
                    // The resource path comes from ProjectDocumentRevisionResource.
                    using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentRevisionResource, "GET", null, paramDictionary, header, out responseErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                    {
                        if (string.IsNullOrEmpty(responseErrorMessage))
                        {
                            string responseText = HttpHelper.GetText(response);
                            // Convert.ToInt32 returns 0 for a null string and throws
                            // FormatException for non-numeric text, which the catch maps to 0; a
                            // body of 42 gives 42.
                            count = Convert.ToInt32(responseText);
                        }
                        return count;
                    }
                }
                catch (Exception exception)
                {
                    LogManager.Trace("JaldeRioWebApi.GetDocumentCount", TraceCategoryType.Error, exception.ToString());
                    // The exception is logged, but callers get the same 0 they would get for an
                    // empty project.
                    return 0;
                }
                finally
                {
                    this.InvokeDisposer();
                }
            }
        }

        #region

        /// <summary>
        /// Forwards a JSON description of files to upload as the request body and returns the
        /// upload records the service sends back.
        /// </summary>
        public GetTMPDocumentUploadListResponse UploadProjectKloudlessFiles(string fileJson, int pinProjectId)
        {
            try
            {
                string responseErrorMessage = string.Empty;

                // The project id goes both in the query string and in the header added below.
                Dictionary<string, string> paramDictionary = new Dictionary<string, string>()
                {
                    {"pinProjectId",pinProjectId.ToString()}
                 };
                Dictionary<string, string> header = null;

                header = new Dictionary<string, string>();
                this.addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());

                // fileJson is posted as given, with no serialization or validation in this method.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectDocumentUpload/UploadProjectKloudlessFiles", "POST", fileJson, paramDictionary, header, out responseErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is deserialized even when the error message is set; a parse failure
                    // lands in the catch and returns Failed with null uploads.
                    return new GetTMPDocumentUploadListResponse
                    {
                        Status = string.IsNullOrEmpty(responseErrorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseErrorMessage) ? null : new Exception(responseErrorMessage),
                        KloudlessFileUploads = JsonConvert.DeserializeObject<IList<KloudlessFileUploads>>(HttpHelper.GetText(response))
                    };
                }
            }
            catch (Exception exception)
            {
                // Exceptions are returned in Error but not logged here.
                return new GetTMPDocumentUploadListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exception,
                    KloudlessFileUploads = null

                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Reads the pre-upload status of a session as a list of TMPProjectDocumentUpload records
        /// in DocumentUploads.
        /// </summary>
        public GetTMPDocumentUploadListResponse GetPreUploadKloudlessStatus(int pinProjectId, int SessionID)
        {
            try
            {
                string responseErrorMessage = String.Empty;

                Dictionary<string, string> paramDictionary = new Dictionary<string, string>()
                {
                    {"pinProjectId", pinProjectId.ToString()},
                    {"SessionID", SessionID.ToString()}
                };
                Dictionary<string, string> header = null;

                header = new Dictionary<string, string>();
                this.addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());
                // A GET with the ids in the query string and the project id in the header.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectDocumentUpload/GetPreUploadKloudlessStatus", "GET", null, paramDictionary, header, out responseErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // As with the upload call, Status follows the error message while the body is
                    // parsed on both outcomes.
                    return new GetTMPDocumentUploadListResponse
                    {
                        Status = string.IsNullOrEmpty(responseErrorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseErrorMessage) ? null : new Exception(responseErrorMessage),
                        DocumentUploads = JsonConvert.DeserializeObject<List<TMPProjectDocumentUpload>>(HttpHelper.GetText(response))
                    };
                }
            }
            catch (Exception exception)
            {
                // Exceptions are returned in Error but not logged here.
                return new GetTMPDocumentUploadListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exception,
                    DocumentUploads = null

                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Marks an upload session as failed and returns the integer the service replies with, or
        /// -1 on any failure.
        /// </summary>
        public int UpdateKloudlessSessionFailedStatus(int pinProjectId, int SessionID)
        {
            {
                try
                {
                    // -1 is the failure value: it is kept when the error message is set and is
                    // also what the catch returns.
                    int count = -1;
                    string responseErrorMessage = String.Empty;

                    // The key casing here matches what this method sends in its header below, not
                    // the other methods in this file.
                    Dictionary<string, string> paramDictionary = new Dictionary<string, string>()
                {
                    {"sessionId", SessionID.ToString()},
                    {"pinProjectID", pinProjectId.ToString()}
                };
                    Dictionary<string, string> header = null;

                    header = new Dictionary<string, string>();
                    this.addPinProjectIDToHeader(header, "pinProjectID", pinProjectId.ToString());
                    using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectDocument/SetKloudlessSessionFailedStatus", "POST", null, paramDictionary, header, out responseErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                    {
                        if (string.IsNullOrEmpty(responseErrorMessage))
                        {
                            string responseText = HttpHelper.GetText(response);
                            // A body of 3 returns 3; non-numeric text throws FormatException,
                            // which the catch turns into -1.
                            count = Convert.ToInt32(responseText);
                        }
                        return count;
                    }
                }
                catch (Exception exception)
                {
                    // The exception is not logged, so a -1 from a thrown error looks the same as
                    // one from a failed call.
                    return -1;
                }
                finally
                {
                    this.InvokeDisposer();
                }
            }
        }

        /// <summary>
        /// Sets a session to the pending state and wraps the service's integer reply in an
        /// IntResponse.
        /// </summary>
        public IntResponse UpdatePendingSessionStatus(int pinProjectId, int SessionID)
        {
            try
            {
                string responseErrorMessage = String.Empty;

                Dictionary<string, string> paramDictionary = new Dictionary<string, string>()
                {
                    {"pinProjectID", pinProjectId.ToString()},
                    {"sessionId", SessionID.ToString()}
                };
                Dictionary<string, string> header = null;

                header = new Dictionary<string, string>();
                this.addPinProjectIDToHeader(header, "pinProjectID", pinProjectId.ToString());
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectDocument/SetPendingSessionStatus", "POST", null, paramDictionary, header, out responseErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // On success value holds the parsed body; if parsing throws, the catch still
                    // returns Failed with -1.
                    if (string.IsNullOrEmpty(responseErrorMessage))
                    {
                        return new IntResponse()
                        {
                            Status= ResponseStatus.Successful,
                            value=Convert.ToInt32(HttpHelper.GetText(response))
                        };
                    }
                    else
                    {
                        // A failed call gives Failed with value -1 and no error detail.
                        return new IntResponse()
                        {
                            Status = ResponseStatus.Failed,
                            value = -1
                        };
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions yield the same Failed/-1 pair as a failed call, so the two cases look
                // the same to callers.
                return new IntResponse()
                {
                    Status = ResponseStatus.Failed,
                    value = -1
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Passes the user's publishing choice for a finished upload session and returns the
        /// service's integer reply.
        /// </summary>
        public IntResponse UpdateIsSkippedOnProcessComplete(int pinProjectId, int SessionID, int PublishingOption)
        {
            try
            {
                string responseErrorMessage = String.Empty;

                // PublishingOption is sent under the query key UserChoice.
                Dictionary<string, string> paramDictionary = new Dictionary<string, string>()
                {
                    {"pinProjectID", pinProjectId.ToString()},
                    {"SessionID", SessionID.ToString()},
                    {"UserChoice",PublishingOption.ToString()}
                };
                Dictionary<string, string> header = null;

                header = new Dictionary<string, string>();
                this.addPinProjectIDToHeader(header, "pinProjectID", pinProjectId.ToString());
                // Sent as a GET with every value in the query string.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectDocumentUpload/UpdateIsSkippedOnProcessComplete", "GET", null, paramDictionary, header, out responseErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Same outcome rules as UpdatePendingSessionStatus: parsed value on success,
                    // -1 with Failed on a failed call or exception.
                    if (string.IsNullOrEmpty(responseErrorMessage))
                    {
                        return new IntResponse()
                        {
                            Status = ResponseStatus.Successful,
                            value = Convert.ToInt32(HttpHelper.GetText(response))
                        };
                    }
                    else
                    {
                        return new IntResponse()
                        {
                            Status = ResponseStatus.Failed,
                            value = -1
                        };
                    }
                }
            }
            catch (Exception exception)
            {
                return new IntResponse()
                {
                    Status = ResponseStatus.Failed,
                    value = -1
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Posts a merge-annotation request as JSON and returns the entity the service creates.
        /// </summary>
        public CreateMergeAnnotationResponse CreateMergeAnnotationRequest(MergeAnnotationEntity objMergeEntity)
        {

            var responseErrorMessage = string.Empty;
            try
            {
                string jsonDocumentMarkUpInfo = JsonConvert.SerializeObject(objMergeEntity);

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/MergeAnnotation/CreateMergeAnnotationRequest", "POST", jsonDocumentMarkUpInfo, null, null, out responseErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    MergeAnnotationEntity objResult = null;

                    // The body is parsed only on success, so MergeEntity is null whenever Status
                    // is Failed.
                    if (string.IsNullOrEmpty(responseErrorMessage))
                    {
                        var resultMsg = HttpHelper.GetText(response);
                        objResult = JsonConvert.DeserializeObject<MergeAnnotationEntity>(resultMsg);

                    }

                    return new CreateMergeAnnotationResponse
                    {
                        Status = string.IsNullOrEmpty(responseErrorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        MergeEntity = objResult,
                        Error = string.IsNullOrEmpty(responseErrorMessage) ? null : new Exception(responseErrorMessage),
                    };
                }
            }
            catch (Exception exception)
            {
                // Exceptions from serializing, sending or parsing all end here and are not logged.
                return new CreateMergeAnnotationResponse
                {
                    Status = ResponseStatus.Failed,
                    MergeEntity=null,                    
                    Error = exception,
                };
            }
        }

        #endregion

        #region HyperLink

        /// <summary>
        /// Fetches the user-defined hyperlink markup XML for one markup in a project, returned as a
        /// DocumentMarkup.
        /// </summary>
        public GetMarkUpXMLFromJSONResponse GetHyperlinkMarkUpXML(int pinProjectId ,int markupId)
        {
            var responseErrorMessage = string.Empty;

            try
            {
                // The markuppdfdownload flag is always sent as true.
                Dictionary<string, string> paramDictionary = new Dictionary<string, string>()
                {
                  {"pinProjectId",  pinProjectId.ToString()},
                  {"markupId",  markupId.ToString()},
                  {"markuppdfdownload", "true" }
                };

                Dictionary<string, string> header = null;

                header = new Dictionary<string, string>();
                this.addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());

                // As in GetMarkUpXMLfromJSON, the body is deserialized on both outcomes, and a
                // parse failure turns the result into Failed through the catch.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/DocumentMarkup/GetUserDefinedHyperlinksXML", "GET", null, paramDictionary, header, out responseErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new GetMarkUpXMLFromJSONResponse
                    {
                        Status = string.IsNullOrEmpty(responseErrorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseErrorMessage) ? null : new Exception(responseErrorMessage),
                        DocumentMarkUpInfo = JsonConvert.DeserializeObject<DocumentMarkup>(HttpHelper.GetText(response)),
                    };
                }
            }
            catch (Exception exception)
            {
                return new GetMarkUpXMLFromJSONResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exception,
                    DocumentMarkUpInfo = null
                };
            }
        }

        /// <summary>
        /// Fetches a page of the user-defined hyperlinks for one page of a document revision, with
        /// paging details taken from the response headers.
        /// </summary>
        public GetDocumentMarkupListResponse GetAllUserDefinedHypMarkUpXML(int projectID, int documentRevisionId, int? pageNo, int? pageSize, int markupPageNo, int orderBy = 0)
        {
             
            try
            {
                string responseErrorMessage = string.Empty;

                DocumentMarkup[] result = null;

                Dictionary<string, string> paramDictionary = new Dictionary<string, string>()
                {
                    {"pinProjectId",projectID.ToString()},
                    {"documentRevisionId",documentRevisionId.ToString()},
                    {"markupPageNo",markupPageNo.ToString()},
                    {"markuppdfdownload", "true" }
                };

                // sharefolderprintorder is always sent; the paging headers are added below only
                // when their values are given.
                Dictionary<string, string> headerDictionary = new Dictionary<string, string>()
                { 
                    { "sharefolderprintorder", "true" }
                };
                // A null pageNo or pageSize leaves its header out; a pageNo of 2 adds Page with
                // the text 2.
                if (pageNo.HasValue)
                {
                    headerDictionary.Add("Page", pageNo.ToString());
                }
                if (pageSize.HasValue)
                {
                    headerDictionary.Add("PerPage", pageSize.ToString());
                }
                string resourceUri =string.Empty;

                resourceUri = "/DocumentMarkup/GetAllUserDefinedHyperlinksXML";
                 
                // Adds the project id to the same header dictionary that already holds the paging
                // headers.
                this.addPinProjectIDToHeader(headerDictionary, "pinProjectId", projectID.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(resourceUri, "GET", null, paramDictionary, headerDictionary, out responseErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Success path: parse the markup list and read the paging headers; failure
                    // path: return an empty Failed result.
                    if (string.IsNullOrEmpty(responseErrorMessage))
                    {
                        var responseText = HttpHelper.GetText(response);

                        // 3. Construct result
                        var docMarkUps = JsonConvert.DeserializeObject<List<DocumentMarkup>>(responseText);

                        // A null list from a JSON null body makes ToArray throw
                        // ArgumentNullException, which the catch turns into a Failed response. For
                        // the paging headers Previous-Page 1, Next-Page 3 and Max-Page 5, the page
                        // range is 1, 3 and 5; any missing header gives -1, and non-numeric text
                        // throws FormatException.
                        return new GetDocumentMarkupListResponse
                        {
                            DocumentMarkups = docMarkUps.ToArray<DocumentMarkup>(),
                            PageRange = new PageRange
                            {
                                Previous = string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]),
                                Next = string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]),
                                Last = string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]),
                                ContentRange = string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]
                            },
                            PreExistingMarkupJson = string.Empty, //IMP: This is needed as we have to send this as blank to the server. To avoid null and NullReferenceException .
                            Status = string.IsNullOrEmpty(responseErrorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                            Error = string.IsNullOrEmpty(responseErrorMessage) ? null : new Exception(responseErrorMessage)
                        };
                    }
                    else
                    {
                        // Here the error message is non-empty, so each conditional takes its
                        // failure side: DocumentMarkups is null, each page number is -1,
                        // ContentRange is empty, and Status is Failed. Because only the chosen
                        // side of a conditional runs, the response headers are not read in this
                        // branch.
                        return new GetDocumentMarkupListResponse
                        {
                            DocumentMarkups = result,
                            PageRange = new PageRange
                            {
                                Previous = string.IsNullOrEmpty(responseErrorMessage) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                                Next = string.IsNullOrEmpty(responseErrorMessage) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                                Last = string.IsNullOrEmpty(responseErrorMessage) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                                ContentRange = string.IsNullOrEmpty(responseErrorMessage) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : (response.Headers["Content-Range"])) : string.Empty
                            },
                            Status = string.IsNullOrEmpty(responseErrorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                            Error = string.IsNullOrEmpty(responseErrorMessage) ? null : new Exception(responseErrorMessage)
                        };
                    }
                }
            }
            catch (Exception exception)
            {
                // Exceptions from the request, from parsing the list or from int.Parse on a paging
                // header are logged here.
                LogManager.Trace("JaldeRioWebApi.GetAllUserDefinedHypMarkUpXML", TraceCategoryType.Error, exception.ToString());
                // No page range or markups are set in this result.
                return new GetDocumentMarkupListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exception
                };
            }
            finally
            {
                // Runs after both the normal return and the catch return.
                this.InvokeDisposer();
            }
        }
        #endregion

        #endregion
    }
}
