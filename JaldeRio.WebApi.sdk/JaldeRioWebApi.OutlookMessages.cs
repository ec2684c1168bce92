/*
 * Wraps calls to the collaboration service's user-preference, project-folder, project-document and
 * Outlook-message routes in typed response objects. Each method puts its parameters into
 * query-string and header dictionaries, calls HttpHelper.InvokeService with a route and HTTP verb
 * against ExternalAPIs.CollaborationAPI, reads the body with HttpHelper.GetText and turns it into
 * entities with Json.NET. The out value responseMessage is the shared success signal: when it is
 * empty the result is marked Successful with a null Error, and otherwise Failed with an Exception
 * carrying that text. Several methods take the project id from the _pinprojectid field rather than
 * a parameter, so that field must be set before they are called. Most methods catch and log
 * exceptions and call InvokeDisposer in a finally block; the rest let exceptions reach the caller.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net;
using JaldeRio.WebApi.sdk.Entities;
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;


namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        /// <summary>
        /// Builds a UserPreferenceResponse from the list of options the service returns for UserId.
        /// When responseMessage is non-empty the body is never read, and UserPreference stays the
        /// empty list created below. An exception anywhere in the call is logged, and the method
        /// returns Failed with Error set to that exception; UserPreference is not assigned on that
        /// path.
        /// </summary>
        public UserPreferenceResponse GetUserPreferenceByUserId(int UserId)
        {
            try
            {
                string responseMessage = string.Empty;
                // Starting with an empty list rather than null means a failed call still hands
                // callers a non-null UserPreference.
                List<UserPreferenceOption> lstPreference = new List<UserPreferenceOption>();
                Entities.UserPreferenceResponse UserResponce = null;


                Dictionary<string, string> dicquerystring = new Dictionary<string, string>();
                dicquerystring.Add("UserId", UserId.ToString());
                // The using block disposes the HttpWebResponse after the return value is built, so
                // the body has to be read inside the block.
                using (HttpWebResponse re = new HttpHelper(3, "").InvokeService("/UserExt/GetUserPreferenceByUserId", "GET",
                    null, dicquerystring, null, out responseMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is read only on success, so a failed call does not try to parse
                    // error text as JSON.
                    if (string.IsNullOrEmpty(responseMessage))
                    {
                        string responseText = HttpHelper.GetText(re);
                        // If the body is the JSON literal null, Json.NET returns null here, and
                        // UserPreference will be null even though Status is Successful.
                        lstPreference = JsonConvert.DeserializeObject<List<UserPreferenceOption>>(responseText);
                    }



                    UserResponce = new UserPreferenceResponse();
                    UserResponce.UserPreference = lstPreference;
                    // Status and Error come from the same emptiness test, so Successful always
                    // pairs with a null Error, and Failed always pairs with an Exception holding
                    // responseMessage.
                    UserResponce.Status = (string.IsNullOrEmpty(responseMessage) == true) ? ResponseStatus.Successful : ResponseStatus.Failed;
                    UserResponce.Error = ((string.IsNullOrEmpty(responseMessage) == true)) ? null : new Exception(responseMessage);


                    return UserResponce;

                }


            }
            catch (Exception ex)
            {
                // Exceptions from the request, the read or the deserialization end up here. They
                // are logged with the full ToString text and returned as a Failed response rather
                // than rethrown.
                LogManager.Trace("JaldeRioWebApi.GetUserShortByOption", TraceCategoryType.Error, ex.ToString());
                return new UserPreferenceResponse { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                // A finally block runs after either return statement, so InvokeDisposer is reached
                // on the success path, the failure path and the exception path.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Sends the whole option object as the JSON body of a POST and never reads the reply body.
        /// The outcome comes only from responseMessage. A null ObjPerference is serialized by
        /// Json.NET as the text null and is still posted.
        /// </summary>
        public UserPreferenceSaveResponse SaveUserPreference(UserPreferenceOption ObjPerference)
        {
            try
            {
                string responseMessage = string.Empty;
                string strJson = JsonConvert.SerializeObject(ObjPerference);



                using (HttpWebResponse re = new HttpHelper(3, "").InvokeService("/UserExt/SaveUserPreference", "POST",
                     strJson, null, null, out responseMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {

                    // The returned object carries only Status and Error; nothing from the server's
                    // body is passed back.
                    return new UserPreferenceSaveResponse { Status = (string.IsNullOrEmpty(responseMessage) == true) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = ((string.IsNullOrEmpty(responseMessage) == true)) ? null : new Exception(responseMessage) };

                }


            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.SaveUserShortByOption", TraceCategoryType.Error, ex.ToString());
                return new UserPreferenceSaveResponse { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }

        }

        #region Document Methods
        /// <summary>
        /// Returns the integer the service gives for a shared folder. The project id comes from
        /// _pinprojectid and is sent both as a query value and, through addPinProjectIDToHeader, as
        /// a header. There is no try block, so network or JSON exceptions propagate to the caller.
        /// </summary>
        public IntResponse GetShareProjectFolderResponse(int folderID, int rentanoProjectUserId, int rentanoAccountId)
        {
            String responseMessage = string.Empty;
            Dictionary<string, string> dicquerystring = new Dictionary<string, string>();
            dicquerystring.Add("folderId", folderID.ToString());
            dicquerystring.Add("RENTANOProjectUserId", rentanoProjectUserId.ToString());
            dicquerystring.Add("pinProjectId", _pinprojectid.ToString());
            dicquerystring.Add("rentanoAccountId", rentanoAccountId.ToString());
            Dictionary<string, string> headerOptions = new Dictionary<string, string>();
            addPinProjectIDToHeader(headerOptions, "pinProjectId", _pinprojectid.ToString());
            using (HttpWebResponse re = new HttpHelper(3, "").InvokeService("/ProjectFolder/GetShareProjectFolderResponse", "GET", null, dicquerystring, headerOptions, out responseMessage, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // The body is parsed only when responseMessage is empty; otherwise value is 0.
                // Callers must check Status to tell a failure apart from a genuine 0.
                Int32 response = string.IsNullOrEmpty(responseMessage) ? JsonConvert.DeserializeObject<Int32>(HttpHelper.GetText(re)) : 0;
                return new IntResponse { Status = (string.IsNullOrEmpty(responseMessage) == true) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = ((string.IsNullOrEmpty(responseMessage) == true)) ? null : new Exception(responseMessage), value = response };
            }
        }
        /// <summary>
        /// Unlike the methods that use _pinprojectid, this one takes the project id as pinPrjId and
        /// adds it to the headers directly under PINProjectID. The response starts as null, so an
        /// exception leaves the method returning null instead of a Failed IntResponse.
        /// </summary>
        public IntResponse CheckForCurrentVCStatus(int docRevId, int pinPrjId)
        {
            IntResponse response = null;
            try
            {
                String responseMessage = string.Empty;
                Dictionary<string, string> dicquerystring = new Dictionary<string, string>();
                dicquerystring.Add("docRevId", docRevId.ToString());
                dicquerystring.Add("pinProjectId", pinPrjId.ToString());
                Dictionary<string, string> headerOptions = new Dictionary<string, string>();
                headerOptions.Add("PINProjectID", pinPrjId.ToString());
                using (HttpWebResponse re = new HttpHelper(3, "").InvokeService("/ProjectDocument/CheckForCurrentVCStatus", "GET", null, dicquerystring, headerOptions, out responseMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is parsed before responseMessage is checked. If the reply is not an
                    // integer, this throws, the catch block logs it, and the method returns null.
                    Int32 ret = JsonConvert.DeserializeObject<Int32>(HttpHelper.GetText(re));
                    response = new IntResponse { Status = (string.IsNullOrEmpty(responseMessage) == true) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = ((string.IsNullOrEmpty(responseMessage) == true)) ? null : new Exception(responseMessage), value = ret };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CheckForCurrentVCStatus", TraceCategoryType.Error, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            // Reached after the finally block on both paths; callers need to null-check the
            // result.
            return response;
        }
        /// <summary>
        /// Returns the service's DocumentPasswordProcessInfoReturnObject as-is, with no Status
        /// wrapper of its own. Null is returned when an exception occurs. docPassword is added
        /// unchanged among the query values, and the project id goes into both the query and the
        /// PINProjectID header.
        /// </summary>
        public DocumentPasswordProcessInfoReturnObject ProcessPasswordProtectedDocument(int docRevId, Entities.VCStatusType docVCStatus, String docPassword, int pinProjectId)
        {
            DocumentPasswordProcessInfoReturnObject response = null;
            try
            {
                String responseMessage = string.Empty;
                Dictionary<string, string> dicquerystring = new Dictionary<string, string>();
                dicquerystring.Add("docRevId", docRevId.ToString());
                // The enum is cast to int before conversion, so the numeric value is sent rather
                // than the member name; a member whose value is 2 is sent as "2".
                dicquerystring.Add("docVCStatus", Convert.ToString((int)docVCStatus));
                dicquerystring.Add("docPassword", docPassword);
                dicquerystring.Add("pinProjectId", pinProjectId.ToString());
                Dictionary<string, string> headerOptions = new Dictionary<string, string>();
                headerOptions.Add("PINProjectID", pinProjectId.ToString());
                using (HttpWebResponse re = new HttpHelper(3, "").InvokeService("/ProjectDocument/ProcessPasswordProtectedDocument", "GET", null, dicquerystring, headerOptions, out responseMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is deserialized whatever responseMessage holds, so a non-JSON error
                    // body throws into the catch block and leaves the response null.
                    response = JsonConvert.DeserializeObject<Entities.DocumentPasswordProcessInfoReturnObject>(HttpHelper.GetText(re));
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ProcessPasswordProtectedDocument", TraceCategoryType.Error, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return response;
        }

        /// <summary>
        /// Fetches one document revision as an Entities.Document. The query carries pinProjectId
        /// and documentRevisionId, and the PINProjectID header carries the same project id.
        /// Exceptions are logged and produce a null return.
        /// </summary>
        public Entities.Document GetDocRevisionDataByRevId(int docRevId, int pinProjectId, bool requiredNewViewerData)
        {
            Entities.Document response = null;
            try
            {
                String responseMessage = string.Empty;
                Dictionary<string, string> dicquerystring = new Dictionary<string, string>();
                dicquerystring.Add("pinProjectId", pinProjectId.ToString());
                dicquerystring.Add("documentRevisionId", docRevId.ToString());
                Dictionary<string, string> headerOptions = new Dictionary<string, string>();
                headerOptions.Add("PINProjectID", pinProjectId.ToString());
                using (HttpWebResponse re = new HttpHelper(3, "").InvokeService("/ProjectDocument/GetDocRevisionDataByRevId", "GET", null, dicquerystring, headerOptions, out responseMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    response = JsonConvert.DeserializeObject<Entities.Document>(HttpHelper.GetText(re));
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetDocRevisionDataByRevId", TraceCategoryType.Error, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }

            return response;
        }

        #endregion

        #region Outlook Messages
        /// <summary>
        /// Returns one page of Outlook messages for a module, together with the total item count
        /// read from a response header. Paging values travel only in headers, while the sort values
        /// are sent both in the query and in headers. There is no finally block, and on exception
        /// Messages is left unset in the Failed response.
        /// </summary>
        public OutlookMessagesResponse GetOutlookMessages(int ModuleID, int PageNo, int PageSize, string SortBy, int OrderBy)
        {
            String responseMessage = string.Empty;
            Dictionary<string, string> dicquerystring = new Dictionary<string, string>();
            dicquerystring.Add("PinProjectID", _pinprojectid.ToString());
            dicquerystring.Add("ModuleID", ModuleID.ToString());
            dicquerystring.Add("SortBy", SortBy);
            dicquerystring.Add("OrderBy", OrderBy.ToString());
            
            List<Entities.OutlookMessage> lstMessage = new List<Entities.OutlookMessage>();
            Dictionary<string, string> dicHeader = new Dictionary<string, string>();
            // For example, PageNo 3 and PageSize 25 become headers Page "3" and PerPage "25",
            // alongside SortBy and SortOrder copies of the sort arguments.
            addPinProjectIDToHeader(dicHeader, "PinProjectID", _pinprojectid.ToString());
            dicHeader.Add("PerPage", PageSize.ToString());
            dicHeader.Add("Page", PageNo.ToString());
            dicHeader.Add("SortBy", SortBy);
            dicHeader.Add("SortOrder", OrderBy.ToString());
            try
            {
                using (HttpWebResponse re = new HttpHelper(3, "").InvokeService("/Outlook/GetOutlookMessages", "GET", null, dicquerystring, dicHeader, out responseMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is parsed even when responseMessage is non-empty. A non-JSON error
                    // body therefore throws and is turned into a Failed response by the catch
                    // block.
                    lstMessage = JsonConvert.DeserializeObject<List<Entities.OutlookMessage>>(HttpHelper.GetText(re));
                    // The count comes from the TotalOrdinals response header. Convert.ToInt32
                    // turns a missing header (null) into 0, while a non-numeric value throws a
                    // FormatException that the catch block handles.
                    return new OutlookMessagesResponse { Status = (string.IsNullOrEmpty(responseMessage) == true) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = ((string.IsNullOrEmpty(responseMessage) == true)) ? null : new Exception(responseMessage), Messages = lstMessage, TotalItemCount = Convert.ToInt32(re.Headers["TotalOrdinals"]) };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetOutlookMessages", TraceCategoryType.Error, ex.ToString());
                return new OutlookMessagesResponse { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Asks the service for an integer tied to defaultEmail within the current project and
        /// returns it as ProjectCount. Success requires both HTTP 200 and an empty responseMessage.
        /// Every failure path returns ProjectCount 0, so Status is the only way to tell a failure
        /// from a real 0.
        /// </summary>
        public OutlookDefaultMailCheckResponse CheckDefaultMailExiset(string defaultEmail)
        {
            int projectCount = 0;
            String responseMessage = string.Empty;
            Dictionary<string, string> dicquerystring = new Dictionary<string, string>();
            dicquerystring.Add("DefaultEmail", defaultEmail);
            dicquerystring.Add("PinProjectId", _pinprojectid.ToString());
            Dictionary<string, string> dicHeader = new Dictionary<string, string>();
            addPinProjectIDToHeader(dicHeader, "PinProjectId", _pinprojectid.ToString());
            try
            {
                using (HttpWebResponse re = new HttpHelper(3, "").InvokeService("/Outlook/CheckDefaultMailExiset", "GET", null, dicquerystring, dicHeader, out responseMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (re.StatusCode == HttpStatusCode.OK && string.IsNullOrEmpty(responseMessage))
                    {
                        // The non-generic DeserializeObject yields a boxed value (for example a
                        // long for a JSON integer), which is why Convert.ToInt32 is applied. A
                        // value outside the int range throws an OverflowException that the catch
                        // block reports as Failed.
                        projectCount = Convert.ToInt32(JsonConvert.DeserializeObject(HttpHelper.GetText(re)));
                    }
                    else
                    {
                        // Returning from inside the using still disposes the response and still
                        // runs the finally block.
                        return new OutlookDefaultMailCheckResponse { Status = Entities.ResponseStatus.Failed, Error = new Exception(responseMessage), ProjectCount = 0 };
                    }
                }
                // Only reached when the success branch ran, because the else branch has already
                // returned.
                return new OutlookDefaultMailCheckResponse { Status = ResponseStatus.Successful, ProjectCount = projectCount};
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ExportOutlookResponse", TraceCategoryType.Error, ex.ToString());
                return new OutlookDefaultMailCheckResponse { Status = Entities.ResponseStatus.Failed, Error = ex, ProjectCount = 0 };
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// Asks the service to export a page of a module's Outlook messages and returns the string
        /// it produces as URL. Paging travels in the Page and PerPage headers, as in
        /// GetOutlookMessages. URL stays an empty string when responseMessage is non-empty or an
        /// exception occurs.
        /// </summary>
        public ExportOutlookResponse ExportOutlookMessageList(int ModuleID, int PageNo, int PageSize)
        {
            string responseMessage = string.Empty;
            string response = string.Empty;

            try
            {
                Dictionary<string, string> dicquerystring = new Dictionary<string, string>();
                dicquerystring.Add("PinProjectID", _pinprojectid.ToString());
                dicquerystring.Add("ModuleID", ModuleID.ToString());
                
                List<Entities.OutlookMessage> lstMessage = new List<Entities.OutlookMessage>();
                Dictionary<string, string> dicHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(dicHeader, "PinProjectID", _pinprojectid.ToString());
                dicHeader.Add("PerPage", PageSize.ToString());
                dicHeader.Add("Page", PageNo.ToString());
                using (HttpWebResponse re = new HttpHelper(3, "").InvokeService("/Outlook/ExportOutlookMessages", "GET", null, dicquerystring, dicHeader, out responseMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(responseMessage) == true)
                    {
                        string result = HttpHelper.GetText(re);
                        // The body is a JSON string literal, so deserializing it to string strips
                        // the surrounding quotes and unescapes its contents.
                        response = JsonConvert.DeserializeObject<string>(result);
                    }
                    // An Information trace with the current local time is written after every
                    // completed call, whether or not it succeeded.
                    LogManager.Trace("SDK:JaldeRioWebApi ExportOutlookResponse", TraceCategoryType.Information, "Time:" + DateTime.Now.ToString());

                    return new ExportOutlookResponse { URL = response, Status = (string.IsNullOrEmpty(responseMessage) == true) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = ((string.IsNullOrEmpty(responseMessage) == true)) ? null : new Exception(responseMessage) };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ExportOutlookResponse", TraceCategoryType.Error, ex.ToString());
                return new ExportOutlookResponse { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Loads one Outlook message by id, using the PinProject argument rather than _pinprojectid
        /// and sending no headers. Message is null whenever responseMessage is non-empty.
        /// </summary>
        public OutlookMessageResponse GetOutlookMessageById(int PinProject, int OutlookMessageId)
        {
            try
            {
                string responseMessage = string.Empty;
                Entities.OutlookMessage response = null;

                Dictionary<string, string> dicquerystring = new Dictionary<string, string>();
                dicquerystring.Add("PinProjectID", PinProject.ToString());
                dicquerystring.Add("OutlookMessageID", OutlookMessageId.ToString());
                using (HttpWebResponse re = new HttpHelper(3, "").InvokeService("/Outlook/GetOutlookMessageById", "GET", null, dicquerystring, null, out responseMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(responseMessage))
                    {
                        string result = HttpHelper.GetText(re).ToString();
                        response = JsonConvert.DeserializeObject<Entities.OutlookMessage>(result);
                    }

                    return new OutlookMessageResponse
                    {
                        Status = (string.IsNullOrEmpty(responseMessage) == true) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = ((string.IsNullOrEmpty(responseMessage) == true)) ? null : new Exception(responseMessage),
                        Message = response
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetFileChunkServiceConfigs", TraceCategoryType.Error, ex.ToString());
                // Only ex.Message is kept in the returned Error, so callers lose the stack trace;
                // the full text is still in the trace log above.
                return new OutlookMessageResponse { Status = Entities.ResponseStatus.Failed, Error = new Exception(ex.Message), Message = null };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Requests a download URL for a message stored as a .eml file. The stored name is built
        /// from the id and the display name from the subject: id 57 with subject "Weekly" becomes
        /// documentName "57.eml" and displayName "Weekly.eml". A failed call returns the fixed text
        /// "Fail" instead of responseMessage, with an empty MessageURL.
        /// </summary>
        public OutlookMessageDownloadURLResponse GetOutlookMessageDownloadUrl(int PinProjectID, string relativePath, int OutlookMessageID, string MessageSubject)
        {
            try
            {
                string responseMessage = string.Empty;

                Dictionary<string, string> dicquerystring = new Dictionary<string, string>();
                dicquerystring.Add("PinProjectID", PinProjectID.ToString());
                dicquerystring.Add("documentName", OutlookMessageID.ToString() + ".eml");
                dicquerystring.Add("displayName", MessageSubject + ".eml");
                dicquerystring.Add("relativePath", relativePath);
                using (HttpWebResponse re = new HttpHelper(3, "").InvokeService("/Outlook/GetAttachmentDownloadURL", "GET", null, dicquerystring, null, out responseMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(responseMessage))
                    {
                        string result = HttpHelper.GetText(re).ToString();
                        string response = JsonConvert.DeserializeObject<string>(result);
                        // Inside this branch responseMessage is known to be empty, so these
                        // conditionals always produce Successful and a null Error.
                        return new OutlookMessageDownloadURLResponse
                        {
                            Status = (string.IsNullOrEmpty(responseMessage) == true) ? ResponseStatus.Successful : ResponseStatus.Failed,
                            Error = ((string.IsNullOrEmpty(responseMessage) == true)) ? null : new Exception(responseMessage),
                            MessageURL = response
                        };
                    }
                    else
                    {
                        return new OutlookMessageDownloadURLResponse
                        {
                            Status = Entities.ResponseStatus.Failed,
                            Error = new Exception("Fail"),
                            MessageURL = string.Empty
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetFileChunkServiceConfigs", TraceCategoryType.Error, ex.ToString());
                return new OutlookMessageDownloadURLResponse { Status = Entities.ResponseStatus.Failed, Error = new Exception(ex.Message), MessageURL = string.Empty };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Like GetOutlookMessageDownloadUrl, but OutlookMessageID is a string passed through as
        /// documentName without an added extension, and the display name gets ".zip". For example,
        /// subject "Weekly" becomes displayName "Weekly.zip".
        /// </summary>
        public OutlookMessageDownloadURLResponse GetOutlookMessageZipURL(int PinProjectID, string relativePath, string OutlookMessageID, string MessageSubject)
        {
            try
            {
                string responseMessage = string.Empty;

                Dictionary<string, string> dicquerystring = new Dictionary<string, string>();
                dicquerystring.Add("PinProjectID", PinProjectID.ToString());
                dicquerystring.Add("documentName", OutlookMessageID);
                dicquerystring.Add("displayName", MessageSubject + ".zip");
                dicquerystring.Add("relativePath", relativePath);
                using (HttpWebResponse re = new HttpHelper(3, "").InvokeService("/Outlook/GetOutlookMessageZipURL", "GET", null, dicquerystring, null, out responseMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(responseMessage))
                    {
                        string result = HttpHelper.GetText(re).ToString();
                        string response = JsonConvert.DeserializeObject<string>(result);
                        // As in the .eml variant, this branch runs only when responseMessage is
                        // empty, so Status is always Successful here.
                        return new OutlookMessageDownloadURLResponse
                        {
                            Status = (string.IsNullOrEmpty(responseMessage) == true) ? ResponseStatus.Successful : ResponseStatus.Failed,
                            Error = ((string.IsNullOrEmpty(responseMessage) == true)) ? null : new Exception(responseMessage),
                            MessageURL = response
                        };
                    }
                    else
                    {
                        return new OutlookMessageDownloadURLResponse
                        {
                            Status = Entities.ResponseStatus.Failed,
                            Error = new Exception("Fail"),
                            MessageURL = string.Empty
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetFileChunkServiceConfigs", TraceCategoryType.Error, ex.ToString());
                return new OutlookMessageDownloadURLResponse { Status = Entities.ResponseStatus.Failed, Error = new Exception(ex.Message), MessageURL = string.Empty };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Posts the message ids as a JSON array body; a list of 4 and 9 is sent as [4,9].
        /// IsDeleteAll is sent through bool.ToString as "True" or "False". There is no try block,
        /// so exceptions reach the caller.
        /// </summary>
        public DeleteOutlookMessageResponse DeleteOutlookMessage(List<int> lstMessageId, int PinProjectId, int ModuleID, bool IsDeleteAll)
        {
            string responseMessage = string.Empty;
            string strJson = JsonConvert.SerializeObject(lstMessageId);
            Dictionary<string, string> dicquerystring = new Dictionary<string, string>();
            dicquerystring.Add("pinProjectId", PinProjectId.ToString());
            dicquerystring.Add("IsDeleteAll", IsDeleteAll.ToString());
            dicquerystring.Add("ModuleID", ModuleID.ToString());
            Dictionary<string, string> dicHeader = new Dictionary<string, string>();
            addPinProjectIDToHeader(dicHeader, "pinProjectId", PinProjectId.ToString());
            using (HttpWebResponse re = new HttpHelper(3, "").InvokeService("/Outlook/DeleteOutlookMessage", "POST",
                 strJson, dicquerystring, dicHeader, out responseMessage, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // DeleteStatus always holds the integer value of ResponseStatus.Successful,
                // whatever Status says, so callers have to read the outcome from Status and Error.
                return new DeleteOutlookMessageResponse { Status = (string.IsNullOrEmpty(responseMessage) == true) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = ((string.IsNullOrEmpty(responseMessage) == true)) ? null : new Exception(responseMessage), DeleteStatus = (int)ResponseStatus.Successful };
            }
        }

        /// <summary>
        /// Posts the selected message ids as a JSON array for the current project and returns the
        /// integer the service sends back as ObjectId. IsSelectAll is sent as "True" or "False".
        /// Exceptions are not caught here.
        /// </summary>
        public DownloadMultiOutlookMessageResponse CreateMultiOutlookMessageDownload(List<int> MessageIds, bool IsSelectAll)
        {
            int objectId = 0;
            string responseMessage = string.Empty;
            string strJson = JsonConvert.SerializeObject(MessageIds);
            Dictionary<string, string> dicquerystring = new Dictionary<string, string>();
            dicquerystring.Add("pinProjectId", _pinprojectid.ToString());
            dicquerystring.Add("IsSelectAll",IsSelectAll.ToString());
            Dictionary<string, string> dicHeader = new Dictionary<string, string>();
            addPinProjectIDToHeader(dicHeader, "pinProjectId", _pinprojectid.ToString());
            using (HttpWebResponse re = new HttpHelper(3, "").InvokeService("/Outlook/CreateMultiOutlookMessageDownload", "POST",
                 strJson, dicquerystring, dicHeader, out responseMessage, 2, true, ExternalAPIs.CollaborationAPI))
            {
                string result = HttpHelper.GetText(re).ToString();
                // The body is parsed before responseMessage is looked at. An error body that is
                // not an integer throws to the caller instead of producing a Failed response.
                objectId = JsonConvert.DeserializeObject<int>(result);

                return new DownloadMultiOutlookMessageResponse
                {
                    Status = (string.IsNullOrEmpty(responseMessage) == true) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = ((string.IsNullOrEmpty(responseMessage) == true)) ? null : new Exception(responseMessage),
                    ObjectId = objectId
                };
            }
        }

        /// <summary>
        /// Fetches the status object for the zip with id ZipID in the current project, sending the
        /// id in the query and the project id through addPinProjectIDToHeader. The OutlookZipObject
        /// created first is replaced by the deserialized value, which is null if the body is the
        /// JSON literal null.
        /// </summary>
        public OutlookMessageZipStatusResponse GetOutlookMessageZipStatus(int ZipID)
        {
            Entities.OutlookZipObject objOutlookZip = new Entities.OutlookZipObject();
            string responseMessage = string.Empty;
            Dictionary<string, string> dicquerystring = new Dictionary<string, string>();
            dicquerystring.Add("ZipId", ZipID.ToString());
            Dictionary<string, string> dicHeader = new Dictionary<string, string>();
            addPinProjectIDToHeader(dicHeader, "pinProjectId", _pinprojectid.ToString());
            using (HttpWebResponse re = new HttpHelper(3, "").InvokeService("/Outlook/GetOutlookMessageZipStatusByZipId", "GET",
                 null, dicquerystring, dicHeader, out responseMessage, 2, true, ExternalAPIs.CollaborationAPI))
            {
                string result = HttpHelper.GetText(re).ToString();
                // Parsing happens regardless of responseMessage, so a non-JSON error body throws
                // out of the method, since there is no catch block.
                objOutlookZip = JsonConvert.DeserializeObject<Entities.OutlookZipObject>(result);

                return new OutlookMessageZipStatusResponse
                {
                    Status = (string.IsNullOrEmpty(responseMessage) == true) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = ((string.IsNullOrEmpty(responseMessage) == true)) ? null : new Exception(responseMessage),
                    ZipObject = objOutlookZip
                };
            }
        }

        /// <summary>
        /// Sends StrCondition unchanged, together with the current project id, to the sorted e-mail
        /// list route and returns the recipient list it gets back. Exceptions, including those from
        /// parsing an error body, propagate to the caller.
        /// </summary>
        public OutlookRecepentListResponse GetOutlookRecepentByEmail(string StrCondition)
        {
            List<Entities.OutlookMessageRecipients> lstRecepent = new List<OutlookMessageRecipients>();
            string responseMessage = string.Empty;
            Dictionary<string, string> dicquerystring = new Dictionary<string, string>();
            dicquerystring.Add("StrCondition", StrCondition);
            dicquerystring.Add("PinProjectId", _pinprojectid.ToString());
            Dictionary<string, string> dicHeader = new Dictionary<string, string>();
            addPinProjectIDToHeader(dicHeader, "PinProjectId", _pinprojectid.ToString());
            using (HttpWebResponse re = new HttpHelper(3, "").InvokeService("/Outlook/GetSortedOutlookEmailList", "GET",
                 null, dicquerystring, dicHeader, out responseMessage, 2, true, ExternalAPIs.CollaborationAPI))
            {
                lstRecepent = JsonConvert.DeserializeObject<List<Entities.OutlookMessageRecipients>>(HttpHelper.GetText(re));
                return new OutlookRecepentListResponse { Status = (string.IsNullOrEmpty(responseMessage) == true) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = ((string.IsNullOrEmpty(responseMessage) == true)) ? null : new Exception(responseMessage), OutlookRecepents = lstRecepent };
            }
        }

       
        #endregion

        /// <summary>
        /// Posts the folder ids as a JSON array and sends the response value, user ids, role id and
        /// expiry date as query values for the current project. The service's integer reply is
        /// returned as value. There is no try block, so exceptions reach the caller.
        /// </summary>
        public IntResponse UpdateShareProjectFolderResponse(List<int> lstFolderId, int responsStatus, int rentanoProjectUserId, DateTime expDate, int tempUserRoleId, int rentanoAccountId)
        {
            String responseMessage = string.Empty;
            string strJson = JsonConvert.SerializeObject(lstFolderId);
            Dictionary<string, string> dicquerystring = new Dictionary<string, string>();
            dicquerystring.Add("responsValue", responsStatus.ToString());
            dicquerystring.Add("pinProjectId", _pinprojectid.ToString());
            dicquerystring.Add("RENTANOProjectUserId", rentanoProjectUserId.ToString());
            // DateTime.ToString() without a format uses the current thread culture, so the text
            // sent for expDate changes with the machine's culture settings.
            dicquerystring.Add("expDate", expDate.ToString());
            dicquerystring.Add("tempUserRole", tempUserRoleId.ToString());
            dicquerystring.Add("rentanoAccountId", rentanoAccountId.ToString());
            Dictionary<string, string> headerOptions = new Dictionary<string, string>();
            addPinProjectIDToHeader(headerOptions, "pinProjectId", _pinprojectid.ToString());
            using (HttpWebResponse re = new HttpHelper(3, "").InvokeService("/ProjectFolder/UpdateShareProjectFolderResponse", "POST", strJson, dicquerystring, headerOptions, out responseMessage, 2, true, ExternalAPIs.CollaborationAPI))
            {
                // The integer is parsed before the responseMessage check, so a failed call with a
                // non-integer body throws here instead of returning a Failed IntResponse.
                Int32 response = JsonConvert.DeserializeObject<Int32>(HttpHelper.GetText(re));
                return new IntResponse { Status = (string.IsNullOrEmpty(responseMessage) == true) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = ((string.IsNullOrEmpty(responseMessage) == true)) ? null : new Exception(responseMessage), value = response };
            }
        }
    }
}
