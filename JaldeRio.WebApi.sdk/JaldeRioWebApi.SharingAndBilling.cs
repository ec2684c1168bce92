/*
 * Each public method turns its arguments into string dictionaries, and for some methods a JSON
 * body, and sends one request through a new HttpHelper to a RENTANOProjectSharedHistory,
 * RENTANOGuestUserLink or ProjectFolder endpoint on ExternalAPIs.CollaborationAPI. The reply is
 * read with HttpHelper.GetText and usually turned into a typed result with Json.NET. InvokeService
 * reports failure through its errorMessage out parameter: some methods check it before reading the
 * body, while others read and deserialize the body anyway. Each request runs inside try/catch,
 * where the catch logs the exception text through LogManager.Trace and returns either a Failed
 * response object or a null or zero default. Every method except IsSharedProjectActive calls
 * InvokeDisposer in a finally block, so it runs after success and failure alike.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json;
using Mirrorplus.FrameWork.LogManagement;
using JaldeRio.WebApi.sdk.Entities;
using System.Net.Http;

namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region public methods
        /// <summary>
        /// Exports ProjectSharedHidtoryList
        /// </summary>
        /// <param name="pageNo"></param>
        /// <param name="pageSize"></param>
        /// <returns>ExportProjectResponse</returns>
        public ExportProjectResponse ExportProjectSharedHidtoryList(int pinProjectId, DateTime? StartDate, DateTime? EndDate,
        int? isShare, int? isSendLink, int? PWAccountIDFrom, int? PWAccountIDTo, int? PWUserIDFrom, int? PWUserIDTo,
        int? isSharedProject, int? isSharedFolder, int? isSendFile, int? isSendFolder, int? isSendPhoto, int? isSendAlbum,
        int? pageNo, int? pageSize, int SortOrder = 0, string searchText = "", string SortBy = "CreateDate")
        {
            // Asks the shared-history service to export the filtered history and returns the URL
            // it sends back. Every filter is nullable, and a filter with no value is left out of
            // both dictionaries rather than sent empty. This trace and the one after the request
            // record only the current time, so together they bracket the call.
            LogManager.Trace("SDK:JaldeRioWebApi ExportProjectSharedHidtoryList", TraceCategoryType.Other,
                     new string[] {
                        "Time:" + DateTime.Now.ToString(),
                                });

            // strUrl starts as the empty string, so when errorMessage is set the returned URL is
            // empty rather than null; the catch path never sets URL at all.
            string errorMessage = "", strUrl = string.Empty;
            Dictionary<string, string> dicQuery = new Dictionary<string, string>();
            // Paging keys are added only when a value is given; ToString on a nullable that has a
            // value gives the bare number, so a pageNo of 2 is sent as "2".
            if (pageNo.HasValue)
            {
                dicQuery.Add("Page", pageNo.ToString());
            }
            if (pageSize.HasValue)
            {
                dicQuery.Add("PerPage", pageSize.ToString());
            }

            // postData carries most of the same filters for the request's other dictionary;
            // searchText is sent only here, SortBy only in dicQuery, and SortOrder in both.
            Dictionary<string, string> postData = new Dictionary<string, string>();
            postData.Add("pinProjectId", pinProjectId.ToString());
            if (StartDate.HasValue)
            {
                // In .NET a "/" inside a custom format pattern is the current culture's date
                // separator, so this text follows the culture wherever that separator is not a
                // slash.
                postData.Add("StartDate", StartDate.Value.ToString("MM/dd/yyyy"));
            }
            if (EndDate.HasValue)
            {
                // In this dictionary EndDate keeps the time of day in 24-hour H:mm:ss form, while
                // the copy added to dicQuery below keeps only the date.
                postData.Add("EndDate", EndDate.Value.ToString("MM/dd/yyyy H:mm:ss"));
            }
            if (isShare.HasValue)
            {
                postData.Add("isShare", isShare.Value.ToString());
            }
            if (isSendLink.HasValue)
            {
                postData.Add("isSendLink", isSendLink.Value.ToString());
            }
            if (PWAccountIDFrom.HasValue)
            {
                postData.Add("PWAccountIDFrom", PWAccountIDFrom.Value.ToString());
            }
            if (PWAccountIDTo.HasValue)
            {
                postData.Add("PWAccountIDTo", PWAccountIDTo.Value.ToString());
            }
            if (PWUserIDFrom.HasValue)
            {
                postData.Add("PWUserIDFrom", PWUserIDFrom.Value.ToString());
            }
            if (PWUserIDTo.HasValue)
            {
                postData.Add("PWUserIDTo", PWUserIDTo.Value.ToString());
            }
            if (isSharedProject.HasValue)
            {
                postData.Add("isSharedProject", isSharedProject.Value.ToString());
            }
            if (isSharedFolder.HasValue)
            {
                postData.Add("isSharedFolder", isSharedFolder.Value.ToString());
            }
            if (isSendFile.HasValue)
            {
                postData.Add("isSendFile", isSendFile.Value.ToString());
            }
            if (isSendFolder.HasValue)
            {
                postData.Add("isSendFolder", isSendFolder.Value.ToString());
            }
            if (isSendPhoto.HasValue)
            {
                postData.Add("isSendPhoto", isSendPhoto.Value.ToString());
            }
            if (isSendAlbum.HasValue)
            {
                postData.Add("isSendAlbum", isSendAlbum.Value.ToString());
            }
            // searchText defaults to the empty string and is always added, even when empty; an
            // explicit null is stored as a null value, which Dictionary allows.
            postData.Add("searchText", searchText);
            postData.Add("SortOrder", SortOrder.ToString());
            // From here the same filters are copied into dicQuery inside the try; each fixed key
            // is added once per dictionary, so Add never meets a duplicate key.
            try
            {
                dicQuery.Add("pinProjectId", pinProjectId.ToString());
                if (StartDate.HasValue)
                {
                    dicQuery.Add("StartDate", StartDate.Value.ToString("MM/dd/yyyy"));
                }
                if (EndDate.HasValue)
                {
                    dicQuery.Add("EndDate", EndDate.Value.ToString("MM/dd/yyyy"));
                }
                if (isShare.HasValue)
                {
                    dicQuery.Add("isShare", isShare.Value.ToString());
                }
                if (isSendLink.HasValue)
                {
                    dicQuery.Add("isSendLink", isSendLink.Value.ToString());
                }
                if (PWAccountIDFrom.HasValue)
                {
                    dicQuery.Add("PWAccountIDFrom", PWAccountIDFrom.Value.ToString());
                }
                if (PWAccountIDTo.HasValue)
                {
                    dicQuery.Add("PWAccountIDTo", PWAccountIDTo.Value.ToString());
                }
                if (PWUserIDFrom.HasValue)
                {
                    dicQuery.Add("PWUserIDFrom", PWUserIDFrom.Value.ToString());
                }
                if (PWUserIDTo.HasValue)
                {
                    dicQuery.Add("PWUserIDTo", PWUserIDTo.Value.ToString());
                }
                if (isSharedProject.HasValue)
                {
                    dicQuery.Add("isSharedProject", isSharedProject.Value.ToString());
                }
                if (isSharedFolder.HasValue)
                {
                    dicQuery.Add("isSharedFolder", isSharedFolder.Value.ToString());
                }
                if (isSendFile.HasValue)
                {
                    dicQuery.Add("isSendFile", isSendFile.Value.ToString());
                }
                if (isSendFolder.HasValue)
                {
                    dicQuery.Add("isSendFolder", isSendFolder.Value.ToString());
                }
                if (isSendPhoto.HasValue)
                {
                    dicQuery.Add("isSendPhoto", isSendPhoto.Value.ToString());
                }
                if (isSendAlbum.HasValue)
                {
                    dicQuery.Add("isSendAlbum", isSendAlbum.Value.ToString());
                }
                // SortBy and SortOrder are always sent, with defaults of CreateDate and 0.
                dicQuery.Add("SortBy", SortBy);
                dicQuery.Add("SortOrder", SortOrder.ToString());
                 // Every InvokeService call in this class passes the same 3, "", 2 and true
                 // arguments as here. The using block disposes the response after it is read, and
                 // using skips disposal when the response is null.
                 using(HttpWebResponse response = new HttpHelper(3, "").InvokeService("/RENTANOProjectSharedHistory/ExportSharedHistoryAll", "POST"
                   , null, postData, dicQuery, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
               {
                    // The body is read only when InvokeService reported no error.
                    if (string.IsNullOrEmpty(errorMessage))
                {
                    var responseString = HttpHelper.GetText(response);
                    // The service returns the URL as a JSON string, so it is deserialized rather
                    // than used raw, which removes the surrounding quotes.
                    strUrl = JsonConvert.DeserializeObject<string>(responseString);
                }
               }
                LogManager.Trace("SDK:JaldeRioWebApi ExportProjectSharedHidtoryList", TraceCategoryType.Other,
                                      new string[] {
                        "Time:" + DateTime.Now.ToString(),
                                });

                // Status and Error both depend on errorMessage: empty text gives Successful with a
                // null Error, and any text gives Failed with an Exception carrying that text and
                // an empty URL.
                return new ExportProjectResponse()
                {
                    URL = strUrl,
                    Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                };
            }
            catch (Exception ex)
            {
                // Any exception, including a JSON parse failure, is logged in full and returned as
                // the Error of a Failed response whose URL is left unset.
                LogManager.Trace("JaldeRioWebApi.ExportProjectSharedHidtoryList", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new ExportProjectResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                // Because this sits in finally, InvokeDisposer also runs after either return
                // above.
                InvokeDisposer();
            }

        }
        /// <summary>
        /// Fetches one page of shared-project history using the same filters and dictionary layout
        /// as the export above, then adds paging data read from the response headers. On failure
        /// the array stays null, every page number is -1 and ContentRange is empty.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.GetProjectSharedHidtoryListResponse ProjectSharedHidtoryList(int pinProjectId, DateTime? StartDate, DateTime? EndDate,
        int? isShare, int? isSendLink, int? PWAccountIDFrom, int? PWAccountIDTo, int? PWUserIDFrom, int? PWUserIDTo,
        int? isSharedProject, int? isSharedFolder, int? isSendFile, int? isSendFolder, int? isSendPhoto, int? isSendAlbum,
        int? pageNo, int? pageSize, int SortOrder = 0, string searchText = "", string SortBy = "CreateDate")
        {
            string errorMessage = string.Empty;
            // Stays null unless a body is read without error, so a failed call gives callers null
            // rather than an empty array.
            RENTANOProjectSharedHistory[] listRENTANOProjectSharedHistory = null;
            Dictionary<string, string> dicQuery = new Dictionary<string, string>();
            if (pageNo.HasValue)
            {
                dicQuery.Add("Page", pageNo.ToString());
            }
            if (pageSize.HasValue)
            {
                dicQuery.Add("PerPage", pageSize.ToString());
            }

            // The body layout matches the export: searchText and SortOrder go here, and SortBy
            // goes only in dicQuery.
            Dictionary<string, string> postData = new Dictionary<string, string>();
            postData.Add("pinProjectId", pinProjectId.ToString());
            if (StartDate.HasValue)
            {
                postData.Add("StartDate", StartDate.Value.ToString("MM/dd/yyyy"));
            }
            if (EndDate.HasValue)
            {
                // As in the export, the time of day is sent here but dropped from the dicQuery
                // copy below.
                postData.Add("EndDate", EndDate.Value.ToString("MM/dd/yyyy H:mm:ss"));
            }
            if (isShare.HasValue)
            {
                postData.Add("isShare", isShare.Value.ToString());
            }
            if (isSendLink.HasValue)
            {
                postData.Add("isSendLink", isSendLink.Value.ToString());
            }
            if (PWAccountIDFrom.HasValue)
            {
                postData.Add("PWAccountIDFrom", PWAccountIDFrom.Value.ToString());
            }
            if (PWAccountIDTo.HasValue)
            {
                postData.Add("PWAccountIDTo", PWAccountIDTo.Value.ToString());
            }
            if (PWUserIDFrom.HasValue)
            {
                postData.Add("PWUserIDFrom", PWUserIDFrom.Value.ToString());
            }
            if (PWUserIDTo.HasValue)
            {
                postData.Add("PWUserIDTo", PWUserIDTo.Value.ToString());
            }
            if (isSharedProject.HasValue)
            {
                postData.Add("isSharedProject", isSharedProject.Value.ToString());
            }
            if (isSharedFolder.HasValue)
            {
                postData.Add("isSharedFolder", isSharedFolder.Value.ToString());
            }
            if (isSendFile.HasValue)
            {
                postData.Add("isSendFile", isSendFile.Value.ToString());
            }
            if (isSendFolder.HasValue)
            {
                postData.Add("isSendFolder", isSendFolder.Value.ToString());
            }
            if (isSendPhoto.HasValue)
            {
                postData.Add("isSendPhoto", isSendPhoto.Value.ToString());
            }
            if (isSendAlbum.HasValue)
            {
                postData.Add("isSendAlbum", isSendAlbum.Value.ToString());
            }
            postData.Add("searchText", searchText);
            postData.Add("SortOrder", SortOrder.ToString());
            try
            {

                // The query filters are built inside the try exactly as in the export, with
                // EndDate cut to the date only.
                dicQuery.Add("pinProjectId", pinProjectId.ToString());
                if (StartDate.HasValue)
                {
                    dicQuery.Add("StartDate", StartDate.Value.ToString("MM/dd/yyyy"));
                }
                if (EndDate.HasValue)
                {
                    dicQuery.Add("EndDate", EndDate.Value.ToString("MM/dd/yyyy"));
                }
                if (isShare.HasValue)
                {
                    dicQuery.Add("isShare", isShare.Value.ToString());
                }
                if (isSendLink.HasValue)
                {
                    dicQuery.Add("isSendLink", isSendLink.Value.ToString());
                }
                if (PWAccountIDFrom.HasValue)
                {
                    dicQuery.Add("PWAccountIDFrom", PWAccountIDFrom.Value.ToString());
                }
                if (PWAccountIDTo.HasValue)
                {
                    dicQuery.Add("PWAccountIDTo", PWAccountIDTo.Value.ToString());
                }
                if (PWUserIDFrom.HasValue)
                {
                    dicQuery.Add("PWUserIDFrom", PWUserIDFrom.Value.ToString());
                }
                if (PWUserIDTo.HasValue)
                {
                    dicQuery.Add("PWUserIDTo", PWUserIDTo.Value.ToString());
                }
                if (isSharedProject.HasValue)
                {
                    dicQuery.Add("isSharedProject", isSharedProject.Value.ToString());
                }
                if (isSharedFolder.HasValue)
                {
                    dicQuery.Add("isSharedFolder", isSharedFolder.Value.ToString());
                }
                if (isSendFile.HasValue)
                {
                    dicQuery.Add("isSendFile", isSendFile.Value.ToString());
                }
                if (isSendFolder.HasValue)
                {
                    dicQuery.Add("isSendFolder", isSendFolder.Value.ToString());
                }
                if (isSendPhoto.HasValue)
                {
                    dicQuery.Add("isSendPhoto", isSendPhoto.Value.ToString());
                }
                if (isSendAlbum.HasValue)
                {
                    dicQuery.Add("isSendAlbum", isSendAlbum.Value.ToString());
                }
                dicQuery.Add("SortBy", SortBy);
                dicQuery.Add("SortOrder", SortOrder.ToString());

                // The request is a POST to the history endpoint; the using block closes the
                // response once the headers below have been read, which is why the return sits
                // inside it.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/RENTANOProjectSharedHistory/GetSharedProjectHistory", "POST"
                  , null, postData, dicQuery, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    List<RENTANOProjectSharedHistory> projectSharedHistoryList = default(List<RENTANOProjectSharedHistory>);

                    // The body is read and deserialized only when there is no error message.
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        var responseString = HttpHelper.GetText(response);
                        // A body of JSON null gives a null list, and the Count that follows then
                        // throws a NullReferenceException, which the catch turns into a Failed
                        // response.
                        projectSharedHistoryList = JsonConvert.DeserializeObject<List<RENTANOProjectSharedHistory>>(responseString);

                        int counter = 0;
                        // The list is copied into an array of the same length in service order, so
                        // three items fill indexes 0, 1 and 2.
                        listRENTANOProjectSharedHistory = new RENTANOProjectSharedHistory[projectSharedHistoryList.Count];
                        foreach (var projecthistory in projectSharedHistoryList)
                        {
                            listRENTANOProjectSharedHistory[counter++] = projecthistory;
                        }
                    }

                    // Each conditional operator evaluates only the chosen branch, so on error the
                    // headers are never read and each page number is -1. With no error, a missing
                    // or empty header also gives -1, and a present header is parsed, so a
                    // Next-Page value of "3" gives Next = 3. A non-numeric header makes int.Parse
                    // throw, and the catch then returns Failed without the list already read.
                    return new GetProjectSharedHidtoryListResponse()
                    {
                        listRENTANOProjectSharedHistory = listRENTANOProjectSharedHistory,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(errorMessage) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(errorMessage) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(errorMessage) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(errorMessage) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ProjectSharedHidtoryList", TraceCategoryType.Error, new string[] { ex.ToString() });
                // The exception response carries neither a list nor a PageRange.
                return new JaldeRio.WebApi.sdk.Entities.GetProjectSharedHidtoryListResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }

        }

        /// <summary>
        /// Looks up a prior billing option for one recipient and shared project user. The body is
        /// read and deserialized without checking errorMessage, so on a failed call the error body
        /// is either parsed or makes the parse throw. The method returns null whenever anything
        /// throws, after logging the exception.
        /// </summary>
        public PreviousBillingOption GetPrevBillingOptionIfExists(string email, int rentanoProjectUserId, int isproject, int isUserRoleChanged, int pinProjectId)
        {
            PreviousBillingOption prevBillingOption = null;
            try
            {
                string errorMessage = string.Empty;

                // The first dictionary carries isUserRoleChanged but not PinProjectId, and the
                // second carries PinProjectId but not isUserRoleChanged; the other three keys
                // appear in both with the same values.
                Dictionary<string, string> postData = new Dictionary<string, string>();
                postData.Add("RecipientEmail", email);
                postData.Add("PWPprojectUserID", rentanoProjectUserId.ToString());
                postData.Add("ProjectORfolder", isproject.ToString());
                postData.Add("isUserRoleChanged", isUserRoleChanged.ToString());

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("RecipientEmail", email);
                parameters.Add("PWPprojectUserID", rentanoProjectUserId.ToString());
                parameters.Add("ProjectORfolder", isproject.ToString());
                parameters.Add("PinProjectId", pinProjectId.ToString());
                // This request is sent with the GET verb, although both dictionaries are supplied.
                using (var response = new HttpHelper(3, "")
                    .InvokeService("/RENTANOProjectSharedHistory/GetPrevBillingOptionIfExists", "GET",
                     null, postData, parameters, out errorMessage,  2,  true, ExternalAPIs.CollaborationAPI))
                {
                    var responseString = HttpHelper.GetText(response);

                    // A JSON null body yields a null option without throwing.
                    prevBillingOption = JsonConvert.DeserializeObject<PreviousBillingOption>(responseString);
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPrevBillingOptionIfExists", TraceCategoryType.Error, new string[] { ex.ToString() });
            }
            finally
            {
                InvokeDisposer();
            }
            // The result is null when any step threw; otherwise it is whatever Json.NET produced
            // from the body.
            return prevBillingOption;
        }

        /// <summary>
        /// Asks the service about a shared project user and returns the integer text it sends back,
        /// so a body of "1" returns 1. An error message, a null response or any exception leaves
        /// the default 0, so callers get 0 both when the service returns 0 and when the call fails.
        /// This method has no finally block, so it does not call InvokeDisposer.
        /// </summary>
        public int IsSharedProjectActive(int RENTANOProjectUserID)
        {
            int isActive = 0;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            Dictionary<string, string> postData = new Dictionary<string, string>();
            string errorMessage = string.Empty;
            try
            {
                // The single key goes into the first dictionary slot of InvokeService, and null is
                // passed in the second.
                parameters.Add("RENTANOProjectUserID", RENTANOProjectUserID.ToString());
                using (var response = new HttpHelper(3, "")
                    .InvokeService("/RENTANOProjectSharedHistory/IsSharedProjectActive", "POST",
                     null, parameters, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        // Both errorMessage and a null response are checked before the body is
                        // read.
                        if (response != null)
                        {
                            var responseString = HttpHelper.GetText(response);

                            // The raw text is converted directly, without JSON parsing, so "1"
                            // gives 1. Non-numeric text, including a quoted JSON string, throws a
                            // FormatException that is caught below, leaving 0.
                            isActive = Convert.ToInt32(responseString);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetShareProcessLogStatusData", TraceCategoryType.Error, new string[] { ex.ToString() });
            }
            return isActive;
        }
        /// <summary>
        /// Reads the status record for a share process, identified by project and impExpObjId, from
        /// the guest-user link service. Returns null when errorMessage is set, when the response is
        /// null or when anything throws.
        /// </summary>
        public RENTANOProjectGuestUserReturnObject GetShareProcessLogStatusData(int pinProjectId, int impExpObjId)
        {
            RENTANOProjectGuestUserReturnObject processStatusObj = null;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            Dictionary<string, string> postData = new Dictionary<string, string>();
            string errorMessage = string.Empty;
            try
            {
                // ModuleID is the fixed text RENTANO, and the project id appears in both
                // dictionaries under differently cased keys.
                postData.Add("ModuleID", "RENTANO");
                postData.Add("PINProjectID", pinProjectId.ToString());

                parameters.Add("pinProjectId", pinProjectId.ToString());
                parameters.Add("impExpObjId", impExpObjId.ToString());
                // The dictionary holding impExpObjId goes in the slot where the history methods
                // pass postData, and the ModuleID dictionary goes where they pass dicQuery.
                using (var response = new HttpHelper(3, "")
                    .InvokeService("/RENTANOGuestUserLink/GetShareProcessLogStatusData", "GET",
                     null, parameters, postData, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Unlike GetPrevBillingOptionIfExists, this method guards both errorMessage
                    // and a null response before reading the body.
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        if (response != null)
                        {
                            var responseString = HttpHelper.GetText(response);
                            processStatusObj = JsonConvert.DeserializeObject<RENTANOProjectGuestUserReturnObject>(responseString);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetShareProcessLogStatusData", TraceCategoryType.Error, new string[] { ex.ToString() });
            }
            finally
            {
                InvokeDisposer();
            }
            return processStatusObj;
        }

        /// <summary>
        /// Sends the same request shape as GetShareProcessLogStatusData to a different endpoint and
        /// deserializes the reply into an email-info result. Returns null when errorMessage is set,
        /// when the response is null or when anything throws.
        /// </summary>
        public RENTANOProjectGuestUserEmailInfoReturnObject GetSharedProjectFolderProcessLogStatus(int pinProjectId, int impExpObjId)
        {
            RENTANOProjectGuestUserEmailInfoReturnObject resultObj = null;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            Dictionary<string, string> postData = new Dictionary<string, string>();
            string errorMessage = string.Empty;
            try
            {
                // The dictionaries are filled exactly as in GetShareProcessLogStatusData,
                // including the fixed RENTANO ModuleID.
                postData.Add("ModuleID", "RENTANO");
                postData.Add("PINProjectID", pinProjectId.ToString());

                parameters.Add("pinProjectId", pinProjectId.ToString());
                parameters.Add("impExpObjId", impExpObjId.ToString());
                using (var response = new HttpHelper(3, "")
                    .InvokeService("/RENTANOGuestUserLink/GetSharedProjectFolderProcessLogStatus", "GET",
                     null, parameters, postData, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        if (response != null)
                        {
                            var responseString = HttpHelper.GetText(response);
                            // A JSON null body leaves resultObj null, the same value a failure
                            // gives.
                            resultObj = JsonConvert.DeserializeObject<RENTANOProjectGuestUserEmailInfoReturnObject>(responseString);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSharedProjectFolderProcessLogStatus", TraceCategoryType.Error, new string[] { ex.ToString() });
            }
            finally
            {
                InvokeDisposer();
            }
            return resultObj;
        }
        #endregion


        //get shared to email Information
        public RENTANOProjectGuestUserReturnObject GetPreparedEmailListAsync(string emailList, int PWAccountID, int PINProjectID, int fldkey = 0)
        {
            // Splits a semicolon-separated email list, sends it as a JSON array body together with
            // the account id, project id and folder key, and returns the deserialized guest-user
            // result. The call blocks until the response is read, because nothing here is awaited.
            // fldkey defaults to 0 and is always sent.
            RENTANOProjectGuestUserReturnObject result = null;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            Dictionary<string, string> postData = new Dictionary<string, string>();
            string errorMessage = string.Empty;
            try
            {
                // The three ids go into both dictionaries with identical keys and values.
                parameters.Add("PWAccountID", PWAccountID.ToString());
                parameters.Add("PINProjectID", PINProjectID.ToString());
                parameters.Add("fldkey", fldkey.ToString());

                postData.Add("PWAccountID", PWAccountID.ToString());
                postData.Add("PINProjectID", PINProjectID.ToString());
                postData.Add("fldkey", fldkey.ToString());

                // Split keeps empty and untrimmed entries, so "x;y;;z" becomes ["x","y","","z"]
                // and a trailing semicolon adds a final empty string. A null emailList throws
                // here, and the catch turns that into a null result.
                List<string> emailAddressList = new List<string>(emailList.Split(';'));
                // The list is serialized to a JSON array such as ["x","y"] and passed as the raw
                // string body, the only argument slot that is not a dictionary.
                string postStringData = JsonConvert.SerializeObject(emailAddressList);

                using (var response = new HttpHelper(3, "")
                    .InvokeService("/RENTANOGuestUserLink/PreareSharedToEmailListAsync", "POST", postStringData, parameters, postData, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is read without checking errorMessage; if the error body is not a
                    // valid result, the parse throws and the method logs the exception and returns
                    // null.
                    var responseString = HttpHelper.GetText(response);
                    result = JsonConvert.DeserializeObject<RENTANOProjectGuestUserReturnObject>(responseString);
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPreparedEmailListAsync", TraceCategoryType.Error, new string[] { ex.ToString() });
            }
            finally
            {
                InvokeDisposer();
            }
            return result;
        }

        //Get RENTANOProjectGuestUser object
        public IEnumerable<RENTANOProjectGuestUser> GetPreparedEmailList(string emailList, int PWAccountID, int PINProjectID, int fldkey = 0)
        {
            // Sends the same inputs as GetPreparedEmailListAsync to a different endpoint and
            // returns the guest users from the reply. Returns null on any exception, and
            // errorMessage is not checked.
            IEnumerable<RENTANOProjectGuestUser> result = null;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            Dictionary<string, string> postData = new Dictionary<string, string>();
            string errorMessage = string.Empty;
            try
            {
                parameters.Add("PWAccountID", PWAccountID.ToString());
                parameters.Add("PINProjectID", PINProjectID.ToString());
                parameters.Add("fldkey", fldkey.ToString());

                postData.Add("PWAccountID", PWAccountID.ToString());
                postData.Add("PINProjectID", PINProjectID.ToString());
                postData.Add("fldkey", fldkey.ToString());

                // The same splitting rules apply as above: empty segments are sent as empty
                // strings.
                List<string> emailAddressList = new List<string>(emailList.Split(';'));
                string postStringData = JsonConvert.SerializeObject(emailAddressList);

                using (var response = new HttpHelper(3, "")
                    .InvokeService("/RENTANOGuestUserLink/PreareSharedToEmailList", "POST", postStringData, parameters, postData, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    var responseString = HttpHelper.GetText(response);
                    // Json.NET builds a concrete list for an IEnumerable target, so the result can
                    // be enumerated more than once.
                    result = JsonConvert.DeserializeObject<IEnumerable<RENTANOProjectGuestUser>>(responseString);
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPreparedEmailList", TraceCategoryType.Error, new string[] { ex.ToString() });
            }
            finally
            {
                InvokeDisposer();
            }
            return result;
        }



        /// <summary>
        /// gets the previous billing info for the given email addresses
        /// </summary>
        /// <param name="Emails"></param>
        /// <returns></returns>
        public GetPreviousBillingInfo GetPreviousBillingInfo(List<string> Emails)
        {
            // Posts the given email list as a JSON array and returns the billing info for each
            // email. When errorMessage is set, the result is Failed and neither EmailInfo nor
            // Error is assigned, so callers must check Status. An exception gives a Failed result
            // with Error set.
            try
            {
                string errorMessage = string.Empty;
                GetPreviousBillingInfo result = new GetPreviousBillingInfo();
                // Json.NET writes a null list as the text null and an empty list as [].
                string postStringData = JsonConvert.SerializeObject(Emails);
                // No dictionaries are sent; the JSON body is the only input to this request.
                using (var response = new HttpHelper(3, "")
                    .InvokeService("/RENTANOGuestUserLink/GetPreviousBillingInfo", "POST", postStringData, null, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        var responseString = HttpHelper.GetText(response);
                        // Status is set to Successful before the parse; if the parse throws, this
                        // object is discarded and the catch returns a new Failed one.
                        result.Status = ResponseStatus.Successful;
                        result.EmailInfo = JsonConvert.DeserializeObject<ShareEmailInfo[]>(responseString);

                    }
                    else
                    {
                        result.Status = ResponseStatus.Failed;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPreviousBillingInfo", TraceCategoryType.Error, new string[] { ex.ToString() });
                return new GetPreviousBillingInfo() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }


        }

        /// <summary>
        /// Fetches a list of integer folder ids for a project. Returns null on an empty body or any
        /// exception; errorMessage is not checked, so an error body is parsed as if it were the id
        /// list.
        /// </summary>
        public List<int> GetSharedFolderIdsByPId(int projectID)
        {
            List<int> result = null;
            try
            {
                string errorMessage = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", projectID.ToString());
                // bool.TrueString is the text "True", so IsNew is always sent as True.
                parameters.Add("IsNew", bool.TrueString);
                using (var response = new HttpHelper(3, "")
                    .InvokeService("/ProjectFolder/GetSharedFolderIdsByPId", "GET",
                     null, parameters, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    var responseString = HttpHelper.GetText(response);
                    // An empty body leaves result null instead of reaching the parser, so an empty
                    // list comes back only when the service sends [].
                    if (responseString != string.Empty)
                    {
                        result = JsonConvert.DeserializeObject<List<int>>(responseString);
                    }
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSharedFolderIdsByPId", TraceCategoryType.Error, new string[] { ex.ToString() });
            }
            finally
            {
                InvokeDisposer();
            }
            return result;
        }

        /// <summary>
        /// Returns the string that the PathFolderDetail endpoint sends back for a project and
        /// folder, or null on an empty body or any exception. As with the folder id lookup,
        /// errorMessage is not checked before the body is parsed.
        /// </summary>
        public string PathFolderDetail(int projectId, int folderId)
        {
            string result = null;
            try
            {
                string errorMessage = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("projectId", projectId.ToString());
                parameters.Add("folderId", folderId.ToString());
                using (var response = new HttpHelper(3, "")
                    .InvokeService("/ProjectFolder/PathFolderDetail", "GET",
                     null, parameters, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    var responseString = HttpHelper.GetText(response);
                    // An empty body is skipped so that it never reaches the parser, and the result
                    // stays null.
                    if (responseString != string.Empty)
                    {
                        // Parsing the body as a JSON string removes its quotes, and a body of JSON
                        // null gives a null result.
                        result = JsonConvert.DeserializeObject<string>(responseString);
                    }
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSharedFolderIdsByPId", TraceCategoryType.Error, new string[] { ex.ToString() });
            }
            finally
            {
                // InvokeDisposer runs whether the lookup succeeded, returned nothing or threw.
                InvokeDisposer();
            }
            return result;
        }
    }
}
