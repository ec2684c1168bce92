/*
 * Client methods of the partial JaldeRioWebApi class that call a remote service through
 * HttpHelper.InvokeService, each aimed at ExternalAPIs.CollaborationAPI. A typical call builds a
 * query-string dictionary and, where a project id is known, a header dictionary filled by
 * addPinProjectIDToHeader. It then serializes any body with Newtonsoft.Json, sends the request,
 * reads the reply with HttpHelper.GetText and deserializes it. Success is judged by whether the
 * out error message is empty, and the result is wrapped in a response object that carries Status
 * and Error. Most methods log exceptions with LogManager.Trace and return a failed or default
 * value, and many call InvokeDisposer in a finally block.
 */
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Entities;
using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        /// <summary>
        /// Posts the given annotations as a JSON array and returns the reply, read as a
        /// DocumentAnnotation array. The reply is parsed before errorMessage is checked. If the
        /// service reports an error with a body that is not JSON, the parser throws and the catch
        /// returns Failed with that parse exception. A JSON error body yields Failed with whatever
        /// annotations were parsed still attached.
        /// </summary>
        public AnnotationListResponse GetDocumentAnnotationByIDs(List<DocumentAnnotation> annotations)
        {
            try
            {
                string errorMessage = string.Empty;

                DocumentAnnotation[] documentAnnotationResult = null;

                Dictionary<string, string> queryStringStrings = new Dictionary<string, string>();
                // markuppdfdownload=true is sent on every call of this method;
                // GetXMLListFromMarkupJSON sends the same flag.
                queryStringStrings.Add("markuppdfdownload", "true");

                Dictionary<string, string> requestHeader = null;

                // The header dictionary is created only when the class field _pinprojectid is
                // positive. At 0 or below, null is passed as the header argument, so the field's
                // value at call time decides which branch runs.
                if (_pinprojectid > 0)
                {
                    requestHeader = new Dictionary<string, string>();

                    // The header key passed here is an empty string, whereas later methods pass a
                    // named key such as pinProjectId.
                    addPinProjectIDToHeader(requestHeader, "", _pinprojectid.ToString());
                }

                // The whole list becomes the POST body; a null list serializes to the JSON literal
                // null.
                var json = JsonConvert.SerializeObject(annotations);

                var httpHelper = new HttpHelper();

                // The using block disposes the response after the result object is built, and the
                // return inside it still runs the finally block below.
                using (var response = httpHelper.InvokeService("/DocumentAnnotation/GetAnnotationXMLbyIDs", "POST", json, queryStringStrings, requestHeader, out errorMessage, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    string data = HttpHelper.GetText(response);
                    documentAnnotationResult = JsonConvert.DeserializeObject<DocumentAnnotation[]>(data);

                    return new AnnotationListResponse()
                    {
                        Annotations = documentAnnotationResult,
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };
                }
            }
            catch (Exception ex)
            {
                // The trace label reads GetDocumentAnnotationByID in the singular, so log searches
                // for this method must use that text.
                LogManager.Trace("JaldeRioWebApi.GetDocumentAnnotationByID", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.QA, ex.ToString());
                return new AnnotationListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // InvokeDisposer runs after either return, whether the call succeeded or failed.
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// This method is used for Converting the DB markup data in XML.
        /// </summary>
        /// <param name="documentMarkUpInfo">List of the markup to be convert of the given parameters.</param>
        /// <returns> Returns the converted markup information.</returns>
        public GetXMLListFromMarkupJSONResponse GetXMLListFromMarkupJSON(List<DocumentMarkup> documentMarkUpInfo)
        {
            string errorMessage = string.Empty;

            DocumentMarkup[] documentMarkUpInfoResult = null;

            Dictionary<string, string> queryStringStrings = new Dictionary<string, string>();
            queryStringStrings.Add("markuppdfdownload", "true");

            Dictionary<string, string> requestHeader = null;

            // Unlike the previous method, the header setup here sits outside the try block. An
            // exception from addPinProjectIDToHeader therefore reaches the caller instead of
            // becoming a Failed response.
            if (_pinprojectid > 0)
            {
                requestHeader = new Dictionary<string, string>();

                addPinProjectIDToHeader(requestHeader, "", _pinprojectid.ToString());
            }

            try
            {
                var json = JsonConvert.SerializeObject(documentMarkUpInfo);

                var httpHelper = new HttpHelper();

                // Follows the same pattern as GetDocumentAnnotationByIDs. The body is the
                // serialized markup list, and the reply is read as a DocumentMarkup array before
                // errorMessage is consulted.
                using (var response = httpHelper.InvokeService("/DocumentMarkup/GetMarkUpXMLFromJSONdata", "POST", json, queryStringStrings, requestHeader, out errorMessage, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    string data = HttpHelper.GetText(response);
                    documentMarkUpInfoResult = JsonConvert.DeserializeObject<DocumentMarkup[]>(data);

                    return new GetXMLListFromMarkupJSONResponse()
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
                        DocumentMarkUpInfo = documentMarkUpInfoResult
                    };
                }

            }
            catch (Exception ex)
            {
                // Exceptions here are returned without a LogManager.Trace call, and this method
                // has no finally block, so InvokeDisposer is not called.
                return new GetXMLListFromMarkupJSONResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                    DocumentMarkUpInfo = null
                };
            }
        }

        /// <summary>
        /// This method is used for Setting the Hyperlink data on given filter.The result is return in form bool.
        /// </summary>
        /// <param name="projectID">projectID is getting from user project list page</param>
        /// <param name="documentRevisionId">Revision ID of the document for setting the Hyperlink.</param>
        /// <param name="projectDocumentId">Project Document Id of the document for setting the hyperlink.</param>
        /// <param name="fileUID">UiD of the document for setting the hyperlink.</param>
        /// <param name="data">Name of the document for setting the hyperlink.</param>
        /// <returns>Returns the true/false for setting the Hyperlink data.</returns>
        public bool UpdateAutoHyperLinkData(string tokenKey, int projectID, int documentRevisionId, int projectDocumentId, string fileUID, string data)
        {
            // Starts as false, so an error message, an exception or any reply that is not read as
            // true all return false.
            bool isAccountSettingsUpdated = false;
            try
            {
                string errorMessage = string.Empty;
                // Serializing a string produces a quoted JSON string literal, so data abc is sent
                // as "abc" with any inner quotes escaped; a null data becomes the literal null.
                var dataObj = JsonConvert.SerializeObject(data);

                var queryStrings = new Dictionary<string, string>();
                // The project id travels twice: as the pinProjectID query value here, and as a
                // header through addPinProjectIDToHeader below.
                queryStrings.Add("pinProjectID", projectID.ToString());
                queryStrings.Add("documentRevisionId", documentRevisionId.ToString());
                queryStrings.Add("projectDocumentId", projectDocumentId.ToString());
                // A null fileUID throws NullReferenceException at ToString, which the catch logs
                // and turns into a false result.
                queryStrings.Add("fileUID", fileUID.ToString());
                Dictionary<string, string> requestHeader = new Dictionary<string, string>();

                addPinProjectIDToHeader(requestHeader, "pinProjectID", projectID.ToString());

                var httpHelper = new HttpHelper();

                using (var response = httpHelper.InvokeService("/DocumentMarkup/UpdateAutoHyperLinkData", "POST", dataObj, queryStrings, requestHeader, out errorMessage, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        // Convert.ToBoolean accepts true or false in any letter case, with
                        // surrounding whitespace. Any other text throws FormatException, which the
                        // catch turns into false.
                        isAccountSettingsUpdated = Convert.ToBoolean(HttpHelper.GetText(response));
                    }
                    return isAccountSettingsUpdated;
                }

            }
            catch (Exception ex)
            {
                // The trace label names SetProjectSettings rather than this method, so hyperlink
                // update failures appear under that label in the log.
                LogManager.Trace("JaldeRioWebApi.SetProjectSettings : ", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.QA, ex.ToString());
                return isAccountSettingsUpdated;
            }
            finally
            {
                // InvokeDisposer runs on every exit path, including the return inside the using
                // block.
                this.InvokeDisposer();
            }
        }


        #region Dalnotix Photo Module
        /// <summary>
        /// To Get Restricted Chars with Decript it
        /// </summary>
        /// <param name="pinProjectId"></param>
        /// <returns> Restricted Chars String </returns>
        public string GetRestrictedChars(int pinProjectId)
        {
            // An empty string is returned when the service reports an error, when the call throws,
            // or when the body is empty.
            string restrictedCharStr = string.Empty;
            try
            {
                string errorMessage = string.Empty;

                var queryStrings = new Dictionary<string, string>();
                queryStrings.Add("pinProjectId", pinProjectId.ToString());

                Dictionary<string, string> requestHeader = new Dictionary<string, string>();
                // Here the project id is sent both as a query value and as a header under the key
                // pinProjectId. The header is always built, with no positive-value check like the
                // one on _pinprojectid in the markup methods.
                addPinProjectIDToHeader(requestHeader, "pinProjectId", pinProjectId.ToString());

                HttpHelper httpHelper = new HttpHelper();
                // The resource path comes from the class field _getRestrictedCharsResource rather
                // than from a literal.
                using (var response = httpHelper.InvokeService(_getRestrictedCharsResource, "GET", null, queryStrings, requestHeader, out errorMessage, externalAPI: ExternalAPIs.CollaborationAPI))
                {                    
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        if (response != null)
                        {
                           restrictedCharStr = HttpHelper.GetText(response);
                        }
                        // restrictedCharStr starts as an empty string, so this check passes even
                        // when response was null, and an empty string then reaches Remove.
                        if (restrictedCharStr != null)
                        {
                            // Drops the first and last character and passes the rest to Decript;
                            // for example, a 6-character body keeps its middle 4 characters. An
                            // empty body makes Remove(0, 1) throw, and the method returns the
                            // empty string. A 1-character body leaves an empty middle, so the
                            // second Remove throws and the raw 1-character text is returned
                            // without being passed to Decript.
                            string trimStartChar = restrictedCharStr.Remove(0, 1);
                            string trimLastChar = trimStartChar.Remove(trimStartChar.Length - 1, 1);
                            // On success the value returned from Decript replaces the raw body as
                            // the method's result.
                            restrictedCharStr = Common.ExtensionClass.Decript(trimLastChar);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // There is no finally block here, so this method does not call InvokeDisposer. It
                // returns whatever was assigned to restrictedCharStr before the exception.
                LogManager.Trace("JaldeRioWebApi.GetRestrictedChars", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.QA, ex.ToString());
            }
            return restrictedCharStr;
        }

        /// <summary>
        /// To Get Supported Extensions
        /// </summary>
        /// <returns> Supported Extensions string array </returns>
        public string[] GetSuppPhotoExtension(int pinProjectId)
        {
            // Null is the failure signal to the caller: it stays null on an error message, on a
            // null response, or on an exception.
            string[] suppPhotoExtns = null;
            try
            {
                string errorMessage = string.Empty;

                var queryStrings = new Dictionary<string, string>();
                queryStrings.Add("pinProjectId", pinProjectId.ToString());

                Dictionary<string, string> requestHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(requestHeader, "pinProjectId", pinProjectId.ToString());

                HttpHelper httpHelper = new HttpHelper();
                using (var response = httpHelper.InvokeService(_getSuppPhotoExtnsResource, "GET", null, queryStrings, requestHeader, out errorMessage, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    // Parsing happens only when the error message is empty and the response is not
                    // null.
                    if (string.IsNullOrEmpty(errorMessage) && response != null)
                    {
                        // The body must be a JSON array of strings. Malformed JSON makes
                        // DeserializeObject throw, and the catch logs it and returns null.
                        suppPhotoExtns = Newtonsoft.Json.JsonConvert.DeserializeObject<string[]>(HttpHelper.GetText(response));
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSuppPhotoExtension", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.QA, ex.ToString());
            }
            return suppPhotoExtns;
        }


        #region Dalnotix Photo upload file

        /// <summary>
        /// Check for the branding Details of the account associated with the user.        
        /// </summary>        
        /// <param name="pwAccountId">Id of the Account</param>
        /// <returns>Returns the True/False for given branding details</returns>
        public GetAccountSettingsResponse IsBrandingEnabled(int pwAccountId)
        {
            try
            {
                string errorMessage = string.Empty;

                // The empty header dictionary is passed as the fourth InvokeService argument, with
                // null as the fifth. The extension query value is written into the resource path
                // itself.
                Dictionary<string, string> requestHeader = new Dictionary<string, string>();

                var httpHelper = new HttpHelper();

                using (var response = httpHelper.InvokeService("/AccountSettings/GetAccountSettings?extension=6", "GET", null, requestHeader, null, out errorMessage, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    // AccountSettings is parsed only when errorMessage is empty. A failed call
                    // therefore yields Failed with a null AccountSettings rather than a parse
                    // exception.
                    return new GetAccountSettingsResponse
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        AccountSettings = string.IsNullOrEmpty(errorMessage) ? JsonConvert.DeserializeObject<AccountSettings>(HttpHelper.GetText(response)) : null,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };
                }
            }
            catch (Exception exc)
            {
                // This label is the same SetProjectSettings text used by UpdateAutoHyperLinkData,
                // so failures of both methods share one trace label.
                LogManager.Trace("JaldeRioWebApi.SetProjectSettings : ", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.QA, exc.ToString());

                // Only exc.Message is copied into a new Exception; the original type and stack
                // trace remain only in the trace log written above.
                return new GetAccountSettingsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = new Exception(exc.Message)
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Database operation for unpublish Uploaded File.
        /// </summary>
        /// <param name="UserId">Current logged in user id.</param>
        /// <param name="PINProjectId">Current project id in which user open the application.</param>
        /// <param name="FolderId">Id of the folder in which file attach.</param>
        /// <param name="SessionID">Current user session id.</param>
        /// <param name="S3fileName">S3FileName.</param>
        /// <param name="fileSize">SizeOfFile</param>
        /// <param name="FileName">fileName</param>
        /// <returns>Returns the Record in which file is attached.</returns>
        public GetUnpublishUploadResponse DatabaseOperationForUnpublishFile(int UserId, int PINProjectId, int FolderId, string SessionID, string S3fileName, int fileSize, string FileName, string fileExtension)
        {
            try
            {
                string errorMessage = string.Empty;
                // This request object is filled from the arguments and sent as the JSON body of
                // the POST.
                FileUploadInformation fileUploadInfo = new FileUploadInformation();

                Dictionary<string, string> requestHeader = new Dictionary<string, string>();
                // The ModuleId header goes into the same dictionary that addPinProjectIDToHeader
                // adds to further down.
                requestHeader.Add("ModuleId", "RENTANO");
                // projectId and fileSize are stored as strings, while folderId and userId stay
                // integers. For example, PINProjectId 42 becomes "42" and fileSize 2048 becomes
                // "2048".
                fileUploadInfo.projectId = PINProjectId.ToString();
                fileUploadInfo.S3FileName = S3fileName;
                fileUploadInfo.fileExtension = fileExtension;
                fileUploadInfo.folderId = FolderId;
                fileUploadInfo.userId = UserId;
                fileUploadInfo.fileSize = fileSize.ToString();
                // projectDocumentId, projectDocumentRevisionId and PublishingSource are fixed at 0
                // on every call; none of them comes from the arguments.
                fileUploadInfo.projectDocumentId = 0; ;
                fileUploadInfo.projectDocumentRevisionId = 0;
                fileUploadInfo.fileName = FileName;
				fileUploadInfo.SessionId = SessionID;
                fileUploadInfo.PublishingSource = 0;
                var data = JsonConvert.SerializeObject(fileUploadInfo);
                // As in the markup methods, the project id is added with an empty key.
                addPinProjectIDToHeader(requestHeader, "", PINProjectId.ToString());
                var httpHelper = new HttpHelper();

                // null is passed for query strings, so all request data travels in the body and
                // the headers.
                using (var response = httpHelper.InvokeService("/ProjectDocument/UpdateDatabaseUnpublishedUpload", "POST", data, null, requestHeader, out errorMessage, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    // The returned FileUploadInformation is the one the service sends back,
                    // deserialized from the reply, not the request object built above.
                    return new GetUnpublishUploadResponse()
                    {
                        Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        FileUploadInformation = string.IsNullOrEmpty(errorMessage) ? JsonConvert.DeserializeObject<FileUploadInformation>(HttpHelper.GetText(response)) : null,
                        Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                    };
                }
            }
            catch (Exception exc)
            {
                LogManager.Trace("JaldeRioWebApi.DatabaseOperationForUnpublishFile : ", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.QA, exc.ToString());

                return new GetUnpublishUploadResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = new Exception(exc.Message)
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion
        #endregion

        #region Dalnotix Punch Module

        /// <summary>
        /// Method to Get Status of Zip Request By Zip Id
        /// </summary>
        /// <param name="ObjectZipId"> Class Punch/RFI => Result contains as zip file name </param>
        /// <param name="IsPdf">  </param>
        /// <returns> Zip Entity or NULL </returns>
        public ZipEntity GetPunchReportStatusById(int ObjectZipId, bool IsPdf, int pinProjectId = 0)
        {
            // Null is the failure value, returned for an empty body and for any exception during
            // the call or parsing.
            ZipEntity zipEntity = null;
            try
            {
                string errMsg = string.Empty;

                // pinProjectId defaults to 0 and is still sent as "0". No header is built, so the
                // id travels only in the query string.
                var dictionary = new Dictionary<string, string>();
                dictionary.Add("ObjectZipId", ObjectZipId.ToString());
                dictionary.Add("pinProjectId", pinProjectId.ToString());
                dictionary.Add("IsPdf", "true");

                // errMsg is filled but not read. Whether a ZipEntity is built depends only on the
                // body text.
                using (var response = (new HttpHelper()).InvokeService("/Zip/GetPunchReportStatusById", "GET", null, dictionary, null, out errMsg, 2, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    var objeto = HttpHelper.GetText(response);
                    // Only string.Empty is excluded. If GetText returned null, DeserializeObject
                    // would throw ArgumentNullException, and the catch would log it and return
                    // null.
                    if (objeto != string.Empty)
                    {
                        zipEntity = JsonConvert.DeserializeObject<ZipEntity>(objeto);
                    }
                }
            }
            catch (Exception ex)
            {
                // The trace label is the bare method name, without the JaldeRioWebApi prefix used
                // by most other methods here.
                LogManager.Trace("GetPunchReportStatusById", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.QA, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return zipEntity;
        }

        #endregion

        #region Dalnotix RFI Module

        /// <summary>
        /// Method to Get Status of Zip Request By Zip Id
        /// </summary>
        /// <param name="ObjectZipId"> Class Punch/RFI => Result contains as zip file name </param>
        /// <param name="IsPdf">  </param>
        /// <returns> Zip Entity or NULL </returns>
        public ZipEntity GetRFIReportStatusById(int ObjectZipId, bool IsPdf, int pinProjectId = 0)
        {            
            // Follows the same flow as GetPunchReportStatusById; only the
            // /Zip/GetRFIReportStatusById resource and the trace label differ.
            ZipEntity zipEntity = null;
            try
            {
                string errMsg = string.Empty;

                var dictionary = new Dictionary<string, string>();
                dictionary.Add("ObjectZipId", ObjectZipId.ToString());
                dictionary.Add("pinProjectId", pinProjectId.ToString());
                dictionary.Add("IsPdf", "true");

                using (var response = (new HttpHelper()).InvokeService("/Zip/GetRFIReportStatusById", "GET", null, dictionary, null, out errMsg, 2, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    var objeto = HttpHelper.GetText(response);
                    if (objeto != string.Empty)
                    {
                        zipEntity = JsonConvert.DeserializeObject<ZipEntity>(objeto);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("GetRFIReportStatusById", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.QA, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return zipEntity;
        }

        /// <summary>
        /// Method to Get Status of Zip Request By Zip Id
        /// </summary>
        /// <param name="ObjectZipId"> Class Submittal => Result contains as zip file name or file name </param>
        /// <param name="IsPdf"> </param>
        /// <returns> Zip Entity or NULL </returns>
        public ZipEntity GetSubmittalReportStatusById(int ObjectZipId, bool IsPdf, int pinProjectId = 0, int SubmittalID = 0)
        {
            // Follows the punch and RFI status pattern, with SubmittalID added to the query
            // string.
            ZipEntity zipEntity = null;
            try
            {
                string errMsg = string.Empty;

                var dictionary = new Dictionary<string, string>();
                dictionary.Add("ObjectZipId", ObjectZipId.ToString());
                dictionary.Add("pinProjectId", pinProjectId.ToString());
                dictionary.Add("IsPdf", "true");
                // SubmittalID defaults to 0 and is sent as "0" when omitted, so the key is present
                // on every request.
                dictionary.Add("SubmittalID", SubmittalID.ToString());

                using (var response = (new HttpHelper()).InvokeService("/Zip/GetSubmittalReportStatusById", "GET", null, dictionary, null, out errMsg, 2, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    var objeto = HttpHelper.GetText(response);
                    if (objeto != string.Empty)
                    {
                        zipEntity = JsonConvert.DeserializeObject<ZipEntity>(objeto);
                    }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("GetSubmittalReportStatusById", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.QA, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return zipEntity;
        }

        #endregion

        #region Punch List Report Generation
        /// <summary>
        /// Gets Filtered Punch List
        /// </summary>
        /// <param name="SearchCriteria">Search Criteria</param>
        /// <param name="context">Current User Context</param>
        /// <returns>Array of PunchReportgenerate</returns>
        public GetPunchReportGenerateResponse GetFilteredPunchReport(SearchCriteria objSearchCriteria, IDictionary<string, string> context)
        {
            // This method has no try block. Transport, text-reading and deserialization exceptions
            // propagate to the caller, and InvokeDisposer is not called.
            string errorMessage = string.Empty;

            Dictionary<string, string> requestHeader = new Dictionary<string, string>();

            // The criteria and the caller's context dictionary are wrapped in one SearchEntity so
            // that they travel together as a single JSON body.
            SearchEntity searchEntity = new SearchEntity();
            searchEntity.Criteria = objSearchCriteria;
            searchEntity.Items = context;

            var data = JsonConvert.SerializeObject(searchEntity);

            var httpHelper = new HttpHelper();

            // The empty header dictionary goes in the fourth argument position with null in the
            // fifth, the same arrangement as IsBrandingEnabled.
            using (var response = httpHelper.InvokeService("/Search/GetPunchListReport", "POST", data, requestHeader, null, out errorMessage, externalAPI: ExternalAPIs.CollaborationAPI))
            {
                // The reply is deserialized before errorMessage is checked. An error reply with
                // malformed JSON therefore throws out of the method instead of returning Failed.
                PunchReportgenerate[] PunchReportList = JsonConvert.DeserializeObject<PunchReportgenerate[]>(HttpHelper.GetText(response));
                return new GetPunchReportGenerateResponse()
                {
                    PunchReportList = PunchReportList,
                    Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                    Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
                };
            }
        }
        #endregion

        #region Document Existence
        /// <summary>
        /// Verify document exist in given location
        /// </summary>
        /// <param name="projectID"></param>
        /// <param name="DocumentID"></param>
        /// <param name="DocumentRevisionID"></param>
        /// <returns></returns>
        public bool IsDocumentExist(int projectID, int DocumentID, int DocumentRevisionID)
        {
            // Returns false for any error message. There is no try block, so exceptions from the
            // call or the conversion reach the caller.
            bool isDocumentExist = false;
            string errorMessage;

            var queryStrings = new Dictionary<string, string>();

            queryStrings.Add("projectID", projectID.ToString());
            queryStrings.Add("DocumentID", DocumentID.ToString());
            queryStrings.Add("DocumentRevisionID", DocumentRevisionID.ToString());

            Dictionary<string, string> requestHeader = null;

            // A header is added only for a positive projectID. Otherwise the header argument is
            // null and the id appears only in the query string.
            if (projectID > 0)
            {
                requestHeader = new Dictionary<string, string>();

                addPinProjectIDToHeader(requestHeader, "projectID", projectID.ToString());
            }

            using (var response = (new HttpHelper()).InvokeService("/ProjectCommon/ValidateFileExistance", "GET", null, queryStrings, requestHeader, out errorMessage, 2, externalAPI: ExternalAPIs.CollaborationAPI))
            {
                if (string.IsNullOrEmpty(errorMessage))
                {
                    // Convert.ToBoolean reads true or false in any letter case. Any other body
                    // text throws FormatException, which propagates to the caller.
                    isDocumentExist = Convert.ToBoolean(HttpHelper.GetText(response));
                }
                return isDocumentExist;
            }
        }
        #endregion

        #region Is Project Billable
        /// <summary>
        /// Check for the Project paid by admin or user.
        /// </summary>
        /// <param name="pinProjectId">If of the project.</param>
        /// <param name="PWUserID">User Id of current logged in user.</param>
        /// <param name="ProjOwnerPWAccountID">Project account ID of the project.</param>
        /// <returns>Returns the True/False for given billing Project.</returns>
        public bool IsBillableProject(int pinProjectId, int PWUserID, int ProjOwnerPWAccountID)
        {
            bool isbillable = false;
            string errorMessage;

            var queryStrings = new Dictionary<string, string>();
            queryStrings.Add("PWUserID", PWUserID.ToString());
            queryStrings.Add("PinProjectId", pinProjectId.ToString());
            queryStrings.Add("ProjOwnerPWAccountID", ProjOwnerPWAccountID.ToString());

            // No headers are sent, so the three ids travel only as query values. Any exception
            // from the call or from Convert.ToBoolean propagates.
            using (var response = (new HttpHelper()).InvokeService("/Account/IsBillableProject", "GET", null, queryStrings, null, out errorMessage, externalAPI: ExternalAPIs.CollaborationAPI))
            {
                if (string.IsNullOrEmpty(errorMessage))
                {
                    // A body of True yields true; an error message takes the else branch and
                    // yields false.
                    isbillable = Convert.ToBoolean(HttpHelper.GetText(response));
                }
                else
                {
                    isbillable = false;
                }
                return isbillable;
            }
        }
        #endregion

        /// <summary>
        /// method to get the project list for shared payment accept,Pay Details
        /// </summary>
        /// <param name="PWUserID"></param>
        /// <returns></returns>
        public GetProjectListResponse GetSharePayandAcceptList(int PWUserID)
        {
            try
            {
                string errorMessage;

                // The response object is created up front and filled according to errorMessage, so
                // one instance is returned for both success and a service-reported failure.
                var getProjectListResponse = new GetProjectListResponse();

                var queryStrings = new Dictionary<string, string>();
                queryStrings.Add("PWUserID", PWUserID.ToString());

                using (var response = (new HttpHelper()).InvokeService("/Project/GetSharePayandAcceptList", "GET", null, queryStrings, null, out errorMessage, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        getProjectListResponse.Status = ResponseStatus.Successful; ;
                        getProjectListResponse.Projects = JsonConvert.DeserializeObject<ProjectInfo[]>(HttpHelper.GetText(response));
                    }
                    else
                    {
                        // On a service-reported failure only Status is set and Error is left
                        // unset; Error is populated only by the catch below.
                        getProjectListResponse.Status = ResponseStatus.Failed;
                        getProjectListResponse.Projects = null;
                    }
                    return getProjectListResponse;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSharePayandAcceptList", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.QA, ex.ToString());
                return new GetProjectListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// To Get Resource Pricing.
        /// </summary>
        /// <returns>
        /// List of Resource Pricing if success.Otherwise null.  
        /// </returns>
        public GetResourcePricingResponse GetResourcePricing()
        {
            try
            {
                string errorMessage;

                var getResourcePricingResponse = new GetResourcePricingResponse();

                // No query strings or headers are sent; the request is the bare resource path.
                using (var response = (new HttpHelper()).InvokeService("/Account/GetResourcePricing", "GET", null, null, null, out errorMessage, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        getResourcePricingResponse.Status = ResponseStatus.Successful;
                        // An empty JSON array in the reply gives an empty list rather than null.
                        getResourcePricingResponse.resourcePricing = JsonConvert.DeserializeObject<List<ResourcePricing>>(HttpHelper.GetText(response));
                    }
                    else
                    {
                        // As in GetSharePayandAcceptList, a service-reported failure sets only
                        // Status and leaves Error unset.
                        getResourcePricingResponse.Status = ResponseStatus.Failed;
                        getResourcePricingResponse.resourcePricing = null;
                    }
                }
                return getResourcePricingResponse;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetResourcePricing", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.QA, ex.ToString());
                return new GetResourcePricingResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }
        /// <summary>
        /// Gets the active card info for a account.
        /// </summary>
        /// <returns></returns>
        public GetAccountCreditCardInfoResponse GetAccountActiveCardInfo()
        {
            try
            {
                string errorMessage;

                var getAccountActiveCardInfoResponse = new GetAccountCreditCardInfoResponse();

                using (var response = (new HttpHelper()).InvokeService("/Account/GetCardForBilling", "GET", null, null, null, out errorMessage, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        getAccountActiveCardInfoResponse.Status = ResponseStatus.Successful;
                        // The reply is parsed as a list and stored in CreditCardInfoList; the
                        // single CreditCardInfo property of the same response type is not set
                        // here.
                        getAccountActiveCardInfoResponse.CreditCardInfoList = JsonConvert.DeserializeObject<List<AccountCreditCardInfo>>(HttpHelper.GetText(response));
                    }
                    else
                    {
                        getAccountActiveCardInfoResponse.Status = ResponseStatus.Failed;
                        getAccountActiveCardInfoResponse.CreditCardInfoList = null;
                    }
                }
                return getAccountActiveCardInfoResponse;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAccountActiveCardInfo", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.QA, ex.ToString());
                return new GetAccountCreditCardInfoResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }
        /// <summary>
        /// Gets the card info by ref number for credit card authorization.
        /// </summary>
        /// <returns></returns>
        public GetAccountCreditCardInfoResponse GetCardInfoByReferenceNumber(int PWAccountID, string ReferenceNumber)
        {
            try
            {
                string errorMessage;

                var getAccountActiveCardInfoResponse = new GetAccountCreditCardInfoResponse();
                var queryStrings = new Dictionary<string, string>();
                queryStrings.Add("PWAccountID", PWAccountID.ToString());
                // ReferenceNumber is added as given. A null value goes into the dictionary without
                // an exception, and its encoding is left to HttpHelper.
                queryStrings.Add("ReferenceNumber", ReferenceNumber);
                using (var response = (new HttpHelper()).InvokeService("/Account/GetCardInfoByReferenceNumber", "GET", null, queryStrings, null, out errorMessage, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        getAccountActiveCardInfoResponse.Status = ResponseStatus.Successful;
                        // Unlike GetAccountActiveCardInfo, this fills the single CreditCardInfo
                        // property of the same response type and leaves CreditCardInfoList unset.
                        getAccountActiveCardInfoResponse.CreditCardInfo = JsonConvert.DeserializeObject<AccountCreditCardInfo>(HttpHelper.GetText(response));
                    }
                    else
                    {
                        getAccountActiveCardInfoResponse.Status = ResponseStatus.Failed;
                        getAccountActiveCardInfoResponse.CreditCardInfo = null;
                    }
                }
                return getAccountActiveCardInfoResponse;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetCardInfoByReferenceNumber", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.QA, ex.ToString());
                return new GetAccountCreditCardInfoResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }
        /// <summary>
        /// Gets the account admin billing info.
        /// </summary>
        /// <returns></returns>
        public GetAccountBillingResponse GetAccountAdminBillInfo()
        {
            try
            {
                string errorMessage;

                var getAccountBillingResponse = new GetAccountBillingResponse();

                using (var response = (new HttpHelper()).InvokeService("/Account/GetAccountAdminBillInfo", "GET", null, null, null, out errorMessage, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        getAccountBillingResponse.Status = ResponseStatus.Successful;
                        // A malformed body makes DeserializeObject throw, and the catch returns
                        // Failed with that exception.
                        getAccountBillingResponse.UserBillingInfo = JsonConvert.DeserializeObject<RENTANOUserBillingInfo>(HttpHelper.GetText(response));
                    }
                    else
                    {
                        getAccountBillingResponse.Status = ResponseStatus.Failed;
                        getAccountBillingResponse.UserBillingInfo = null;
                    }
                }
                return getAccountBillingResponse;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAccountAdminBillInfo", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.QA, ex.ToString());
                return new GetAccountBillingResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Getsall emails in groups.
        /// </summary>
        /// <returns></returns>
        public GetEmailsfromGroupsResponse GetAllEmailsinGroups(List<string> groups)
        {
            try
            {
                string errorMessage;

                var getEmailsfromGroupsResponse = new GetEmailsfromGroupsResponse();

                var queryStrings = new Dictionary<string, string>();
                // These three fixed name/value pairs are sent in the query string on every call,
                // alongside the POSTed body.
                queryStrings.Add("emptystring1", "notused");
                queryStrings.Add("emptystring2", "notused");
                queryStrings.Add("emptystring3", "notused");

                // The group list becomes the POST body as a JSON array; for example, two names
                // become a two-element string array.
                var jsonGroups = JsonConvert.SerializeObject(groups);

                using (var response = (new HttpHelper()).InvokeService("/RENTANOGuestUserLink/GetEmailsFromGroups", "POST", jsonGroups, queryStrings, null, out errorMessage, externalAPI: ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        getEmailsfromGroupsResponse.Status = ResponseStatus.Successful;
                        getEmailsfromGroupsResponse.Emails = JsonConvert.DeserializeObject<List<string>>(HttpHelper.GetText(response));
                    }
                    else
                    {
                        // On a service-reported failure, neither Emails nor Error is assigned, so
                        // the caller receives Failed with those properties at their defaults.
                        getEmailsfromGroupsResponse.Status = ResponseStatus.Failed;
                    }
                }
                return getEmailsfromGroupsResponse;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAllEmailsinGroups", Mirrorplus.FrameWork.LogManagement.TraceCategoryType.QA, ex.ToString());
                return new GetEmailsfromGroupsResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                this.InvokeDisposer();
            }
        }
    }   
}
