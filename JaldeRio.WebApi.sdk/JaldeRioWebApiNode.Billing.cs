/*
 * Wraps calls to the collaboration service for punch reports, document and billing checks,
 * resource pricing, card lookups, group emails and project sharing history, and turns each JSON or
 * plain-text reply into an SDK response object or a bool. Every method follows the same path: it
 * fills a dictionary of named values, creates a fresh HttpHelper, and calls InvokeService with a
 * route and a verb. An empty out error string counts as success, and only then is the body read
 * with HttpHelper.GetText and parsed. Most methods catch exceptions, log them through
 * LogManager.Trace, return a Failed response that carries the exception, and call InvokeDisposer
 * in a finally block. GetFilteredPunchReport, IsDocumentExist and IsBillableProject have no such
 * handling.
 */
using Mirrorplus.FrameWork.Lib.Data;
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Entities;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Web;
using CustomWorkflow.Model;

namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {

        #region Solar_Sprint_2
        /// <summary>
        /// Posts the search criteria and the caller's context dictionary as one JSON body and
        /// parses the reply as an array of punch report rows. Status and Error come only from the
        /// out error string. An empty error gives Successful with a null Error, and any error text
        /// gives Failed with an Exception wrapping that text. There is no try/catch here, so a
        /// transport or parse exception reaches the caller unchanged.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.GetPunchReportGenerateResponse GetFilteredPunchReport(SearchCriteria objSearchCriteria, IDictionary<string, string> context)
        {
            String error = string.Empty;
            // This dictionary stays empty; every input travels in the POST body instead.
            Dictionary<String, String> paramList = new Dictionary<string, string>();
            // SearchEntity bundles Criteria and Items so the service receives both in a single
            // serialized object rather than as separate values.
            SearchEntity objEntity = new SearchEntity();
            objEntity.Criteria = objSearchCriteria;
            objEntity.Items = context;
            string data = JsonConvert.SerializeObject(objEntity);
            // Each call builds its own HttpHelper with the same two constructor arguments used by
            // every method in this class.
            HttpHelper httpHelper = new HttpHelper(3, "");
            // The argument after paramList is the slot where IsDocumentExist passes its header
            // dictionary; it is null here. The remaining arguments (2, true and the
            // CollaborationAPI target) are the same in every call in this class.
            using (HttpWebResponse resp = httpHelper.InvokeService("/Search/GetPunchListReport", "POST", data, paramList, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // The body is read and deserialized before error is looked at, so parsing happens
                // on both the success and the error path.
                string txtResponse = HttpHelper.GetText(resp);
                JaldeRio.WebApi.sdk.Entities.PunchReportgenerate[] OGetReportResponse = JsonConvert.DeserializeObject<JaldeRio.WebApi.sdk.Entities.PunchReportgenerate[]>(txtResponse);
                return new JaldeRio.WebApi.sdk.Entities.GetPunchReportGenerateResponse() { PunchReportList = OGetReportResponse, Status = string.IsNullOrEmpty(error) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(error) ? null : new Exception(error) };
            }
        }

        /// <summary>
        /// Asks the service whether a document revision exists in a project and returns the
        /// plain-text reply as a bool. When the call reports an error, the result is false without
        /// the body being read. An exception from the call or from parsing the reply is not caught
        /// here.
        /// </summary>
        public bool IsDocumentExist(int projectID, int DocumentID, int DocumentRevisionID)
        {
            bool bIsDocumentExist = false;
            String error;
            Dictionary<String, String> paramList = new Dictionary<string, string>();
            paramList.Add("projectID", projectID.ToString());
            paramList.Add("DocumentID", DocumentID.ToString());
            paramList.Add("DocumentRevisionID", DocumentRevisionID.ToString());
            Dictionary<string, string> dicHeader = null;
            // A header dictionary is built only for a positive project ID. For zero or a negative
            // ID, null goes in the header slot, but the ID is still sent among the query values
            // above.
            if (projectID > 0)
            {
                dicHeader = new Dictionary<string, string>();
                // The dictionary, the key name and the ID text are handed to
                // addPinProjectIDToHeader, which fills dicHeader before the request is sent.
                addPinProjectIDToHeader(dicHeader, "projectID", projectID.ToString());
            }
            HttpHelper httpHelper = new HttpHelper(3, "");
            using (HttpWebResponse resp = httpHelper.InvokeService("/ProjectCommon/ValidateFileExistance", "GET", null, paramList, dicHeader, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                if (String.IsNullOrEmpty(error))
                {
                    string txtResponse = HttpHelper.GetText(resp);
                    // Convert.ToBoolean accepts "True" or "False" in any letter case, with
                    // surrounding whitespace ignored, and returns false for a null string. Any
                    // other text throws FormatException, which propagates out of this method.
                    bIsDocumentExist = Convert.ToBoolean(txtResponse);
                 
                }
                // The return sits inside the using block, so the response is disposed after the
                // bool is chosen.
                return bIsDocumentExist;
            }
        }

        #endregion

        #region Apr_3_15_Release
        /// <summary>
        /// Asks the account service whether a project is billable, given the user and the project
        /// owner's account. The values go out under the keys PWUserID, PinProjectId and
        /// ProjOwnerPWAccountID. A reported error yields false, which the caller cannot tell apart
        /// from a genuine false answer.
        /// </summary>
        public bool IsBillableProject(int pinProjectId, int PWUserID, int ProjOwnerPWAccountID)
        {
            bool bIsBillableProject = false;
            String error;
            Dictionary<String, String> paramList = new Dictionary<string, string>();
            paramList.Add("PWUserID", PWUserID.ToString());
            paramList.Add("PinProjectId", pinProjectId.ToString());
            paramList.Add("ProjOwnerPWAccountID", ProjOwnerPWAccountID.ToString());

            HttpHelper httpHelper = new HttpHelper(3, "");
            // No header dictionary is passed, so unlike IsDocumentExist, no project ID header is
            // added for this call.
            using (HttpWebResponse resp = httpHelper.InvokeService("/Account/IsBillableProject", "GET", null, paramList, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
            {
                if (String.IsNullOrEmpty(error))
                {
                    string txtResponse = HttpHelper.GetText(resp);
                    // The same Convert.ToBoolean rules apply: "true" or "FALSE" parse, while any
                    // other text throws FormatException, which is not caught in this method.
                    bIsBillableProject = Convert.ToBoolean(txtResponse);
                }
                else
                {
                    bIsBillableProject = false;
                }
                return bIsBillableProject;
            }
        }

        /// <summary>
        /// Fetches the projects a user has under the share-pay-accept route. On success, Projects
        /// is filled from a JSON array. On a reported error, Projects is null, Status is Failed,
        /// and Error is left unset; Error is filled only in the catch path.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.GetProjectListResponse GetSharePayandAcceptList(int PWUserID)
        {
            try
            {

                String error;
                // The response object is created up front so that both branches below only set its
                // fields.
                var result = new JaldeRio.WebApi.sdk.Entities.GetProjectListResponse();
                Dictionary<String, String> paramList = new Dictionary<string, string>();
                paramList.Add("PWUserID", PWUserID.ToString());
                HttpHelper httpHelper = new HttpHelper(3, "");
                using (HttpWebResponse resp = httpHelper.InvokeService("/Project/GetSharePayandAcceptList", "GET", null, paramList, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {


                    if (String.IsNullOrEmpty(error))
                    {
                        //Success
                        result.Status = JaldeRio.WebApi.sdk.Entities.ResponseStatus.Successful;
                        string txtResponse = HttpHelper.GetText(resp);
                        // The reply must be a JSON array of project entries. A malformed body
                        // throws inside the try and ends in the catch below.
                        result.Projects = JsonConvert.DeserializeObject<ProjectInfo[]>(txtResponse);
                    }
                    else
                    {
                        //Failed
                        result.Status = JaldeRio.WebApi.sdk.Entities.ResponseStatus.Failed;
                        result.Projects = null;
                    }
                    return result;

                }
            }
            catch (Exception ex)
            {
                // Any exception, including a JSON parse failure, ends here. It is logged with its
                // full text and returned inside the response rather than rethrown.
                LogManager.Trace("JaldeRioWebApi.GetSharePayandAcceptList", TraceCategoryType.Error, ex.ToString());
                return new JaldeRio.WebApi.sdk.Entities.GetProjectListResponse() { Status = JaldeRio.WebApi.sdk.Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                // Runs on every exit, after the return value has been computed, including when the
                // catch block returns.
                InvokeDisposer();
            }

        }
        #endregion

        #region Aug_27_15_Release

        /// <summary>
        /// Reads the resource pricing list. It takes no arguments, so both the parameter and the
        /// header dictionaries passed to InvokeService are null.
        /// </summary>
        public GetResourcePricingResponse GetResourcePricing()
        {
            try
            {
                String error = "";
                GetResourcePricingResponse result = new GetResourcePricingResponse();
                // The helper is created inline and not kept. The using block disposes the response
                // before result is returned below.
                using (HttpWebResponse resp = new HttpHelper(3, "").InvokeService("/Account/GetResourcePricing", "GET", null, null, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(error))
                    {

                        result.Status = ResponseStatus.Successful;
                        // The whole body is read and parsed in one expression, so a parse failure
                        // skips the Status assignment already made and jumps to the catch.
                        result.resourcePricing = JsonConvert.DeserializeObject<List<ResourcePricing>>(HttpHelper.GetText(resp));
                    }
                    else
                    {
                        //Failed
                        result.Status = ResponseStatus.Failed;
                        result.resourcePricing = null;
                    }

                }
                // The result is returned outside the using block; the body was already read into
                // memory, so disposing the response first does not affect it.
                return result;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetResourcePricing", TraceCategoryType.Error, ex.ToString());
                // The catch builds a new response rather than reusing result, so any fields set
                // before the exception are discarded.
                return new GetResourcePricingResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Fetches the card list used for billing. No user or account ID is passed from this
        /// method, and the reply is parsed as a list into CreditCardInfoList.
        /// </summary>
        public GetAccountCreditCardInfoResponse GetAccountActiveCardInfo()
        {
            try
            {
                String error = "";
                GetAccountCreditCardInfoResponse result = new GetAccountCreditCardInfoResponse();
                using (HttpWebResponse resp = new HttpHelper(3, "").InvokeService("/Account/GetCardForBilling", "GET", null, null, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(error))
                    {

                        result.Status = ResponseStatus.Successful;
                        // An empty JSON array gives an empty list, not null. Null appears only on
                        // a reported error or when the body is the JSON literal null.
                        result.CreditCardInfoList = JsonConvert.DeserializeObject<List<AccountCreditCardInfo>>(HttpHelper.GetText(resp));
                    }
                    else
                    {
                        //Failed
                        result.Status = ResponseStatus.Failed;
                        result.CreditCardInfoList = null;
                    }

                }
                return result;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAccountActiveCardInfo", TraceCategoryType.Error, ex.ToString());
                return new GetAccountCreditCardInfoResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Looks up a single card by account ID and reference number. The reply is parsed as one
        /// object into CreditCardInfo, not as a list like GetAccountActiveCardInfo.
        /// </summary>
        public GetAccountCreditCardInfoResponse GetCardInfoByReferenceNumber(int PWAccountID, string ReferenceNumber)
        {

            try
            {
                String error = "";
                GetAccountCreditCardInfoResponse result = new GetAccountCreditCardInfoResponse();
                Dictionary<String, String> paramList = new Dictionary<string, string>();
                paramList.Add("PWAccountID", PWAccountID.ToString());
                // ReferenceNumber is added exactly as given. Dictionary allows a null value, and
                // how a null is sent depends on HttpHelper.
                paramList.Add("ReferenceNumber", ReferenceNumber);
                using (HttpWebResponse resp = new HttpHelper(3, "").InvokeService("/Account/GetCardInfoByReferenceNumber", "GET", null, paramList, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(error))
                    {
                        result.Status = ResponseStatus.Successful;
                        // Only CreditCardInfo is set here; CreditCardInfoList on the same response
                        // type is left untouched.
                        result.CreditCardInfo = JsonConvert.DeserializeObject<AccountCreditCardInfo>(HttpHelper.GetText(resp));
                    }
                    else
                    {
                        //Failed
                        result.Status = ResponseStatus.Failed;
                        result.CreditCardInfo = null;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetCardInfoByReferenceNumber", TraceCategoryType.Error, ex.ToString());
                return new GetAccountCreditCardInfoResponse { Status = ResponseStatus.Failed, Error = ex };
            }

            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Reads the admin billing details. The JSON reply is parsed into one
        /// RENTANOUserBillingInfo object on the response.
        /// </summary>
        public GetAccountBillingResponse GetAccountAdminBillInfo()
        {
            try
            {
                String error = "";
                GetAccountBillingResponse result = new GetAccountBillingResponse();
                using (HttpWebResponse resp = new HttpHelper(3, "").InvokeService("/Account/GetAccountAdminBillInfo", "GET", null, null, null, out error, 2, true, ExternalAPIs.CollaborationAPI))

                {
                    if (String.IsNullOrEmpty(error))
                    {
                        //Success
                        result.Status = ResponseStatus.Successful;
                        // A reply that does not match the billing info shape throws inside the
                        // try, and the catch returns a fresh Failed response.
                        result.UserBillingInfo = JsonConvert.DeserializeObject<RENTANOUserBillingInfo>(HttpHelper.GetText(resp));
                    }
                    else
                    {
                        //Failed
                        result.Status = ResponseStatus.Failed;
                        result.UserBillingInfo = null;
                    }

                }
                return result;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAccountAdminBillInfo", TraceCategoryType.Error, ex.ToString());
                return new GetAccountBillingResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Posts a JSON array of group names and returns the email addresses the service lists for
        /// those groups.
        /// </summary>
        public GetEmailsfromGroupsResponse GetAllEmailsinGroups(List<string> groups)
        {
            try
            {
                String error = "";
                GetEmailsfromGroupsResponse result = new GetEmailsfromGroupsResponse();
                Dictionary<String, String> queryString = new Dictionary<string, string>();
                // Three fixed entries with the value "notused" are passed as the parameter
                // dictionary; the groups themselves travel only in the body. The keys must stay
                // distinct, since Dictionary.Add throws on a duplicate key.
                queryString.Add("emptystring1", "notused");
                queryString.Add("emptystring2", "notused");
                queryString.Add("emptystring3", "notused");
                // A null list serializes as the JSON literal null, and an empty list as an empty
                // JSON array.
                String body = JsonConvert.SerializeObject(groups);
                using (HttpWebResponse resp = new HttpHelper(3, "").InvokeService("/RENTANOGuestUserLink/GetEmailsFromGroups", "POST", body, queryString, null, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(error))
                    {
                        result.Status = ResponseStatus.Successful;
                        // The body is expected to be a JSON array of strings, in the order the
                        // service returns them.
                        result.Emails = JsonConvert.DeserializeObject<List<string>>(HttpHelper.GetText(resp));
                    }
                    else
                    {
                        //Failed
                        result.Status = ResponseStatus.Failed;
                    }

                }
                return result;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAllEmailsinGroups", TraceCategoryType.Error, ex.ToString());
                return new GetEmailsfromGroupsResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

        #region PSP-71_TelleTia_NetworkTeamSharingReport_SDK_March_10_2016
        /// <summary>
        /// Asks the service to export a project's sharing history for the given filters and returns
        /// a URL string parsed from the JSON reply. A nullable filter is sent only when it has a
        /// value, while searchText, SortOrder and SortBy are always sent. If no exception occurs, a
        /// failed call still returns a response, with an empty URL and Status set to Failed.
        /// </summary>
        public ExportProjectResponse ExportProjectSharedHidtoryList(int pinProjectId, DateTime? StartDate, DateTime? EndDate, int? isShare, int? isSendLink, int? PWAccountIDFrom, int? PWAccountIDTo, int? PWUserIDFrom, int? PWUserIDTo, int? isSharedProject, int? isSharedFolder, int? isSendFile, int? isSendFolder, int? isSendPhoto, int? isSendAlbum, int? pageNo, int? pageSize, int SortOrder = 0, string searchText = "", string SortBy = "CreateDate")
        {
            // Logs the local start time; the matching trace after the call lets the two timestamps
            // be compared in the log.
            LogManager.Trace("SDK:JaldeRioWebApi ExportProjectSharedHidtoryList", TraceCategoryType.General, "Time:" + DateTime.Now.ToString());
            try
            {
                string URL = "";
                String error = string.Empty;
                Dictionary<String, String> paramList = new Dictionary<string, string>();
                // Paging values go into paramList only, never into queryString.
                if (pageNo.HasValue)
                {
                    // ToString on a nullable that has a value gives just the number, so a pageNo
                    // of 2 becomes "2".
                    paramList.Add("Page", pageNo.ToString());
                }
                if (pageSize.HasValue)
                {
                    paramList.Add("PerPage", pageSize.ToString());
                }
                // Two dictionaries are built with mostly the same keys. queryString goes in
                // InvokeService's parameter slot, and paramList goes in the slot where
                // IsDocumentExist passes headers.
                Dictionary<String, String> queryString =
                    new Dictionary<string, string>();

                // pinProjectId is not nullable, so it is always present in both dictionaries.
                queryString.Add("pinProjectId",
                    pinProjectId.ToString());

                if (StartDate.HasValue)
                {
                    // A "/" in a custom format string is the current culture's date separator, so
                    // the exact text depends on the thread culture.
                    queryString.Add("StartDate",
                        StartDate.Value.ToString("MM/dd/yyyy"));
                }

                if (EndDate.HasValue)
                {
                    // queryString gets the end date with the time of day, while paramList below
                    // gets only the date. H is the 24-hour hour without padding, so a time of
                    // 09:05:07 is written as 9:05:07.
                    queryString.Add("EndDate",
                        EndDate.Value.ToString("MM/dd/yyyy H:mm:ss"));
                }

                if (isShare.HasValue)
                {
                    queryString.Add("isShare",
                        isShare.Value.ToString());
                }

                if (isSendLink.HasValue)
                {
                    queryString.Add("isSendLink",
                        isSendLink.Value.ToString());
                }

                if (PWAccountIDFrom.HasValue)
                {
                    queryString.Add("PWAccountIDFrom",
                        PWAccountIDFrom.Value.ToString());
                }
                if (PWAccountIDTo.HasValue)
                {
                    queryString.Add("PWAccountIDTo",
                        PWAccountIDTo.Value.ToString());
                }
                if (PWUserIDFrom.HasValue)
                {
                    queryString.Add("PWUserIDFrom",
                        PWUserIDFrom.Value.ToString());
                }
                if (PWUserIDTo.HasValue)
                {
                    queryString.Add("PWUserIDTo",
                        PWUserIDTo.Value.ToString());
                }
                if ((isSharedProject.HasValue))
                {
                    queryString.Add("isSharedProject",
                        isSharedProject.Value.ToString());
                }
                if ((isSharedFolder.HasValue))
                {
                    queryString.Add("isSharedFolder",
                        isSharedFolder.Value.ToString());
                }
                if ((isSendFile.HasValue))
                {
                    queryString.Add("isSendFile",
                        isSendFile.Value.ToString());
                }
                if ((isSendFolder.HasValue))
                {
                    queryString.Add("isSendFolder",
                        isSendFolder.Value.ToString());
                }
                if ((isSendPhoto.HasValue))
                {
                    queryString.Add("isSendPhoto",
                        isSendPhoto.Value.ToString());
                }
                if ((isSendAlbum.HasValue))
                {
                    queryString.Add("isSendAlbum",
                        isSendAlbum.Value.ToString());
                }
                // searchText is sent even when it is empty, and only queryString carries it.
                queryString.Add("searchText",
                  searchText);
                // SortOrder defaults to 0 and appears in both dictionaries.
                queryString.Add("SortOrder",
                  SortOrder.ToString());



                // From here the same filters are repeated into paramList, which already holds Page
                // and PerPage and adds SortBy below.
                paramList.Add("pinProjectId",
                    pinProjectId.ToString());

                if (StartDate.HasValue)
                {
                    paramList.Add("StartDate",
                        StartDate.Value.ToString("MM/dd/yyyy"));
                }

                if (EndDate.HasValue)
                {
                    // This end date is written without the time part, unlike the queryString copy
                    // above.
                    paramList.Add("EndDate",
                        EndDate.Value.ToString("MM/dd/yyyy"));
                }

                if (isShare.HasValue)
                {
                    paramList.Add("isShare",
                        isShare.Value.ToString());
                }

                if (isSendLink.HasValue)
                {
                    paramList.Add("isSendLink",
                        isSendLink.Value.ToString());
                }

                if (PWAccountIDFrom.HasValue)
                {
                    paramList.Add("PWAccountIDFrom",
                        PWAccountIDFrom.Value.ToString());
                }
                if (PWAccountIDTo.HasValue)
                {
                    paramList.Add("PWAccountIDTo",
                        PWAccountIDTo.Value.ToString());
                }
                if (PWUserIDFrom.HasValue)
                {
                    paramList.Add("PWUserIDFrom",
                        PWUserIDFrom.Value.ToString());
                }
                if (PWUserIDTo.HasValue)
                {
                    paramList.Add("PWUserIDTo",
                        PWUserIDTo.Value.ToString());
                }
                if ((isSharedProject.HasValue))
                {
                    paramList.Add("isSharedProject",
                        isSharedProject.Value.ToString());
                }
                if ((isSharedFolder.HasValue))
                {
                    paramList.Add("isSharedFolder",
                        isSharedFolder.Value.ToString());
                }
                if ((isSendFile.HasValue))
                {
                    paramList.Add("isSendFile",
                        isSendFile.Value.ToString());
                }
                if ((isSendFolder.HasValue))
                {
                    paramList.Add("isSendFolder",
                        isSendFolder.Value.ToString());
                }
                if ((isSendPhoto.HasValue))
                {
                    paramList.Add("isSendPhoto",
                        isSendPhoto.Value.ToString());
                }
                if ((isSendAlbum.HasValue))
                {
                    paramList.Add("isSendAlbum",
                        isSendAlbum.Value.ToString());
                }
                // SortBy defaults to "CreateDate" and appears only in paramList.
                paramList.Add("SortBy",
                    SortBy);
                paramList.Add("SortOrder",
                  SortOrder.ToString());


                // A POST with a null body; all inputs travel in the two dictionaries.
                using (HttpWebResponse resp =
                        new HttpHelper(3,
                            "").InvokeService("/RENTANOProjectSharedHistory/ExportSharedHistoryAll", "POST",
                            null, queryString, paramList, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string txtResponse =
                            HttpHelper.GetText(resp);
                        // The reply is a JSON string literal, so deserializing strips the quotes
                        // and unescapes it. On a reported error, URL keeps its initial empty
                        // string.
                        URL =
                            JsonConvert.DeserializeObject<string>(txtResponse);
                    }
                    // Logged only when InvokeService returns without throwing; an exception path
                    // logs through the catch instead.
                    LogManager.Trace("SDK:JaldeRioWebApi ExportProjectSharedHidtoryList", TraceCategoryType.General, "Time:" + DateTime.Now.ToString());

                    // An empty error gives Successful with the parsed URL and a null Error. Any
                    // error text gives Failed with an empty URL and an Exception wrapping the
                    // text.
                    return new JaldeRio.WebApi.sdk.Entities.ExportProjectResponse()
                    {
                        URL = URL,
                        Status = string.IsNullOrEmpty(error)
                                            ? ResponseStatus.Successful
                                            : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error)
                                            ? null
                                            : new Exception(error)
                    };
                }
            }
            catch (Exception ex)
            {
                // Logged and returned rather than rethrown, so callers must check Status instead
                // of relying on exceptions.
                LogManager.Trace("JaldeRioWebApi.ExportProjectSharedHidtoryList", TraceCategoryType.Error, ex.ToString());
                return new JaldeRio.WebApi.sdk.Entities.ExportProjectResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Sends the same filters, in the same two dictionaries, as ExportProjectSharedHidtoryList,
        /// but to a route that returns one page of history entries. Paging details are read from
        /// the response headers.
        /// </summary>
        public GetProjectSharedHidtoryListResponse ProjectSharedHidtoryList(int pinProjectId, DateTime? StartDate, DateTime? EndDate, int? isShare, int? isSendLink, int? PWAccountIDFrom, int? PWAccountIDTo, int? PWUserIDFrom, int? PWUserIDTo, int? isSharedProject, int? isSharedFolder, int? isSendFile, int? isSendFolder, int? isSendPhoto, int? isSendAlbum, int? pageNo, int? pageSize, int SortOrder = 0, string searchText = "", string SortBy = "CreateDate")
        {
            try
            {
                String error = string.Empty;

                // Stays null when the call reports an error, so callers receive null rather than
                // an empty array.
                RENTANOProjectSharedHistory[] listRENTANOProjectSharedHistory = null;

                // Initialize range-control related result
                //
                PageRange pageRange = null;

                Dictionary<String, String> paramList = new Dictionary<string, string>();



                // Page and PerPage are added only when provided, so the service's own paging
                // defaults apply when they are omitted.
                if (pageNo.HasValue)
                {
                    paramList.Add("Page", pageNo.ToString());
                }
                if (pageSize.HasValue)
                {
                    paramList.Add("PerPage", pageSize.ToString());
                }
                Dictionary<String, String> queryString =
                    new Dictionary<string, string>();

                queryString.Add("pinProjectId",
                    pinProjectId.ToString());

                if (StartDate.HasValue)
                {
                    queryString.Add("StartDate",
                        StartDate.Value.ToString("MM/dd/yyyy"));
                }

                if (EndDate.HasValue)
                {
                    // As in the export method, queryString's end date includes the time, while
                    // paramList's copy below is date only.
                    queryString.Add("EndDate",
                        EndDate.Value.ToString("MM/dd/yyyy H:mm:ss"));
                }

                if (isShare.HasValue)
                {
                    queryString.Add("isShare",
                        isShare.Value.ToString());
                }

                if (isSendLink.HasValue)
                {
                    queryString.Add("isSendLink",
                        isSendLink.Value.ToString());
                }

                if (PWAccountIDFrom.HasValue)
                {
                    queryString.Add("PWAccountIDFrom",
                        PWAccountIDFrom.Value.ToString());
                }
                if (PWAccountIDTo.HasValue)
                {
                    queryString.Add("PWAccountIDTo",
                        PWAccountIDTo.Value.ToString());
                }
                if (PWUserIDFrom.HasValue)
                {
                    queryString.Add("PWUserIDFrom",
                        PWUserIDFrom.Value.ToString());
                }
                if (PWUserIDTo.HasValue)
                {
                    queryString.Add("PWUserIDTo",
                        PWUserIDTo.Value.ToString());
                }
                if ((isSharedProject.HasValue))
                {
                    queryString.Add("isSharedProject",
                        isSharedProject.Value.ToString());
                }
                if ((isSharedFolder.HasValue))
                {
                    queryString.Add("isSharedFolder",
                        isSharedFolder.Value.ToString());
                }
                if ((isSendFile.HasValue))
                {
                    queryString.Add("isSendFile",
                        isSendFile.Value.ToString());
                }
                if ((isSendFolder.HasValue))
                {
                    queryString.Add("isSendFolder",
                        isSendFolder.Value.ToString());
                }
                if ((isSendPhoto.HasValue))
                {
                    queryString.Add("isSendPhoto",
                        isSendPhoto.Value.ToString());
                }
                if ((isSendAlbum.HasValue))
                {
                    queryString.Add("isSendAlbum",
                        isSendAlbum.Value.ToString());
                }
                // searchText is placed only in queryString and SortBy only in paramList; both
                // dictionaries carry SortOrder.
                queryString.Add("searchText",
                  searchText);
                queryString.Add("SortOrder",
                  SortOrder.ToString());



                paramList.Add("pinProjectId",
                    pinProjectId.ToString());

                if (StartDate.HasValue)
                {
                    paramList.Add("StartDate",
                        StartDate.Value.ToString("MM/dd/yyyy"));
                }

                if (EndDate.HasValue)
                {
                    paramList.Add("EndDate",
                        EndDate.Value.ToString("MM/dd/yyyy"));
                }

                if (isShare.HasValue)
                {
                    paramList.Add("isShare",
                        isShare.Value.ToString());
                }

                if (isSendLink.HasValue)
                {
                    paramList.Add("isSendLink",
                        isSendLink.Value.ToString());
                }

                if (PWAccountIDFrom.HasValue)
                {
                    paramList.Add("PWAccountIDFrom",
                        PWAccountIDFrom.Value.ToString());
                }
                if (PWAccountIDTo.HasValue)
                {
                    paramList.Add("PWAccountIDTo",
                        PWAccountIDTo.Value.ToString());
                }
                if (PWUserIDFrom.HasValue)
                {
                    paramList.Add("PWUserIDFrom",
                        PWUserIDFrom.Value.ToString());
                }
                if (PWUserIDTo.HasValue)
                {
                    paramList.Add("PWUserIDTo",
                        PWUserIDTo.Value.ToString());
                }
                if ((isSharedProject.HasValue))
                {
                    paramList.Add("isSharedProject",
                        isSharedProject.Value.ToString());
                }
                if ((isSharedFolder.HasValue))
                {
                    paramList.Add("isSharedFolder",
                        isSharedFolder.Value.ToString());
                }
                if ((isSendFile.HasValue))
                {
                    paramList.Add("isSendFile",
                        isSendFile.Value.ToString());
                }
                if ((isSendFolder.HasValue))
                {
                    paramList.Add("isSendFolder",
                        isSendFolder.Value.ToString());
                }
                if ((isSendPhoto.HasValue))
                {
                    paramList.Add("isSendPhoto",
                        isSendPhoto.Value.ToString());
                }
                if ((isSendAlbum.HasValue))
                {
                    paramList.Add("isSendAlbum",
                        isSendAlbum.Value.ToString());
                }
                paramList.Add("SortBy",
                    SortBy);
                paramList.Add("SortOrder",
                  SortOrder.ToString());


                // Same argument layout as the export call: the route takes queryString in the
                // parameter slot and paramList in the header slot, with no body.
                using (HttpWebResponse resp =
                        new HttpHelper(3,
                            "").InvokeService("/RENTANOProjectSharedHistory/GetSharedProjectHistory", "POST",
                            null, queryString, paramList, out error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        string txtResponse =
                            HttpHelper.GetText(resp);
                        // If the body is the JSON literal null, pHistory is null and the Count
                        // call throws NullReferenceException, which the catch turns into a Failed
                        // response.
                        List<RENTANOProjectSharedHistory> pHistory =
                            JsonConvert.DeserializeObject<List<RENTANOProjectSharedHistory>>(txtResponse);
                        // The entries are copied into an array of equal length, keeping their
                        // order; an empty JSON array gives a zero-length array.
                        listRENTANOProjectSharedHistory =
                            new RENTANOProjectSharedHistory[pHistory.Count];
                        int i = 0;
                        foreach (RENTANOProjectSharedHistory OEntry in pHistory)
                        {
                            // i advances once per entry, so it ends equal to pHistory.Count and
                            // never runs past the array.
                            listRENTANOProjectSharedHistory[i++] = OEntry;
                        }
                    }




                    // Retrieve response control headers for result range details
                    //
                    pageRange =
                        new PageRange
                        {
                            Previous =
                                string.IsNullOrEmpty(error)
                                    ? string.IsNullOrEmpty(resp.Headers["Previous-Page"])
                                        ? -1
                                        : int.Parse(resp.Headers["Previous-Page"])
                                    : -1,
                            Next =
                                string.IsNullOrEmpty(error)
                                    ? string.IsNullOrEmpty(resp.Headers["Next-Page"])
                                        ? -1
                                        : int.Parse(resp.Headers["Next-Page"])
                                    : -1,
                            Last =
                                string.IsNullOrEmpty(error)
                                    ? string.IsNullOrEmpty(resp.Headers["Max-Page"])
                                        ? -1
                                        : int.Parse(resp.Headers["Max-Page"])
                                    : -1,
                            ContentRange =
                                string.IsNullOrEmpty(error)
                                    ? string.IsNullOrEmpty(resp.Headers["Content-Range"])
                                        ? string.Empty
                                        : resp.Headers[
                                            "Content-Range"]
                                    : string.Empty
                        };


                    // PageRange, built just above, reads the Previous-Page, Next-Page and Max-Page
                    // headers into Previous, Next and Last. Each value is -1 when error is set or
                    // the header is missing or empty; for example, a Next-Page header of "3" gives
                    // Next = 3. A non-numeric header makes int.Parse throw FormatException, which
                    // the catch turns into a Failed response. ContentRange is copied as text, or
                    // is empty in the same cases.
                    return new JaldeRio.WebApi.sdk.Entities.GetProjectSharedHidtoryListResponse()
                    {
                        listRENTANOProjectSharedHistory =
                            listRENTANOProjectSharedHistory,
                        PageRange = pageRange,
                        Status = string.IsNullOrEmpty(error)
                                            ? ResponseStatus.Successful
                                            : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(error)
                                            ? null
                                            : new Exception(error)
                    };
                }
            }
            catch (Exception ex)
            {
                // Catches transport failures, JSON parse failures and header parse failures alike.
                // Each is logged and returned inside a response with a null list and no PageRange.
                LogManager.Trace("JaldeRioWebApi.ProjectSharedHidtoryList", TraceCategoryType.Error, ex.ToString());
                return new JaldeRio.WebApi.sdk.Entities.GetProjectSharedHidtoryListResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                // Runs after the response is disposed and the result is built, whether the try
                // block returned normally or the catch block returned.
                InvokeDisposer();
            }
        }
        #endregion
    }

}
