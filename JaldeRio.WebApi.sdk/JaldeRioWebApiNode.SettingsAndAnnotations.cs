/*
 * Wraps calls to the collaboration web service for project and user settings, time zones,
 * annotations, markup, upload records and report status, turning each HTTP exchange into a bool, a
 * value or a response object. Each method builds a dictionary of query or form parameters and,
 * where a project applies, a header dictionary filled by addPinProjectIDToHeader. It then calls
 * HttpHelper.InvokeService, which hands back the response and an out string, serviceResponse; an
 * empty serviceResponse is treated as success and the body is read with HttpHelper.GetText.
 * Failures are caught, most are logged through LogManager.Trace, and they become false, 0, null,
 * an empty collection or a Failed status rather than an exception. Most methods call
 * InvokeDisposer in a finally block, so it runs after every call that reaches the try, whether the
 * call returned normally or threw.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Runtime.Serialization.Json;
using System.Net;
using System.Net.Http;
using System.Net.Http.Formatting;
using Mirrorplus.FrameWork.LogManagement;
using JaldeRio.WebApi.sdk.Common;
using JaldeRio.WebApi.sdk.Entities;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Entities.PhotoModels;
using CWModel = CustomWorkflow.Model;
using System.Xml;
using System.ComponentModel.DataAnnotations;

namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region "Method"


        /// <summary>
        /// Using this api sortsettings, Email and Auto Hyperlink options can be set
        /// </summary>
        public bool SetProjectOtherSettings(int pinProjectId, string sortSetting, string ProjectEmail, bool isAutoHyperlinkEnabled = false, int HyperLinkNavigationOption = 1, bool IsAutoPublishEnabled = false)
        {

            // Starts as false so that a failed call, a non-empty serviceResponse or an exception
            // all end in false.
            var retVal = false;
            try
            {
                string serviceResponse = string.Empty;
                // The sort option, email, hyperlink and publish flags all go in one POST; bools
                // are sent as their ToString text, "True" or "False".
                Dictionary<string, string> postParameters = new Dictionary<string, string>();
                postParameters.Add("pinProjectid", pinProjectId.ToString());
                postParameters.Add("sortSetting", sortSetting);
                postParameters.Add("isAutoHyperlinkEnabled", isAutoHyperlinkEnabled.ToString());
                postParameters.Add("hyperlinkNavigationOption", HyperLinkNavigationOption.ToString());
                postParameters.Add("isAutoPublishEnabled", IsAutoPublishEnabled.ToString());
                postParameters.Add("ProjectEmail", ProjectEmail);
                Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
                // The project id is sent both as a parameter and as a header.
                addPinProjectIDToHeader(requestHeaders, "pinProjectid", pinProjectId.ToString());
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectSettings/UpdateDocumentSortOptionSetting", "POST", "", postParameters, requestHeaders, out serviceResponse,
                2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Only a body of exactly "1" counts as success; "0", "true" or an empty body
                    // all give false.
                    if (string.IsNullOrEmpty(serviceResponse))
                        retVal = HttpHelper.GetText(response) == "1" ? true : false;
                }
                return retVal;
            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so callers only see false and cannot tell
                // a transport failure from a server-side refusal.
                LogManager.Trace("JaldeRioWebApi.SetProjectOtherSettings : ", TraceCategoryType.Error, ex.ToString());
                return retVal;
            }
            finally
            {
                // Runs after every return path, including the one from the catch block.
                InvokeDisposer();
            }

        }

        /// <summary>
        /// Using this api the SkySite App 360 setting of a user can be set
        /// </summary>
        public bool SetProjectSkysiteApp360Setting(int PWUserID, int setting)
        {

            // False is both the failure result and the result when the server answers anything
            // other than "1".
            var retVal = false;
            try
            {
                string serviceResponse = string.Empty;
                Dictionary<string, string> postParameters = new Dictionary<string, string>();
                // No project header is added here, because the setting is keyed by user id alone.
                postParameters.Add("PWUserID", PWUserID.ToString());
                postParameters.Add("setting", setting.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/UserExt/UpdateSkysiteApp360Setting", "POST", "", postParameters, null, out serviceResponse,
                2, true, ExternalAPIs.CollaborationAPI))
                {
                    // A non-empty serviceResponse means the call failed, and the body is then not
                    // read.
                    if (string.IsNullOrEmpty(serviceResponse))
                        retVal = HttpHelper.GetText(response) == "1" ? true : false;
                }
                return retVal;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.SetProjectSkysiteApp360Setting : ", TraceCategoryType.Error, ex.ToString());
                return retVal;
            }
            finally
            {
                InvokeDisposer();
            }

        }

        /// <summary>
        /// Reports success purely from the transport outcome; the response body is never read.
        /// </summary>
        public bool UpdateProfilePicture(string picName)
        {
            // Stays false unless InvokeService finishes with an empty serviceResponse.
            var retVal = false;
            try
            {
                string serviceResponse = string.Empty;
                Dictionary<string, string> postParameters = new Dictionary<string, string>();
                postParameters.Add("picName", picName);
                // This call passes PCModule.RENTANO.GetHashCode() where the other calls pass 2.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/UserExt/UpdateProfilePicture", "POST", "", postParameters, null, out serviceResponse,
                PCModule.RENTANO.GetHashCode(), true, ExternalAPIs.CollaborationAPI))
                {
                    // Any server reply with an empty serviceResponse is taken as success, whatever
                    // its body says.
                    if (string.IsNullOrEmpty(serviceResponse))
                        retVal = true;
                }
                return retVal;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateProfilePicture : ", TraceCategoryType.Error, ex.ToString());
                return retVal;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Get lists of Timezones from SkySite PW server
        /// </summary>
        public IDictionary<int, sdk.Entities.TimeZone> GetServerTimeZones(int PWAccountId)
        {
            // Stays null when the call fails without throwing, so callers must handle both null
            // and an empty dictionary.
            IDictionary<int, JaldeRio.WebApi.sdk.Entities.TimeZone> timezoneList = null;
            try
            {
                string serviceResponse = string.Empty;
                Dictionary<string, string> postParameters = new Dictionary<string, string>();
                // Sent with a GET, so the account id travels as a query parameter.
                postParameters.Add("PWAccountId", PWAccountId.ToString());
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Common/GetServerTimeZones", "GET", "", postParameters, null, out serviceResponse,
                2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(serviceResponse))
                    {
                        string responseData = HttpHelper.GetText(response);
                        // The JSON object is expected to map integer keys to TimeZone entries; a
                        // body that does not fit throws here and is handled by the catch block.
                        timezoneList = (IDictionary<int, JaldeRio.WebApi.sdk.Entities.TimeZone>)JsonConvert.DeserializeObject<IDictionary<int, JaldeRio.WebApi.sdk.Entities.TimeZone>>(responseData);
                    }
                    return timezoneList;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetServerTimeZones : ", TraceCategoryType.Error, ex.ToString());
                // An exception yields an empty dictionary, unlike the null returned for a failed
                // response without an exception.
                timezoneList = new Dictionary<int, sdk.Entities.TimeZone>();
                return timezoneList;
            }
            finally
            {
                InvokeDisposer();
            }

        }
        /// <summary>
        /// Get default Timezone from SkySite PW server
        /// </summary>
        public int GetServerConfigTimeZone()
        {
            // Returns 0 for every failure, so 0 cannot be told apart from a server that really
            // answers 0.
            try
            {
                string serviceResponse = string.Empty;

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Common/GetServerConfigTimeZone", "GET", "", null, null, out serviceResponse,
                2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(serviceResponse))
                    {
                        // Convert.ToInt32 turns a null string into 0 and throws FormatException
                        // for non-numeric text such as "UTC", which the catch block turns into 0.
                        return Convert.ToInt32(HttpHelper.GetText(response));
                    }
                    else
                    {
                        return 0;
                    }

                }
            }
            catch (Exception ex)
            {
                // Logged under the GetServerTimeZones name, so trace entries from both time-zone
                // methods share one label.
                LogManager.Trace("JaldeRioWebApi.GetServerTimeZones : ", TraceCategoryType.Error, ex.ToString());
                return 0;

            }
            finally
            {
                InvokeDisposer();
            }

        }
        /// <summary>
        /// Reads the value written by SetProjectSkysiteApp360Setting, with the same rule that only
        /// a body of "1" means true.
        /// </summary>
        public bool GetProjectSkysiteApp360Setting(int PWUserID)
        {

            // False covers both a stored value other than "1" and any failure.
            var retVal = false;
            try
            {
                string serviceResponse = string.Empty;
                Dictionary<string, string> postParameters = new Dictionary<string, string>();
                postParameters.Add("PWUserID", PWUserID.ToString());
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/UserExt/GetSkysiteApp360Setting", "GET", "", postParameters, null, out serviceResponse,
                2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(serviceResponse))
                        retVal = HttpHelper.GetText(response) == "1" ? true : false;
                }
                return retVal;
            }
            catch (Exception ex)
            {
                // Logs under the setter's name, so failures of this read look like setter failures
                // in the trace.
                LogManager.Trace("JaldeRioWebApi.SetProjectSkysiteApp360Setting : ", TraceCategoryType.Error, ex.ToString());
                return retVal;
            }
            finally
            {
                InvokeDisposer();
            }

        }

        #region "IJaldeRioWebApi - JaldeRioWebApiNode Methods Implementation"

        /// <summary>
        /// Using this api SkySite installed info can be get
        /// </summary>
        public UserSystemMapResponse GetSkysiteAppInstalledInfo(string userSystemName)
        {
            // Stays null when serviceResponse is non-empty, so a Failed response carries no items.
            UserSystemMapItem[] item = null;
            try
            {
                string serviceResponse = string.Empty;
                Dictionary<string, string> postParameters = new Dictionary<string, string>();
                postParameters.Add("userSystemName", userSystemName);
                // Sent with a GET, so the system name goes out as a query parameter; the server
                // returns the systems linked to it.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/UserSystemMap/GetLinkedSystemsEx", "GET", "", postParameters, null, out serviceResponse,
                2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(serviceResponse))
                    {
                        string responseData = HttpHelper.GetText(response);
                        item = JsonConvert.DeserializeObject<UserSystemMapItem[]>(responseData);
                    }
                    // Status and Error are both derived from serviceResponse: an empty string
                    // gives Success with a null Error, and otherwise Failed with the service text
                    // wrapped in an Exception.
                    return new UserSystemMapResponse
                    {
                        items = item,
                        Status = string.IsNullOrEmpty(serviceResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(serviceResponse) ? null : new Exception(serviceResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSkysiteAppInstalledInfo : ", TraceCategoryType.Error, ex.ToString());
                // On an exception, items is left unset and the caught exception itself becomes
                // Error.
                return new UserSystemMapResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

        #region "ISkysiteWebApiRFI - JaldeRioWebApiNode Methods Implementation"

        /// <summary>
        /// Delete annotation
        /// </summary>
        /// <param name="annotationId">id of the annotation to be deleted</param>
        /// <returns>response with the status of the delete</returns>
        public DocumentAnnotDtlResponse DeleteAnnotation(string TokenKey, int projectID, int annotationId)
        {

            // TokenKey is not used in this method.
            try
            {
                string serviceResponse = string.Empty;
                Dictionary<string, string> postParameters = new Dictionary<string, string>();
                postParameters.Add("pinProjectID", projectID.ToString());
                postParameters.Add("annotationId", annotationId.ToString());
                // The delete is a POST to the annotation resource marked by isDelete=true rather
                // than an HTTP DELETE.
                postParameters.Add("isDelete", "true");

                Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
                addPinProjectIDToHeader(requestHeaders, "pinProjectID", projectID.ToString());

                // A null body is passed, so only the form parameters and the project header
                // describe the delete.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(DocumentAnnotationResource, "POST", null, postParameters, requestHeaders, out serviceResponse,
                2, true, ExternalAPIs.CollaborationAPI))
                {

                    // The body is not read; success depends only on serviceResponse being empty.
                    return new DocumentAnnotDtlResponse()
                    {
                        Status = string.IsNullOrEmpty(serviceResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(serviceResponse) ? null : new Exception(serviceResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DeleteAnnotation", TraceCategoryType.Error, ex.ToString());
                // Failed status with the caught exception; the log entry holds the full exception
                // text.
                return new DocumentAnnotDtlResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }

        }

        /// <summary>
        /// Get list of annotations
        /// </summary>
        /// <param name="documentRevisionId">document revision id for which anotations is to be found</param>
        /// <returns>A List of Annotations</returns>
        public AnnotationListResponse GetALLAnnotationList(string TokenKey, int projectID, int documentRevisionId, int orderBy = 0)
        {


            // TokenKey and orderBy are not sent with the request.
            try
            {

                string serviceResponse = string.Empty;
                // Stays null when the service reports an error, so Annotations is null on a Failed
                // response.
                DocumentAnnotation[] documentAnout = null;
                Dictionary<string, string> postParameters = new Dictionary<string, string>();

                postParameters.Add("pinProjectId", projectID.ToString());
                postParameters.Add("documentRevisionId", documentRevisionId.ToString());
                // Every request sends markuppdfdownload=true.
                postParameters.Add("markuppdfdownload", "true");

                Dictionary<string, string> requestHeaders = new Dictionary<string, string>();

                addPinProjectIDToHeader(requestHeaders, "pinProjectId", projectID.ToString());
                // The list endpoint is built by appending GetAnnotationListXML to the shared
                // annotation resource path.
                String url = DocumentAnnotationResource + "/GetAnnotationListXML";
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(url, "GET", null, postParameters, requestHeaders, out serviceResponse,
                2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is parsed only when serviceResponse is empty.
                    if (string.IsNullOrEmpty(serviceResponse))
                    {
                        string responseData = HttpHelper.GetText(response);
                        documentAnout = JsonConvert.DeserializeObject<DocumentAnnotation[]>(responseData);
                    }
                    // Paging comes from response headers, not from the body: Previous-Page,
                    // Next-Page and Max-Page are parsed as ints, and a missing or empty header, or
                    // a failed call, gives -1; for example, a header of "3" gives 3. A header that
                    // is not a number makes int.Parse throw, and the catch block then returns
                    // Failed. Content-Range is copied as text, or empty when absent.
                    return new AnnotationListResponse()
                    {
                        Annotations = documentAnout,
                        PageRange = new PageRange()
                        {
                            Previous = string.IsNullOrEmpty(serviceResponse) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(serviceResponse) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(serviceResponse) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(serviceResponse) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        Status = string.IsNullOrEmpty(serviceResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(serviceResponse) ? null : new Exception(serviceResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAnnotationList", TraceCategoryType.Error, ex.ToString());
                // On an exception, Annotations and PageRange are left unset in the result.
                return new AnnotationListResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Get Annotation of a perticuler ANnotation id
        /// </summary>
        /// <param name="annotations">annotations whose ids are to be found</param>
        /// <returns>A List of Annotations</returns>
        public AnnotationListResponse GetDocumentAnnotationByIDs(List<DocumentAnnotation> annotations)
        {

            // The annotations are sent whole as a JSON body, and the server answers with the
            // matching annotations.
            try
            {

                string serviceResponse = string.Empty;
                DocumentAnnotation[] documentAnout = null;
                Dictionary<string, string> postParameters = new Dictionary<string, string>();


                postParameters.Add("markuppdfdownload", "true");

                // Stays null when no project id is held, so the request then goes out with no
                // project header.
                Dictionary<string, string> requestHeaders = null;

                // _pinprojectid is instance state, so the project must be set before this call for
                // the header to be sent.
                if (_pinprojectid > 0)
                {
                    requestHeaders = new Dictionary<string, string>();
                    // An empty name is passed here, unlike the calls that pass "pinProjectId".
                    addPinProjectIDToHeader(requestHeaders, "", _pinprojectid.ToString());
                }

                // The full list is serialized; an empty list is sent as "[]".
                var postData = JsonConvert.SerializeObject(annotations);
                String url = DocumentAnnotationResource + "/GetAnnotationXMLbyIDs";
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(url, "POST", postData, postParameters, requestHeaders, out serviceResponse,
                2, true, ExternalAPIs.CollaborationAPI))
                {

                    // The body is read and parsed even when serviceResponse is non-empty; if that
                    // parse throws, the catch block returns Failed.
                    string responseData = HttpHelper.GetText(response);
                    documentAnout = JsonConvert.DeserializeObject<DocumentAnnotation[]>(responseData);

                    // Annotations can be filled while Status is Failed, because the parse above
                    // does not depend on serviceResponse.
                    return new AnnotationListResponse()
                    {
                        Annotations = documentAnout,
                        Status = string.IsNullOrEmpty(serviceResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(serviceResponse) ? null : new Exception(serviceResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                // Logged under the singular GetDocumentAnnotationByID name.
                LogManager.Trace("JaldeRioWebApi.GetDocumentAnnotationByID", TraceCategoryType.Error, ex.ToString());
                return new AnnotationListResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Get Markup Xml from the server for the list of input markup json.
        /// </summary>
        /// <param name="documentMarkUpInfo">list of markup json</param>
        /// <returns>GetMarkupXmlListResponse object.</returns>
        public GetXMLListFromMarkupJSONResponse GetXMLListFromMarkupJSON(List<DocumentMarkup> documentMarkUpInfo)
        {
            //Response variable
            string serviceResponse = string.Empty;

            //Response variable
            DocumentMarkup[] documentMarkUp = null;

            //Query paramter variable required for operation
            Dictionary<string, string> queryParameter = new Dictionary<string, string>();

            // Query parameter sent with every markup conversion request.
            queryParameter.Add("markuppdfdownload", "true");

            //Header variables
            Dictionary<string, string> requestHeaders = null;

            //Setting prohect id if available
            if (_pinprojectid > 0)
            {
                // The header is only built when a project id is held; otherwise requestHeaders
                // stays null and no project header goes out.
                requestHeaders = new Dictionary<string, string>();
                addPinProjectIDToHeader(requestHeaders, "", _pinprojectid.ToString());
            }

            // The header setup above is outside this try, so only serialization, the call and
            // parsing are guarded.
            try
            {
                //Convert markup json to string
                var postData = JsonConvert.SerializeObject(documentMarkUpInfo);

                //WEBAPI url
                String url = "/DocumentMarkup/GetMarkUpXMLFromJSONdata";

                //Call webapi
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(url, "POST", postData, queryParameter, requestHeaders, out serviceResponse,
                2, true, ExternalAPIs.CollaborationAPI))
                {

                    // As in GetDocumentAnnotationByIDs, the body is parsed without first checking
                    // serviceResponse.
                    string responseData = HttpHelper.GetText(response);
                    documentMarkUp = JsonConvert.DeserializeObject<DocumentMarkup[]>(responseData);

                    //Return Markup Xml list
                    return new GetXMLListFromMarkupJSONResponse()
                    {
                        Status = string.IsNullOrEmpty(serviceResponse) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(serviceResponse) ? null : new Exception(serviceResponse),
                        DocumentMarkUpInfo = documentMarkUp
                    };
                }
            }
            catch (Exception ex)
            {
                //Something went wrong
                return new GetXMLListFromMarkupJSONResponse { Status = ResponseStatus.Failed, Error = ex, DocumentMarkUpInfo = null };
            }
        }

        /// <summary>
        /// Update the Auto Hyperlink Data's as active or inactive.
        /// </summary>
        /// <param name="tokenKey">Authentication token</param>
        /// <param name="projectID">PWE Project ID</param>
        /// <param name="documentRevisionId">Document Revision ID</param>
        /// <param name="projectDocumentId">Document ID</param>
        /// <param name="fileUID">file Unique ID</param>
        /// <param name="data">Sdoc data</param>
        public bool UpdateAutoHyperLinkData(string tokenKey, int projectID, int documentRevisionId, int projectDocumentId, string fileUID, string data)
        {
            // False is returned for a failed call, a body of "false" and any exception alike.
            var retVal = false;
            try
            {
                string serviceResponse = string.Empty;

                //Convert string data into JSON format
                string postData = JsonConvert.SerializeObject(data);

                //Input parameters for update request
                Dictionary<string, string> requestParameter = new Dictionary<string, string>();
                requestParameter.Add("pinProjectID", projectID.ToString());
                requestParameter.Add("documentRevisionId", documentRevisionId.ToString());
                requestParameter.Add("projectDocumentId", projectDocumentId.ToString());
                // Calling ToString on a null fileUID throws, and the catch block turns that into
                // false.
                requestParameter.Add("fileUID", fileUID.ToString());

                //Request headers
                Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
                // The project id goes both into the form parameters and into the header.
                addPinProjectIDToHeader(requestHeaders, "pinProjectID", projectID.ToString());

                //Web API URL
                string url = "/DocumentMarkup/UpdateAutoHyperLinkData";

                //Invoke web api
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(url, "POST", postData, requestParameter, requestHeaders, out serviceResponse,
                2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Convert.ToBoolean accepts "True" or "true" and yields false for "False";
                    // other text, including "1", throws FormatException and ends as false.
                    if (string.IsNullOrEmpty(serviceResponse))
                        retVal = Convert.ToBoolean(HttpHelper.GetText(response));
                }
                return retVal;
            }
            catch (Exception ex)
            {
                // Logged under the SetProjectSettings name rather than this method's own.
                LogManager.Trace("JaldeRioWebApi.SetProjectSettings : ", TraceCategoryType.Error, ex.ToString());
                return retVal;
            }
            finally
            {
                InvokeDisposer();
            }

        }

        #endregion



        /// <summary>
        /// Returns an empty string when the call fails or throws, and the decoded text otherwise.
        /// </summary>
        public string GetRestrictedChars(int pinProjectId)
        {
            // Assigned the raw body before stripping, so a failure in the stripping steps returns
            // that raw text.
            string restrictedChars = string.Empty;
            try
            {
                string serviceResponse = string.Empty;


                Dictionary<string, string> postParameters = new Dictionary<string, string>();
                postParameters.Add("pinProjectId", pinProjectId.ToString());

                Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
                addPinProjectIDToHeader(requestHeaders, "pinProjectId", pinProjectId.ToString());

                // The resource path comes from the _getRestrictedCharsResource field.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(_getRestrictedCharsResource, "GET", null, postParameters,
                           requestHeaders, out serviceResponse, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(serviceResponse))
                    {

                        if (response != null)
                            restrictedChars = HttpHelper.GetText(response);

                        // Holds if GetText gave a non-null string or if the response was null and
                        // the starting empty string is kept; in the second case Remove(0, 1)
                        // throws on the empty string.
                        if (restrictedChars != null)
                        {
                            // Drops the first and the last character before decoding; for example
                            // a five-character body keeps only its middle three. Bodies shorter
                            // than two characters throw in these Remove calls, and the exception
                            // is logged.
                            string rest = restrictedChars.Remove(0, 1);
                            string rest1 = rest.Remove(rest.Length - 1, 1);
                            // Decript is an extension method on string and is applied only to the
                            // stripped text.
                            restrictedChars = rest1.Decript();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // No InvokeDisposer call follows in this method; the error is logged and the
                // current value of restrictedChars is returned.
                LogManager.Trace("JaldeRioWebApi.GetRestrictedChars", TraceCategoryType.Error, ex.ToString());
            }
            // Reached on both the success and the exception path.
            return restrictedChars;
        }

        /// <summary>
        /// Returns null when the call fails, throws, or yields no response, so callers must check
        /// for null before using the array.
        /// </summary>
        public string[] GetSuppPhotoExtension(int pinProjectId)
        {
            string[] supportedPhotoExtensions = null;
            try
            {
                string serviceResponse = string.Empty;

                Dictionary<string, string> postParameters = new Dictionary<string, string>();
                postParameters.Add("pinProjectId", pinProjectId.ToString());

                Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
                addPinProjectIDToHeader(requestHeaders, "pinProjectId", pinProjectId.ToString());

                // The resource path comes from the _getSuppPhotoExtnsResource field.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(_getSuppPhotoExtnsResource, "GET", null, postParameters,
                           requestHeaders, out serviceResponse, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is expected to be a JSON array of strings; anything else throws and
                    // leaves the result null.
                    if (string.IsNullOrEmpty(serviceResponse) && response != null)
                        supportedPhotoExtensions = JsonConvert.DeserializeObject<string[]>(HttpHelper.GetText(response));
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSuppPhotoExtension", TraceCategoryType.Error, ex.ToString());
            }
            return supportedPhotoExtensions;
        }


        #region "ISkysiteWebApiAccountSetting Method"
        /// <summary>
        /// The request does not use pwAccountId; the account settings come from a fixed query with
        /// extension=6 written into the path.
        /// </summary>
        public GetAccountSettingsResponse IsBrandingEnabled(int pwAccountId)
        {

            try
            {
                string serviceResponse = string.Empty;
                Dictionary<string, string> postParameters = new Dictionary<string, string>();
                // The parameter dictionary is empty and the query string is already in the path,
                // so no extra parameters are added.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/AccountSettings/GetAccountSettings?extension=6", "GET", null, postParameters, null, out serviceResponse,
                2, true, ExternalAPIs.CollaborationAPI))
                {
                    // AccountSettings is parsed only on success, so a Failed response has a null
                    // AccountSettings and an Error wrapping the service text.
                    return new GetAccountSettingsResponse()
                    {
                        Status = (String.IsNullOrEmpty(serviceResponse) ? ResponseStatus.Success : ResponseStatus.Failed),
                        AccountSettings = (String.IsNullOrEmpty(serviceResponse) ? JsonConvert.DeserializeObject<AccountSettings>(HttpHelper.GetText(response)) : null),
                        Error = String.IsNullOrEmpty(serviceResponse) ? null : new Exception(serviceResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                // Logged under the SetProjectSettings name.
                LogManager.Trace("JaldeRioWebApi.SetProjectSettings : ", TraceCategoryType.Error, ex.ToString());
                // Error is rebuilt from the message alone, so the returned exception has no inner
                // exception or original stack trace; the full text is only in the log.
                return new GetAccountSettingsResponse() { Status = JaldeRio.WebApi.sdk.Entities.ResponseStatus.Failed, Error = new Exception(ex.Message) };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

        #region "ISkysiteWebApiPhoto Method"
        /// <summary>
        /// Records an uploaded but unpublished file on the server and returns the
        /// FileUploadInformation the server sends back.
        /// </summary>
        public GetUnpublishUploadResponse DatabaseOperationForUnpublishFile(int UserId, int PINProjectId, int FolderId, string SessionID, string S3fileName, int fileSize, string FileName, string fileExtension)
        {

            try
            {
                string serviceResponse = string.Empty;
                FileUploadInformation fileUploadInformation = new FileUploadInformation();
                Dictionary<string, string> requestHeaders = new Dictionary<string, string>();
                // Added before the project header, so both entries go out in the same header
                // dictionary.
                requestHeaders.Add("ModuleId", "RENTANO");
                fileUploadInformation.projectId = PINProjectId.ToString();
                fileUploadInformation.S3FileName = S3fileName;
                fileUploadInformation.fileExtension = fileExtension;
                fileUploadInformation.folderId = FolderId;
                fileUploadInformation.userId = UserId;
                // The size is sent as text, while folderId and userId are set as ints.
                fileUploadInformation.fileSize = fileSize.ToString();
                // Both ids and PublishingSource are set to 0 in every request this method sends.
                fileUploadInformation.projectDocumentId = 0;
                fileUploadInformation.projectDocumentRevisionId = 0;
                fileUploadInformation.fileName = FileName;
                fileUploadInformation.SessionId = SessionID;
                fileUploadInformation.PublishingSource = 0;
                // The record is sent as JSON in the POST body, and no query parameters are passed.
                string postData = JsonConvert.SerializeObject(fileUploadInformation);

                // The header name is empty, as in the other calls that use the project id alone.
                addPinProjectIDToHeader(requestHeaders, "", PINProjectId.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectDocument/UpdateDatabaseUnpublishedUpload", "POST", postData,
                                           null, requestHeaders, out serviceResponse, 2, true, ExternalAPIs.CollaborationAPI))
                {

                    // FileUploadInformation is parsed from the body only when serviceResponse is
                    // empty; on failure it is null and Error wraps the service text.
                    return new GetUnpublishUploadResponse()
                    {
                        Status = (String.IsNullOrEmpty(serviceResponse) ? ResponseStatus.Success : ResponseStatus.Failed),
                        FileUploadInformation = (String.IsNullOrEmpty(serviceResponse) ? JsonConvert.DeserializeObject<FileUploadInformation>(HttpHelper.GetText(response)) : null),
                        Error = String.IsNullOrEmpty(serviceResponse) ? null : new Exception(serviceResponse)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DatabaseOperationForUnpublishFile : ", TraceCategoryType.Error, ex.ToString());
                // As in IsBrandingEnabled, only the message of the caught exception is kept in the
                // result.
                return new GetUnpublishUploadResponse { Status = ResponseStatus.Failed, Error = new Exception(ex.Message) };
            }
            finally
            {
                InvokeDisposer();
            }

        }
        #endregion

        #region "ISkysiteWebApiPunch Method"

        /// <summary>
        /// This api returns Punch Report True in Case of Success 
        /// </summary>
        public ZipEntity GetPunchReportStatusById(int ObjectZipId, bool IsPdf, int pinProjectId = 0)
        {
            // Null is returned for an empty body or any exception, so null means no status is
            // available.
            ZipEntity zipEntity = null;
            try
            {
                string serviceResponse = string.Empty;
                Dictionary<string, string> requestParameter = new Dictionary<string, string>();
                requestParameter.Add("ObjectZipId", ObjectZipId.ToString());
                requestParameter.Add("pinProjectId", pinProjectId.ToString());
                // IsPdf is sent as the literal text "true".
                requestParameter.Add("IsPdf", "true");


                // The project id is sent only as a query parameter; no project header is added
                // here.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Zip/GetPunchReportStatusById", "GET", null, requestParameter,
                null, out serviceResponse, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is read without checking serviceResponse, so an error reply body is
                    // also passed to the JSON parser.
                    string csv = HttpHelper.GetText(response);
                    // An empty body leaves zipEntity null instead of being parsed.
                    if (csv != string.Empty)
                    {
                        zipEntity = JsonConvert.DeserializeObject<ZipEntity>(csv);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged with the bare method name as the tag, without the class prefix.
                LogManager.Trace("GetPunchReportStatusById", TraceCategoryType.Error, ex.ToString());

            }
            finally
            {
                InvokeDisposer();
            }
            // Returned after the finally block, on both the normal and the exception path.
            return zipEntity;
        }
        #endregion

        #region "ISkysiteWebApiRFI Method"
        /// <summary>
        /// This api returns RFI Report True in Case of Success 
        /// </summary>
        public ZipEntity GetRFIReportStatusById(int ObjectZipId, bool IsPdf, int pinProjectId = 0)
        {
            // Null stays the result for an empty body, a parse failure or a transport exception.
            ZipEntity zipEntity = null;
            try
            {
                string serviceResponse = string.Empty;
                Dictionary<string, string> requestParameter = new Dictionary<string, string>();
                requestParameter.Add("ObjectZipId", ObjectZipId.ToString());
                requestParameter.Add("pinProjectId", pinProjectId.ToString());
                // IsPdf is sent as the literal text "true".
                requestParameter.Add("IsPdf", "true");

                // Same request shape as the punch report status call, aimed at the RFI endpoint.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Zip/GetRFIReportStatusById", "GET", null, requestParameter,
                           null, out serviceResponse, 2, true, ExternalAPIs.CollaborationAPI))

                {

                    // Read without checking serviceResponse, as in the punch report status method.
                    string csv = HttpHelper.GetText(response);

                    // Skips parsing when the body is empty, leaving the result null.
                    if (csv != string.Empty)
                    {
                        zipEntity = JsonConvert.DeserializeObject<ZipEntity>(csv);
                    }

                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed; the caller gets null.
                LogManager.Trace("GetRFIReportStatusById", TraceCategoryType.Error, ex.ToString());

            }
            finally
            {
                InvokeDisposer();
            }
            return zipEntity;

        }
        #endregion

        #region "ISkysiteWebApiSubmittal Method"


        /// <summary>
        /// Same pattern as the punch and RFI status calls, with SubmittalID as an extra query
        /// parameter.
        /// </summary>
        public ZipEntity GetSubmittalReportStatusById(int ObjectZipId, bool IsPdf, int pinProjectId = 0, int SubmittalID = 0)
        {
            // Null means no status: empty body, unparseable body or exception.
            ZipEntity zipEntity = null;
            try
            {
                string serviceResponse = string.Empty;
                Dictionary<string, string> requestParameter = new Dictionary<string, string>();
                requestParameter.Add("ObjectZipId", ObjectZipId.ToString());
                requestParameter.Add("pinProjectId", pinProjectId.ToString());
                requestParameter.Add("IsPdf", "true");
                // SubmittalID defaults to 0 when the caller leaves it out, and 0 is then sent as
                // text.
                requestParameter.Add("SubmittalID", SubmittalID.ToString());
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Zip/GetSubmittalReportStatusById", "GET", null, requestParameter,
                           null, out serviceResponse, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // serviceResponse is not checked before the body is parsed.
                    string csv = HttpHelper.GetText(response);
                    // Only a non-empty body is passed to the JSON parser.
                    if (csv != string.Empty)
                    {
                        zipEntity = JsonConvert.DeserializeObject<ZipEntity>(csv);
                    }
                }
            }
            catch (Exception ex)
            {
                // Logged with the bare method name as the tag.
                LogManager.Trace("GetSubmittalReportStatusById", TraceCategoryType.Error, ex.ToString());

            }
            finally
            {
                InvokeDisposer();
            }
            // Returned after InvokeDisposer has run in the finally block.
            return zipEntity;

        }
        #endregion
        #endregion
    }
}
