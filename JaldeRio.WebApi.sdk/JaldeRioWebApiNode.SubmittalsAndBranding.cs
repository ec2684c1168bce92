/*
 * Provides account, branding, support and feedback operations, plus submittal and data-migration
 * calls that are handed to a SubmittalWebApi. Submittal and migration methods create a new
 * SubmittalWebApi(0) into the shared objSubmittalWebApi field and return its result. On an
 * exception they return a Failed response that carries the exception, and they run InvokeDisposer
 * in a finally block. The other methods build string dictionaries and call
 * HttpHelper.InvokeService against ExternalAPIs.CollaborationAPI, using keys.Logapplicaitonkey and
 * usually keys.Moduleid. They read the body with HttpHelper.GetText and turn it into entities with
 * Json.NET, or into integers with Convert.ToInt32. Failures are logged through LogManager.Trace
 * and turned into a null, empty, zero, false or -1 result instead of an exception, so callers must
 * check the returned value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyvaro.FrameWork.Common;
using Cyvaro.FrameWork.DataAccess;
using Cyvaro.FrameWork.Security;
using Cyvaro.FrameWork.Email;
using Cyvaro.FrameWork.LogManagement;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using Cyvaro.FrameWork;
using JaldeRio.WebApi.sdk.Entities;
using JaldeRio.WebApi.sdk.Common;
using System.Web;

namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch,ISkysiteWebApiPhoto
    {
         #region Submittal
        /// <summary>
        /// Passes all four arguments unchanged to a fresh SubmittalWebApi(0), including
        /// IsCoverPageRequired as an int. An exception becomes a SubmittalDownloadToPdfResponse
        /// with Status Failed and the exception in Error, so callers must check Status rather than
        /// catch. InvokeDisposer runs after either outcome.
        /// </summary>
        public SubmittalDownloadToPdfResponse SubmittalDownloadToPdf(int PWAccountID, int pinProjectId, int SubmittalId, int IsCoverPageRequired)
        {
            try
            {
                // The instance is stored in the shared objSubmittalWebApi field rather than a
                // local. The finally block runs InvokeDisposer after the call completes; the other
                // submittal and migration methods follow the same sequence.
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.SubmittalDownloadToPdf(PWAccountID, pinProjectId, SubmittalId, IsCoverPageRequired);
            }
            catch (Exception objException)
            {
                // The full exception text is logged at WARNING before the same exception object is
                // returned in Error, so the failure is both traced and visible to the caller.
                LogManager.Trace("JaldeRioWebApi.SubmittalDownloadToPdf", TraceCategoryType.WARNING, objException.ToString());
                return new SubmittalDownloadToPdfResponse { Status = ResponseStatus.Failed, Error = objException };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Looks up one submittal workflow through a new SubmittalWebApi(0). It wraps errors the
        /// same way as SubmittalDownloadToPdf: log at WARNING, return Status Failed with Error set,
        /// then run InvokeDisposer in finally.
        /// </summary>
        public GetSubmittalWorkflowResponse GetSubmittalWorkflowById(int PINProjectID, int SubmittalWFId)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.GetSubmittalWorkflowById(PINProjectID, SubmittalWFId);
            }
            catch (Exception objException)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalWorkflowById", TraceCategoryType.WARNING, objException.ToString());
                return new GetSubmittalWorkflowResponse { Status = ResponseStatus.Failed, Error = objException };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #endregion
        #region DataMigration
        /// <summary>
        /// Passes the project id and the mapping object straight to
        /// SubmittalWebApi.ImportDataByMapping. importObject is not checked for null here; anything
        /// the callee throws ends up as an ImportSubmittalMappingResponse with Status Failed.
        /// </summary>
        public ImportSubmittalMappingResponse ImportDataByMapping(int pinProjectId, SubmittalImportDataMappingObject importObject)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.ImportDataByMapping(pinProjectId, importObject);
            }
            catch (Exception objException)
            {
                LogManager.Trace("JaldeRioWebApi.ImportDataByMapping", TraceCategoryType.WARNING, objException.ToString());
                return new ImportSubmittalMappingResponse { Status = ResponseStatus.Failed, Error = objException };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// IsInsertRequest defaults to 0 when a caller omits it and is forwarded unchanged. The
        /// failure path matches the other migration call: the exception is traced and returned
        /// inside a Failed GetImportExportEntityResponse.
        /// </summary>
        public GetImportExportEntityResponse GetImportLogStatus(int pinProjectId, int objectId, int IsInsertRequest = 0)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.GetImportLogStatus(pinProjectId, objectId, IsInsertRequest);
            }
            catch (Exception objException)
            {
                LogManager.Trace("JaldeRioWebApi.GetImportLogStatus", TraceCategoryType.WARNING, objException.ToString());
                return new GetImportExportEntityResponse { Status = ResponseStatus.Failed, Error = objException };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #endregion

        #region PasswordPolicy
        /// <summary>
        /// Get the Password Policy for the Selected User  
        /// </summary>
        public PasswordPolicy GetPasswordPolicyDetails(int pwUserId)
        {

            // Stays null unless deserialization completes, so any exception in the try block makes
            // the method return null; callers must handle a null policy.
            PasswordPolicy Passwordpolicy = null;
            string statusDescription = string.Empty;
            string encryptedPWUserId = string.Empty;
            try
            {
                var args = new Dictionary<string, string>();
                // Only a positive user id produces a token. For 0 or a negative id, ServerToken is
                // still added to args but keeps its initial empty value.
                if (pwUserId > 0)
                {
                    encryptedPWUserId = pwUserId.ToString().MD5Encryption(EncryptionKey.LOG);
                }
                // This dictionary is passed as the fifth InvokeService argument, the position the
                // other methods here use for their headers dictionary, while the fourth argument
                // is null. The boolean argument is false here, where every other call in this file
                // passes true.
                args.Add("ServerToken", encryptedPWUserId);
                args.Add("ModuleId", "");
                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/PasswordPolicy/Get", "GET",
                            "", null, args, out statusDescription, (int)keys.Moduleid, false, ExternalAPIs.CollaborationAPI))
                {
                    // The response body is deserialized directly. Text that does not parse as a
                    // PasswordPolicy makes JsonConvert throw, which the catch below logs before
                    // the method returns null.
                    Passwordpolicy = JsonConvert.DeserializeObject<PasswordPolicy>(HttpHelper.GetText(response));
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi:GetPasswordPolicyDetails", ex);
            }
            return Passwordpolicy;
        }

        #endregion

        #region AccountBranding

        public AccountBranding GetAccountBrandingInfo(int PWUserID, int PWAccountID, int pcModuleId)
        {
            AccountBranding accountbranding = null;
            var statusDescription = string.Empty;
            var xmlDoc = string.Empty;

            try
            {
                var headers = new Dictionary<string, string>();
                var args = new Dictionary<string, string>();

                // The instance is created before the request is sent, so an exception from the
                // call or from deserialization returns this empty AccountBranding instead of null.
                accountbranding = new AccountBranding();

                // Only the account id is sent as an argument; the headers dictionary is passed
                // empty.
                args.Add("pwAccountID", PWAccountID.ToString());
                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/AccountBranding/Get", "GET",
                           "", args, headers, out statusDescription, (int)keys.Moduleid, true, ExternalAPIs.CollaborationAPI))
                {
                    // Replaces the pre-created instance with the parsed body. A JSON body of null
                    // makes this result, and so the return value, null.
                    accountbranding = JsonConvert.DeserializeObject<AccountBranding>(HttpHelper.GetText(response));

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi:GetAccountBrandingInfo", ex);
            }
            return accountbranding;
        }

        public AccountBranding GetCustomURLSetting(string dnsname, int pcModuleId)
        {
            // Unlike GetAccountBrandingInfo, no instance is pre-created, so any failure here
            // returns null.
            AccountBranding accountbranding = null;
            var statusDescription = string.Empty;
            var xmlDoc = string.Empty;

            try
            {
                var headers = new Dictionary<string, string>();
                var args = new Dictionary<string, string>();

                // A null dnsname makes the ToString call throw NullReferenceException. The catch
                // logs it and the method returns null without sending a request.
                args.Add("dnsname", dnsname.ToString());
                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/AccountBranding/GetByDNS", "GET",
                       "", args, headers, out statusDescription, (int)keys.Moduleid, true, ExternalAPIs.CollaborationAPI))
                {
                    accountbranding = JsonConvert.DeserializeObject<AccountBranding>(HttpHelper.GetText(response));

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi:GetCustomURLSetting", ex);
            }
            return accountbranding;
        }

        /// <summary>
        /// Saves the custom URL settings.
        /// </summary>
        public bool SaveCustomURLSetting(AccountBranding accountbranding, int PWUserID, int pcModuleId, int operation = 0)
        {

            // The method returns true only when the service answers with status OK; any other
            // status, or any exception, leaves retValue false.
            var rowsaffected = string.Empty;
            string strServerToken = string.Empty;
            string statusDescription = string.Empty;
            bool retValue = false;

            try
            {
                var headers = new Dictionary<string, string>();
                var args = new Dictionary<string, string>();

                // The token is derived only for a positive user id; otherwise strServerToken keeps
                // its empty initial value.
                if (PWUserID > 0)
                {
                    strServerToken = PWUserID.ToString().MD5Encryption(EncryptionKey.LOG);
                }
                // The ServerToken header is added whether or not a token was derived.
                // SaveLoginTheme differs: it adds the header only for a positive user id.
                headers.Add("ServerToken", strServerToken);

                // operation defaults to 0 and is sent as its decimal string, for example 2 becomes
                // "2".
                args.Add("operation", operation.ToString());
                // The whole AccountBranding object is serialized as the POST body. A null
                // accountbranding serializes to the JSON text null rather than throwing.
                string serializedJson = JsonConvert.SerializeObject(accountbranding);
                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/AccountBranding/Set", "POST",
                            serializedJson, args, headers, out statusDescription, (int)keys.Moduleid, true, ExternalAPIs.CollaborationAPI))
                {
                    // For these enum values GetHashCode returns the underlying integer, so this
                    // tests whether the status code equals 200. A 201 or 204 response therefore
                    // still yields false.
                    if (response.StatusCode.GetHashCode() == HttpStatusCode.OK.GetHashCode())
                    {
                        retValue = true;
                    }
                }
            }

            catch (Exception ex)
            {
                LogManager.Trace("SaveCustomSettings:Error:", ex);
            }
            return retValue;
        }
        public bool SaveLoginTheme(AccountsBrandingThemeRequest themeRequestInfo)
        {
            string statusDescription = string.Empty;
            string xmlDoc = string.Empty;
            string strServerToken = string.Empty;
            bool isTrue = false;
            // Receives the parsed response body; the -1 start value is overwritten by int.TryParse
            // and only matters when parsing is reached.
            int reqCode = -1;
            try
            {
                // A null request returns false without contacting the service.
                if (themeRequestInfo != null)
                {
                    var headers = new Dictionary<string, string>();
                    // The ServerToken header is added only when PWUserID is positive; otherwise
                    // the request goes out with an empty headers dictionary.
                    if (themeRequestInfo.PWUserID > 0)
                    {
                        strServerToken = themeRequestInfo.PWUserID.ToString().MD5Encryption(EncryptionKey.LOG);
                        headers.Add("ServerToken", strServerToken);
                    }
                    string serializedJson = JsonConvert.SerializeObject(themeRequestInfo);
                    // The full request object, including PWUserID, is serialized as the POST body;
                    // the argument dictionary is null.
                    using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/AccountsBrandingThemeRequest/Create", "POST",
                        serializedJson, null, headers, out statusDescription, (int)keys.Moduleid, true, ExternalAPIs.CollaborationAPI))
                    {
                        if (response.StatusCode.GetHashCode() == HttpStatusCode.OK.GetHashCode())
                        {
                            xmlDoc = HttpHelper.GetText(response);
                            // Success requires a 200 status and a body that parses as an integer
                            // above zero. For example "17" gives true, while "0", "-3", "abc" and
                            // the quoted JSON string "\"17\"" all give false.
                            if (!string.IsNullOrEmpty(xmlDoc) && int.TryParse(xmlDoc, out reqCode) && reqCode > 0)
                            {
                                isTrue = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("Failed SaveCustomTheme::", ex);
            }
            return isTrue;
        }
        public AccountsBrandingThemeRequest GetAccountRequestedTheme(int PWUserID)
        {
            var statusDescription = string.Empty;
            string strServerToken = string.Empty;
            // Starts as an empty instance, so an exception returns this empty object rather than
            // null. A successful call replaces it with whatever the body deserializes to, which
            // can be null.
            AccountsBrandingThemeRequest themeRequestInfo = new AccountsBrandingThemeRequest();
            try
            {
                var headers = new Dictionary<string, string>();

                
                // Same token rule as SaveCustomURLSetting: only a positive id is encoded, and the
                // header below is added even when the token is empty.
                if (PWUserID > 0)
                {
                    strServerToken = PWUserID.ToString().MD5Encryption(EncryptionKey.LOG);
                }
                headers.Add("ServerToken", strServerToken);


                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/AccountsBrandingThemeRequest/GetRequestedTheme", "GET",
                           "", null, headers, out statusDescription, (int)keys.Moduleid, true, ExternalAPIs.CollaborationAPI))
                {
                    themeRequestInfo = JsonConvert.DeserializeObject<AccountsBrandingThemeRequest>(HttpHelper.GetText(response));

                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi:GetAccountRequestedTheme", ex);
            }
            return themeRequestInfo;
        }

        /// <summary>
        /// Returns the redirect text from the service with quote and backslash characters stripped.
        /// An exception before the body is read leaves the result as an empty string.
        /// </summary>
        public string NavigateToCommonLandingPage(string TokenKey)
        {
            string strRetrnRedirectLink = string.Empty;
         
            var statusDescription = string.Empty;

            try
            {
                var args = new Dictionary<string, string>();

                // The token argument is sent only when TokenKey has content; a null or empty key
                // sends a request without it.
                if (!string.IsNullOrEmpty(TokenKey))
                {
                    args.Add("token", TokenKey);

                }
                // appCode is sent as a fixed value on every call.
                args.Add("appCode", "3");
              
                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/link/GetCommonLoginRedirectLink", "GET",
                           "", args, null, out statusDescription, (int)keys.Moduleid, true, ExternalAPIs.CollaborationAPI))
                {
                    strRetrnRedirectLink = HttpHelper.GetText(response);
                   

                }
                // An empty body skips the cleanup. Otherwise every double quote and backslash is
                // removed: for example a JSON string body "a\/b" becomes a/b, which turns the
                // JSON-encoded string into plain text.
                if (strRetrnRedirectLink != string.Empty)
                {


                    strRetrnRedirectLink = strRetrnRedirectLink.Replace("\"", "").Replace("\\", "");

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi:NavigateToCommonLandingPage:", ex);
            }
            return strRetrnRedirectLink;
        }
        #endregion


        #region Support
        /// <summary>
        /// Generates unique support link
        /// </summary>
        /// <returns>SupportLinkDetails</returns>
        public SupportLinkDetails CreateSupportLink(int pwuserId,int PWAccountID)
        {
            // Starts as an empty object, so a response with a non-empty statusDescription returns
            // this empty instance. An exception returns null instead, and callers must handle both
            // cases.
            SupportLinkDetails objSupportLinkDetails = new SupportLinkDetails();
            try
            {
                string statusDescription;
                var args = new Dictionary<string, string>();
                args.Add("pwuserId", pwuserId.ToString());
                args.Add("PWAccountID", PWAccountID.ToString());
                // A GET with no body: pwuserId and PWAccountID travel as arguments, and there is
                // no headers dictionary.
                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/Support/CreateSupportLink", "GET", null, args, null, out statusDescription, (int)keys.Moduleid, true, ExternalAPIs.CollaborationAPI))
                {
                   
                        // In this file an empty statusDescription out value is treated as success;
                        // only then is the body parsed.
                        if (string.IsNullOrEmpty(statusDescription))
                        {
                            objSupportLinkDetails = JsonConvert.DeserializeObject<SupportLinkDetails>(HttpHelper.GetText(response));
                        }
                        return objSupportLinkDetails;
                   
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateSupportLink", TraceCategoryType.WARNING, ex.ToString());
                return null;
            }
        }
        /// <summary>
        /// To Send the SupportLink
        /// </summary>
        public int SendSupportLink(string SupportKey, double AllocatedHours, double AllocatedMinutes,int CreateByPWAAccountID, SupportLinkEntity objSupportLinkEntity)
        {
            // Stays 0 unless the call succeeds and the body converts to an integer, so callers
            // cannot tell a failure from a service result of 0.
            int result = 0;
            string statusDescription;
            // Serialization runs before the try block, so an exception thrown while serializing
            // objSupportLinkEntity propagates to the caller instead of being logged and turned
            // into 0.
            string json = JsonConvert.SerializeObject(objSupportLinkEntity);
            Dictionary<string, string> args = new Dictionary<string, string>();
            try
            {
                // A null SupportKey throws here, inside the try, so the method logs the error and
                // returns 0.
                args.Add("SendLinkKey", SupportKey.ToString());
                // double.ToString uses the current culture, so 1.5 is sent as "1.5" or "1,5"
                // depending on the thread culture.
                args.Add("AllocatedHours", AllocatedHours.ToString());
                args.Add("AllocatedMinutes", AllocatedMinutes.ToString());
                args.Add("CreateByPWAAccountID", CreateByPWAAccountID.ToString());
                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/Support/SendSupportLink", "POST", json, args, null, out statusDescription, (int)keys.Moduleid, true, ExternalAPIs.CollaborationAPI))
                {
                    
                        if (string.IsNullOrEmpty(statusDescription))
                        {
                            // Convert.ToInt32 throws FormatException on non-numeric text, which
                            // the catch turns into 0. A null string converts to 0 without
                            // throwing.
                            result = Convert.ToInt32(HttpHelper.GetText(response));
                        }
                        return result;
                    
                } 
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.SendSupportLink", TraceCategoryType.WARNING, ex.ToString());
                return 0;
            }
           
        }

        /// <summary>
        /// Fetches support link details for a user. Unsuccessful status gives an empty
        /// SupportLinkDetails, an exception gives null, and success gives the deserialized body.
        /// </summary>
        public SupportLinkDetails GetSupportLinkByUserId(int pwUserId)
        {
            SupportLinkDetails supportlinkdetails =new SupportLinkDetails();
            string statusDescription;
            var args = new Dictionary<string, string>();
            try
            {
                args.Add("pwUserId", pwUserId.ToString());
                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/Support/GetSupportLinkByUserId", "GET", null, args, null, out statusDescription, (int)keys.Moduleid, true, ExternalAPIs.CollaborationAPI))
                {
                    
                        // Only an empty statusDescription lets the body be parsed; otherwise the
                        // empty object created above is returned.
                        if (string.IsNullOrEmpty(statusDescription))
                        {
                            supportlinkdetails = JsonConvert.DeserializeObject<SupportLinkDetails>(HttpHelper.GetText(response));
                        }
                        return supportlinkdetails;
                    
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSupportLinkByUserId", TraceCategoryType.WARNING, ex.ToString());
                return null;
            }
          
        }

        /// <summary>
        /// Same pattern as GetSupportLinkByUserId, against the GetSupportDesc endpoint: empty
        /// object on unsuccessful status, null on exception.
        /// </summary>
        public SupportLinkDetails GetSupportDesc(int pwUserId)
        {
            SupportLinkDetails supportlinkdetails = new SupportLinkDetails();
            string statusDescription;
            var args = new Dictionary<string, string>();
            try
            {
                args.Add("pwUserId", pwUserId.ToString());
                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/Support/GetSupportDesc", "GET", null, args, null, out statusDescription, (int)keys.Moduleid, true, ExternalAPIs.CollaborationAPI))
                {

                    if (string.IsNullOrEmpty(statusDescription))
                    {
                        // Deserialization failures are caught below, so invalid JSON ends as a
                        // null return with a WARNING trace.
                        supportlinkdetails = JsonConvert.DeserializeObject<SupportLinkDetails>(HttpHelper.GetText(response));
                    }
                    return supportlinkdetails;

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSupportDesc", TraceCategoryType.WARNING, ex.ToString());
                return null;
            }

        }

        /// <summary>
        /// Looks up support link details by key with the same three outcomes: parsed object, empty
        /// object when statusDescription is set, or null on exception.
        /// </summary>
        public SupportLinkDetails GetSupportLinkByKey(string SupportLinkKey)
        {
            SupportLinkDetails supportlinkdetails = new SupportLinkDetails();
            string statusDescription;
            var args = new Dictionary<string, string>();
            try
            {
                // Dictionary values may be null, so a null key is added without error and passed
                // on to InvokeService as is.
                args.Add("SupportLinkKey", SupportLinkKey);
                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/Support/GetSupportLinkByKey", "GET", null, args, null, out statusDescription, (int)keys.Moduleid, true, ExternalAPIs.CollaborationAPI))
                {
                    
                        if (string.IsNullOrEmpty(statusDescription))
                        {
                            supportlinkdetails = JsonConvert.DeserializeObject<SupportLinkDetails>(HttpHelper.GetText(response));
                        }
                        return supportlinkdetails;
                    
                }
            }
            catch (Exception ex)
            {
                // Failures in this method are traced under the GetSupportLinkByUserId label, so
                // log searches for this method must use that label.
                LogManager.Trace("JaldeRioWebApi.GetSupportLinkByUserId", TraceCategoryType.WARNING, ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Returns the service's integer result, or 0 when statusDescription is non-empty or any
        /// step throws.
        /// </summary>
        public int StopSendLinkAcccess(string SupportKey,DateTime ExpiryDatetime)
        {
            int result = 0;
            string statusDescription;
            Dictionary<string, string> args = new Dictionary<string, string>();
            try
            {
                args.Add("SendLinkKey", SupportKey.ToString());
                // DateTime.ToString uses the current culture's short date and long time pattern,
                // so the text sent depends on the thread culture of the caller.
                args.Add("ExpiryDatetime", ExpiryDatetime.ToString());
                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/Support/StopSendLinkAcccess", "GET", null, args, null, out statusDescription, (int)keys.Moduleid, true, ExternalAPIs.CollaborationAPI))
                {
                    
                        if (string.IsNullOrEmpty(statusDescription))
                        {
                            // The body must be integer text; anything else throws FormatException,
                            // which the catch below turns into 0.
                            result = Convert.ToInt32(HttpHelper.GetText(response));
                        }
                        return result;
                    
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.StopSendLinkAcccess", TraceCategoryType.WARNING, ex.ToString());
                return 0;
            }

          
        }

        /// <summary>
        /// Posts the mapping as JSON and returns the integer the service sends back, with 0 for an
        /// unsuccessful status or an exception.
        /// </summary>
        public int CreateSupportClientUserMap(SupportClientUserMap objSupportClientUserMap)
        {
            int result = 0;
            string statusDescription;
            // Serialized before the try block, so a serialization exception reaches the caller
            // rather than returning 0.
            string json = JsonConvert.SerializeObject(objSupportClientUserMap);
            Dictionary<string, string> args = new Dictionary<string, string>();
            try
            {
                // Only the JSON body is sent; both the argument and header positions receive null.
                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/Support/CreateSupportClientUserMap", "POST", json, null, null, out statusDescription, (int)keys.Moduleid, true, ExternalAPIs.CollaborationAPI))
                {
                    
                        if (string.IsNullOrEmpty(statusDescription))
                        {
                            result = Convert.ToInt32(HttpHelper.GetText(response));
                        }
                        return result;
                    
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateSupportClientUserMap", TraceCategoryType.WARNING, ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Same contract as CreateSupportClientUserMap, against the update endpoint: the integer
        /// from the body, or 0 on an unsuccessful status or exception.
        /// </summary>
        public int UpdateSupportClientUserMap(SupportClientUserMap objSupportClientUserMap)
        {
            int result = 0;
            string statusDescription;
            // As in the create method, serialization runs outside the try block, so its exceptions
            // are not turned into 0.
            string json = JsonConvert.SerializeObject(objSupportClientUserMap);
            Dictionary<string, string> args = new Dictionary<string, string>();
            try
            {
                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/Support/UpdateSupportClientUserMap", "POST", json, null, null, out statusDescription, (int)keys.Moduleid, true, ExternalAPIs.CollaborationAPI))
                {
                    
                        if (string.IsNullOrEmpty(statusDescription))
                        {
                            result = Convert.ToInt32(HttpHelper.GetText(response));
                        }
                        return result;
                   
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateSupportClientUserMap", TraceCategoryType.WARNING, ex.ToString());
                return 0;
            }
        }
        #endregion
        #region FeedBack

        #region Update User Login
        /// <summary>
        /// Update login time.
        /// </summary>
        /// <param name="PWUserID"> as Integer (PWUSERID from PIN User) </param>
        /// <param name="PWAccountID"> as Integer (PWACCOUNTID from PIN User) </param>
        public IntResponse UpdateLoginTime(int PWAccountID, int PWUserID)
        {
            // All outcomes produce an IntResponse: Successful with the parsed integer, or Failed
            // with value -1. Exceptions are swallowed without logging.
            try
            {
                string statusDescription = string.Empty;
                Dictionary<string, string> args = new Dictionary<string, string>();
                args.Add("PWAccountID", PWAccountID.ToString());
                args.Add("PWUserID", PWUserID.ToString());
                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/FeedBack/UpdateLoginTime", "POST", null, args, null, out statusDescription, (int)keys.Moduleid, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusDescription))
                    {
                        // If the body is not integer text, Convert.ToInt32 throws and the catch
                        // below returns Failed with -1. InvokeDisposer still runs in the finally
                        // block.
                        return new IntResponse { Status = ResponseStatus.Successful, value = Convert.ToInt32(HttpHelper.GetText(response)) };
                    }
                    else
                    {
                        return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
                    }
                }
            }
            catch (Exception)
            {

                return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Update user activated date.
        /// </summary>
        /// <param name="PWUserID"> as Integer (PWUSERID from PIN User) </param>
        public IntResponse UpdateUserActivatedDate(int PWUserID)
        {
            // Same contract as UpdateLoginTime with only PWUserID sent: Successful with the
            // returned integer, or Failed with -1, then InvokeDisposer.
            try
            {
                string statusDescription = string.Empty;
                Dictionary<string, string> args = new Dictionary<string, string>();
                args.Add("PWUserID", PWUserID.ToString());
                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/FeedBack/UpdateUserActivatedDate", "POST", null, args, null, out statusDescription, (int)keys.Moduleid, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusDescription))
                    {
                        // A null body converts to 0, so Successful with value 0 is possible
                        // alongside the Failed -1 case.
                        return new IntResponse { Status = ResponseStatus.Successful, value = Convert.ToInt32(HttpHelper.GetText(response)) };
                    }
                    else
                    {
                        return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
                    }
                }
            }
            catch (Exception)
            {

                return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Update the login count of user
        /// </summary>
        public IntResponse UpdateLoginCount(int pwUserId, int LoginCount)
        {
            // Sends PCModule.RENTANO as the module id where most methods here pass keys.Moduleid.
            // Unlike UpdateLoginTime, there is no InvokeDisposer call after the request.
            try
            {
                string statusDescription = string.Empty;
                var args = new Dictionary<string, string>();
                args.Add("pwUserId", pwUserId.ToString());
                // LoginCount is sent as given; no range check is done here, so zero and negative
                // counts go to the service unchanged.
                args.Add("LoginCount", LoginCount.ToString());
                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/FeedBack/UpdateLoginCount", "POST", null, args, null, out statusDescription, (int)PCModule.RENTANO, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusDescription))
                    {
                        return new IntResponse { Status = ResponseStatus.Successful, value = Convert.ToInt32(HttpHelper.GetText(response)) };
                    }
                    else
                    {
                        return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
                    }
                }
            }
            catch (Exception)
            {

                return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
            }
        }

        /// <summary>
        /// Get the login count of user
        /// </summary>
        public int GetLoginCount(int pwUserId)
        {
            // Returns the service's count, or 0 when statusDescription is set, the body is empty,
            // or conversion fails; callers cannot tell a failure from a count of 0.
            try
            {
                int result = 0;
                string statusDescription;
                var args = new Dictionary<string, string>();
                args.Add("pwUserId", pwUserId.ToString());
                // Like UpdateLoginCount, this call passes PCModule.RENTANO rather than
                // keys.Moduleid.
                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/FeedBack/GetLoginCount", "GET", null, args, null, out statusDescription, (int)PCModule.RENTANO, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusDescription))
                    {
                        string ss = HttpHelper.GetText(response);
                        // An empty body leaves result at 0 instead of passing an empty string to
                        // Convert.ToInt32, which would throw FormatException.
                        if (!string.IsNullOrEmpty(ss))
                        {
                            result = Convert.ToInt32(ss);
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {

                // The trace label here is Authenticator.GetLoginCount rather than the
                // JaldeRioWebApi prefix used elsewhere in this file.
                LogManager.Trace("Authenticator.GetLoginCount", TraceCategoryType.WARNING, ex.ToString());
                return 0;
            }
        }
        #endregion

        /// <summary>
        /// Posts the feedback as JSON with PWUserID as an argument. Returns Successful with the
        /// service's integer, or Failed with -1 on an unsuccessful status or any exception.
        /// </summary>
        public IntResponse SaveFeedBack(FeedBackSend FeedbackDetails, int PWUserID)
        {
            try
            {
                string statusDescription = string.Empty;
                // Serialization runs inside the try here, so a serialization failure becomes
                // Failed with -1 rather than escaping, unlike SendSupportLink.
                string json = JsonConvert.SerializeObject(FeedbackDetails);
                Dictionary<string, string> args = new Dictionary<string, string>();
                args.Add("PWUserID", PWUserID.ToString());
                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/FeedBack/SaveFeedBack", "POST", json, args, null, out statusDescription, (int)keys.Moduleid, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(statusDescription))
                    {
                        return new IntResponse { Status = ResponseStatus.Successful, value = Convert.ToInt32(HttpHelper.GetText(response)) };
                    }
                    else
                    {
                        return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
                    }
                }
            }
            catch (Exception)
            {

                return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public FeedBackSend GetFeedBackDetails(int PWUserID)
        {
            // Starts as an empty FeedBackSend, so a non-empty statusDescription returns an empty
            // object, while an exception returns null.
            FeedBackSend Feedbackdetails = new FeedBackSend();
            string statusDescription;
            var args = new Dictionary<string, string>();
            try
            {
                args.Add("PWUserID", PWUserID.ToString());
                using (HttpWebResponse response = new HttpHelper(keys.Logapplicaitonkey, "").InvokeService("/FeedBack/GetFeedBackDetails", "GET", null, args, null, out statusDescription, (int)keys.Moduleid, true, ExternalAPIs.CollaborationAPI))
                {

                    if (string.IsNullOrEmpty(statusDescription))
                    {
                        // The parsed body replaces the empty object; a JSON body of null makes the
                        // method return null even on success.
                        Feedbackdetails = JsonConvert.DeserializeObject<FeedBackSend>(HttpHelper.GetText(response));
                    }
                    return Feedbackdetails;

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetFeedBackDetails", TraceCategoryType.WARNING, ex.ToString());
                return null;
            }

        }
        #endregion
    }
}
