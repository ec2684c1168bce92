/*
 * Wraps a set of collaboration-service HTTP endpoints as synchronous methods on the partial
 * JaldeRioWebApiNode. The endpoints cover share billing lookups, guest-user email lists, shared
 * folder ids, account billing, transmittal emails, app and payment configuration, default
 * location, auto hyperlink, project access and submittal workflows. Each request goes through a
 * fresh HttpHelper.InvokeService call aimed at ExternalAPIs.CollaborationAPI with Timeout.Fast,
 * and the body read by HttpHelper.GetText is usually turned into a typed result with Json.NET.
 * Failures are not thrown to callers: exceptions are logged through LogManager.Trace at Critical
 * level and the method falls back to null, zero, false or a Failed status object. Most methods
 * call InvokeDisposer in a finally block; the submittal methods instead store a new
 * SubmittalWebApi in the shared objSubmittalWebApi field and delegate to it.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.CommonEntities;
using System.Net.Http;
using Utility.Chunking;
using JaldeRio.WebApi.sdk.Entities;
using ChunkClient;
using JaldeRio.WebApi.sdk.ModelConstants;
using JaldeRio.WebApi.sdk.Common;

namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region "Share Preview Methods implementation"

        /// <summary>
        /// To get previous billing option if exists
        /// </summary>
        /// <param name="email"></param>
        /// <param name="rentanoProjectUserId"></param>
        /// <param name="isproject"></param>
        /// <param name="isUserRoleChanged"></param>
        /// <param name="pinProjectId"></param>
        public PreviousBillingOption GetPrevBillingOptionIfExists(string email, int rentanoProjectUserId, int isproject, int isUserRoleChanged, int pinProjectId)
        {
            // Stays null unless deserialization completes, so a null return covers both a failed
            // request and a body that deserializes to nothing, and callers cannot tell them apart.
            PreviousBillingOption objPreviousBillingOption = null;
            try
            {
                string error = String.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // Only parameters carries isUserRoleChanged, and only additionalparameters carries
                // PinProjectId; both repeat the email, project user id and project-or-folder flag.
                // Each int is sent as its ToString text, so isproject 1 goes as "1".
                parameters.Add("RecipientEmail", email);
                parameters.Add("PWPprojectUserID", rentanoProjectUserId.ToString());
                parameters.Add("ProjectORfolder", isproject.ToString());
                parameters.Add("isUserRoleChanged", isUserRoleChanged.ToString());

                Dictionary<string, string> additionalparameters = new Dictionary<string, string>();
                additionalparameters.Add("RecipientEmail", email);
                additionalparameters.Add("PWPprojectUserID", rentanoProjectUserId.ToString());
                additionalparameters.Add("ProjectORfolder", isproject.ToString());
                additionalparameters.Add("PinProjectId", pinProjectId.ToString());

                // The error text is not inspected here; the body is deserialized whatever it
                // holds. Any exception from the call, the text read or Json.NET is caught below,
                // logged, and leaves the result null.
                using (HttpWebResponse response = new HttpHelper().InvokeService("/RENTANOProjectSharedHistory/GetPrevBillingOptionIfExists", HttpHelper.GET, null, parameters, additionalparameters, out error, (int)Timeout.Fast, true, ExternalAPIs.CollaborationAPI))
                {
                    objPreviousBillingOption = JsonConvert.DeserializeObject<PreviousBillingOption>(HttpHelper.GetText(response));
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPrevBillingOptionIfExists", TraceCategoryType.Critical, ex.ToString());
            }
            finally
            {
                // Runs whether the request succeeded or threw, before the value is returned.
                InvokeDisposer();
            }
            return objPreviousBillingOption;
        }

        /// <summary>
        /// To Check that whether it is first time shared folder OR second time
        /// </summary>
        /// <param name="pinProjectId"></param>
        /// <param name="impExpObjId"></param>
        public RENTANOProjectGuestUserReturnObject GetShareProcessLogStatusData(int pinProjectId, int impExpObjId)
        {
            RENTANOProjectGuestUserReturnObject returnObject = null;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            Dictionary<string, string> additionalparameters = new Dictionary<string, string>();
            string error = string.Empty;
            try
            {
                // ModuleID is fixed to "RENTANO". The project id travels in both dictionaries
                // under different key spellings, PINProjectID here and pinProjectId in parameters.
                additionalparameters.Add("ModuleID", "RENTANO");
                additionalparameters.Add("PINProjectID", pinProjectId.ToString());
                parameters.Add("pinProjectId", pinProjectId.ToString());
                parameters.Add("impExpObjId", impExpObjId.ToString());

                using (HttpWebResponse response = new HttpHelper().InvokeService("/RENTANOGuestUserLink/GetShareProcessLogStatusData", HttpHelper.GET, null, parameters, additionalparameters, out error, (int)Timeout.Fast, true, ExternalAPIs.CollaborationAPI))
                {
                    // Deserializes only when error is empty and a response object exists;
                    // otherwise returnObject stays null, which is also the result after a logged
                    // exception.
                    if (string.IsNullOrEmpty(error) && (response != null))
                    {
                        returnObject = JsonConvert.DeserializeObject<RENTANOProjectGuestUserReturnObject>(HttpHelper.GetText(response));
                    }
                }
            }
            catch (Exception ex) { LogManager.Trace("JaldeRioWebApi.GetShareProcessLogStatusData", TraceCategoryType.Critical, ex.ToString()); }
            finally
            {
                InvokeDisposer();
            }
            return returnObject;
        }

        /// <summary>
        /// Builds the same two dictionaries as GetShareProcessLogStatusData but calls a different
        /// resource and deserializes to the email-info return type. Null means an error string, a
        /// missing response, a JSON null body or a logged exception.
        /// </summary>
        public RENTANOProjectGuestUserEmailInfoReturnObject GetSharedProjectFolderProcessLogStatus(int pinProjectId, int impExpObjId)
        {
            RENTANOProjectGuestUserEmailInfoReturnObject returnObject = null;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            Dictionary<string, string> additionalparameters = new Dictionary<string, string>();
            string error = string.Empty;
            try
            {
                additionalparameters.Add("ModuleID", "RENTANO");
                additionalparameters.Add("PINProjectID", pinProjectId.ToString());
                parameters.Add("pinProjectId", pinProjectId.ToString());
                parameters.Add("impExpObjId", impExpObjId.ToString());

                using (HttpWebResponse response = new HttpHelper().InvokeService("/RENTANOGuestUserLink/GetSharedProjectFolderProcessLogStatus", HttpHelper.GET, null, parameters, additionalparameters, out error, (int)Timeout.Fast, true, ExternalAPIs.CollaborationAPI))
                {
                    // Both conditions must hold; a non-empty error leaves returnObject null even
                    // when a response object came back.
                    if (string.IsNullOrEmpty(error) && (response != null))
                    {
                        returnObject = JsonConvert.DeserializeObject<RENTANOProjectGuestUserEmailInfoReturnObject>(HttpHelper.GetText(response));
                    }
                }
            }
            catch (Exception ex) { LogManager.Trace("JaldeRioWebApi.GetSharedProjectFolderProcessLogStatus", TraceCategoryType.Critical, ex.ToString()); }
            finally
            {
                InvokeDisposer();
            }
            return returnObject;
        }

        /// <summary>
        /// To Prepared email list
        /// </summary>
        /// <param name="emailList">emailList</param>
        /// <param name="PWAccountID">PWAccountID</param>
        /// <param name="PINProjectID">PINProjectID</param>
        /// <param name="fldkey"> To Identify folder(its inhouse code)</param>
        /// <returns>object</returns>
        public RENTANOProjectGuestUserReturnObject GetPreparedEmailListAsync(string emailList, int PWAccountID, int PINProjectID, int fldkey = 0)
        {
            RENTANOProjectGuestUserReturnObject returnObject = null;
            try
            {
                string error = String.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>
                {
                    { "PWAccountID", PWAccountID.ToString() },
                    { "PINProjectID", PINProjectID.ToString() },
                    { "fldkey", fldkey.ToString() }
                };
                // Both dictionaries hold identical keys and values; fldkey defaults to 0 when the
                // caller omits it, and it is then sent as "0".
                Dictionary<string, string> additionalparameters = new Dictionary<string, string>
                {
                    { "PWAccountID", PWAccountID.ToString() },
                    { "PINProjectID", PINProjectID.ToString() },
                    { "fldkey", fldkey.ToString() }
                };
                // Splits on ';' without trimming or dropping empties, so "a;b;" becomes
                // ["a","b",""] and is serialized as that JSON array for the POST body. A null
                // emailList throws here, and the method logs it and returns null.
                List<string> EmailSplit = new List<string>(emailList.Split(';'));
                string jsonEmailList = JsonConvert.SerializeObject(EmailSplit);
                // The call is synchronous and blocks until the body is read. Apart from the
                // resource path and the initializer syntax, this method differs from
                // GetPreparedEmailList only in its result: one RENTANOProjectGuestUserReturnObject
                // rather than a sequence.
                using (HttpWebResponse response = new HttpHelper().InvokeService("/RENTANOGuestUserLink/PreareSharedToEmailListAsync", HttpHelper.POST, jsonEmailList, parameters, additionalparameters, out error, (int)Timeout.Fast, true, ExternalAPIs.CollaborationAPI))
                {
                    // The error text is not checked; whatever body arrives is deserialized, and a
                    // failure there is caught, logged and leaves the result null.
                    returnObject = JsonConvert.DeserializeObject<RENTANOProjectGuestUserReturnObject>(HttpHelper.GetText(response));
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPreparedEmailListAsync", TraceCategoryType.Critical, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return returnObject;
        }

        /// <summary>
        /// To Prepared email list
        /// </summary>
        /// <param name="emailList">emailList</param>
        /// <param name="PWAccountID">PWAccountID</param>
        /// <param name="PINProjectID">PINProjectID</param>
        /// <param name="fldkey"> To Identify folder(its inhouse code)</param>
        /// <returns>object</returns>
        public IEnumerable<RENTANOProjectGuestUser> GetPreparedEmailList(string emailList, int PWAccountID, int PINProjectID, int fldkey = 0)
        {
            // Null comes back both after a logged exception and when the body is the JSON literal
            // null.
            IEnumerable<RENTANOProjectGuestUser> returnObject = null;
            try
            {
                string error = String.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("PWAccountID", PWAccountID.ToString());
                parameters.Add("PINProjectID", PINProjectID.ToString());
                parameters.Add("fldkey", fldkey.ToString());
                Dictionary<string, string> additionalparameters = new Dictionary<string, string>();
                additionalparameters.Add("PWAccountID", PWAccountID.ToString());
                additionalparameters.Add("PINProjectID", PINProjectID.ToString());
                additionalparameters.Add("fldkey", fldkey.ToString());
                // Same ';' split as the method above, so doubled or trailing separators send empty
                // strings to the service as list entries.
                List<string> EmailSplit = new List<string>(emailList.Split(';'));
                string jsonEmailList = JsonConvert.SerializeObject(EmailSplit);
                using (HttpWebResponse response = new HttpHelper().InvokeService("/RENTANOGuestUserLink/PreareSharedToEmailList", HttpHelper.POST, jsonEmailList, parameters, additionalparameters, out error, (int)Timeout.Fast, true, ExternalAPIs.CollaborationAPI))
                {
                    // An empty JSON array yields an empty sequence, which is the only result that
                    // tells callers the request worked but matched nobody.
                    returnObject = JsonConvert.DeserializeObject<IEnumerable<RENTANOProjectGuestUser>>(HttpHelper.GetText(response));
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPreparedEmailList", TraceCategoryType.Critical, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }

            return returnObject;
        }

        /// <summary>
        /// Returns a status-carrying object instead of null, so callers check Status rather than
        /// testing for null.
        /// </summary>
        public GetPreviousBillingInfo GetPreviousBillingInfo(List<string> Emails)
        {
            try
            {
                string error = String.Empty;
                // Created before the request so that the error branch can return it with Status
                // Failed and EmailInfo left unset.
                GetPreviousBillingInfo preBillingInfo = new GetPreviousBillingInfo();
                string jsonEmailList = JsonConvert.SerializeObject(Emails);

                // Both parameter dictionaries are null; the emails travel only as the JSON array
                // body, so ["a","b"] is the whole request payload.
                using (HttpWebResponse response = new HttpHelper().InvokeService("/RENTANOGuestUserLink/GetPreviousBillingInfo", HttpHelper.POST, jsonEmailList, null, null, out error, (int)Timeout.Fast, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        preBillingInfo.Status = ResponseStatus.Successful;
                        preBillingInfo.EmailInfo = JsonConvert.DeserializeObject<ShareEmailInfo[]>(HttpHelper.GetText(response));
                    }
                    else
                    {
                        preBillingInfo.Status = ResponseStatus.Failed;
                    }
                }
                // Returned from inside try, so InvokeDisposer in finally still runs before the
                // caller receives the value.
                return preBillingInfo;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPreviousBillingInfo", TraceCategoryType.Critical, ex.ToString());
                // An exception produces a fresh object with Status Failed and the exception in
                // Error, keeping the same shape as the error branch plus the cause.
                return new GetPreviousBillingInfo { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #endregion

        #region "Licensing Machanism"

        public List<int> GetSharedFolderIdsByPId(int projectID)
        {
            // Stays null unless a non-empty body deserializes, so null marks no usable answer
            // while an empty list comes only from a body such as [].
            List<int> sfIds = null;
            try
            {
                string error = string.Empty;

                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", projectID.ToString());
                // IsNew is sent as Boolean.TrueString, the text "True".
                parameters.Add("IsNew", Boolean.TrueString);

                using (HttpWebResponse response = new HttpHelper().InvokeService("/ProjectFolder/GetSharedFolderIdsByPId", HttpHelper.GET, null, parameters, null, out error, (int)Timeout.Fast, true, ExternalAPIs.CollaborationAPI))
                {
                    var responseString = HttpHelper.GetText(response);
                    // An empty body skips deserialization and leaves sfIds null rather than an
                    // empty list.
                    if (responseString != string.Empty)
                    {
                        sfIds = JsonConvert.DeserializeObject<List<int>>(responseString);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSharedFolderIdsByPId", TraceCategoryType.Critical, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return sfIds;
        }


        public decimal GetAccountBillAmount()
        {
            // Zero is returned for an error string, an empty body or any exception, so a zero
            // result cannot be told apart from a failure.
            decimal result = 0;
            try
            {
                string error = string.Empty;
                // Sends no query or extra parameters; the account is not passed explicitly by this
                // method.
                using (HttpWebResponse response = new HttpHelper().InvokeService("/UserBilling/GetAccountBillAmount", HttpHelper.GET, null, null, null, out error, (int)Timeout.Fast, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        var responseString = HttpHelper.GetText(response);
                        if (!String.IsNullOrEmpty(responseString))
                        {
                            // Convert.ToDecimal parses with the current thread culture, so the
                            // body's decimal separator must match it. Where '.' is the separator,
                            // "12.50" gives 12.50m; text that does not parse throws
                            // FormatException, is logged, and result stays 0.
                            result = Convert.ToDecimal(responseString);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAccountBillAmount", TraceCategoryType.Critical, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return result;
        }

        public BillingDetails GetAccountBillingDetails()
        {
            // Null unless error is empty, the body is non-empty and deserialization succeeds.
            BillingDetails result = null;
            try
            {
                string error = string.Empty;
                using (HttpWebResponse response = new HttpHelper().InvokeService("/UserBilling/GetAccountBillingDetails", HttpHelper.GET, null, null, null, out error, (int)Timeout.Fast, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        var responseString = HttpHelper.GetText(response);
                        if (!String.IsNullOrEmpty(responseString))
                        {
                            result = JsonConvert.DeserializeObject<BillingDetails>(responseString);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAccountBillAmount", TraceCategoryType.Critical, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return result;
        }
        #endregion

        #region "Transmittal"

        /// <summary>
        /// GetTransmittalEmailbyRefId
        /// </summary>
        /// <param name="referenceID">Sent TransmittalReferenceID for Transmittal ,SubmittalVersionId for Submittal,InfocenterID for InfoCenter,CalendarID for Calendar,RFIViewingplanID for RFI</param>
        /// <param name="transModuleType">module the Referenceid belongs to</param>

        public List<TransmittalEmail> GetTransmittalEmailbyRefId(int referenceID, TransmittalModuleType transModuleType)
        {
            string error = string.Empty;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            // The wrapper collects both Status and the list, but only TransmittalEmails leaves the
            // method. Null therefore comes back for an error string, a JSON null body or an
            // exception alike.
            GetTransmittalResponse getTransmittalResponse = new GetTransmittalResponse();
            try
            {
                parameters.Add("referenceID", referenceID.ToString());
                // The enum is sent by name through ToString, so a member X goes as "X". A value
                // with no named member would go as its number.
                parameters.Add("transModuleType", transModuleType.ToString());

                using (HttpWebResponse response = new HttpHelper().InvokeService("/Transmittal/GetTransmittalEmailbyRefId", HttpHelper.GET, null, parameters, null, out error, (int)Timeout.Fast, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        getTransmittalResponse.Status = ResponseStatus.Successful;
                        getTransmittalResponse.TransmittalEmails = JsonConvert.DeserializeObject<List<TransmittalEmail>>(HttpHelper.GetText(response));
                    }
                    else
                    {
                        getTransmittalResponse.Status = ResponseStatus.Failed;
                        getTransmittalResponse.TransmittalEmails = null;
                    }
                }
                // Returned inside try, so InvokeDisposer runs in finally after this value is
                // fixed.
                return getTransmittalResponse.TransmittalEmails;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetTransmittalEmailbyRefId", TraceCategoryType.Critical, ex.ToString());
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public List<TransmittalEmail> GetTransmittalEmailbyLinkGroupID(int LinkGroupID, TransmittalModuleType transModuleType)
        {
            string error = string.Empty;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            GetTransmittalResponse getTransmittalResponse = new GetTransmittalResponse();
            try
            {
                parameters.Add("LinkGroupID", LinkGroupID.ToString());
                parameters.Add("transModuleType", transModuleType.ToString());
                // pinProjectId is added only when the instance field _pinprojectid is positive.
                // With 0 or a negative value the key is omitted entirely rather than sent as 0, so
                // the request depends on the node's current project state.
                if (_pinprojectid > 0)
                {
                    parameters.Add("pinProjectId", _pinprojectid.ToString());
                }
                using (HttpWebResponse response = new HttpHelper().InvokeService("/Transmittal/GetTransmittalEmailbyLinkGroupID", HttpHelper.GET, null, parameters, null, out error, (int)Timeout.Fast, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        getTransmittalResponse.Status = ResponseStatus.Successful;
                        getTransmittalResponse.TransmittalEmails = JsonConvert.DeserializeObject<List<TransmittalEmail>>(HttpHelper.GetText(response));
                    }
                    else
                    {
                        getTransmittalResponse.Status = ResponseStatus.Failed;
                        getTransmittalResponse.TransmittalEmails = null;
                    }
                }
                // As in GetTransmittalEmailbyRefId, Status is set but only the list is returned.
                return getTransmittalResponse.TransmittalEmails;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetTransmittalEmailbyRefId", TraceCategoryType.Critical, ex.ToString());
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

        #region "Config_RENTANO"
        public string GetAppLocation()
        {
            // Starts as the empty string, which is the result for an error string, a null response
            // or a logged exception.
            string result = string.Empty;
            try
            {
                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                Dictionary<string, string> additionalparameters = new Dictionary<string, string>();
                additionalparameters.Add("ModuleID", "RENTANO");
                // The resource path comes from the _getAppLocationResource field, and an empty
                // parameters dictionary is passed rather than null.
                using (HttpWebResponse response = new HttpHelper().InvokeService(_getAppLocationResource, HttpHelper.GET, null, parameters, additionalparameters, out error, (int)Timeout.Fast, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error) && (response != null))
                    {
                        // Expects a JSON string literal, so a body of "x" including its quotes
                        // yields x; a JSON null body gives null, not the empty default.
                        result = JsonConvert.DeserializeObject<string>(HttpHelper.GetText(response));
                    }
                }
            }
            catch (Exception ex) { LogManager.Trace("JaldeRioWebApi.GetAppLocation", TraceCategoryType.Critical, ex.ToString()); }
            return result;
        }

        public AppUIConfig GetSecuredAppUIConfig()
        {
            // Starts as an empty AppUIConfig, so an error string or null response returns that
            // default object, while an exception returns null.
            AppUIConfig appUIConfig = new AppUIConfig();
            try
            {
                string error = string.Empty;
                using (HttpWebResponse response = new HttpHelper().InvokeService("/Config/GetSecuredAppUIConfig", HttpHelper.GET, null, null, null, out error, (int)Timeout.Fast, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error) && (response != null))
                    {
                        appUIConfig = JsonConvert.DeserializeObject<AppUIConfig>(HttpHelper.GetText(response));
                        // Only a non-empty app ID is passed through Decript; null or empty becomes
                        // "". If the body deserializes to null, this line throws and the catch
                        // sets appUIConfig to null.
                        appUIConfig.AWSAppIDForKloudless = string.IsNullOrEmpty(appUIConfig.AWSAppIDForKloudless) ? "" : appUIConfig.AWSAppIDForKloudless.Decript();
                    }
                }
            }
            catch (Exception ex)
            {
                appUIConfig = null;
                LogManager.Trace("JaldeRioWebApi.GetSecuredAppUIConfig", TraceCategoryType.Critical, ex.ToString());
            }
            return appUIConfig;
        }
        public GetCyberSourceMerchantInfoResponse GetAccountPaymentKey(int PWAccountID, int CountryID)
        {
            // Both ids are sent as text. The object starts empty so the non-success path can
            // return it without a null.
            GetCyberSourceMerchantInfoResponse response = new GetCyberSourceMerchantInfoResponse();
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("PWAccountID", PWAccountID.ToString());
            parameters.Add("CountryID", CountryID.ToString());

            try
            {
                string error = string.Empty;
                using (HttpWebResponse webresponse = new HttpHelper().InvokeService("/Account/GetAccountPaymentKey", HttpHelper.GET, null, parameters, null, out error, (int)Timeout.Fast, true, ExternalAPIs.CollaborationAPI))
                {
                    // When error is non-empty or the response is null, the object is returned with
                    // Status at its default and no merchant info set.
                    if (string.IsNullOrEmpty(error) && (webresponse != null))
                    {
                        response.Status = ResponseStatus.Successful;
                        response.CyberSourceMerchantInfo = JsonConvert.DeserializeObject<CyberSourceMerchantInfo>(HttpHelper.GetText(webresponse));
                        // Each of the three merchant fields (profile id, access key and secret
                        // key) is replaced by its Decript result when non-empty, and by "" when
                        // null or empty. A JSON null body leaves CyberSourceMerchantInfo null, so
                        // these lines throw and the catch path returns a Failed response.
                        response.CyberSourceMerchantInfo.CyberSourceProfileID = string.IsNullOrEmpty(response.CyberSourceMerchantInfo.CyberSourceProfileID) ? "" : response.CyberSourceMerchantInfo.CyberSourceProfileID.Decript();
                        response.CyberSourceMerchantInfo.CyberSourceAccessKey = string.IsNullOrEmpty(response.CyberSourceMerchantInfo.CyberSourceAccessKey) ? "" : response.CyberSourceMerchantInfo.CyberSourceAccessKey.Decript();
                        response.CyberSourceMerchantInfo.CyberSourceSecretKey = string.IsNullOrEmpty(response.CyberSourceMerchantInfo.CyberSourceSecretKey) ? "" : response.CyberSourceMerchantInfo.CyberSourceSecretKey.Decript();
                    }
                }
            }
            catch (Exception ex)
            {
                response = null;
                LogManager.Trace("JaldeRioWebApi.GetAccountPaymentKey", TraceCategoryType.Critical, ex.ToString());
                // The catch returns a new Failed response carrying the exception; InvokeDisposer
                // in finally still runs before the caller gets it.
                return new GetCyberSourceMerchantInfoResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
            return response;
        }
        #endregion

        #region Location Module
        public StateInfo GetDefaultState(int PWAccountId)
        {
            try
            {
                StateInfo stateInfo = null;
                string error = string.Empty;
                string countryId = string.Empty;
                int key = 0;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("PWAccountId", PWAccountId.ToString());
                // key carries countryId, which is the empty string in every call, and key1 carries
                // 0; only PWAccountId varies with the caller.
                parameters.Add("key", countryId.ToString());
                parameters.Add("key1", key.ToString());
                // The resource path comes from the _getDefaultState field. The error text is not
                // checked, so the body is deserialized whatever it holds.
                using (HttpWebResponse response = new HttpHelper().InvokeService(_getDefaultState, HttpHelper.GET, null, parameters, null, out error, (int)Timeout.Fast, true, ExternalAPIs.CollaborationAPI))
                {
                    stateInfo = JsonConvert.DeserializeObject<StateInfo>(HttpHelper.GetText(response));
                    // Returning inside using disposes the response before InvokeDisposer runs in
                    // finally; any exception on the way gives null.
                    return stateInfo;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDefaultState", TraceCategoryType.Critical, ex.ToString());
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }
        public CountryInfo GetDefaultCountry(int PWAccountId)
        {
            try
            {
                CountryInfo countryInfo = null;
                string error = string.Empty;
                int key = 0;
                int key1 = 0;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("PWAccountId", PWAccountId.ToString());
                // Both key and key1 are sent as "0"; only PWAccountId varies.
                parameters.Add("key", key.ToString());
                parameters.Add("key1", key1.ToString());
                // The resource path comes from the _getDefaultCountry field, and the error text is
                // not checked before deserializing.
                using (HttpWebResponse response = new HttpHelper().InvokeService(_getDefaultCountry, HttpHelper.GET, null, parameters, null, out error, (int)Timeout.Fast, true, ExternalAPIs.CollaborationAPI))
                {
                    countryInfo = JsonConvert.DeserializeObject<CountryInfo>(HttpHelper.GetText(response));
                    return countryInfo;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDefaultCountry", TraceCategoryType.Critical, ex.ToString());
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #endregion Location Module

        #region "Autohyperlink"
        /// <summary>
        /// This function use for Auto hyper link execution for doc type project file(s).
        /// </summary>
        public string RunAutoSaveFunc(string pinProjectId)
        {
            // Replaced by the deserialized value on success; the catch sets null, so callers see
            // null rather than "" after a failure.
            string result = "";
            try
            {

                string error = string.Empty;
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // pinProjectId arrives as a string and goes through DecriptInt, and the resulting
                // int is what the service receives. If DecriptInt throws, the method logs and
                // returns null without making the request.
                parameters.Add("pinProjectId", pinProjectId.DecriptInt().ToString());

                // A POST with no body; the project id travels only in parameters.
                using (HttpWebResponse response = new HttpHelper().InvokeService("/AutoHyperLink/RunAutoSaveFunc/RunAutoSaveFunc", HttpHelper.POST, null, parameters, null, out error, (int)Timeout.Fast, true, ExternalAPIs.CollaborationAPI))
                {
                    // Expects a JSON string literal in the body; a JSON null body also gives null.
                    result = JsonConvert.DeserializeObject<string>(HttpHelper.GetText(response));
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.RunAutoSaveFunc", TraceCategoryType.Critical, ex.ToString());
                result = null;
            }
            finally
            {
                InvokeDisposer();
            }
            return result;
        }

        #endregion "Autohyperlink"

        #region "Project common"

        /// <summary>
        /// Checking User Is Valid Or Not To Access The Project
        /// </summary>
        /// <param name="pwuserId"></param>
        /// <param name="pinProjectId"></param>
        public bool IsValidUserForProject(int pwuserId, int pinProjectId)
        {
            bool result = false;
            // Left unassigned on purpose; the out argument of InvokeService assigns it before the
            // check below.
            string error;
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            try
            {
                parameters.Add("pwuserId", pwuserId.ToString());
                parameters.Add("pinProjectId", pinProjectId.ToString());

                using (HttpWebResponse response = new HttpHelper().InvokeService("/ProjectCommon/IsValidUserForProject", HttpHelper.GET, null, parameters, null, out error, (int)Timeout.Fast, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(error))
                    {
                        // Convert.ToBoolean accepts "True" or "False" in any letter case, with
                        // surrounding whitespace trimmed. A body such as "1" throws
                        // FormatException, and the catch returns false, the same answer as an
                        // error string.
                        result = Convert.ToBoolean(HttpHelper.GetText(response));
                    }
                    // Returning inside using disposes the response before the method exits.
                    return result;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.IsValidUserForProject", TraceCategoryType.Critical, ex.ToString());
                return false;
            }
        }
        #endregion

        #region Submittal WorkFlow
        public bool RollbackSubmittalSubmittedToOpen(int pinProjectID, int submittalId, DateTime? dueDate)
        {

            try
            {
                string error = string.Empty;
                // Each submittal method overwrites the shared objSubmittalWebApi field with a new
                // SubmittalWebApi(0) before delegating, so the field holds the instance from the
                // most recent call.
                objSubmittalWebApi = new SubmittalWebApi(0);
                // The delegated result is returned as is; only exceptions thrown out of
                // SubmittalWebApi are turned into false here.
                return objSubmittalWebApi.RollbackSubmittalSubmittedToOpen(pinProjectID, submittalId, dueDate);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.RollbackSubmittalSubmittedToOpen", TraceCategoryType.Critical, ex.ToString());
                return false;
            }
            finally
            {
                // Runs after the delegated call returns or throws, once the return value is fixed.
                InvokeDisposer();
            }
        }

        public SubmittalWorkflowResponse CreateSubmittalWorkflow(SubmittalWorkflow item)
        {

            try
            {
                string error = string.Empty;
                objSubmittalWebApi = new SubmittalWebApi(0);
                // The delegated response is passed through unchanged, including any Failed status
                // it already carries.
                return objSubmittalWebApi.CreateSubmittalWorkflow(item);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateSubmittalWorkflow", TraceCategoryType.Critical, ex.ToString());
                // An exception becomes a SubmittalWorkflowResponse with Status Failed and Error
                // set, the same failure shape GetSubmittalWorkflows uses.
                return new SubmittalWorkflowResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }


        public SubmittalWorkflowResponse GetSubmittalWorkflows(int pinProjectId)
        {

            try
            {
                string error = string.Empty;
                objSubmittalWebApi = new SubmittalWebApi(0);
                // Delegates the project id unchanged; the response, successful or not, comes from
                // SubmittalWebApi.
                return objSubmittalWebApi.GetSubmittalWorkflows(pinProjectId);

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalWorkflows", TraceCategoryType.Critical, ex.ToString());
                // Callers always get a response object here, never null from this method's own
                // failure path.
                return new SubmittalWorkflowResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

    }
}
