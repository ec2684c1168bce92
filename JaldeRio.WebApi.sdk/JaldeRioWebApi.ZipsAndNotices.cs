/*
 * Wraps calls to a remote collaboration service: user OAuth mappings, reverting upload storage for
 * a session, activity export, zip-status polling for signed-in and guest users, send-link
 * multi-file zips, and app notices. Each method builds query values, optional headers and an
 * optional JSON body, then calls HttpHelper.InvokeService. It reads the body with
 * HttpHelper.GetText, deserializes it with Json.NET, and wraps the result in a response object or
 * returns a plain value. Several zip methods read the instance field _pinprojectid to decide
 * whether to send a project id. Exceptions are logged and turned into a Failed response or a
 * default value, and most methods call InvokeDisposer in a finally block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeRio.WebApi.sdk.Entities;
using JaldeRio.WebApi.sdk.Common;
using System.Net;
using log4net;
using Newtonsoft.Json;

namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi,ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        /// <summary>
        /// Sends a GET with userId as the only query value and returns the mapped entries. When the
        /// out response string is non-empty, the body is not read, UserOAuthMapDetails stays null,
        /// Status is Failed and Error wraps that text.
        /// </summary>
        public GetUserOAuthMapResponse GetUserOAuthMapData(Int32 userId)
        {
            try
            {
                string response = string.Empty;
                UserOAuthMap[] result=null;
                Dictionary<string,string> dicRequest=new Dictionary<string,string>();
                dicRequest.Add("userId", userId.ToString());
                // The out parameter response is the only error signal this code checks: an empty
                // string means the call succeeded and the body may be read. Disposing the
                // HttpWebResponse when the using block ends releases the connection.
                using (HttpWebResponse httpWebResponse = new HttpHelper(3, "").InvokeService("/Account/GetUserOAuthMapData", "GET", null, dicRequest, null, out response, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(response))
                    {
                        string jsonText = HttpHelper.GetText(httpWebResponse);

                        var userOAuthMap =
                                   JsonConvert.DeserializeObject<List<UserOAuthMap>>(jsonText);

                        // Copying the list into an array sized to its Count means an empty JSON
                        // array gives a zero-length array, not null. For example, three mappings
                        // fill result[0] through result[2].
                        result = new UserOAuthMap[userOAuthMap.Count];

                        int i = 0;

                        foreach (UserOAuthMap item in userOAuthMap)
                        {
                            result[i++] = item;
                        }
                    }
                    // Status and Error come from the same empty-or-not test on response, so a
                    // Success result always has a null Error and a Failed one always carries the
                    // service's message.
                    return new GetUserOAuthMapResponse
                    {
                        UserOAuthMapDetails = result,
                        Status = string.IsNullOrEmpty(response) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(response) ? null : new Exception(response)
                    };
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and returned inside the response instead of being
                // rethrown, so callers must check Status rather than rely on catching.
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetUserOAuthMapResponse", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
                return new GetUserOAuthMapResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                // The finally block runs on every exit, including the returns inside both try and
                // catch, so InvokeDisposer is always reached.
                InvokeDisposer();
            }
        }
        /// <summary>
        /// Sends SessionID and PinProjectID as query values, and sends the project id again as a
        /// header through addPinProjectIDToHeader. It returns the boolean the service writes as
        /// plain body text. It returns false when response reports an error or anything throws, so
        /// false covers both a refusal and a failed call.
        /// </summary>
        public bool RevertStorageBySession(int SessionID, int PinProjectID)
        {
            bool result = false;
            try
            {
                string response = string.Empty;
                Dictionary<string, string> dicRequest = new Dictionary<string, string>();
                dicRequest.Add("SessionID", SessionID.ToString());
                dicRequest.Add("PinProjectID", PinProjectID.ToString());
                Dictionary<string, string> additionalHeaders = new Dictionary<string, string>();
                addPinProjectIDToHeader(additionalHeaders, "PinProjectID", PinProjectID.ToString());
                string jsonText = string.Empty;
                using (HttpWebResponse httpWebResponse = new HttpHelper(3, "").InvokeService("/ProjectDocumentUpload/RevertStorageBySession", "GET", null, dicRequest, additionalHeaders, out response, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(response))
                    {
                        jsonText = HttpHelper.GetText(httpWebResponse);
                        // Convert.ToBoolean accepts "true" or "false" in any letter case with
                        // surrounding whitespace. Any other text, such as "1", throws
                        // FormatException, which the catch logs, leaving result at false.
                        result = Convert.ToBoolean(jsonText);
                    }
                }
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.RevertStorageBySession", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return result;
        }

        /// <summary>
        /// Requests an export from the resource path held in ProjectActivityResource and returns
        /// the string the service sends back in the URL property. The filter, condition, order and
        /// user travel as query values, and the project id travels both as a query value and as a
        /// header.
        /// </summary>
        public ExportProjectResponse ActivityExport(Int32 pinProjectId, Int32 activityFilter, String condition, Int32 order, int userID, ActivityTypeEnum actType = ActivityTypeEnum.Latest)
        {
            try
            {
                string response = string.Empty;
                string result = string.Empty;

                var dicRequest = new Dictionary<string, string>();

                dicRequest.Add("pinProjectId", pinProjectId.ToString());
                dicRequest.Add("activityFilter", activityFilter.ToString());
                dicRequest.Add("condition", condition);
                dicRequest.Add("order", order.ToString());
                dicRequest.Add("userID", userID.ToString());
                // The enum is sent as the text of its GetHashCode value, so the service receives a
                // number rather than the member's name.
                dicRequest.Add("actType", actType.GetHashCode().ToString());
                dicRequest.Add("key1", string.Empty); // To Override the Unique URL error when same request happend with diffrent values
                var associateHeaders = new Dictionary<string, string>();//headers

                addPinProjectIDToHeader(associateHeaders, "pinProjectId", pinProjectId.ToString());

                // The response is kept in a variable rather than a using block. The inner finally
                // disposes it even when reading or deserializing throws, and it does so before the
                // outer catch and finally run.
                var httpWebResponse = new HttpHelper(3, "").InvokeService(ProjectActivityResource, "GET", null, dicRequest, associateHeaders, out response, 2, true,
                    ExternalAPIs.CollaborationAPI);

                try
                {
                    if (string.IsNullOrEmpty(response))
                    {
                        var jsonText = HttpHelper.GetText(httpWebResponse);

                        // The body is a JSON string literal, so deserializing to string strips the
                        // quotes and unescapes it. For example, a body of "abc" in quotes gives
                        // abc.
                        result = JsonConvert.DeserializeObject<string>(jsonText);
                    }

                    return new ExportProjectResponse
                    {
                        URL = result,
                        Status = string.IsNullOrEmpty(response) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(response) ? null : new Exception(response)
                    };
                }
                finally
                {
                    // The null check covers InvokeService returning no response object, so the
                    // dispose call itself cannot throw here.
                    if (httpWebResponse != null) httpWebResponse.Dispose();
                }
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.ActivityExport", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());

                return new ExportProjectResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #region Multi-Zip
        /// <summary>
        /// POSTs the whole ZipEntity as JSON and returns the ZipEntity the service sends back. It
        /// returns null when the body is empty or any step throws. The out response string is not
        /// consulted, so the result depends only on the body text and whether it parses.
        /// </summary>
        public ZipEntity GetZipStatus(ZipEntity objZipEntity)
        {
            ZipEntity objReturnZipEntity = null;
            try
            {
                string response = string.Empty;
                // The header dictionary stays null when no positive project id is set on the
                // instance, and the call then goes out with no extra headers.
                Dictionary<string, string> additionalHeaders = null;
                if (_pinprojectid > 0)
                {
                    additionalHeaders = new Dictionary<string, string>();
                    // The header name argument is an empty string here, while
                    // RevertStorageBySession and ActivityExport pass an explicit name.
                    addPinProjectIDToHeader(additionalHeaders, "", _pinprojectid.ToString());
                }
                string jSonRequest = JsonConvert.SerializeObject(objZipEntity);
                using (HttpWebResponse httpWebResponse = new HttpHelper(3, "").InvokeService("/Zip/GetZipStatus", "POST", jSonRequest, null, additionalHeaders, out response, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    string jsonText = HttpHelper.GetText(httpWebResponse);

                    // Only an exactly empty body skips parsing and keeps the null default. Any
                    // other text goes to the deserializer, and invalid JSON throws into the catch.
                    if (jsonText != string.Empty)
                    {
                        objReturnZipEntity = JsonConvert.DeserializeObject<ZipEntity>(jsonText);
                    }
                }
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.Search", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return objReturnZipEntity;
        }
        /// <summary>
        /// Follows the same flow as GetZipStatus against the guest route. It never sends a project
        /// header, whatever _pinprojectid holds.
        /// </summary>
        public ZipEntity GetZipStatusForGuestUser(ZipEntity objZipEntity)
        {
            ZipEntity objReturnZipEntity = null;
            try
            {
                string response = string.Empty;
                string jSonRequest = JsonConvert.SerializeObject(objZipEntity);
                using (HttpWebResponse httpWebResponse = new HttpHelper(3, "").InvokeService("/ZipGuest/GetZipStatus", "POST", jSonRequest, null, null, out response, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    string jsonText = HttpHelper.GetText(httpWebResponse);

                    if (jsonText != string.Empty)
                    {
                        objReturnZipEntity = JsonConvert.DeserializeObject<ZipEntity>(jsonText);
                    }
                }
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.Search", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return objReturnZipEntity;
        }
        /// <summary>
        /// Follows the same flow as GetZipStatus against the album route, adding the project header
        /// only when _pinprojectid is positive. Serializing before building the headers does not
        /// change the request.
        /// </summary>
        public ZipEntity GetAlbumZipStatus(ZipEntity objZipEntity)
        {
            ZipEntity objReturnZipEntity = null;
            try
            {
                string response = string.Empty;
                string jSonRequest = JsonConvert.SerializeObject(objZipEntity);
                Dictionary<string, string> additionalHeaders = null;
                if (_pinprojectid > 0)
                {
                    additionalHeaders = new Dictionary<string, string>();
                    addPinProjectIDToHeader(additionalHeaders, "", _pinprojectid.ToString());
                }
                using (HttpWebResponse httpWebResponse = new HttpHelper(3, "").InvokeService("/Zip/GetAlbumZipStatus", "POST", jSonRequest, null, additionalHeaders, out response, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    string jsonText = HttpHelper.GetText(httpWebResponse);

                    if (jsonText != string.Empty)
                    {
                        objReturnZipEntity = JsonConvert.DeserializeObject<ZipEntity>(jsonText);
                    }
                }
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.Search", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return objReturnZipEntity;
        }
        /// <summary>
        /// Guest counterpart of GetAlbumZipStatus: same POST body, guest route, no headers at all,
        /// and null on an empty body or any exception.
        /// </summary>
        public ZipEntity GetAlbumZipStatusForGuestUser(ZipEntity objZipEntity)
        {
            ZipEntity objReturnZipEntity = null;
            try
            {
                string response = string.Empty;
                string jSonRequest = JsonConvert.SerializeObject(objZipEntity);
                using (HttpWebResponse httpWebResponse = new HttpHelper(3, "").InvokeService("/ZipGuest/GetAlbumZipStatus", "POST", jSonRequest, null, null, out response, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    string jsonText = HttpHelper.GetText(httpWebResponse);

                    if (jsonText != string.Empty)
                    {
                        objReturnZipEntity = JsonConvert.DeserializeObject<ZipEntity>(jsonText);
                    }
                }
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetAlbumZipStatusForGuestUser", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return objReturnZipEntity;
        }

        /// <summary>
        /// Looks up a zip by id with a GET. Unlike the POST variants, the project id goes in as a
        /// query value, not a header. IsPdf is added only when true, so false and omitted look the
        /// same to the service. For example, id 42, project 7 and IsPdf true send ObjectZipId=42,
        /// pinProjectId=7 and IsPdf=true.
        /// </summary>
        public ZipEntity GetZipStatusById(int ObjectZipId, bool IsPdf = false)
        {
            ZipEntity objReturnZipEntity = null;
            try
            {
                string response = string.Empty;
                Dictionary<string, string> dicRequest = new Dictionary<string, string>();
                dicRequest.Add("ObjectZipId", ObjectZipId.ToString());
                if (_pinprojectid > 0)
                {
                    dicRequest.Add("pinProjectId", _pinprojectid.ToString());
                }
                if (IsPdf == true)
                {
                    dicRequest.Add("IsPdf", "true");
                }
                using (HttpWebResponse httpWebResponse = new HttpHelper(3, "").InvokeService("/Zip/GetZipStatusById", "GET", null, dicRequest, null, out response, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    string jsonText = HttpHelper.GetText(httpWebResponse);

                    if (jsonText != string.Empty)
                    {
                        objReturnZipEntity = JsonConvert.DeserializeObject<ZipEntity>(jsonText);
                    }
                }
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.Search", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return objReturnZipEntity;
        }
        /// <summary>
        /// Returns the zip queue id for a link group. It returns -1 when the body is empty or any
        /// step fails. The key query value is fixed at "0".
        /// </summary>
        public int GetZipRequestDetailsByLinkGroupId(int LinkGroupId, int pinProjectId)
        {
            Int32 ZipQueueID = -1;
            string key = "0";
            try
            {
                string response = string.Empty;
                var dicRequest = new Dictionary<string, string>();
                dicRequest.Add("LinkGroupId", LinkGroupId.ToString());
                dicRequest.Add("PinProjectId", pinProjectId.ToString());
                dicRequest.Add("key", key);
                using (HttpWebResponse httpWebResponse = new HttpHelper(3, "").InvokeService("/ZipGuest/GetZipQueueIDByLinkGroupId", "GET", null, dicRequest, null, out response, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    string jsonText = HttpHelper.GetText(httpWebResponse);

                    if (jsonText != string.Empty)
                    {
                        // Convert.ToInt32 parses the raw body text, so "15" gives 15. A quoted or
                        // non-numeric body throws before the assignment, and after the catch logs
                        // it the method returns -1.
                        ZipQueueID = Convert.ToInt32(jsonText);
                    }
                }
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetZipRequestDetailsByLinkGroupId", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return ZipQueueID;
        }
        /// <summary>
        /// Guest lookup of a zip by id, sending the recipient email and project id as query values
        /// and returning null when the body is empty or anything throws.
        /// </summary>
        public ZipEntity GetZipStatusByIdForGuestUser(int ObjectZipId, string recipientEmail, int pinProjectId)
        {
            ZipEntity objReturnZipEntity = null;
            try
            {
                string response = string.Empty;
                Dictionary<string, string> dicRequest = new Dictionary<string, string>();
                // The key value is sent as an empty string here, while
                // GetZipRequestDetailsByLinkGroupId sends "0".
                string key = "";
                dicRequest.Add("ObjectZipId", ObjectZipId.ToString());
                dicRequest.Add("recipientEmail", recipientEmail);
                dicRequest.Add("PinProjectId", pinProjectId.ToString());
                dicRequest.Add("key", key);
                using (HttpWebResponse httpWebResponse = new HttpHelper(3, "").InvokeService("/ZipGuest/GetZipStatusById", "GET", null, dicRequest, null, out response, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    string jsonText = HttpHelper.GetText(httpWebResponse);

                    if (jsonText != string.Empty)
                    {
                        objReturnZipEntity = JsonConvert.DeserializeObject<ZipEntity>(jsonText);
                    }
                }
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetZipStatusByIdForGuestUser", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return objReturnZipEntity;
        }
        /// <summary>
        /// POSTs the list of items as the JSON body and sends the key, recipient, download URL,
        /// folder type and single-file flag as query values. The ZipEntity the service returns goes
        /// in GetZip, with Status and Error taken from response.
        /// </summary>
        public GetMultiFileZipResponse GetZipForSendLinkDownloadMultiFile(string Key, List<DownloadItems> ObjectLinkItems, string recipientEmail, string fileDownloadUrl, int FolderType, bool isSingleFile)
        {
            try
            {
                ZipEntity objReturnZipEntity = null;
                string response = string.Empty;
                var dicRequest = new Dictionary<string, string>();
                dicRequest.Add("Key", Key);
                dicRequest.Add("recipientEmail", recipientEmail);
                dicRequest.Add("fileDownloadUrl", fileDownloadUrl);
                dicRequest.Add("FolderType", FolderType.ToString());
                // bool.ToString yields "True" or "False" with a capital first letter, and that
                // exact text is what the service receives.
                dicRequest.Add("isSingleFile", isSingleFile.ToString());
                // A null item list serializes to the JSON text null rather than throwing, so the
                // request is still sent.
                string jSonRequest = JsonConvert.SerializeObject(ObjectLinkItems);
                using (HttpWebResponse httpWebResponse = new HttpHelper(3, "").InvokeService("/Download/ZipForSendLinkDownloadMultiFile", "POST", jSonRequest, dicRequest, null, out response, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    string jsonText = HttpHelper.GetText(httpWebResponse);

                    if (jsonText != string.Empty)
                    {
                        // The body is read and parsed before response is looked at; Status and
                        // Error are set from response only when the result object is built.
                        objReturnZipEntity = JsonConvert.DeserializeObject<ZipEntity>(jsonText);
                    }
                    return new GetMultiFileZipResponse
                    {
                        Status = string.IsNullOrEmpty(response) ? ResponseStatus.Success : ResponseStatus.Failed,                        
                        GetZip = objReturnZipEntity,
                        Error = string.IsNullOrEmpty(response) ? null : new Exception(response)
                    };
                }


            }
            catch (Exception ex)
            {

                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetZipForSendLinkDownloadMultiFile", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
                return new GetMultiFileZipResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }

        }
        #endregion
        #region AppNotice
        /// <summary>
        /// POSTs the notice as JSON with a fixed ModuleId header. The new id comes back in the
        /// ObjectId response header and is written into the caller's own AppNotice, which is then
        /// returned inside the response.
        /// </summary>
        public AppNoticeDetailsResponse CreateAppNotice(AppNotice appNotice)
        {
            try
            {
                string response = string.Empty;
                string jsonRequest = JsonConvert.SerializeObject(appNotice);
                var additionalHeaders = new Dictionary<string, string>();
                additionalHeaders.Add("ModuleId", "RENTANO");
                using (HttpWebResponse httpWebResponse = new HttpHelper(3, "").InvokeService("/AppNotice/CreateUpdateNotice", "POST", jsonRequest, null, additionalHeaders, out response, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // With success and an ObjectId of "57", NoticeID becomes 57. When response
                    // holds an error, "-1" is parsed, giving -1. With success but no header, the
                    // value is null, TryParse fails and NoticeID becomes 0.
                    String noticeID = string.IsNullOrEmpty(response) ? httpWebResponse.Headers["ObjectId"] : "-1";
                    int id = 0;
                    int.TryParse(noticeID, out id);
                    appNotice.NoticeID =id;

                    return new AppNoticeDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(response) ? ResponseStatus.Success : ResponseStatus.Failed,
                        AppNotice = appNotice,
                        Error = string.IsNullOrEmpty(response) ? null : new Exception(response)
                    };
                }
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.CreateAppNotice", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
                return new AppNoticeDetailsResponse { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Filters travel as query values, while paging travels as the Page and PerPage headers.
        /// The page links come back in response headers and fill PageRange.
        /// </summary>
        public AppNoticeListResponse GetAppNoticeList(int? pageNo, int? pageSize, int isActive = 1, int orderBy = 0,string start="")
        {
            try
            {
                
                string response = string.Empty;
                            
                var dicRequest = new Dictionary<string, string>();
                dicRequest.Add("isActive", isActive.ToString());
                dicRequest.Add("orderBy", orderBy.ToString());
                dicRequest.Add("start", start);

                var additionalHeaders = new Dictionary<string, string>();
                additionalHeaders.Add("ModuleId", "RENTANO");
                // A null pageNo or pageSize leaves that header off entirely. For example, pageNo 2
                // with pageSize null sends only Page: 2.
                if (pageNo != null) { additionalHeaders.Add("Page", pageNo.ToString()); }
                if (pageSize != null) { additionalHeaders.Add("PerPage", pageSize.ToString()); }

                
                using (HttpWebResponse httpWebResponse = new HttpHelper(3, "").InvokeService("/AppNotice/GetAppNotices", "GET", null, dicRequest, additionalHeaders, out response, 2,
                                                                                                                        true, ExternalAPIs.CollaborationAPI))
                {
                    AppNotice[] appNoticeNoticesResponse = null;
                    if (string.IsNullOrEmpty(response))
                    {
                        String jsonText = HttpHelper.GetText(httpWebResponse);
                        var appNoticeResponse = JsonConvert.DeserializeObject<List<AppNotice>>(jsonText);
                        // ToArray copies the deserialized list, so an empty JSON array gives a
                        // zero-length array and the loop below does nothing.
                        appNoticeNoticesResponse = appNoticeResponse.ToArray();
                    }

                    // The array is still null when response reported an error, because the body
                    // was never read, so the enrichment loop is skipped.
                    if (appNoticeNoticesResponse != null)
                    {
                        foreach (AppNotice appNotice in appNoticeNoticesResponse)
                        {
                            // Each notice gets an encrypted id, which DeactivateNotice later turns
                            // back with DecriptInt. Each also gets description text from
                            // GetCustomDescription on its AppType and NoticeType.
                            appNotice.EncryptedNoticeID = ExtensionClass.EncriptInt(appNotice.NoticeID);
                            appNotice.ApplicationTypeDescription = appNotice.AppType.GetCustomDescription();
                            appNotice.NoticeTypeDescription = appNotice.NoticeType.GetCustomDescription();
                        }
                    }

                    // Each page value is -1 when the call failed or its header is missing, and
                    // otherwise int.Parse of the header. For example, a Next-Page of "3" sets Next
                    // to 3. A non-numeric header throws, and the outer catch returns Failed with
                    // no notices. ContentRange falls back to an empty string in the same cases.
                    return new AppNoticeListResponse
                    {
                        AppNotices = appNoticeNoticesResponse,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(response) ? (string.IsNullOrEmpty(httpWebResponse.Headers["Previous-Page"]) ? -1 : int.Parse(httpWebResponse.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(response) ? (string.IsNullOrEmpty(httpWebResponse.Headers["Next-Page"]) ? -1 : int.Parse(httpWebResponse.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(response) ? (string.IsNullOrEmpty(httpWebResponse.Headers["Max-Page"]) ? -1 : int.Parse(httpWebResponse.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(response) ? (string.IsNullOrEmpty(httpWebResponse.Headers["Content-Range"]) ? string.Empty : httpWebResponse.Headers["Content-Range"]) : string.Empty

                        },
                        Status = string.IsNullOrEmpty(response) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(response) ? null : new Exception(response)
                    };
                }
                
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetAppNoticeList", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
                return new AppNoticeListResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Follows the same pattern as CreateAppNotice: POSTs the user's response as JSON with the
        /// ModuleId header and writes the id from the ObjectId header into the caller's object
        /// before returning it.
        /// </summary>
        public AppNoticeUserResponseDetailsResponse CreateAppNoticeUserResponse(AppNoticeUserResponse noticeResponse)
        {
            try
            {
                string response = string.Empty;
                string jsonRequest = JsonConvert.SerializeObject(noticeResponse);
                var additionalHeaders = new Dictionary<string, string>();
                additionalHeaders.Add("ModuleId", "RENTANO");
                using (HttpWebResponse httpWebResponse = new HttpHelper(3, "").InvokeService("/AppNotice/CreateAppNoticeUserResponse", "POST", jsonRequest, null, additionalHeaders, out response, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The id follows the same rule as in CreateAppNotice: the header value on
                    // success, -1 when response holds an error, and 0 when the header is missing
                    // or not a number.
                    String noticeUserResponseID = string.IsNullOrEmpty(response) ? httpWebResponse.Headers["ObjectId"] : "-1";
                    int id = 0;
                    int.TryParse(noticeUserResponseID, out id);
                    noticeResponse.UserResponseID = id;

                    return new AppNoticeUserResponseDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(response) ? ResponseStatus.Success : ResponseStatus.Failed,
                        AppNoticeUserResponse = noticeResponse,
                        Error = string.IsNullOrEmpty(response) ? null : new Exception(response)
                    };
                }
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.CreateAppNoticeUserResponse", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
                return new AppNoticeUserResponseDetailsResponse { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Fetches one user's response to a notice with a GET carrying noticeId and pwUserId, and
        /// sends the ModuleId header as the other notice calls do.
        /// </summary>
        public AppNoticeUserResponseDetailsResponse GetNoticeResponseByUserAndNoticeId(int noticeId, int pwUserId)
        {
            try
            {
                string response = string.Empty;
                
                var dicRequest = new Dictionary<string, string>();
                dicRequest.Add("noticeId", noticeId.ToString());
                dicRequest.Add("pwUserId", pwUserId.ToString());

                var additionalHeaders = new Dictionary<string, string>();
                additionalHeaders.Add("ModuleId", "RENTANO");
                using (HttpWebResponse httpWebResponse = new HttpHelper(3, "").InvokeService("/AppNotice/GetNoticeResponseByUserAndNoticeId", "GET", null, dicRequest, additionalHeaders, out response, 2,
                                                                                                                       true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is read and deserialized whether or not response holds an error. A
                    // body that is not valid JSON throws into the catch, which returns Failed.
                    String result = HttpHelper.GetText(httpWebResponse);
                    return new AppNoticeUserResponseDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(response) ? ResponseStatus.Success : ResponseStatus.Failed,
                        AppNoticeUserResponse = JsonConvert.DeserializeObject<AppNoticeUserResponse>(result),
                        Error = string.IsNullOrEmpty(response) ? null : new Exception(response)
                    };
                }

            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetNoticeResponseByUserAndNoticeId", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
                return new AppNoticeUserResponseDetailsResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Takes the encrypted id string produced in GetAppNoticeList, decodes it, and POSTs with
        /// no body and the plain id as a query value. The result carries only Status and Error.
        /// </summary>
        public AppNoticeDetailsResponse DeactivateNotice(string noticeId)
        {
            try
            {
                string response = string.Empty;
                var dicRequest = new Dictionary<string, string>();
                // If decoding throws, the catch returns Failed and no request is sent.
                dicRequest.Add("noticeId", ExtensionClass.DecriptInt(noticeId).ToString());
                
               
                var additionalHeaders = new Dictionary<string, string>();
                additionalHeaders.Add("ModuleId", "RENTANO");
                using (HttpWebResponse httpWebResponse = new HttpHelper(3, "").InvokeService("/AppNotice/DeactivateNotice", "POST", null, dicRequest, additionalHeaders, out response, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    
                    return new AppNoticeDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(response) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(response) ? null : new Exception(response)
                    };
                }
            }
            catch (Exception ex)
            {
                Mirrorplus.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.DeactivateNotice", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.Exception, ex.ToString());
                return new AppNoticeDetailsResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion
    }
}
