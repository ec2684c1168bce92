/*
 * Calls a remote web API for project document summaries, print-cart document lists, Office Online
 * file content, a user flag update, authorized IPs, account team creation, S3 presigned upload
 * URLs, S3 existence checks and viewer document details. Most methods put their arguments into a
 * query dictionary and sometimes a header dictionary, pass them to HttpHelper.InvokeService with a
 * relative path, read the body with HttpHelper.GetText and deserialize it with Newtonsoft.Json.
 * Summary and IP lookups return response objects whose Status and Error come from the returned
 * errMsg or a caught exception. List and scalar methods log failures and return null, false or 0
 * instead. Several calls identify the user by a ServerToken made with Utility.MD5Encryption from
 * the numeric user id.
 */
using System;
using System.Collections.Generic;
using Mirrorplus.FrameWork.LogManagement;
using System.Net;
using System.IO;
using Newtonsoft.Json;
using System.Configuration;
using JaldeRio.WebApi.sdk.Common;
using JaldeRio.WebApi.sdk.Entities;
using System.Diagnostics;
using JaldeRio.FileAPI;
namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region "ProjectDocument Group"

        /// <summary>
        /// Sends ProjectID and ProjectFolderID as query parameters in a GET request. The result is
        /// Successful only when InvokeService leaves errMsg empty; DocumentSummary then holds the
        /// parsed body. Any exception, including a JSON parse failure, is logged and returned as
        /// Failed with DocumentSummary unset.
        /// </summary>
        public ProjectDocumentSummaryRespose GetProjectDocumentSummery(string ProjectID, int ProjectFolderID)
        {
            try
            {
                string errMsg = string.Empty;
                Dictionary<string, string> getParam = new Dictionary<string, string>();
                getParam.Add("ProjectID", ProjectID);
                // The folder id goes out as its decimal text, so 42 is sent as "42".
                getParam.Add("ProjectFolderID", ProjectFolderID.ToString());
                string APIUrl = ProjectDocumentResource + "/GetProjectDocumentSummery";
                string jsonBody = string.Empty;

                ProjectDocumentSummary documentSummary = null;
                // The using block disposes the response on every path, including when errMsg is
                // set and the body is never read.
                using (HttpWebResponse response = new HttpHelper().InvokeService(APIUrl, "GET", jsonBody, getParam, null, out errMsg))
                {
                    // Parsing is skipped when the call reported an error, so DocumentSummary stays
                    // null in that case.
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        documentSummary = JsonConvert.DeserializeObject<ProjectDocumentSummary>(HttpHelper.GetText(response));
                    }

                    // Status and Error both follow errMsg. For example, errMsg "timeout" gives
                    // Failed, Error = Exception("timeout") and a null summary.
                    return new ProjectDocumentSummaryRespose()
                    {
                        DocumentSummary = documentSummary,
                        Status = string.IsNullOrEmpty(errMsg) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errMsg) ? null : new Exception(errMsg)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentSummery", TraceCategoryType.Exception, ex.ToString());
                return new ProjectDocumentSummaryRespose()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// Same contract as GetProjectDocumentSummery, but only ProjectID is sent, so no folder
        /// narrows the summary.
        /// </summary>
        public ProjectDocumentSummaryRespose GetEntierProjectDocumentSummery(string ProjectID)
        {
            try
            {
                string errMsg = string.Empty;
                Dictionary<string, string> getParam = new Dictionary<string, string>();
                getParam.Add("ProjectID", ProjectID);
                string APIUrl = ProjectDocumentResource + "/GetEntierProjectDocumentSummery";
                string jsonBody = string.Empty;

                ProjectDocumentSummary documentSummary = null;
                using (HttpWebResponse response = new HttpHelper().InvokeService(APIUrl, "GET", jsonBody, getParam, null, out errMsg))
                {
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        documentSummary = JsonConvert.DeserializeObject<ProjectDocumentSummary>(HttpHelper.GetText(response));

                    }
                    // Maps errMsg to Status and Error in the same way as the folder-level summary.
                    return new ProjectDocumentSummaryRespose()
                    {
                        DocumentSummary = documentSummary,
                        Status = string.IsNullOrEmpty(errMsg) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errMsg) ? null : new Exception(errMsg)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetEntierProjectDocumentSummery", TraceCategoryType.Exception, ex.ToString());
                return new ProjectDocumentSummaryRespose()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }
        /// <summary>
        /// POSTs the whole obj as a JSON body and returns the parsed document list. A null obj
        /// returns null without any request. errMsg is never checked, so the body is parsed
        /// whatever the call reported. A null return can mean a null obj, a thrown exception or a
        /// body that parses to null.
        /// </summary>
        public List<Document> GetAllProjectDocumentDetails(PrintCartProjectIDWithFolderID obj)
        {
            List<Document> documents = null;
            try
            {
                if (obj != null)
                {
                    string errMsg = string.Empty;
                    Dictionary<string, string> getParam = new Dictionary<string, string>();
                    Dictionary<string, string> headerParam = new Dictionary<string, string>();
                    string jsonBody = JsonConvert.SerializeObject(obj);
                    // Start and end traces around the call and the parse give rough timings in
                    // local time with one-second resolution.
                    LogManager.Trace("JaldeRioWebApi :: GetAllProjectDocumentDetails", TraceCategoryType.General, "Starting InvokeService(ProjectDocumentResource + /GetAllDocumentsWithRespectToFolderIds at " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
                    using (HttpWebResponse response = new HttpHelper().InvokeService(ProjectDocumentResource + "/GetAllDocumentsWithRespectToFolderIds", "POST", jsonBody, getParam, headerParam, out errMsg))
                    {
                        LogManager.Trace("JaldeRioWebApi :: GetAllProjectDocumentDetails", TraceCategoryType.General, "Starting DeserializeObject<List<Document>>(HttpHelper.GetText(response) at " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
                        // Parsing a body that is not a JSON array throws, and the catch below then
                        // leaves documents null.
                        documents = JsonConvert.DeserializeObject<List<Document>>(HttpHelper.GetText(response));
                        LogManager.Trace("JaldeRioWebApi :: GetAllProjectDocumentDetails", TraceCategoryType.General, "Ending DeserializeObject<List<Document>>(HttpHelper.GetText(response) at " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
                    }
                    LogManager.Trace("JaldeRioWebApi :: GetAllProjectDocumentDetails", TraceCategoryType.General, "Ending InvokeService(ProjectDocumentResource + /GetAllDocumentsWithRespectToFolderIds at " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
                }
            }
            catch (Exception ex)
            {
                // Logs the full exception text with its message as an extra argument, then falls
                // through to return null.
                LogManager.Trace("JaldeRioWebApi.GetAllProjectDocumentDetails", TraceCategoryType.Exception, ex.ToString(), ex.Message);
            }

            return documents;
        }

        /// <summary>
        /// Same GET pattern and Status/Error mapping as the other summary methods, with only
        /// ProjectID as a query parameter and its own endpoint.
        /// </summary>
        public ProjectDocumentSummaryRespose GetProjectLatestDocumentSummery(string ProjectID)
        {
            try
            {
                string errMsg = string.Empty;
                Dictionary<string, string> getParam = new Dictionary<string, string>();
                getParam.Add("ProjectID", ProjectID);
                string APIUrl = ProjectDocumentResource + "/GetProjectLatestDocumentSummery";
                string jsonBody = string.Empty;

                ProjectDocumentSummary documentSummary = null;
                using (HttpWebResponse response = new HttpHelper().InvokeService(APIUrl, "GET", jsonBody, getParam, null, out errMsg))
                {
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        documentSummary = JsonConvert.DeserializeObject<ProjectDocumentSummary>(HttpHelper.GetText(response));
                    }

                    return new ProjectDocumentSummaryRespose()
                    {
                        DocumentSummary = documentSummary,
                        Status = string.IsNullOrEmpty(errMsg) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errMsg) ? null : new Exception(errMsg)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentSummery", TraceCategoryType.Exception, ex.ToString());
                return new ProjectDocumentSummaryRespose()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }

        /// <summary>
        /// Same flow as GetAllProjectDocumentDetails against a different endpoint: a null obj
        /// returns null, errMsg is ignored, and exceptions are logged and give null.
        /// </summary>
        public List<Document> GetLatestDocumentPCart(PrintCartProjectIDWithFolderID obj)
        {
            List<Document> documents = null;
            try
            {
                if (obj != null)
                {
                    string errMsg = string.Empty;
                    Dictionary<string, string> getParam = new Dictionary<string, string>();
                    Dictionary<string, string> headerParam = new Dictionary<string, string>();
                    string jsonBody = JsonConvert.SerializeObject(obj);
                    LogManager.Trace("JaldeRioWebApi :: GetLatestDocumentPCart", TraceCategoryType.General, "Starting HttpHelper().InvokeService of GetLatestDocumentPCart(POST) at " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
                    using (HttpWebResponse response = new HttpHelper().InvokeService(ProjectDocumentResource + "/GetLatestDocumentPCart", "POST", jsonBody, getParam, headerParam, out errMsg))
                    {
                        // The response text is parsed directly; whatever came back, error text
                        // included, must be a JSON array or the catch runs.
                        documents = JsonConvert.DeserializeObject<List<Document>>(HttpHelper.GetText(response));
                    }
                    LogManager.Trace("JaldeRioWebApi :: GetLatestDocumentPCart", TraceCategoryType.General, "Ending HttpHelper().InvokeService of GetLatestDocumentPCart(POST) at " + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAllProjectDocumentDetails", TraceCategoryType.Exception, ex.ToString());
            }

            return documents;
        }

        #endregion

        /// <summary>
        /// Works in two steps. First it asks /ProjectCommon/GetSignedUrlWOPI for a SignedUrl
        /// object, then it downloads OriginalFileUrl with a separate WebRequest. Val carries the
        /// downloaded text, not the URL itself. Every failure path returns Failed with an empty
        /// Val.
        /// </summary>
        public GetStringResponse GetOfficeOnlineDocURL(int pinProjectID, int docRevID, string originalFileName, int itemType, int storageID)
        {
            string errMsg = string.Empty;
            try
            {
                Dictionary<string, string> getParam = new Dictionary<string, string>();
                getParam.Add("pinProjectID", pinProjectID.ToString());
                getParam.Add("docRevID", docRevID.ToString());
                // A null originalFileName throws here and ends in the catch as a Failed response.
                getParam.Add("originalFileName", originalFileName.ToString());
                getParam.Add("itemType", itemType.ToString());
                getParam.Add("storageID", storageID.ToString());
                Dictionary<string, string> headerParam = new Dictionary<string, string>();
                headerParam.Add("sharefolderprintorder", "true");
                // The same pinProjectID value goes out both as a query parameter and, through
                // addPinProjectIDToHeader, in the header dictionary.
                addPinProjectIDToHeader(headerParam, "pinProjectID", pinProjectID.ToString());

                // A GET with a null body. errMsg decides whether the signed URL response is read
                // at all.
                using (HttpWebResponse response = new HttpHelper().InvokeService("/ProjectCommon/GetSignedUrlWOPI", "GET", null, getParam, headerParam, out errMsg))
                {
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        string strJSON = HttpHelper.GetText(response);
                        SignedUrl objSignedUrl = JsonConvert.DeserializeObject<SignedUrl>(strJSON);
                        if (objSignedUrl != null)
                        {
                            // The second request uses WebRequest defaults, so none of the query
                            // parameters or headers above are sent with it.
                            WebRequest wrGETURL = WebRequest.Create(objSignedUrl.OriginalFileUrl);

                            // The nested usings dispose the reader, the stream and the response in
                            // reverse order. ReadToEnd loads the whole file into one string.
                            using (WebResponse resp = wrGETURL.GetResponse())
                            using (Stream objStream = resp.GetResponseStream())
                            using (StreamReader objReader = new StreamReader(objStream))
                            {
                                string content = objReader.ReadToEnd();
                                return new GetStringResponse() { Status = ResponseStatus.Successful, Val = content };
                            }
                        }
                    }
                }

                // Reached when errMsg is set or the SignedUrl parses to null. The fixed message
                // covers the second case, where errMsg is empty.
                return new GetStringResponse() { Status = ResponseStatus.Failed, Val = string.Empty, Error = new Exception(string.IsNullOrEmpty(errMsg) ? "Signed URL could not be read." : errMsg) };
            }
            catch (Exception ex)
            {
                // Exceptions from either request, such as a WebException that GetResponse throws
                // for an error status, become Failed with the exception attached.
                return new GetStringResponse() { Status = ResponseStatus.Failed, Val = string.Empty, Error = ex };
            }
        }

        /// <summary>
        /// Returns 0 without any request when PWUserID is 0 or negative. Otherwise it returns the
        /// integer the service writes as its body. A failure is logged and also gives 0, so 0 does
        /// not tell skipped and failed calls apart.
        /// </summary>
        public int UpdateIsSampleVideoViewed(int PWUserID)
        {
            int result = 0;
            try
            {
                if (PWUserID > 0)
                {
                    string errMsg = string.Empty;
                    Dictionary<string, string> getParam = new Dictionary<string, string>();
                    getParam.Add("PWUserID", PWUserID.ToString());
                    getParam.Add("PCModule", "2");
                    Dictionary<string, string> headerParam = new Dictionary<string, string>();
                    using (HttpWebResponse response = new HttpHelper().InvokeService("/Project/UpdateIsSampleVideoViewed", "GET", null, getParam, headerParam, out errMsg))
                    {
                        // Convert.ToInt32 throws FormatException on an empty or non-numeric body,
                        // which the catch turns into a 0 result.
                        result = Convert.ToInt32(HttpHelper.GetText(response));
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateIsSampleVideoViewed", TraceCategoryType.Exception, ex.ToString());
            }
            return result;
        }

        #region "AuthorizedIP Group"

        /// <summary>
        /// Looks up authorized IPs for a user and module at AuthorizedIPResource + "/Get". The user
        /// is identified only by the ServerToken derived from pwUserId. Status and Error follow
        /// errMsg as in the summary methods. The finally block calls InvokeDisposer after the
        /// response object is built, on both the success and the exception path.
        /// </summary>
        public AuthorizedIPRespose GetAuthorizedIP(int pwUserId, int pcModuleId)
        {

            AuthorizedIP authorizedIPs = null;

            try
            {
                string errMsg = string.Empty;
                const string APIUrl = "/Get";
                Dictionary<string, string> getParam = new Dictionary<string, string>();
                getParam.Add("pcModuleId", pcModuleId.ToString());
                // Here the ServerToken travels as a query parameter, while CreateAccountTeam and
                // GetViewDocumentInfo send it as a header.
                getParam.Add("ServerToken", Utility.MD5Encryption(pwUserId.ToString(), Utility.EncryptionKey.LOG));

                using (HttpWebResponse response = new HttpHelper().InvokeService(AuthorizedIPResource + APIUrl, "GET", null, getParam, null, out errMsg))
                {
                    if (string.IsNullOrEmpty(errMsg))
                    {
                        authorizedIPs = JsonConvert.DeserializeObject<AuthorizedIP>(HttpHelper.GetText(response));
                    }

                    return new AuthorizedIPRespose()
                    {
                        AuthorizedIPList = authorizedIPs,
                        Status = string.IsNullOrEmpty(errMsg) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errMsg) ? null : new Exception(errMsg)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAuthorizedIP", TraceCategoryType.Exception, ex.ToString());
                return new AuthorizedIPRespose()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        #endregion


        /// <summary>
        /// A POST with no result. The response body and errMsg are ignored, and any exception is
        /// only logged, so callers learn nothing about the outcome.
        /// </summary>
        public void CreateAccountTeam(int pwUserId, AccountTeam objAccountTeam)
        {
            try
            {
                // Reads the SKYSITEInfoLinkAPI app setting. If the key is absent, ToString throws
                // before any request, and the method just logs and returns.
                string userManageUrl = ConfigurationManager.AppSettings["SKYSITEInfoLinkAPI"].ToString();
                string jsonbody = string.Empty;
                string errMsg = string.Empty;
                string APIUrl = $"/Account/CreateAccountTeam";
                Dictionary<string, string> getParam = new Dictionary<string, string>();
                // pcModuleId in the query comes from RENTANO, while the extra InvokeService
                // argument below comes from PWC.
                getParam.Add("pcModuleId", PCModule.RENTANO.GetHashCode().ToString());
                Dictionary<string, string> headerParam = new Dictionary<string, string>();
                headerParam.Add("ServerToken", Utility.MD5Encryption(pwUserId.ToString(), Utility.EncryptionKey.LOG));

                var strBody = Newtonsoft.Json.JsonConvert.SerializeObject(objAccountTeam);
                // The empty using body exists only so the response is disposed.
                using (HttpWebResponse response = new HttpHelper().InvokeService(APIUrl, "POST", strBody, getParam, headerParam, out errMsg, PCModule.PWC.GetHashCode()))
                {
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateAccountTeam", TraceCategoryType.Exception, ex.ToString());
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// POSTs the serialized S3FileAttribute with no query or header dictionaries. It returns
        /// the JSON string the service sends back, or null when anything throws.
        /// </summary>
        public string GetUploadPresingedURLCommon(S3FileAttribute s3fileAttribute)
        {

            string resultJsonString = null;
            string signedURL = null;
            try
            {
                string errorMessage = string.Empty;
                Dictionary<string, string> getParam = new Dictionary<string, string>();
                Dictionary<string, string> headerParam = new Dictionary<string, string>();
                Dictionary<string, string> keyValuePair = new Dictionary<string, string>();


                var strJson = Newtonsoft.Json.JsonConvert.SerializeObject(s3fileAttribute);

                HttpWebResponse response = new HttpHelper().InvokeService("/AccountSettings/GetUploadPresingedURLCommon", "POST", strJson, null, null, out errorMessage);
                resultJsonString = HttpHelper.GetText(response);
                // The body is expected to be a JSON string literal; deserializing removes the
                // quotes and escapes, so "abc" in quotes yields abc and a body of null yields
                // null.
                signedURL = Newtonsoft.Json.JsonConvert.DeserializeObject<string>(resultJsonString);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetUploadPresingedURL", TraceCategoryType.Exception, ex.ToString());
            }

            return signedURL;
        }

        /// <summary>
        /// Same request shape as GetUploadPresingedURLCommon. The body must be JSON true or false.
        /// Any exception, a non-boolean body included, is logged and returns false, so false covers
        /// both "missing" and "check failed".
        /// </summary>
        public bool IsS3FileExists(S3FileAttribute s3fileAttribute)
        {

            string resultJsonString = null;
            bool IsS3FileExists = false;
            try
            {
                string errorMessage = string.Empty;
                Dictionary<string, string> getParam = new Dictionary<string, string>();
                Dictionary<string, string> headerParam = new Dictionary<string, string>();
                Dictionary<string, string> keyValuePair = new Dictionary<string, string>();
                var strJson = Newtonsoft.Json.JsonConvert.SerializeObject(s3fileAttribute);

                HttpWebResponse response = new HttpHelper().InvokeService("/AccountSettings/IsS3FileExists", "POST", strJson, null, null, out errorMessage);
                resultJsonString = HttpHelper.GetText(response);
                IsS3FileExists = Newtonsoft.Json.JsonConvert.DeserializeObject<bool>(resultJsonString);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.IsS3FileExists", TraceCategoryType.Exception, ex.ToString());
            }

            return IsS3FileExists;
        }

        // Consume new viewer Web API
        public string GetViewDocumentInfo(string ObjectID, int ObjectType, string ProjectId, int UserId, int SrcObjectType, int PageNo, Boolean EnqueueTiles)
        {
            // This method has no try/catch, so exceptions from building the request, InvokeService
            // or GetText reach the caller. It returns the raw response text without deserializing
            // it.
            Dictionary<string, string> getParam = new Dictionary<string, string>();
            getParam.Add("ObjectID", ObjectID);
            getParam.Add("ObjectType", ObjectType.ToString());
            getParam.Add("PageNo", PageNo.ToString());
            // bool.ToString gives "True" or "False" with a capital first letter.
            getParam.Add("EnqueueTiles", EnqueueTiles.ToString());


            // The ServerToken is derived from UserId in the same way as in the other methods, but
            // here it is sent as a header.
            string ServerToken = Utility.MD5Encryption(UserId.ToString(), Utility.EncryptionKey.LOG);
            Dictionary<string, string> headerParam = new Dictionary<string, string>();
            // ProjectId is already a string; a null value throws here before any request is made.
            headerParam.Add("PINProjectId", ProjectId.ToString());
            headerParam.Add("ServerToken", ServerToken);
            headerParam.Add("IsWebApp", "true");
            headerParam.Add("ViewerAttachmentType", SrcObjectType.ToString());

            string errMsg = string.Empty;
            string documentInfo = string.Empty;
            // errMsg is not inspected, so whatever text the response carries is returned as the
            // document info.
            using (HttpWebResponse response = new HttpHelper().InvokeService("/viewer/GetDocumentViewDetails", "GET", string.Empty, getParam, headerParam, out errMsg))
            {
                documentInfo = HttpHelper.GetText(response);
            }

            return documentInfo;
        }

        /// <summary>
        /// A thin passthrough that gives the caller the live HttpWebResponse, which the caller must
        /// dispose. errMsg is passed on as an out argument, so its incoming value is discarded and
        /// always overwritten by InvokeService.
        /// </summary>
        public HttpWebResponse ProcessViewerData(string APIUrl, string RequestType, string jsonBody, Dictionary<string, string> getParam, Dictionary<string, string> headerParam, ref string errMsg)
        {
            var httpResponse = new HttpHelper().InvokeService(APIUrl, RequestType, jsonBody, getParam, headerParam, out errMsg);
            return httpResponse;
        }
    }
}
