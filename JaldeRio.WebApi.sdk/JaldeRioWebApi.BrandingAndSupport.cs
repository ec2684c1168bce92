/*
 * Forwards account branding, login themes, support-link sessions, feedback and login tracking, and
 * document rotation or page queueing to the collaboration service. Each method builds its own
 * query and header dictionaries from its arguments, sometimes serializes an entity to JSON for the
 * body, and makes one call through a new HttpHelper(3, "").InvokeService aimed at
 * ExternalAPIs.CollaborationAPI. The response is disposed by a using block, and the method reads
 * either the status code or the body text from HttpHelper.GetText. Most methods treat an empty out
 * string from InvokeService as success and read the body only then. Exceptions inside the try
 * blocks are caught and turned into false, null, 0 or a Failed IntResponse, so callers must check
 * those values rather than catch errors.
 */
using System;
using System.Collections.Generic;
using JaldeRio.WebApi.sdk.Entities;
using JaldeRio.WebApi.sdk.Common;
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;


namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        /// <summary>
        /// Posts the branding entity as JSON to /AccountBranding/Set, with operation as a query
        /// value and a ServerToken header. Returns true only when the response status is 200; any
        /// other status, or an exception inside the try, leaves false.
        /// </summary>
        public bool SaveCustomURLSetting(AccountBranding accountbranding,int PWUserID, int pcModuleId, int operation = 0)
        {
            string responseResult = string.Empty;
            string strContent = string.Empty;
            string pserverToken = string.Empty;
            // Starts false so any path that does not reach the status check, including the catch,
            // returns false.
            bool result = false;
            try
            {
                Dictionary<string, string> Header = new Dictionary<string, string>();
                Dictionary<string, string> Parameters = new Dictionary<string, string>();
                // The token is derived only for a positive user id; for zero or a negative id it
                // stays at its empty start value.
                if (PWUserID > 0)
                {
                    pserverToken = Utility.MD5Encryption(PWUserID.ToString(), Utility.EncryptionKey.LOG);
                }
                // The header is added on every call, whether or not a token was computed above.
                Header.Add("ServerToken", pserverToken);
                // operation defaults to 0, so callers that omit it send "0" in the query.
                Parameters.Add("operation", operation.ToString());
                // The whole branding object goes into the body using Newtonsoft's default
                // settings.
                strContent = JsonConvert.SerializeObject(accountbranding);
                // The out string is not consulted here; success is judged only by the status code
                // checked below.
                using (var responseMessage = new HttpHelper(3, "").InvokeService("/AccountBranding/Set", "POST", strContent, Parameters, Header, out responseResult, 2, true, ExternalAPIs.CollaborationAPI))
                {                    
                    if (responseMessage.StatusCode == HttpStatusCode.OK)
                    {
                        result = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so the caller sees only the false return.
                LogManager.Trace("SaveCustomSettings:Error:", ex);
                
            }
            return result;
        }

        /// <summary>
        /// Posts a theme request as JSON to /AccountsBrandingThemeRequest/Create and returns true
        /// only when the service answers 200 with a body that parses as a positive integer.
        /// </summary>
        public bool SaveLoginTheme(AccountsBrandingThemeRequest themeRequestInfo)
        {
            #region Variabls Initializations

            string ThemeImageName = string.Empty;
            string responseResult = string.Empty;
            string pserverToken = string.Empty;
            bool result = false;
            // int.TryParse below always overwrites ID, setting it to 0 when parsing fails, so the
            // -1 start value never reaches the positive-id check.
            int ID = -1;

            #endregion

            try
            {
                // A null request makes no call and returns false.
                if (themeRequestInfo != null)
                {
                    Dictionary<string, string> Header = new Dictionary<string, string>();
                    // Unlike SaveCustomURLSetting, the ServerToken header is added only when the
                    // user id is positive; otherwise the request goes out with no headers.
                    if (themeRequestInfo.PWUserID > 0)
                    {
                        pserverToken = Utility.MD5Encryption(themeRequestInfo.PWUserID.ToString(), Utility.EncryptionKey.LOG);
                        Header.Add("ServerToken", pserverToken);
                    }
                    
                    // PWUserID travels inside the serialized body as well as, when positive, in
                    // the derived header.
                    string strContent = JsonConvert.SerializeObject(themeRequestInfo);
                    // No query parameters are sent; the request carries only the JSON body and the
                    // header dictionary.
                    using (var responseMessage = new HttpHelper(3, "").InvokeService("/AccountsBrandingThemeRequest/Create", "POST", strContent,null, Header, out responseResult, 2, true, ExternalAPIs.CollaborationAPI))
                    {
                        if (responseMessage.StatusCode == HttpStatusCode.OK)
                        {
                            // The body text replaces whatever InvokeService wrote into the out
                            // string, so only the body decides the result.
                            responseResult = HttpHelper.GetText(responseMessage);
                            // For example a body of "17" gives ID 17 and true; "0" or "abc" gives
                            // false because ID is 0 after TryParse.
                            if (!string.IsNullOrEmpty(responseResult) && int.TryParse(responseResult, out ID) && ID >0)
                            {
                                result = true;
                            }
                        }
                    }
                 
                }
            }
            catch (Exception et)
            {
                // Logged and swallowed, so the caller sees false.
                LogManager.Trace("Failed SaveCustomTheme::", et);
                
            }
            return result;
        }

        /// <summary>
        /// Fetches the theme request for the user's token with a GET and deserializes the body into
        /// an AccountsBrandingThemeRequest.
        /// </summary>
        public AccountsBrandingThemeRequest GetAccountRequestedTheme(int PWUserID)
        {
            string responseResult = string.Empty;
            string pserverToken = string.Empty;

            // This empty instance is what the caller gets if the call or the deserialization
            // throws before it is replaced.
            AccountsBrandingThemeRequest themeRequestInfo = new AccountsBrandingThemeRequest();

            try
            {
                Dictionary<string, string> Header = new Dictionary<string, string>();
                if (PWUserID > 0)
                {
                    pserverToken = Utility.MD5Encryption(PWUserID.ToString(), Utility.EncryptionKey.LOG);
                }
                // As in SaveCustomURLSetting, the header is always present, carrying an empty
                // value for a non-positive id.
                Header.Add("ServerToken", pserverToken);
                // GET with an empty body and no query parameters; the user is identified only by
                // the header.
                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/AccountsBrandingThemeRequest/GetRequestedTheme", "GET", "", null, Header, out responseResult, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Neither the status code nor the out string is checked; the body is
                    // deserialized as it comes, and a body that does not fit the type throws into
                    // the catch below.
                    themeRequestInfo = JsonConvert.DeserializeObject<AccountsBrandingThemeRequest>(HttpHelper.GetText(responseMessage));
                }
                 
            }
            catch (Exception et)
            {
                LogManager.Trace("JaldeRioWebApi:GetAccountRequestedTheme", et);

            }
            return themeRequestInfo;
        }


        /// <summary>
        /// Asks /link/GetCommonLoginRedirectLink for a redirect target and returns it as plain text
        /// with quote and backslash characters removed.
        /// </summary>
        public string NavigateToCommonLandingPage(string TokenKey)
        {
            string responseResult = string.Empty;
            string pserverToken = string.Empty;
            try
            {
                Dictionary<string, string> Parameters = new Dictionary<string, string>();
                // A null or empty token is left out of the query, while appCode "3" is sent on
                // every call.
                if (!string.IsNullOrEmpty(TokenKey))
                {
                    Parameters.Add("token", TokenKey);
                }
                Parameters.Add("appCode", "3");
                // No headers are sent; the out argument is written into pserverToken, and the
                // result is taken from the body instead.
                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/link/GetCommonLoginRedirectLink", "GET", string.Empty, Parameters, null, out pserverToken, 2, true, ExternalAPIs.CollaborationAPI))
                {
                     responseResult = HttpHelper.GetText(responseMessage);
                }
               
                // The body is only cleaned when non-empty; on an exception before this point the
                // empty start value is returned.
                if (responseResult != string.Empty)
                {
                    // Strips the JSON string quoting, e.g. a body of "a\/b" wrapped in quotes
                    // becomes a/b.
                    responseResult = responseResult.Replace("\"", "").Replace("\\", "");
                }
            }
            catch (Exception et)
            {
                LogManager.Trace("JaldeRioWebApi:NavigateToCommonLandingPage:", et);
            }
            return responseResult;

        }

        /// <summary>
        /// MPWMC-1580: method to create the master key used for identifying this session
        /// </summary>
        /// <param name="pwuserId"></param>
        /// <param name="PWAccountID"></param>
        /// <returns></returns>
        public SupportLinkDetails CreateSupportLink(int pwuserId, int PWAccountID)
        {
            // The caller can receive three shapes: populated details on success, this blank
            // instance when the out string reports a problem, or null when an exception is caught.
            SupportLinkDetails supportkeyDetails = new SupportLinkDetails();
            string responseResult;
            Dictionary<string, string> Parameters = new Dictionary<string, string>();
            
                
                try
                {

                // Both ids go into the query string of a GET with no body or headers.
                Parameters.Add("pwuserId", pwuserId.ToString());
                Parameters.Add("PWAccountID", PWAccountID.ToString());
                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/Support/CreateSupportLink", "GET", null, Parameters, null, out responseResult, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // An empty out string is taken to mean the call succeeded, and only then is
                    // the body deserialized.
                    if (string.IsNullOrEmpty(responseResult))
                    {
                        supportkeyDetails = JsonConvert.DeserializeObject<SupportLinkDetails>(HttpHelper.GetText(responseMessage));
                    }
                // Reached with the blank instance whenever the out string was non-empty.
                return supportkeyDetails;
            }
                }
                catch (Exception ex)
                {
                LogManager.Trace("JaldeRioWebApi.CreateSupportLink", TraceCategoryType.ERROR, new string[]
                    {
                        ex.ToString()
                    });

                    // Null, not the blank instance, marks a thrown exception, so callers need to
                    // test for both.
                    return null;
                }

                
            }

        /// <summary>
        /// MPWMC-1580: method to send the login link with expiry datetime
        /// </summary>
        /// <param name="SupportKey"></param>
        /// <param name="AllocatedHours"></param>
        /// <param name="AllocatedMinutes"></param>
        /// <param name="CreateByPWAAccountID"></param>
        /// <param name="objSupportLinkEntity"></param>
        /// <returns></returns>
        public int SendSupportLink(string SupportKey, double AllocatedHours, double AllocatedMinutes, int CreateByPWAAccountID, SupportLinkEntity objSupportLinkEntity)
        {
            int lastUpdatedId = 0;
            string responseResult;
            // Serialization happens before the try, so an exception from it reaches the caller
            // instead of being logged.
            string strContent = JsonConvert.SerializeObject(objSupportLinkEntity);
        Dictionary<string, string> Parameters = new Dictionary<string, string>();
            try
            {
                // A null SupportKey throws here, inside the try, and ends in the catch returning
                // 0.
                Parameters.Add("SendLinkKey", SupportKey.ToString());
            // Both doubles are formatted with the current culture, so 1.5 may be sent as "1,5" on
            // some machines.
            Parameters.Add("AllocatedHours", AllocatedHours.ToString());
            Parameters.Add("AllocatedMinutes", AllocatedMinutes.ToString());
            Parameters.Add("CreateByPWAAccountID", CreateByPWAAccountID.ToString());
                // POST carrying the serialized entity as body plus the key, durations and creator
                // id as query values.
                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/Support/SendSupportLink", "POST", strContent, Parameters, null, out responseResult, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseResult))
                    {
                        // The body must be an integer string: "42" yields 42, while a non-numeric
                        // body throws FormatException and the catch returns 0.
                        lastUpdatedId = Convert.ToInt32(HttpHelper.GetText(responseMessage));
                        
                    }
                    // Returns 0 when the out string was non-empty, so 0 covers both failure and a
                    // server reply of 0.
                    return lastUpdatedId;
                }
                }
                catch (Exception ex)
                {
                LogManager.Trace("JaldeRioWebApi.SendSupportLink", TraceCategoryType.ERROR, new string[]
                    {
                        ex.ToString()
                    });
                    return 0;
                }

                
            }

        /// <summary>
        /// MPWMC-1580: to get session link by user id
        /// </summary>
        /// <param name="pwUserId"></param>
        /// <returns></returns>
        public SupportLinkDetails GetSupportLinkByUserId(int pwUserId)
        {
            // Same flow as CreateSupportLink: populated details on success, a blank instance when
            // the out string is non-empty, null on exception.
            SupportLinkDetails supportkeyDetails = new SupportLinkDetails();
            string responseResult;
            Dictionary<string, string> Parameters = new Dictionary<string, string>();
       
                try
                {

                // The user id is the only query value of this GET.
                Parameters.Add("pwUserId", pwUserId.ToString());
                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/Support/GetSupportLinkByUserId", "GET", null, Parameters, null, out responseResult, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseResult))
                    {
                        supportkeyDetails = JsonConvert.DeserializeObject<SupportLinkDetails>(HttpHelper.GetText(responseMessage));
                    }
                    return supportkeyDetails;
                }
                }
                catch (Exception ex)
                {
                LogManager.Trace("JaldeRioWebApi.GetSupportLinkByUserId", TraceCategoryType.ERROR, new string[]
                    {
                        ex.ToString()
                    });

                    return null;
                }

                
            }

        /// <summary>
        /// MPWMC-1580: to get the support description for a user
        /// </summary>
        /// <param name="pwUserId"></param>
        /// <returns></returns>
        public SupportLinkDetails GetSupportDesc(int pwUserId)
        {
            // Identical in shape to GetSupportLinkByUserId, but calls /Support/GetSupportDesc; the
            // result type is the same SupportLinkDetails.
            SupportLinkDetails supportkeyDetails = new SupportLinkDetails();
            string responseResult;
            Dictionary<string, string> Parameters = new Dictionary<string, string>();
       
                try
                {

                Parameters.Add("pwUserId", pwUserId.ToString());
                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/Support/GetSupportDesc", "GET", null, Parameters, null, out responseResult, 2, true, ExternalAPIs.CollaborationAPI))
               {
                    if (string.IsNullOrEmpty(responseResult))
                    {
                        supportkeyDetails = JsonConvert.DeserializeObject<SupportLinkDetails>(HttpHelper.GetText(responseMessage));
                    }
                    return supportkeyDetails;
                }
                }
                catch (Exception ex)
                {
                LogManager.Trace("JaldeRioWebApi.GetSupportDesc", TraceCategoryType.ERROR, new string[]
                    {
                        ex.ToString()
                    });

                    return null;
                }

                
            }

        /// <summary>
        /// MPWMC-1580: to get single user for single session based on supportlinkkey, support user id, Accountid
        /// </summary>
        /// <param name="SupportLinkKey"></param>
        /// <returns></returns>
        public SupportLinkDetails GetSupportLinkByKey(string SupportLinkKey)
        {
            // Looks up details by the key string; the same three outcomes apply: populated, blank
            // instance, or null on exception.
            SupportLinkDetails supportkeyDetails = new SupportLinkDetails();
            string responseResult;
            Dictionary<string, string> Parameters = new Dictionary<string, string>();
            try
            {

                // The key is passed unchanged into the query.
                Parameters.Add("SupportLinkKey", SupportLinkKey);
                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/Support/GetSupportLinkByKey", "GET", null, Parameters, null, out responseResult, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseResult))
                    {
                        supportkeyDetails = JsonConvert.DeserializeObject<SupportLinkDetails>(HttpHelper.GetText(responseMessage));
                        
                    }
                    return supportkeyDetails;
                }
                
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSupportLinkByUserId", TraceCategoryType.ERROR, new string[]
                    {
                        ex.ToString()
                    });
                return null;
            }
        }

        /// <summary>
        /// MPWMC-1580: method to stop login link with expiry datetime
        /// </summary>
        /// <param name="SupportKey"></param>
        /// <param name="ExpiryDatetime"></param>
        /// <returns></returns>
        public int StopSendLinkAcccess(string SupportKey, DateTime ExpiryDatetime)
        {
            // Sends the key and an expiry time to /Support/StopSendLinkAcccess as a GET and
            // returns the integer the service replies with, or 0 on failure.
            int lastUpdatedId = 0;
            string responseResult;
            Dictionary<string, string> Parameters = new Dictionary<string, string>();
       
                try
                {
                Parameters.Add("SendLinkKey", SupportKey.ToString());
                // DateTime.ToString() uses the current culture's default pattern, so the text the
                // service receives depends on the machine's culture settings.
                Parameters.Add("ExpiryDatetime", ExpiryDatetime.ToString());
                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/Support/StopSendLinkAcccess", "GET", null, Parameters, null, out responseResult, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseResult))
                    {
                        // Same integer parsing as SendSupportLink: a non-numeric body throws and
                        // the catch returns 0.
                        lastUpdatedId = Convert.ToInt32(HttpHelper.GetText(responseMessage));

                    }
                    return lastUpdatedId;
                }
                
                }
                catch (Exception ex)
                {
                LogManager.Trace("JaldeRioWebApi.StopSendLinkAcccess", TraceCategoryType.ERROR, new string[]
                    {
                        ex.ToString()
                    });


                    return 0;
                }
            }

        /// <summary>
        /// API method for create support client map detail
        /// MPWMC-1580
        /// </summary>
        public int CreateSupportClientUserMap(SupportClientUserMap objSupportClientUserMap)
        {
            int lastUpdatedId = 0;
            string responseResult;
            // Serialization is outside the try, so a failure there reaches the caller rather than
            // returning 0.
            string strContent = JsonConvert.SerializeObject(objSupportClientUserMap);
            Dictionary<string, string> Parameters = new Dictionary<string, string>();
            try
            {
                // POST with only the JSON body; no query parameters or headers are passed.
                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/Support/CreateSupportClientUserMap", "POST", strContent, null, null, out responseResult, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseResult))
                    {
                        // The body must be an integer string; anything else throws and the catch
                        // returns 0.
                        lastUpdatedId = Convert.ToInt32(HttpHelper.GetText(responseMessage));

                    }
                    return lastUpdatedId;
                }
                }
                catch (Exception ex)
                {
                LogManager.Trace("JaldeRioWebApi.CreateSupportClientUserMap", TraceCategoryType.ERROR, new string[]
                    {
                        ex.ToString()
                    });

                    return 0;
                }
            }

        /// <summary>
        /// API method for Update support client map detail
        /// MPWMC-1580
        /// </summary>
        public int UpdateSupportClientUserMap(SupportClientUserMap objSupportClientUserMap)
        {
            int lastUpdatedId = 0;
            string responseResult;
            // Same body, flow and result rules as CreateSupportClientUserMap; only the endpoint
            // differs.
            string strContent = JsonConvert.SerializeObject(objSupportClientUserMap);
            Dictionary<string, string> Parameters = new Dictionary<string, string>();
            try
            {
                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/Support/UpdateSupportClientUserMap", "POST", strContent, null, null, out responseResult, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseResult))
                    {
                        // A non-numeric body throws here and the catch returns 0.
                        lastUpdatedId = Convert.ToInt32(HttpHelper.GetText(responseMessage));

                    }
                    return lastUpdatedId;
                }
                }
                catch (Exception ex)
                {
                LogManager.Trace("JaldeRioWebApi.UpdateSupportClientUserMap", TraceCategoryType.ERROR, new string[]
                    {
                        ex.ToString()
                    });

                    return 0;
                }
            }

        /// <summary>
        /// Update last login time
        /// </summary>
        /// <param name="PWAccountID"></param>
        /// <param name="PWUserID"></param>
        /// <returns></returns>
        public IntResponse UpdateLoginTime(int PWAccountID, int PWUserID)
        {
            // Everything, including the dictionary setup, sits inside the try, so any failure
            // becomes a Failed response with value -1.
            try
            {
                string responseResult = string.Empty;
                
                Dictionary<string, string> Parameters = new Dictionary<string, string>();
                Parameters.Add("PWAccountID", PWAccountID.ToString());
                Parameters.Add("PWUserID", PWUserID.ToString());
                // POST with the two ids as query values and no body.
                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/FeedBack/UpdateLoginTime", "POST", null, Parameters, null, out responseResult, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseResult))
                    {
                        // Successful carries the integer parsed from the body; a non-numeric body
                        // throws and falls to the catch.
                        return new IntResponse
                        {
                            Status = JaldeRio.WebApi.sdk.Entities.ResponseStatus.Successful,


                            value = Convert.ToInt32(HttpHelper.GetText(responseMessage))
                        };
                    }
                    else
                    {
                        // A non-empty out string yields Failed with value -1, the same shape as an
                        // exception.
                        return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
                    }
                }
            }
            catch (Exception)
            {
                // The exception is not logged; the finally block below then calls InvokeDisposer
                // on every path, including after each return.
                return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Posts the user id to /FeedBack/UpdateUserActivatedDate and wraps the integer reply in an
        /// IntResponse, using the same Successful and Failed -1 rules and finally block as
        /// UpdateLoginTime.
        /// </summary>
        public IntResponse UpdateUserActivatedDate(int PWUserID)
        {
            try
            {
                string responseResult = string.Empty;
                Dictionary<string, string> Parameters = new Dictionary<string, string>();
                Parameters.Add("PWUserID", PWUserID.ToString());
                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/FeedBack/UpdateUserActivatedDate", "POST", null, Parameters, null, out responseResult, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseResult))
                    {
                        return new IntResponse
                        {
                            Status = JaldeRio.WebApi.sdk.Entities.ResponseStatus.Successful,


                            value = Convert.ToInt32(HttpHelper.GetText(responseMessage))
                        };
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
            finally { InvokeDisposer(); }
        }
        /// <summary>
        /// Update login count
        /// </summary>
        /// <param name="pwUserId"></param>
        /// <param name="LoginCount"></param>
        /// <returns></returns>
        public IntResponse UpdateLoginCount(int pwUserId, int LoginCount)
        {
            try
            {
                
                string responseResult = string.Empty;
                Dictionary<string, string> Parameters = new Dictionary<string, string>();
                Parameters.Add("pwUserId", pwUserId.ToString());
                Parameters.Add("LoginCount", LoginCount.ToString());
                // Passes (int)PCModule.RENTANO where the neighbouring calls pass 2.
                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/FeedBack/UpdateLoginCount", "POST", null, Parameters, null, out responseResult, (int)PCModule.RENTANO, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseResult))
                    {
                        // Successful carries the parsed body; a non-numeric body throws into the
                        // catch and yields Failed with value -1.
                        return new IntResponse
                        {
                            Status = JaldeRio.WebApi.sdk.Entities.ResponseStatus.Successful,
                            value = Convert.ToInt32(HttpHelper.GetText(responseMessage))
                        };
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
        /// Get login count
        /// </summary>
        /// <param name="pwUserId"></param>
        /// <returns></returns>
        public int GetLoginCount(int pwUserId)
        {
            // Returns the login count as a plain int, with 0 for an error, an empty body or an
            // exception.
            try
            {
                var result = 0;
                string responseResult = string.Empty;
                Dictionary<string, string> Parameters = new Dictionary<string, string>();
                Parameters.Add("pwUserId", pwUserId.ToString());
                // Uses the same (int)PCModule.RENTANO argument as UpdateLoginCount.
                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/FeedBack/GetLoginCount", "GET", null, Parameters, null, out responseResult, (int)PCModule.RENTANO, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseResult))
                    {
                        var loginCount = HttpHelper.GetText(responseMessage);
                        // Guards against an empty body, which Convert.ToInt32 would reject with a
                        // FormatException; for example "5" yields 5 and "" yields 0.
                        if (!string.IsNullOrEmpty(loginCount))
                        {
                            result = Convert.ToInt32(loginCount);
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                LogManager.Trace("Authenticator.GetLoginCount", TraceCategoryType.ERROR, new string[]
                    {
                        ex.ToString()
                    });
                // Returns 0 after logging, so a failure cannot be told apart from a real count of
                // 0.
                return 0;
            }
        }

        /// <summary>
        /// Save feedback
        /// </summary>
        /// <param name="FeedbackDetails"></param>
        /// <param name="PWUserID"></param>
        /// <returns></returns>
        public IntResponse SaveFeedBack(FeedBackSend FeedbackDetails, int PWUserID)
        {
            try
            {
                string responseResult = string.Empty;
                // Here serialization is inside the try, so a failure while serializing also ends
                // as Failed with value -1.
                string strContent = JsonConvert.SerializeObject(FeedbackDetails);
                Dictionary<string, string> Parameters = new Dictionary<string, string>();
                Parameters.Add("PWUserID", PWUserID.ToString());
                // POST with the feedback as JSON body and the user id as the only query value.
                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/FeedBack/SaveFeedBack", "POST", strContent, Parameters, null, out responseResult, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseResult))
                    {
                        // Successful carries the integer from the body; a non-numeric body throws
                        // into the catch.
                        return new IntResponse
                        {
                            Status = JaldeRio.WebApi.sdk.Entities.ResponseStatus.Successful,


                            value = Convert.ToInt32(HttpHelper.GetText(responseMessage))
                        };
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
            finally { InvokeDisposer(); }
        }
        /// <summary>
        /// get feedback
        /// </summary>
        /// <param name="PWUserID"></param>
        /// <returns></returns>
        public FeedBackSend GetFeedBackDetails(int PWUserID)
        {
            // Returned unchanged when the out string is non-empty, so callers get a blank object
            // rather than null in that case.
            FeedBackSend feedback = new FeedBackSend();
            string responseResult;
            Dictionary<string, string> Parameters = new Dictionary<string, string>();
            try
            {
                
                Parameters.Add("PWUserID", PWUserID.ToString());
                // GET with the user id in the query and no body.
                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/FeedBack/GetFeedBackDetails", "GET", null, Parameters, null, out responseResult, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseResult))
                    {
                        // Deserialized only when the out string is empty.
                        feedback = JsonConvert.DeserializeObject<FeedBackSend>(HttpHelper.GetText(responseMessage));

                    }
                    return feedback;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetFeedBackDetails", TraceCategoryType.ERROR, new string[]
                    {
                        ex.ToString()
                    });

                // Null marks a thrown exception, distinct from the blank object above.
                return null;
            }
        }

        /// <summary>
        /// Get user activated date
        /// </summary>
        /// <param name="PWUserID"></param>
        /// <returns></returns>
        public Account GetUserActivatedDate(int PWUserID)
        {
            // Same pattern as GetFeedBackDetails, but deserializes an Account: populated on
            // success, blank when the out string is non-empty, null on exception.
            Account account = new Account();
            string responseResult;
            Dictionary<string, string> Parameters = new Dictionary<string, string>();
            try
            {
                Parameters.Add("PWUserID", PWUserID.ToString());
                // GET with the user id as the only query value.
                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/FeedBack/GetUserActivatedDate", "GET", null, Parameters, null, out responseResult, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseResult))
                    {
                        account = JsonConvert.DeserializeObject<Account>(HttpHelper.GetText(responseMessage));

                    }
                    return account;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSupportLinkByUserId", TraceCategoryType.ERROR, new string[]
                    {
                        ex.ToString()
                    });

                return null;
            }
        }

        /// <summary>
        /// Queues a rotation of a published document revision and reports Successful only when the
        /// service reports no error and replies with exactly 1.
        /// </summary>
        public IntResponse RotatePublishedDocument(int pinProjectId, int docRevId, int docRefRevId, int docPrevAngle,int rotationAngle,int currentPage,int endPage,bool rotateAllPages)
        {
            string responseResult;
            Dictionary<string, string> Parameters = new Dictionary<string, string>();
            try
            {
                Dictionary<string, string> Headers = new Dictionary<string, string>();
                // The header receives the id as plain text, while the query copies below go
                // through ExtensionClass.EncriptInt.
                addPinProjectIDToHeader(Headers, "pinProjectId", pinProjectId.ToString());
                // Only the three ids are passed through EncriptInt; angles and page numbers are
                // sent as plain decimal text.
                Parameters.Add("pinProjectId",JaldeRio.WebApi.sdk.Common.ExtensionClass.EncriptInt(pinProjectId));
                Parameters.Add("docRevId", JaldeRio.WebApi.sdk.Common.ExtensionClass.EncriptInt(docRevId));
                Parameters.Add("docRefRevId", JaldeRio.WebApi.sdk.Common.ExtensionClass.EncriptInt(docRefRevId));
                Parameters.Add("rotation",rotationAngle.ToString());
                Parameters.Add("currentPage", currentPage.ToString());
                Parameters.Add("endPage", endPage.ToString());
                // Written out explicitly because bool.ToString() would give "True" or "False" with
                // a capital letter.
                Parameters.Add("rotateAllPages", rotateAllPages ? "true" : "false");
                Parameters.Add("docPrevAngle", docPrevAngle.ToString());

                // POST with no body; all inputs travel in the query and header.
                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/ProjectDocumentRevision/QueueDocumentForRotate", "POST", null, Parameters, Headers, out responseResult, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Deserialized before the status is worked out, so a body that is not an
                    // integer throws and lands in the catch.
                    var returnResult = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(responseMessage));

                    // For example an empty out string and body 1 give Successful with value 1;
                    // body 0 gives Failed with Error null; a non-empty out string gives Failed
                    // with an Exception carrying that text.
                    return new IntResponse
                    {
                        Status = (string.IsNullOrEmpty(responseResult) && returnResult == 1) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseResult) ? (Exception)null : new Exception(responseResult),
                        value = returnResult
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.RotatePublishedDocument", TraceCategoryType.ERROR, new string[]
                    {
                        ex.ToString()
                    });

                // The catch sets only Status, leaving value and Error unset.
                return new IntResponse
                {
                    Status = ResponseStatus.Failed,
                };
            }
        }

        /// <summary>
        /// Asks the service to queue one page for viewing ahead of others, with the same id
        /// encoding and success rule as RotatePublishedDocument.
        /// </summary>
        public IntResponse QueuePageForViewWithPriority(int pinProjectId, int docRevId, int docRefRevId, int currentPage)
        {
            string responseResult;
            Dictionary<string, string> Parameters = new Dictionary<string, string>();
            try
            {
                Dictionary<string, string> Headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(Headers, "pinProjectId", pinProjectId.ToString());
                Parameters.Add("pinProjectId", JaldeRio.WebApi.sdk.Common.ExtensionClass.EncriptInt(pinProjectId));
                Parameters.Add("docRevId", JaldeRio.WebApi.sdk.Common.ExtensionClass.EncriptInt(docRevId));
                Parameters.Add("docRefRevId", JaldeRio.WebApi.sdk.Common.ExtensionClass.EncriptInt(docRefRevId));
                // The page number is sent as plain text; only the ids are encoded.
                Parameters.Add("currentPage", currentPage.ToString());

                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/ProjectDocumentRevision/QueuePageForViewWithPriority", "POST", null, Parameters, Headers, out responseResult, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // A body that is not an integer throws here and ends in the catch below.
                    var returnResult = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(responseMessage));

                    // Successful needs both an empty out string and a reply of exactly 1; any
                    // other reply, e.g. 0, gives Failed with value 0.
                    return new IntResponse
                    {
                        Status = (string.IsNullOrEmpty(responseResult) && returnResult == 1) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseResult) ? (Exception)null : new Exception(responseResult),
                        value = returnResult
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.RotatePublishedDocument", TraceCategoryType.ERROR, new string[]
                    {
                        ex.ToString()
                    });

                // As in RotatePublishedDocument, only Status is set on an exception.
                return new IntResponse
                {
                    Status = ResponseStatus.Failed,
                };
            }
        }

        /// <summary>
        /// Asks whether a document revision has finished processing and returns the service's
        /// integer reply in value.
        /// </summary>
        public IntResponse IsDocFullyProcessed(int pinProjectId, int docRevId)
        {
            string responseResult;
            Dictionary<string, string> Parameters = new Dictionary<string, string>();
            try
            {
                Dictionary<string, string> Headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(Headers, "pinProjectId", pinProjectId.ToString());
                Parameters.Add("pinProjectId", JaldeRio.WebApi.sdk.Common.ExtensionClass.EncriptInt(pinProjectId));
                Parameters.Add("docRevId", JaldeRio.WebApi.sdk.Common.ExtensionClass.EncriptInt(docRevId));

                // Uses POST with query values only, like the two queueing methods above.
                using (HttpWebResponse responseMessage = new HttpHelper(3, "").InvokeService("/ProjectDocumentRevision/IsDocFullyProcessed", "POST", null, Parameters, Headers, out responseResult, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    var returnResult = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(responseMessage));

                    // Unlike the two methods above, Status depends only on the out string, so any
                    // integer reply counts as Successful and the caller must read value for the
                    // answer.
                    return new IntResponse
                    {
                        Status = (string.IsNullOrEmpty(responseResult)) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(responseResult) ? (Exception)null : new Exception(responseResult),
                        value = returnResult
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.RotatePublishedDocument", TraceCategoryType.ERROR, new string[]
                    {
                        ex.ToString()
                    });

                // Only Status is set when an exception is caught, so value carries no answer in
                // that case.
                return new IntResponse
                {
                    Status = ResponseStatus.Failed,
                };
            }
        }
    }
}
