/*
 * Wraps remote web API endpoints for project activity export, zip-archive status and creation, and
 * application notices. Each method builds query parameters, headers and sometimes a JSON body,
 * creates an HttpHelper, and calls InvokeService. That call reports server-side problems through
 * its out ErrorValidation string, where an empty string means success. The body is then read with
 * HttpHelper.GetText and turned into entities with Json.NET. Export, download and notice methods
 * return response envelopes carrying Status and Error, while the zip status lookups return the
 * entity (or null, or -1) and only log failures. Several zip methods read the shared _pinprojectid
 * field, and most methods end by calling InvokeDisposer in a finally block.
 */
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JaldeRio.WebApi.sdk.Common;
using JaldeRio.WebApi.sdk.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        /// <summary>
        /// Requests an activity export for one project and returns the URL the server sends back.
        /// Every argument goes into the query string, and actType is sent as its numeric enum
        /// value. On any exception the method logs it and returns a Failed envelope with that
        /// exception and no URL.
        /// </summary>
        public ExportProjectResponse ActivityExport(int pinProjectId, int activityFilter, string condition, int order, int userID, ActivityTypeEnum actType = ActivityTypeEnum.All)
        {

            try
            {
                // Stays empty unless InvokeService reports a problem; the code below treats a
                // non-empty value as a failed call.
                string ErrorValidation = string.Empty;
                // Stays empty when the call fails, so a failed envelope carries an empty URL
                // rather than null.
                string URL = string.Empty;
                Dictionary<string, string> urlParams = new Dictionary<string, string>();
                Dictionary<string, string> headerDic = new Dictionary<string, string>();
                                
                // The project id is sent twice: here as a query parameter and below as a header
                // through addPinProjectIDToHeader.
                urlParams.Add("pinProjectId",pinProjectId.ToString());
                urlParams.Add("activityFilter", activityFilter.ToString());
                urlParams.Add("condition", condition);
                urlParams.Add("order", order.ToString());
                urlParams.Add("userID", userID.ToString());
                // The cast sends the enum's integer value rather than its name, so the default
                // ActivityTypeEnum.All travels as its underlying number.
                urlParams.Add("actType", ((int)actType).ToString());
                // key1 is always sent, with an empty value.
                urlParams.Add("key1", string.Empty);
                
                // Unlike the zip lookups, this passes an explicit header name and the method
                // argument rather than the shared _pinprojectid field.
                addPinProjectIDToHeader(headerDic, "pinProjectId", pinProjectId.ToString());

                HttpHelper webPageService = new HttpHelper(TraceCategoryType.All, "");
                // The using block disposes the HttpWebResponse once the envelope is built, so the
                // body must be read inside it.
                using (System.Net.HttpWebResponse response = webPageService.InvokeService(ProjectActivityResource, "GET", null, urlParams, headerDic, out ErrorValidation, appendAuthorisationHeader: true))
                {
                    // The body is read only on success; on failure the response stream is never
                    // read and URL stays empty.
                    if (string.IsNullOrEmpty(ErrorValidation))
                    {
                        string jsonFormattedResponse = HttpHelper.GetText(response);
                        URL = JsonConvert.DeserializeObject<string>(jsonFormattedResponse);
                    }

                    // Status and Error are both derived from ErrorValidation. An empty value gives
                    // Success with a null Error; otherwise the result is Failed with an Exception
                    // whose message is the validation text.
                    return new ExportProjectResponse
                    {
                        URL = URL,
                        Status = string.IsNullOrEmpty(ErrorValidation) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(ErrorValidation) ? null : new Exception(ErrorValidation)
                    };
                }
            }
            catch (Exception ex)
            {
                // Exceptions from building the request, from the transport, or from a body that is
                // not a JSON string all end here. They become a Failed envelope instead of
                // propagating to the caller.
                LogManager.Trace("JaldeRioWebApi.ActivityExport", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new ExportProjectResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs on both the normal and the exception path, after the return value has
                // already been built.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Posts the given zip entity as JSON and returns the server's view of that zip as a new
        /// ZipEntity. The input object is not modified. The method returns null when the body is
        /// empty or when anything throws, so callers cannot tell a failure from an empty answer.
        /// </summary>
        public ZipEntity GetZipStatus(ZipEntity objZipEntity)
        {
            ZipEntity oObject = null;
            try
            {
                string ErrorValidation = string.Empty;

                // This stays null when no project is set, and in that case no project header is
                // sent at all.
                Dictionary<string, string> headerDic = null;

                // The shared _pinprojectid field decides the header. Any value of zero or less,
                // including the default 0, means the request goes out without one.
                if (_pinprojectid > 0)
                {
                    headerDic = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headerDic, "", _pinprojectid.ToString());
                }

                // The whole caller-supplied entity is the POST body; its field values decide which
                // zip the server reports on.
                string objclientResponse = Newtonsoft.Json.JsonConvert.SerializeObject(objZipEntity);

                HttpHelper webPageService = new HttpHelper(TraceCategoryType.All, "");
                // ErrorValidation is captured but never checked here. The body is read even when
                // the call reported a problem, so an error text in a non-empty body reaches the
                // deserializer.
                using (System.Net.HttpWebResponse response = webPageService.InvokeService("/Zip/GetZipStatus", "POST", objclientResponse, null, headerDic, out ErrorValidation, appendAuthorisationHeader: true))
                {
                    string jsonFormattedResponse = HttpHelper.GetText(response);
                    // An empty body leaves oObject null. A non-empty body that is not valid
                    // ZipEntity JSON throws, and the catch below turns that into a null result.
                    if (jsonFormattedResponse != string.Empty)
                    {
                        oObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ZipEntity>(jsonFormattedResponse);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs the exception and swallows it; the caller only sees the null return value.
                LogManager.Trace("JaldeRioWebApi.Search", TraceCategoryType.Error, new string[] { ex.ToString() });
            }
            finally
            {
                InvokeDisposer();
            }
            // Returned after the finally block, so InvokeDisposer has already run by the time the
            // caller gets the entity.
            return oObject;
        }

        /// <summary>
        /// Guest variant of GetZipStatus: same body and parsing, but it posts to the ZipGuest route
        /// and never sends a project header, whatever the value of _pinprojectid.
        /// </summary>
        public ZipEntity GetZipStatusForGuestUser(ZipEntity objZipEntity)
        {
            ZipEntity oObject = null;

            try
            {
                string ErrorValidation = string.Empty;

                string objclientResponse = Newtonsoft.Json.JsonConvert.SerializeObject(objZipEntity);

                HttpHelper webPageService = new HttpHelper(TraceCategoryType.All, "");
                // Both the query-parameter and header arguments are null, so the serialized entity
                // is the only request data.
                using (System.Net.HttpWebResponse response = webPageService.InvokeService("/ZipGuest/GetZipStatus", "POST", objclientResponse, null, null, out ErrorValidation, appendAuthorisationHeader: true))
                {
                    string jsonFormattedResponse = HttpHelper.GetText(response);
                    if (jsonFormattedResponse != string.Empty)
                    {
                        oObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ZipEntity>(jsonFormattedResponse);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.Search", TraceCategoryType.Error, new string[] { ex.ToString() });
            }
            finally
            {
                InvokeDisposer();
            }
            return oObject;
        }

        /// <summary>
        /// Album counterpart of GetZipStatus. It posts the serialized entity to the album route,
        /// adds the project header only when _pinprojectid is positive, and returns null on an
        /// empty body or on any exception.
        /// </summary>
        public ZipEntity GetAlbumZipStatus(ZipEntity objZipEntity)
        {
            ZipEntity oObject = null;
            try
            {
                string ErrorValidation = string.Empty;

                string objclientResponse = Newtonsoft.Json.JsonConvert.SerializeObject(objZipEntity);

                Dictionary<string, string> headerDic = null;

                // Same rule as in GetZipStatus: no header unless the shared project id is greater
                // than zero.
                if (_pinprojectid > 0)
                {
                    headerDic = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headerDic, "", _pinprojectid.ToString());
                }

                HttpHelper webPageService = new HttpHelper(TraceCategoryType.All, "");
                using (System.Net.HttpWebResponse response = webPageService.InvokeService("/Zip/GetAlbumZipStatus", "POST", objclientResponse, null,headerDic, out ErrorValidation, appendAuthorisationHeader: true))
                {
                    string jsonFormattedResponse = HttpHelper.GetText(response);
                    if (jsonFormattedResponse != string.Empty)
                    {
                        oObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ZipEntity>(jsonFormattedResponse);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.Search", TraceCategoryType.Error, new string[] { ex.ToString() });
            }
            finally
            {
                InvokeDisposer();
            }
            return oObject;
        }

        /// <summary>
        /// Guest album lookup: it posts the entity to the ZipGuest album route without any project
        /// header and returns the parsed entity, or null.
        /// </summary>
        public ZipEntity GetAlbumZipStatusForGuestUser(ZipEntity objZipEntity)
        {
            ZipEntity oObject = null;

            try
            {
                string ErrorValidation = string.Empty;

                string objclientResponse = Newtonsoft.Json.JsonConvert.SerializeObject(objZipEntity);

                HttpHelper webPageService = new HttpHelper(TraceCategoryType.All, "");
                using (System.Net.HttpWebResponse response = webPageService.InvokeService("/ZipGuest/GetAlbumZipStatus", "POST", objclientResponse, null, null, out ErrorValidation, appendAuthorisationHeader: true))
                {
                    string jsonFormattedResponse = HttpHelper.GetText(response);
                    if (jsonFormattedResponse != string.Empty)
                    {
                        oObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ZipEntity>(jsonFormattedResponse);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAlbumZipStatusForGuestUser", TraceCategoryType.Error, new string[] { ex.ToString() });
            }
            finally
            {
                InvokeDisposer();
            }
            return oObject;
        }

        /// <summary>
        /// Looks up a zip by its numeric id with a GET request. The query string is built from the
        /// id, the shared project id and the PDF flag.
        /// </summary>
        public ZipEntity GetZipStatusById(int ObjectZipId, bool IsPdf = false)
        {
            ZipEntity oObject = null;
            try
            {
                string ErrorValidation = string.Empty;

                // The braces after this line are a plain statement block, not a collection
                // initializer; the Add calls run in order on the dictionary just created.
                var urlParams = new Dictionary<string, string>();
                {
                    urlParams.Add("ObjectZipId", Convert.ToString(ObjectZipId));

                    // With ObjectZipId 42, _pinprojectid 0 and IsPdf false, the query holds only
                    // ObjectZipId=42. With _pinprojectid 7 and IsPdf true, it also carries
                    // pinProjectId=7 and IsPdf=true.
                    if (_pinprojectid > 0)
                    {
                        urlParams.Add("pinProjectId", _pinprojectid.ToString());
                    }

                    // When IsPdf is false the parameter is omitted entirely; the value "false" is
                    // never sent.
                    if (IsPdf)
                    {
                        urlParams.Add("IsPdf", "true");
                    }
                };

                HttpHelper webPageService = new HttpHelper(TraceCategoryType.All, "");
                // No headers are sent here; the project id travels only as a query parameter.
                using (System.Net.HttpWebResponse response = webPageService.InvokeService("/Zip/GetZipStatusById", "GET", null, urlParams, null, out ErrorValidation, appendAuthorisationHeader: true))
                {
                    string jsonFormattedResponse = HttpHelper.GetText(response);
                    if (jsonFormattedResponse != string.Empty)
                    {
                        oObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ZipEntity>(jsonFormattedResponse);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.Search", TraceCategoryType.Error, new string[] { ex.ToString() });
            }
            finally
            {
                InvokeDisposer();
            }
            return oObject;
        }

        /// <summary>
        /// Asks the guest zip route for the queue id linked to a link group in a project. The
        /// method returns -1 when the body is empty, cannot be converted, or the call throws.
        /// </summary>
        public int GetZipRequestDetailsByLinkGroupId(int LinkGroupId,int pinProjectId)
        {
            // -1 is the "no queue id" result that callers receive on every path that does not
            // produce a number.
            int queueIdExist = -1;

            // The key parameter is always sent as the literal "0".
            string key = "0";
            
            try
            {
                string ErrorValidation = string.Empty;

                var urlParams = new Dictionary<string, string>();
                {
                    urlParams.Add("LinkGroupId", Convert.ToString(LinkGroupId));

                    urlParams.Add("PinProjectId", pinProjectId.ToString());

                    urlParams.Add("key", key);
                };

                HttpHelper webPageService = new HttpHelper(TraceCategoryType.All, "");
                using (System.Net.HttpWebResponse response = webPageService.InvokeService("/ZipGuest/GetZipQueueIDByLinkGroupId", "GET", null, urlParams, null, out ErrorValidation, appendAuthorisationHeader: true))
                {
                    string jsonFormattedResponse = HttpHelper.GetText(response);
                    if (jsonFormattedResponse != string.Empty)
                    {
                        // The raw body is converted directly to an int, so a body of 17 gives 17.
                        // A body that Convert.ToInt32 cannot parse throws, and the catch leaves
                        // the -1 in place.
                        queueIdExist = Convert.ToInt32(jsonFormattedResponse);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetZipRequestDetailsByLinkGroupId", TraceCategoryType.Error, new string[] { ex.ToString() });
            }
            finally
            {
                InvokeDisposer();
            }
            // ErrorValidation is not consulted, so a numeric body returned together with an error
            // still comes back as the result.
            return queueIdExist;
        }

        /// <summary>
        /// Guest lookup of a zip by id. It identifies the recipient by email and the project by the
        /// explicit pinProjectId argument, not the shared field, and returns the parsed entity or
        /// null.
        /// </summary>
        public ZipEntity GetZipStatusByIdForGuestUser(int ObjectZipId, string recipientEmail, int pinProjectId)
        {
            ZipEntity oObject = null;

            try
            {
                string ErrorValidation = string.Empty;
                string sKey = string.Empty;

                var urlParams = new Dictionary<string, string>();
                {
                    urlParams.Add("ObjectZipId", Convert.ToString(ObjectZipId));
                    urlParams.Add("recipientEmail", recipientEmail);
                    urlParams.Add("PinProjectId", pinProjectId.ToString());
                    // The key query parameter is always sent with an empty value.
                    urlParams.Add("key", sKey);
                };

                HttpHelper webPageService = new HttpHelper(TraceCategoryType.All, "");
                using (System.Net.HttpWebResponse response = webPageService.InvokeService("/ZipGuest/GetZipStatusById", "GET", null, urlParams, null, out ErrorValidation, appendAuthorisationHeader: true))
                {
                    string jsonFormattedResponse = HttpHelper.GetText(response);
                    if (jsonFormattedResponse != string.Empty)
                    {
                        oObject = Newtonsoft.Json.JsonConvert.DeserializeObject<ZipEntity>(jsonFormattedResponse);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetZipStatusByIdForGuestUser", TraceCategoryType.Error, new string[] { ex.ToString() });
            }
            finally
            {
                InvokeDisposer();
            }
            return oObject;
        }

        /// <summary>
        /// Asks the server to build a zip for a shared-link download of several items. Scalar
        /// options go in the query string and the item list is the JSON body. The result is wrapped
        /// in a GetMultiFileZipResponse.
        /// </summary>
        public GetMultiFileZipResponse GetZipForSendLinkDownloadMultiFile(string Key, List<DownloadItems> ObjectLinkItems, string recipientEmail, string fileDownloadUrl, int FolderType, bool isSingleFile)
        {
            ZipEntity oObject = null;
            try
            {
                string ErrorValidation = string.Empty;

                var urlParam = new Dictionary<string, string>();
                {
                    urlParam.Add("Key", Key);
                    urlParam.Add("recipientEmail", recipientEmail);
                    urlParam.Add("fileDownloadUrl", fileDownloadUrl);
                    urlParam.Add("FolderType", Convert.ToString(FolderType));
                    // Convert.ToString on a bool yields "True" or "False" with a capital first
                    // letter; that is the form the server receives.
                    urlParam.Add("isSingleFile", Convert.ToString(isSingleFile));
                };

                // The list is serialized as a JSON array. A null list serializes to the JSON text
                // null rather than throwing.
                string objclientResponse = JsonConvert.SerializeObject(ObjectLinkItems);
                HttpHelper webPageService = new HttpHelper(TraceCategoryType.All, "");
                using (System.Net.HttpWebResponse response = webPageService.InvokeService("/Download/ZipForSendLinkDownloadMultiFile", "POST", objclientResponse, urlParam, null, out ErrorValidation, appendAuthorisationHeader: true))
                {
                    string jsonFormattedResponse = HttpHelper.GetText(response);

                    // The body is parsed whatever ErrorValidation says, so a failed envelope can
                    // still carry a GetZip entity if the server returned one.
                    if (jsonFormattedResponse != string.Empty)
                    {
                        oObject = JsonConvert.DeserializeObject<ZipEntity>(jsonFormattedResponse);
                    }

                    // Status and Error follow ErrorValidation only; an empty body with no
                    // validation error still gives Success with a null GetZip.
                    return new GetMultiFileZipResponse
                    {
                        Status = string.IsNullOrEmpty(ErrorValidation) ? ResponseStatus.Success : ResponseStatus.Failed,
                        GetZip = oObject,
                        Error = string.IsNullOrEmpty(ErrorValidation) ? null : new Exception(ErrorValidation)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetZipForSendLinkDownloadMultiFile", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new GetMultiFileZipResponse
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

        #region AppNotice
        /// <summary>
        /// Creates or updates a notice by posting it as JSON. The id the server assigns is written
        /// back into the caller's AppNotice object, which is then returned inside the envelope.
        /// Unlike the other methods in this region, it has no finally block, so InvokeDisposer is
        /// not called here.
        /// </summary>
        public AppNoticeDetailsResponse CreateAppNotice(AppNotice appNotice)
        {
            try
            {
                string ErrorValidation = string.Empty;
                string jsonClientRequest = JsonConvert.SerializeObject(appNotice);

                // Every notice call adds a fixed ModuleId header, which the server receives
                // alongside the authorisation header that InvokeService appends.
                Dictionary<string, string> headerDic = new Dictionary<string, string>();

                //point to RENTANO
                headerDic.Add("ModuleId", "RENTANO");

                HttpHelper webPageService = new HttpHelper(TraceCategoryType.All, "");
                using (System.Net.HttpWebResponse response = webPageService.InvokeService("/AppNotice/CreateUpdateNotice", "POST", jsonClientRequest, null, headerDic, out ErrorValidation, appendAuthorisationHeader: true))
                {
                    // The new id is read from the ObjectId response header on success; on failure
                    // the literal "-1" is used instead.
                    string NoticeID = string.IsNullOrEmpty(ErrorValidation) ? response.Headers["ObjectId"] : "-1";
                    int iNoticeID = 0;
                    // TryParse sets the result to 0 when parsing fails. So a successful call whose
                    // ObjectId header is missing or non-numeric leaves NoticeID at 0, while a
                    // failed call sets it to -1.
                    int.TryParse(NoticeID, out iNoticeID);

                    // This mutates the object the caller passed in, so the caller's reference sees
                    // the new id even if the envelope is ignored.
                    appNotice.NoticeID = iNoticeID;

                    return new AppNoticeDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(ErrorValidation) ? ResponseStatus.Success : ResponseStatus.Failed,
                        AppNotice = appNotice,
                        Error = string.IsNullOrEmpty(ErrorValidation) ? null : new Exception(ErrorValidation)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateAppNotice", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new AppNoticeDetailsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// Pages through notices. The filters go in the query string and the paging values in
        /// request headers. Each returned notice is enriched with derived fields, and the paging
        /// metadata is read back from the response headers.
        /// </summary>
        public AppNoticeListResponse GetAppNoticeList(int? pageNo, int? pageSize, int isActive = 1, int orderBy = 0, string start = "")
        {
            try
            {
                string ErrorValidation = string.Empty;

                var urlParams = new Dictionary<string, string>();
                {
                    urlParams.Add("isActive", isActive.ToString());
                    urlParams.Add("orderBy", orderBy.ToString());
                    urlParams.Add("start", start);
                }

                Dictionary<string, string> headerDic = new Dictionary<string, string>();

                //point to RENTANO
                headerDic.Add("ModuleId", "RENTANO");

                // A null page number or page size is simply not sent, so the server's own defaults
                // apply.
                if (pageNo.HasValue)
                {
                    headerDic.Add("Page", pageNo.ToString());
                }

                if (pageSize.HasValue)
                {
                    headerDic.Add("PerPage", pageSize.ToString());
                }

                AppNotice[] appNotices;

                HttpHelper webPageService = new HttpHelper(TraceCategoryType.All, "");
                using (System.Net.HttpWebResponse response = webPageService.InvokeService("/AppNotice/GetAppNotices", "GET", null, urlParams, headerDic, out ErrorValidation, appendAuthorisationHeader: true))
                {
                    appNotices = null;

                    // On failure the body is not read and AppNotices stays null.
                    if (string.IsNullOrEmpty(ErrorValidation))
                    {
                        string jsonFormattedResponse = HttpHelper.GetText(response);
                        var lstAppNotices = JsonConvert.DeserializeObject<List<AppNotice>>(jsonFormattedResponse);
                        // If the body deserializes to null, this ToArray call throws, and the
                        // catch returns a Failed envelope carrying that exception.
                        appNotices = lstAppNotices.ToArray();
                    }

                    if (appNotices != null)
                    {
                        // Each notice gets an encrypted id plus readable descriptions of its
                        // application type and notice type, produced from the enum values by
                        // GetCustomDescription.
                        foreach (var appNotice in appNotices)
                        {
                            // The encrypted form is the id that DeactivateNotice later expects as
                            // its string argument, where it is turned back into an int with
                            // DecriptInt.
                            appNotice.EncryptedNoticeID = appNotice.NoticeID.EncriptInt();
                            appNotice.ApplicationTypeDescription = appNotice.AppType.GetCustomDescription();
                            appNotice.NoticeTypeDescription = appNotice.NoticeType.GetCustomDescription();
                        }
                    }

                    // Each page value is -1 when the call failed or its header is missing. With
                    // Previous-Page 2, Next-Page 4 and Max-Page 10, the range becomes Previous 2,
                    // Next 4, Last 10. A non-numeric header makes int.Parse throw, and the result
                    // is a Failed envelope from the catch.
                    return new AppNoticeListResponse
                    {
                        AppNotices = appNotices,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(ErrorValidation) ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(ErrorValidation) ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(ErrorValidation) ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(ErrorValidation) ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(ErrorValidation) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(ErrorValidation) ? null : new Exception(ErrorValidation)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAppNoticeList", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new AppNoticeListResponse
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
        /// Records a user's response to a notice by posting it as JSON. The id the server assigns
        /// is written into the caller's object, using the same ObjectId header rule as
        /// CreateAppNotice. This method also has no finally block.
        /// </summary>
        public AppNoticeUserResponseDetailsResponse CreateAppNoticeUserResponse(AppNoticeUserResponse noticeResponse)
        {
            try
            {
                string ErrorValidation = string.Empty;
                string jsonClientRequest = JsonConvert.SerializeObject(noticeResponse);
                Dictionary<string, string> headerDic = new Dictionary<string, string>();

                //point to RENTANO
                headerDic.Add("ModuleId", "RENTANO");

                HttpHelper webPageService = new HttpHelper(TraceCategoryType.All, "");
                using (System.Net.HttpWebResponse response = webPageService.InvokeService("/AppNotice/CreateAppNoticeUserResponse", "POST", jsonClientRequest, null, headerDic, out ErrorValidation, appendAuthorisationHeader: true))
                {
                    // As in CreateAppNotice, a failed call yields -1, while a successful call
                    // without a numeric ObjectId header yields 0.
                    string UserResponseID = string.IsNullOrEmpty(ErrorValidation) ? response.Headers["ObjectId"] : "-1";
                    int iUserResponseID = 0;
                    int.TryParse(UserResponseID, out iUserResponseID);

                    noticeResponse.UserResponseID = iUserResponseID;

                    return new AppNoticeUserResponseDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(ErrorValidation) ? ResponseStatus.Success : ResponseStatus.Failed,
                        AppNoticeUserResponse = noticeResponse,
                        Error = string.IsNullOrEmpty(ErrorValidation) ? null : new Exception(ErrorValidation)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateAppNoticeUserResponse", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new AppNoticeUserResponseDetailsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// Fetches one user's response to one notice. The identifiers travel in the query string,
        /// and the fixed module header is sent with the request.
        /// </summary>
        public AppNoticeUserResponseDetailsResponse GetNoticeResponseByUserAndNoticeId(int noticeId, int pwUserId)
        {
            try
            {
                string ErrorValidation = string.Empty;

                var urlParams = new Dictionary<string, string>();
                {
                    urlParams.Add("noticeId", noticeId.ToString());
                    urlParams.Add("pwUserId", pwUserId.ToString());
                }

                Dictionary<string, string> headerDic = new Dictionary<string, string>();
                                
                //point to RENTANO
                headerDic.Add("ModuleId", "RENTANO");

                HttpHelper webPageService = new HttpHelper(TraceCategoryType.All, "");
                using (System.Net.HttpWebResponse response = webPageService.InvokeService("/AppNotice/GetNoticeResponseByUserAndNoticeId", "GET", null, urlParams, headerDic, out ErrorValidation, appendAuthorisationHeader: true))
                {
                    // The body is deserialized even when ErrorValidation is set. An error body
                    // that is not valid JSON for AppNoticeUserResponse throws, and the catch then
                    // returns a Failed envelope with the parse exception instead of the validation
                    // text.
                    return new AppNoticeUserResponseDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(ErrorValidation) ? ResponseStatus.Success : ResponseStatus.Failed,
                        AppNoticeUserResponse = JsonConvert.DeserializeObject<AppNoticeUserResponse>(HttpHelper.GetText(response)),
                        Error = string.IsNullOrEmpty(ErrorValidation) ? null : new Exception(ErrorValidation)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetNoticeResponseByUserAndNoticeId", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new AppNoticeUserResponseDetailsResponse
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
        /// Deactivates a notice identified by its encrypted string id. The POST has no body; the
        /// decoded id travels in the query string. The envelope carries only Status and Error,
        /// never the notice itself.
        /// </summary>
        public AppNoticeDetailsResponse DeactivateNotice(string noticeId)
        {
            try
            {
                string ErrorValidation = string.Empty;

                var urlParams = new Dictionary<string, string>();
                {
                    // DecriptInt turns the string back into an integer before sending. Any
                    // exception it raises on an undecodable or null string lands in the catch as a
                    // Failed result.
                    urlParams.Add("noticeId", noticeId.DecriptInt().ToString());
                }

                Dictionary<string, string> headerDic = new Dictionary<string, string>();

                //point to RENTANO
                headerDic.Add("ModuleId", "RENTANO");

                HttpHelper webPageService = new HttpHelper(TraceCategoryType.All, "");
                using (System.Net.HttpWebResponse response = webPageService.InvokeService("/AppNotice/DeactivateNotice", "POST", null, urlParams, headerDic, out ErrorValidation, appendAuthorisationHeader: true))
                {
                    return new AppNoticeDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(ErrorValidation) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(ErrorValidation) ? null : new Exception(ErrorValidation)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DeactivateNotice", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new AppNoticeDetailsResponse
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
        /// Lists the notices for one user and application type. Unlike GetAppNoticeList, it sends
        /// no paging headers and reads no paging metadata from the response.
        /// </summary>
        public AppNoticeListResponse GetAppNoticeListByLoggedInUserId(int rentanoUserId, int appType)
        {
            try
            {
                string ErrorValidation = string.Empty;

                var urlParams = new Dictionary<string, string>();
                {
                    urlParams.Add("rentanoUserId", rentanoUserId.ToString());
                    urlParams.Add("appType", appType.ToString());
                }

                Dictionary<string, string> headerDic = new Dictionary<string, string>();
                
                //point to RENTANO
                headerDic.Add("ModuleID", "RENTANO");

                AppNotice[] appNotices;

                HttpHelper webPageService = new HttpHelper(TraceCategoryType.All, "");
                using (System.Net.HttpWebResponse response = webPageService.InvokeService("/AppNoticeUserResponse/GetNoticeListByUserId", "GET", null, urlParams, headerDic, out ErrorValidation, appendAuthorisationHeader: true))
                {
                    appNotices = null;

                    if (string.IsNullOrEmpty(ErrorValidation))
                    {
                        string jsonFormattedResponse = HttpHelper.GetText(response);
                        var lstAppNotices = JsonConvert.DeserializeObject<List<AppNotice>>(jsonFormattedResponse);
                        // A null deserialization result is handled here by leaving AppNotices null
                        // with Success, rather than throwing. The notices are returned without the
                        // encrypted id and description fields that GetAppNoticeList adds.
                        appNotices = lstAppNotices != null ? lstAppNotices.ToArray() : null;
                    }

                    return new AppNoticeListResponse
                    {
                        Status = string.IsNullOrEmpty(ErrorValidation) ? ResponseStatus.Success : ResponseStatus.Failed,
                        AppNotices = appNotices,
                        Error = string.IsNullOrEmpty(ErrorValidation) ? null : new Exception(ErrorValidation)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAppNoticeListByLoggedInUserId", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new AppNoticeListResponse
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
        /// Marks a user's notice response status through a parameter-only POST. The call counts as
        /// successful only when the server returns a positive integer.
        /// </summary>
        public AppNoticeUserResponseDetailsResponse UpdateNotificationResponseStatus(int noticeId, int rentanoUserId)
        {
            string ErrorValidation = string.Empty;
            // Stays 0 unless a successful call returns a number, so a failed call always falls
            // into the "not success" branch below.
            int result = 0;

            try
            {
                var urlParams = new Dictionary<string, string>();
                {
                    urlParams.Add("pwUserID", rentanoUserId.ToString());
                    urlParams.Add("noticeID", noticeId.ToString());
                }

                Dictionary<string, string> headerDic = new Dictionary<string, string>();

                //point to RENTANO
                headerDic.Add("ModuleID", "RENTANO");
                
                HttpHelper webPageService = new HttpHelper(TraceCategoryType.All, "");
                using (System.Net.HttpWebResponse response = webPageService.InvokeService("/AppNoticeUserResponse/UpdateNotificationResponseStatus", "POST", null, urlParams, headerDic, out ErrorValidation, appendAuthorisationHeader: true))
                {
                    // The body is parsed only when there is no validation error, which ties a
                    // positive result to a clean call.
                    if (string.IsNullOrEmpty(ErrorValidation))
                    {
                        string jsonFormattedResponse = HttpHelper.GetText(response);
                        // The body must be a bare JSON integer. A body of 3 gives 3 and a Success
                        // envelope, while 0 or a negative number gives Failed. Non-integer text
                        // throws and ends in the catch.
                        result = JsonConvert.DeserializeObject<int>(jsonFormattedResponse);
                    }

                    // Because result can only become positive inside the no-error branch,
                    // ErrorValidation is always empty here, so this branch always returns Success
                    // with a null Error.
                    if (result > 0)
                    {
                        LogManager.Trace("JaldeRioWebApi.UpdateNotificationResponseStatus", TraceCategoryType.Information, "Error: Update success: " + result);
                        return new AppNoticeUserResponseDetailsResponse
                        {
                            Status = string.IsNullOrEmpty(ErrorValidation) ? ResponseStatus.Success : ResponseStatus.Failed,
                            Error = string.IsNullOrEmpty(ErrorValidation) ? null : new Exception(ErrorValidation)
                        };
                    }
                    else
                    {
                        // This branch returns Failed without an Error object, even when
                        // ErrorValidation holds a message, so callers see only the status.
                        LogManager.Trace("JaldeRioWebApi.UpdateNotificationResponseStatus", TraceCategoryType.General, "Error: Update not success: " + "-1");
                        return new AppNoticeUserResponseDetailsResponse
                        {
                            Status = ResponseStatus.Failed
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateNotificationResponseStatus", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new AppNoticeUserResponseDetailsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // As in the other methods, this runs after either envelope has been built,
                // including the one returned from the catch.
                InvokeDisposer();
            }
        }
        #endregion

    }
}
