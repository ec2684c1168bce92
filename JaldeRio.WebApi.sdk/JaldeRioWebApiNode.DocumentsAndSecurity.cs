/*
 * Wraps calls to the collaboration API for user activation dates, queueing document rotation and
 * page processing, checking whether processing is done, password security questions and answers,
 * password policy, PIN changes, import/export status and the feedback "ask me later" choice. Each
 * method fills a dictionary of query parameters (and sometimes headers), calls
 * HttpHelper.InvokeService, which returns an HttpWebResponse plus an error string through its out
 * parameter, reads the body with HttpHelper.GetText, parses it with Json.NET and maps the result
 * into a response entity. Project-scoped calls put the project id in a header through
 * addPinProjectIDToHeader and pass ids through EncriptInt. Password and PIN calls instead send an
 * MD5Encryption of the user id as a ServerToken header. All methods except
 * GetImportExportListStatus catch exceptions, trace them and return a failed or default object.
 */
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Common;
using JaldeRio.WebApi.sdk.Entities;
using System;
using System.Collections.Generic;
using System.Net;

namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode
    {
        /// <summary>
        /// Sends PWUserID on a GET and has three outcomes: a parsed Account when err is empty, a
        /// blank Account when the service reports an error, and null when anything throws,
        /// including a body that Json.NET cannot parse. Callers must handle all three.
        /// </summary>
        public Account GetUserActivatedDate(int PWUserID)
        {
            // This empty instance is what comes back when err is set, so a service error can be
            // told apart from an exception, which returns null.
            Account _account = new Account();
            string err;
            Dictionary<string, string> queryParams = new Dictionary<string, string>();
            try
            {
                queryParams.Add("PWUserID", PWUserID.ToString());
                using (HttpWebResponse httpResponse = new HttpHelper(3, "").
                    InvokeService("/FeedBack/GetUserActivatedDate", "GET", null, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is only read and parsed when no error was reported.
                    if (string.IsNullOrEmpty(err))
                    {
                        _account = JsonConvert.DeserializeObject<Account>(HttpHelper.GetText(httpResponse));

                    }
                    return _account;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSupportLinkByUserId", TraceCategoryType.Platform, ex.ToString());
                // Returns null here, not the blank Account, so callers can tell an exception from
                // a reported service error.
                return null;
            }
        }

        #region Rotate Published Documnet

        /// <summary>
        /// Api to rotate the document
        /// </summary>
        /// <param name="pinProjectId"></param>
        /// <param name="docRevId"></param>
        /// <param name="docRefRevId"></param>
        /// <param name="docPrevAngle"></param>
        /// <param name="rotationAngle"></param>
        /// <param name="currentPage"></param>
        /// <param name="endPage"></param>
        /// <param name="rotateAllPages"></param>
        /// <returns></returns>
        public IntResponse RotatePublishedDocument(int pinProjectId, int docRevId, int docRefRevId, int docPrevAngle, int rotationAngle, int currentPage, int endPage, bool rotateAllPages)
        {
            // Queues a rotation request as a POST. Ids go through EncriptInt, while angles and
            // page numbers are sent as plain decimal strings. Status is OK only when err is empty
            // and the body parses to exactly 1. For example, a body of "0" with no error gives
            // Failed, a null Error and value 0.
            string err;
            Dictionary<string, string> queryParams = new Dictionary<string, string>();

            try
            {
                // The header gets the plain project id while the body gets the EncriptInt form, so
                // both are sent on every call.
                Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
                //Dalnotix-Project-Header
                addPinProjectIDToHeader(requestHeaders, "pinProjectId", pinProjectId.ToString());
                //Post Body
                queryParams.Add("pinProjectId", pinProjectId.EncriptInt());
                queryParams.Add("docRevId", docRevId.EncriptInt());
                queryParams.Add("docRefRevId", docRefRevId.EncriptInt());
                queryParams.Add("rotation", rotationAngle.ToString());
                queryParams.Add("currentPage", currentPage.ToString());
                queryParams.Add("endPage", endPage.ToString());
                // Lowercase literals are used because bool.ToString() would give "True" or
                // "False".
                queryParams.Add("rotateAllPages", rotateAllPages ? "true" : "false");
                //Added to get the rotation angle for JPEG files.
                queryParams.Add("docPrevAngle", docPrevAngle.ToString());
                using (HttpWebResponse httpResponse = new HttpHelper(3, "").
                    InvokeService("/ProjectDocumentRevision/QueueDocumentForRotate", "POST", null, queryParams, requestHeaders, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is parsed even when err is set. If that body is not a JSON integer,
                    // Json.NET throws and the catch below returns Failed with no Error and value
                    // 0.
                    var intResponse = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(httpResponse));

                    return new IntResponse
                    {

                        Status = string.IsNullOrEmpty(err) && intResponse == 1 ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(err) ? null : new Exception(err),
                        value = intResponse
                    };
                }


            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.RotatePublishedDocument", TraceCategoryType.Platform, ex.ToString());

                // Value stays at its default 0 and Error stays null, so the exception text exists
                // only in the trace log.
                return new IntResponse { Status = ResponseStatus.Failed };
            }
        }

        /// <summary>
        /// Request a specific page of a document be processed.
        /// </summary>
        /// <param name="pinProjectId"></param>
        /// <param name="docRevId"></param>
        /// <param name="docRefRevId"></param>
        /// <param name="currentPage"></param>
        /// <returns></returns>
        public IntResponse QueuePageForViewWithPriority(int pinProjectId, int docRevId, int docRefRevId, int currentPage)
        {
            // Asks the service to process one page ahead of others. It follows the same pattern as
            // RotatePublishedDocument with only the ids and currentPage, and Status is OK only for
            // no error and a parsed value of exactly 1.
            string err;
            Dictionary<string, string> queryParams = new Dictionary<string, string>();

            try
            {
                // The project id goes in the header in plain form and in the body through
                // EncriptInt.
                Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
                //Dalnotix-Project-Header
                addPinProjectIDToHeader(requestHeaders, "pinProjectId", pinProjectId.ToString());
                //Post Body
                queryParams.Add("pinProjectId", pinProjectId.EncriptInt());
                queryParams.Add("docRevId", docRevId.EncriptInt());
                queryParams.Add("docRefRevId", docRefRevId.EncriptInt());
                queryParams.Add("currentPage", currentPage.ToString());

                using (HttpWebResponse httpResponse = new HttpHelper(3, "").
                    InvokeService("/ProjectDocumentRevision/QueuePageForViewWithPriority", "POST", null, queryParams, requestHeaders, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Parsed regardless of err, so an error body that is not a JSON integer lands
                    // in the catch.
                    var intResponse = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(httpResponse));

                    return new IntResponse
                    {

                        Status = string.IsNullOrEmpty(err) && intResponse == 1 ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(err) ? null : new Exception(err),
                        value = intResponse
                    };
                }


            }
            catch (Exception ex)
            {
                // Failures here are traced under the RotatePublishedDocument name, so look for
                // that name in the logs.
                LogManager.Trace("JaldeRioWebApi.RotatePublishedDocument", TraceCategoryType.Platform, ex.ToString());

                return new IntResponse { Status = ResponseStatus.Failed };
            }
        }

        /// <summary>
        /// Check whether all pages are fully queued for rotation or processing.
        /// False implies more pages waiting to be queued.
        /// </summary>
        /// <param name="pinProjectId"></param>
        /// <param name="docRevId"></param>
        /// <returns></returns>
        public IntResponse IsDocFullyProcessed(int pinProjectId, int docRevId)
        {
            // Unlike the two calls above, Status here reflects only whether err is empty, and the
            // answer itself is in value. For example, no error and a body of "0" give Status OK
            // with value 0, meaning pages are still waiting, so callers must read value and not
            // Status.
            string err;
            Dictionary<string, string> queryParams = new Dictionary<string, string>();

            try
            {
                Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
                //Dalnotix-Project-Header
                addPinProjectIDToHeader(requestHeaders, "pinProjectId", pinProjectId.ToString());
                //Post Body
                queryParams.Add("pinProjectId", pinProjectId.EncriptInt());
                // Only the project id and revision id are sent; no reference revision or page
                // number is needed.
                queryParams.Add("docRevId", docRevId.EncriptInt());

                // The response is parsed as a plain integer, the same as in the rotate and
                // page-queue calls.
                using (HttpWebResponse httpResponse = new HttpHelper(3, "").
                    InvokeService("/ProjectDocumentRevision/IsDocFullyProcessed", "POST", null, queryParams, requestHeaders, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    var intResponse = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(httpResponse));

                    return new IntResponse
                    {
                        //The return value must be 1 to denote yes or 0 to be no. Take 1 as TRUE, 0 as FALSE
                        Status = string.IsNullOrEmpty(err) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(err) ? null : new Exception(err),
                        value = intResponse
                    };
                }


            }
            catch (Exception ex)
            {
                // Traced under the RotatePublishedDocument name, the same as the page-queue call.
                LogManager.Trace("JaldeRioWebApi.RotatePublishedDocument", TraceCategoryType.Platform, ex.ToString());

                return new IntResponse { Status = ResponseStatus.Failed };
            }
        }

        #endregion

        #region "Security Question"
        /// <summary>
        /// This API is when the user forget his password/PIN and tries to get the secret question to answer
        /// Reset/change/rechange password/pin/ secret question/ secret answer api
        /// </summary>
        /// <returns></returns>
        public GetCodesEntity GetPasswordSecurityQuestions()
        {
            // Always returns this entity, never null. Codes stays unset if the request or parsing
            // throws.
            GetCodesEntity getCodesEntity = new GetCodesEntity();
            try
            {
                string err = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                // The fixed identifier "PSQ" is the only parameter sent; the method takes no
                // arguments.
                queryParams.Add("CodeIdentifier", "PSQ");
                using (HttpWebResponse httpResponse = new HttpHelper(3, "").
                   InvokeService("/PasswordSecurityQuestions/GetPasswordSecurityQuestions", "GET", null, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {

                    // Codes is filled from the body whatever err holds. A body that is not a JSON
                    // array throws and leaves Codes unset.
                    getCodesEntity.Codes = JsonConvert.DeserializeObject<IList<CodesEntity>>(HttpHelper.GetText(httpResponse));
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPasswordSecurityQuestions", TraceCategoryType.Platform, ex.ToString());
            }
            finally
            {
                // Runs on both success and failure, after the using block has already disposed the
                // response.
                InvokeDisposer();
            }
            return getCodesEntity;
        }

        /// <summary>
        ///Returns the password, pin question and answer.
        /// </summary>
        /// <param name="PWUserID"></param>
        /// <returns></returns>
        public GetUserSecurityQuestionAnswerResponse GetPasswordSecurityAnswers(int PWUserID)
        {
            // Always returns this wrapper. UserSecurityQuestionAnswers stays unset if the call or
            // parsing throws.
            GetUserSecurityQuestionAnswerResponse usrSecurityQAResponse = new GetUserSecurityQuestionAnswerResponse();
            try
            {
                string err = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                // The key is sent in lowercase as "pwuserid", unlike the "PWUserID" key used by
                // the feedback calls.
                queryParams.Add("pwuserid", PWUserID.ToString());
                using (HttpWebResponse httpResponse = new HttpHelper(3, "").
                  InvokeService("/PasswordSecurityQuestions/GetPasswordSecurityAnswers", "GET", null, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body arrives as an array wrapped in a JSON string and is unwrapped by
                    // three text replacements before parsing.
                    string JsonData = HttpHelper.GetText(httpResponse);
                    // Every backslash is removed, so a body like "[{\"Id\":1}]" becomes
                    // "[{"Id":1}]". Because the replacement is global, any backslash inside
                    // question or answer text is dropped as well.
                    JsonData = JsonData.Replace(@"\", "");
                    // Together with the next line, this removes the quotes around the array,
                    // turning "[{"Id":1}]" into [{"Id":1}], which Json.NET can parse as a list.
                    JsonData = JsonData.Replace("\"[", "[");
                    JsonData = JsonData.Replace("]\"", "]");
                    usrSecurityQAResponse.UserSecurityQuestionAnswers = JsonConvert.DeserializeObject<IList<UserSecurityQuestion>>(JsonData);
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPasswordSecurityAnswers", TraceCategoryType.Platform, ex.ToString());
            }
            finally
            {
                // Always runs, as in GetPasswordSecurityQuestions.
                InvokeDisposer();
            }
            return usrSecurityQAResponse;
        }
        #endregion

        /// <summary>
        /// Serializes the policy as the JSON body of a POST with resetPassword=0 fixed in the path.
        /// Returns true only for an HTTP 200 status. The err string is not consulted, and any
        /// exception is traced and gives false.
        /// </summary>
        public bool SetPasswordPolicy(PasswordPolicy passwordPolicy, int PWUserID)
        {
            string err = string.Empty;
            string encryptedAccountId = string.Empty;
            bool status = false;

            try
            {
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // For ids of zero or less, no token is computed and the header below is sent with
                // an empty value.
                if (PWUserID > 0)
                {
                    encryptedAccountId = JaldeRio.WebApi.sdk.Common.ExtensionClass.MD5Encryption(PWUserID.ToString(), JaldeRio.WebApi.sdk.Common.EncryptionKey.LOG);
                }
                // This header is always added, even when its value is empty.
                headers.Add("ServerToken", encryptedAccountId);
                var ObjJson = JsonConvert.SerializeObject(passwordPolicy);
                using (HttpWebResponse httpResponse = new HttpHelper(3, "").InvokeService("/PasswordPolicy/Set?resetPassword=0", "POST", ObjJson, null, headers, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // GetHashCode on an enum returns its underlying integer, so this compares
                    // numeric status codes against 200. For example, 204 NoContent gives false.
                    if (httpResponse.StatusCode.GetHashCode() == HttpStatusCode.OK.GetHashCode())
                    {
                        status = true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("SetPasswordPolicy:Error:", ex);
            }
            return status;
        }

        /// <summary>
        /// Method to change the pin.
        ///Method POST
        /// Parameters 
        /// 1.	OldPassword is an optional parameter
        ///2.	PWUserID, NewPin are mandatory params.
        /// </summary>
        /// <param name="oldpassword"></param>
        /// <param name="newPin"></param>
        /// <param name="pwUserId"></param>
        /// <returns></returns>
        public JaldeRio.WebApi.sdk.Entities.CommonResponse ChangePin(string oldpassword, string newPin, int pwUserId)
        {
            // Changes a PIN by POST. Both the old and the new value go through Encript, while the
            // user id is sent plain in the query and in MD5-derived form in the ServerToken
            // header. A body that parses to a positive integer gives OK, zero or a negative number
            // gives Failed, a reported err gives Failed with that message, and a thrown exception
            // gives Failed carrying the exception.
            JaldeRio.WebApi.sdk.Entities.CommonResponse ChangeLogInPinRes = null;
            int FlagSucc = 0;
            string err = string.Empty;
            string encryptedPWUserId = string.Empty;

            try
            {
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                Dictionary<string, string> headers = new Dictionary<string, string>();
                //Encrypt user ID as the header expected.
                if (pwUserId > 0)
                {
                    // Ids of zero or less leave the ServerToken header empty.
                    encryptedPWUserId = JaldeRio.WebApi.sdk.Common.ExtensionClass.MD5Encryption(pwUserId.ToString(), JaldeRio.WebApi.sdk.Common.EncryptionKey.LOG);
                }
                // A null or empty old password still sends the key, with an empty value, so the
                // service always receives the parameter.
                if (!string.IsNullOrEmpty(oldpassword))
                {
                    queryParams.Add("oldpassword", JaldeRio.WebApi.sdk.Common.ExtensionClass.Encript(oldpassword));
                }
                else
                {
                    queryParams.Add("oldpassword", "");

                }
                // newPin is passed to Encript without a null check; any exception this raises is
                // caught below and returned as Failed.
                queryParams.Add("newPin", JaldeRio.WebApi.sdk.Common.ExtensionClass.Encript(newPin));
                queryParams.Add("pwUserId", pwUserId.ToString());
                headers.Add("ServerToken", encryptedPWUserId);
                using (HttpWebResponse httpResponse = new HttpHelper(3, "").
                    InvokeService("/Authentication/ChangePin", "POST", string.Empty, queryParams, headers, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        // Convert.ToInt32 throws on text that is not an integer, and that
                        // exception reaches the catch, which returns Failed with the exception
                        // attached.
                        FlagSucc = Convert.ToInt32(HttpHelper.GetText(httpResponse));
                        // In this branch err is empty, so Error always comes out null.
                        ChangeLogInPinRes = new JaldeRio.WebApi.sdk.Entities.CommonResponse
                        {
                            Status = FlagSucc > 0 ? ResponseStatus.OK : ResponseStatus.Failed,
                            Error = string.IsNullOrEmpty(err) ? null : new Exception(err),

                        };
                    }
                    else
                    {
                        ChangeLogInPinRes = new JaldeRio.WebApi.sdk.Entities.CommonResponse
                        {
                            Status = ResponseStatus.Failed,
                            Error = new Exception(err),
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi:ChangePin", ex);
                ChangeLogInPinRes = new JaldeRio.WebApi.sdk.Entities.CommonResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                };
            }

            // Never null on return, because every path assigns a response.
            return ChangeLogInPinRes;
        }



        /// <summary>
        /// Get Export or Import List Status through Export/Import API.
        /// </summary>
        /// <param name="PWAccountID"></param>
        /// <param name="pinProjectId"></param>
        /// <param name="ImportExportLogId"></param>
        /// <returns></returns>
        public ExportLogResponse GetImportExportListStatus(
            int PWAccountID,
            int pinProjectId,
            int ImportExportLogId)
        {
            // Has no try/catch, so exceptions from the request, from reading the body or from
            // parsing reach the caller.
            string err = string.Empty;
            Dictionary<string, string> queryParams = new Dictionary<string, string>();
            // The query always sends "0" for PWAccountID and pinProjectId whatever the arguments
            // are. The project id reaches the service only through the header added below.
            queryParams.Add("PWAccountID", "0");
            queryParams.Add("pinProjectId", "0");
            queryParams.Add("importExportId", ImportExportLogId.ToString());

            Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
            //Dalnotix-Project-Header
            addPinProjectIDToHeader(requestHeaders, "pinProjectId", pinProjectId.ToString());
            // This default is what gets mapped when err is set, so URL and ExportStatus then carry
            // the values of an unfilled entity.
            ImportExportEntity importExportEntity = new ImportExportEntity();

            using (HttpWebResponse httpResponse = new HttpHelper(3, "").
                InvokeService("/ProjectCommon/GetImportExportInfo", "GET", null, queryParams, requestHeaders, out err, 2, true, ExternalAPIs.CollaborationAPI))
            {
                if (string.IsNullOrEmpty(err))
                {
                    var exportList = HttpHelper.GetText(httpResponse);

                    importExportEntity = JsonConvert.DeserializeObject<ImportExportEntity>
                        (exportList);
                }
                // Writes a timestamp trace on every call, successful or not, under an
                // application-category tag.
                LogManager.Trace("SDK:JaldeRioWebApi ExportRFIList", TraceCategoryType.Application,
                    "Time:" + DateTime.Now.ToString());

                // URL is taken from the entity's OriginalFileName, and Error carries err when one
                // was reported.
                return new ExportLogResponse
                {
                    URL = importExportEntity.OriginalFileName,
                    ExportStatus = importExportEntity.Status,
                    Error = string.IsNullOrEmpty(err) ? null : new Exception(err),

                };



            }
        }

        #region Move Document / Folder





        #endregion
        /// <summary>
        /// Stores the user's "ask me later" choice for feedback. Unlike the rotation and page-queue
        /// calls, any positive value counts as OK. For example, a body of "2" with no error gives
        /// OK, and "0" gives Failed.
        /// </summary>
        public IntResponse SaveAskmeLaterForfeedback(int PWUserID, int IsShowFeedbackLater)
        {
            string err;
            Dictionary<string, string> queryParams = new Dictionary<string, string>();
            try
            {
                //Post Body
                queryParams.Add("PWUserID", PWUserID.ToString());
                queryParams.Add("IsShowFeedbackLater", IsShowFeedbackLater.ToString());

                using (HttpWebResponse httpResponse = new HttpHelper(3, "").
                    InvokeService("/FeedBack/SaveAskmeLaterForfeedback", "POST", null, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Parsed even when err is set, so a body that is not a JSON integer falls into
                    // the catch.
                    var intResponse = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(httpResponse));

                    return new IntResponse
                    {
                        Status = string.IsNullOrEmpty(err) && intResponse > 0 ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(err) ? null : new Exception(err),
                        value = intResponse
                    };

                }
            }
            catch (Exception ex)
            {
                // Failures are traced under the GetAccountPaymentModeByAccountID name, so look for
                // that name in the logs.
                LogManager.Trace("JaldeRioWebApi.GetAccountPaymentModeByAccountID", TraceCategoryType.Platform, ex.ToString());

                return new IntResponse { Status = ResponseStatus.Failed };
            }
        }

    }
}
