/*
 * Wraps photo, annotation, project-setting, revision-listing and file-content calls for
 * JaldeRioWebApiNode. Each photo method builds a PhotosWebApi for the given project, stores it in
 * the shared photosWebApi field and delegates to it. The guest zip-status call also passes its
 * result through GetZipURL. The other methods fill query and header dictionaries, add the project
 * ID through addPinProjectIDToHeader, and call HttpHelper.InvokeService against
 * ExternalAPIs.CollaborationAPI. They then map the out Error string, body and headers into a
 * result that reports success only when Error is empty. Thrown exceptions become Failed results, 0
 * or false, and most methods call InvokeDisposer in finally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.IO;
using JaldeRio.WebApi.sdk.Entities;
using JaldeRio.WebApi.sdk.Common;
using Newtonsoft.Json;
using System.Net.Http.Formatting;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using Cyvaro.FrameWork.LanguageManagement;
using Cyvaro.FrameWork.Utilities;
using Cyvaro.FrameWork.LogManagement;
using System.Web;

namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, IMellatiaWebApiRFI, IMellatiaWebApiPunch, IMellatiaWebApiPhoto
    {
        #region Photos

        /// <summary>
        /// Returns zip status for a guest request. The PhotosWebApi is built with project ID 0
        /// while pinProjectId travels as an argument. The returned entity goes through GetZipURL,
        /// so its ZipURL and encrypted ID are filled in before the caller sees it.
        /// </summary>
        public ZipEntity GetAlbumZipStatusByIdForGuestUser(int ObjectZipId, int _fileRequestType, int pinProjectId, string DownloadUrl = "",int isPhotosFolder=0)
        {
            photosWebApi = new PhotosWebApi(0);
            ZipEntity objZip = photosWebApi.GetAlbumZipStatusByIdForGuestUser(ObjectZipId, _fileRequestType, pinProjectId, DownloadUrl, isPhotosFolder);
            // GetZipURL takes the entity by ref and does nothing when it is null, so a null lookup
            // result is returned as null.
            GetZipURL(ref objZip, _fileRequestType, DownloadUrl, isPhotosFolder);
            return objZip;
        }

        public ExportProjectResponse ExportPhotos(int pinProjectId, int folderID, string SortBy = "CreateDate", string SortOrder = "0")
        {
            // Each photo method here overwrites the photosWebApi field with a new instance for the
            // project it is given, rather than reusing the previous one, and then delegates to it.
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.ExportPhotos(folderID, SortBy, SortOrder);
        }

        public string GetPhotosFolderName(int pinProjectId)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.GetPhotosFolderName();
        }

        /// <summary>
        /// checkForDeleted defaults to false and is forwarded unchanged; how deleted photos are
        /// treated is decided inside PhotosWebApi.
        /// </summary>
        public Photo GetPhotoByID(int pinProjectId, int imageId, bool checkForDeleted = false)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.GetPhotoByID(imageId, checkForDeleted);
        }
        /// <summary>
        /// Completes a ZipEntity in place. A download link is built only when ZipStatus matches
        /// FileZipStatus.Available, while the encrypted zip ID is set for any non-null entity
        /// whatever its status.
        /// </summary>
        private void GetZipURL(ref ZipEntity objZipEntity, int _fileRequestType, string DownloadUrl = "",int isPhotosFolder=0)
        {
            if (objZipEntity != null)
            {
                // The comparison uses the GetHashCode value of the enum member, so ZipStatus must
                // hold that same numeric code for the link to be built.
                if (objZipEntity.ZipStatus == FileZipStatus.Available.GetHashCode())
                {
                    // Packs the zip ID, request type and isPhotosFolder flag into one query-style
                    // string, scrambles it with ColEncryption and prefixes "Key=". For ID 12, type
                    // 1 and flag 0, the scrambled input is
                    // "ObjectZipId=12&rtype=1&isPhotosFolder=0".
                    string Key = "Key=" + new ColEncryption().Scramble(String.Format("ObjectZipId={0}&rtype={1}&isPhotosFolder={2}", objZipEntity.RENTANOObjectZipID, _fileRequestType, isPhotosFolder));

                    // Precedence: a DownloadUrl already on the entity wins outright. Otherwise the
                    // caller's DownloadUrl is used as a prefix for the key, and with neither,
                    // ZipURL is the bare key. The prefix is joined with no separator added, so it
                    // must already end with whatever should come before "Key=".
                    if (string.IsNullOrEmpty(objZipEntity.DownloadUrl))
                    {
                        if (!string.IsNullOrEmpty(DownloadUrl))
                        {
                            objZipEntity.ZipURL = DownloadUrl + Key;
                        }
                        else
                        {
                            objZipEntity.ZipURL = Key;
                        }
                    }
                    else
                    {
                        objZipEntity.ZipURL = objZipEntity.DownloadUrl;
                    }

                }
                // Sits outside the Available check, so zips that are not yet available still get
                // EncryptedRENTANOObjectZipID.
                objZipEntity.EncryptedRENTANOObjectZipID =ExtensionClass.EncriptInt(objZipEntity.RENTANOObjectZipID);
            }
        }
        /// <summary>
        /// Links the selected album images to objectID; the list is forwarded as given, with no
        /// emptiness or duplicate check in this method.
        /// </summary>
        public ResponseStatus SaveSelPhotoAnnotationObjID(int pinProjectId, int objectID, List<int> albumImageIds)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);

            return photosWebApi.SaveSelPhotoAnnotationObjID(objectID, albumImageIds);
        }

        /// <summary>
        /// Re-links selected images for an existing upload log and annotation; the
        /// UpdatePhotoResponse comes straight from PhotosWebApi.
        /// </summary>
        public UpdatePhotoResponse UpdateSelPhotoAnnotationObjID(int pinProjectId, int uploadLogID, List<int> albumImageIds, int docAnnotationID)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);

            return photosWebApi.UpdateSelPhotoAnnotationObjID(uploadLogID, albumImageIds, docAnnotationID);
        }

        public ResponseStatus SaveUplPhotoAnnotaionObjID(int pinProjectId, int imageUploadLogID)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);

            return photosWebApi.SaveUplPhotoAnnotaionObjID(imageUploadLogID);
        }

        public UpdatePhotoResponse UpdateUplPhotoAnnoObjID(int pinProjectId, int newUploadLogID, int existingUploadLogID, int docAnnotationID)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);

            return photosWebApi.UpdateUplPhotoAnnoObjID(newUploadLogID, existingUploadLogID, docAnnotationID);
        }

        /// <summary>
        /// Each call builds a fresh PhotosWebApi for the project; nothing is cached here between
        /// calls.
        /// </summary>
        public int GetMaxAnnotablePhotos(int pinProjectID)
        {
            photosWebApi = new PhotosWebApi(pinProjectID);

            return photosWebApi.GetMaxAnnotablePhotos();
        }

        /// <summary>
        /// Unlike ExportPhotos, sortBy and sortOrder have no defaults here and must be supplied by
        /// the caller.
        /// </summary>
        public PhotoAttributesResponse GetPhotosByImgUploadLogID(int pinProjectId, int imageUploadLogID, string sortBy, string sortOrder)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);

            return photosWebApi.GetPhotosByImgUploadLogID(imageUploadLogID, sortBy, sortOrder);
        }
        #endregion

        #region -- Annotations --
        /// <summary>
        /// Creates or updates an annotation by POSTing its JSON to CreateUpdateAnnotation, then
        /// reads the resulting ID from the Location response header rather than from the body.
        /// </summary>
        public DocumentAnnotDtlResponse CreateDocumentAnnotation(DocumentAnnotation documentAnnotInfo)
        {
            try
            {
                string Error = string.Empty;
               
                Dictionary<string, string> requestHeader = null;
                // The project header comes from the instance field _pinprojectid, not from
                // documentAnnotInfo. When that field is 0 or less, requestHeader stays null and
                // InvokeService receives no header dictionary.
                if (_pinprojectid > 0)
                {
                    requestHeader = new Dictionary<string, string>();
                    addPinProjectIDToHeader(requestHeader, string.Empty, _pinprojectid.ToString());
                }
               
                // The whole DocumentAnnotation is serialized with default JsonConvert settings and
                // sent as the request body.
                string jsonDocAnnotationVAl = Newtonsoft.Json.JsonConvert.SerializeObject(documentAnnotInfo);
               
                // A new HttpHelper is built for every request in this file, always with the same
                // constructor arguments.
                HttpHelper httpHelper = new HttpHelper(3, "");

                // The response is disposed when this using block ends, after its headers have been
                // read into the result.
                using (var response = httpHelper.InvokeService("/DocumentAnnotation/CreateUpdateAnnotation", "POST", jsonDocAnnotationVAl, null, requestHeader, out Error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    int iAnnotationID =0;

                    // Location is expected in the form "path?name=value". For
                    // "/DocumentAnnotation?id=57", splitting on '?' gives "id=57" and splitting
                    // that on '=' gives "57", so iAnnotationID becomes 57. A value lacking '?' or
                    // '=' throws IndexOutOfRangeException, handled by the catch below; a
                    // non-numeric value leaves the ID at 0.
                    if (response.Headers["Location"] != null)
                    {
                        string strLocationValue = response.Headers["Location"].Split('?')[1];
                        int.TryParse(strLocationValue.Split('=')[1].ToString(),out iAnnotationID);    
                    }

                    // Status depends only on Error, so a call that returns no Location header
                    // still reports Successful, with DocumentAnnotationID 0.
                    DocumentAnnotDtlResponse documentAnnotDtlResult = new DocumentAnnotDtlResponse
                    {
                        Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                        documentAnnotation = new DocumentAnnotation {  DocumentAnnotationID = iAnnotationID}
                    };

                    return documentAnnotDtlResult;
                }
            }
            catch (Exception pwex)
            {
                // The exception is traced and also returned in Error, and documentAnnotation is
                // null here, whereas the success path always supplies an object.
                LogManager.Trace("JaldeRioWebApi.CreateDocumentAnnotation", TraceCategoryType.Error, pwex.ToString());
                DocumentAnnotDtlResponse documentAnnotDtlResult = new DocumentAnnotDtlResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = pwex,
                    documentAnnotation = null
                };

                return documentAnnotDtlResult;
            }
            finally
            {
                // finally runs after the return value has been computed, on both the success and
                // the catch path.
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Fetches one page of annotations for a document revision and object type. It returns the
        /// parsed array together with paging positions read from response headers.
        /// </summary>
        public AnnotationListResponse GetAnnotationList(string TokenKey, int projectID, int documentRevisionId, int objectType, int? pageNo, int? pageSize, int annotpageNo, int orderBy = 0)
        {
            try
            {
                string Error = string.Empty;
                DocumentAnnotation[] documentAnnotArray = null;

                // annotpageNo travels as the query parameter annotPageNo, whereas list paging
                // travels in the Page and PerPage headers below.
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("pinProjectId", projectID.ToString());
                queryParams.Add("documentRevisionId", documentRevisionId.ToString());
                queryParams.Add("objectType", objectType.ToString());
                queryParams.Add("annotPageNo", annotpageNo.ToString());

                Dictionary<string, string> requestHeader = new Dictionary<string, string>();
                // Paging headers are added only when a value is supplied; a null pageNo or
                // pageSize leaves that header out entirely.
                if (pageNo.HasValue)
                {
                    // ToString on a nullable that has a value gives just the number, so pageNo 2
                    // is sent as "2".
                    requestHeader.Add("Page", pageNo.ToString());
                }
                if (pageSize.HasValue)
                {
                    requestHeader.Add("PerPage", pageSize.ToString());
                }
                requestHeader.Add("sharefolderprintorder", "true");

                string allURI = "/DocumentAnnotation/GetAnnotationList";
                // The helper is called here with the key name "pinProjectId", whereas
                // CreateDocumentAnnotation and SetProjectSettings pass an empty name.
                addPinProjectIDToHeader(requestHeader, "pinProjectId", projectID.ToString());

                HttpHelper httpHelper = new HttpHelper(3, "");

                using (var response = httpHelper.InvokeService(allURI, "GET", null, queryParams, requestHeader, out Error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is read only on success, so Annotations stays null whenever Error
                    // is set.
                    if (string.IsNullOrEmpty(Error))
                    {
                        string strOutput = HttpHelper.GetText(response);
                        documentAnnotArray = JsonConvert.DeserializeObject<DocumentAnnotation[]>(strOutput);
                    }

                    // Each page field is -1 when the call failed or its header is missing or
                    // empty, and int.Parse of the header otherwise. For example, Previous-Page
                    // "2", no Next-Page and Max-Page "3" give Previous 2, Next -1 and Last 3. A
                    // non-numeric header throws FormatException, so the catch returns Failed.
                    // ContentRange falls back to an empty string.
                    AnnotationListResponse annotationListResult = new AnnotationListResponse
                    {
                        Annotations = documentAnnotArray,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(Error) ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(Error) ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(Error) ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(Error) ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error)
                    };
                    return annotationListResult;
                }
            }
            catch (Exception pwex)
            {
                // The catch result sets only Status and Error; Annotations and PageRange are not
                // assigned here.
                LogManager.Trace("JaldeRioWebApi.GetAnnotationList", TraceCategoryType.Error, pwex.ToString());
                AnnotationListResponse annotationListResult = new AnnotationListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = pwex
                };
                return annotationListResult;
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Returns the annotation count as a plain int. 0 comes back for a real count of zero, for
        /// a call that reported Error and for any exception, so the value alone cannot tell these
        /// apart.
        /// </summary>
        public int GetAnnotationCount(string TokenKey, int docRevisionId, int projectId, int objectType)
        {
            try
            {
                int annotationCount = 0;
                string Error = string.Empty;

                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("documentRevisionId", docRevisionId.ToString());
                queryParams.Add("pinProjectId", projectId.ToString());
                queryParams.Add("objectType", objectType.ToString());

                Dictionary<string, string> requestHeader = new Dictionary<string, string>();
                requestHeader.Add("sharefolderprintorder", "true");
                string allURI = "/DocumentAnnotation/GetAnnotationCount";
                addPinProjectIDToHeader(requestHeader, "pinProjectId", projectId.ToString());

                HttpHelper httpHelper = new HttpHelper(3, "");

                using (var response = httpHelper.InvokeService(allURI, "GET", null, queryParams, requestHeader, out Error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(Error))
                    {
                        // The body must be text that Convert.ToInt32 accepts, such as "14";
                        // anything else throws FormatException and ends in the catch's 0.
                        annotationCount = Convert.ToInt32(HttpHelper.GetText(response));
                    }
                    return annotationCount;
                }
            }
            catch (Exception pwex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAnnotationCount", TraceCategoryType.Error, pwex.ToString());
                return 0;
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        public DocumentAnnotDtlResponse GetAnnotationInfo(string tokenKey, int annotationId, int projectId, int objectType)
        {
            try
            {
                string Error = string.Empty;

                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("documentAnnotationId", annotationId.ToString());
                // This call uses the key pinProjectID, with a capital ID, both as a query
                // parameter and as a header name, unlike pinProjectId in GetAnnotationList.
                queryParams.Add("pinProjectID", projectId.ToString());
                queryParams.Add("objectType", objectType.ToString());

                Dictionary<string, string> requestHeader = new Dictionary<string, string>();
                requestHeader.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(requestHeader, "pinProjectID", projectId.ToString());

                HttpHelper httpHelper = new HttpHelper(3, "");

                using (var response = httpHelper.InvokeService("/DocumentAnnotation/GetAnnotationInfo", "GET", null, queryParams, requestHeader, out Error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is deserialized whether or not Error is set. If parsing throws, the
                    // catch returns Failed with that exception; otherwise Status still follows
                    // Error.
                    DocumentAnnotDtlResponse documentAnnotDtlResult = new DocumentAnnotDtlResponse
                    {
                        documentAnnotation = JsonConvert.DeserializeObject<DocumentAnnotation>(HttpHelper.GetText(response)),
                        Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error)
                    };

                    return documentAnnotDtlResult;
                }
            }
            catch (Exception pwex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAnnotationInfo", TraceCategoryType.Error, pwex.ToString());
                DocumentAnnotDtlResponse documentAnnotDtlResult = new DocumentAnnotDtlResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = pwex
                };

                return documentAnnotDtlResult;
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Same request shape as GetAnnotationInfo, but the annotation is selected by objectID and
        /// objectType instead of by annotation ID.
        /// </summary>
        public DocumentAnnotDtlResponse GetAnnotationByObjectID(string tokenKey, int projectId, int objectId, int objectType)
        {
            try
            {
                string Error = string.Empty;

                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("pinProjectID", projectId.ToString());
                queryParams.Add("objectID", objectId.ToString());
                queryParams.Add("objectType", objectType.ToString());

                Dictionary<string, string> requestHeader = new Dictionary<string, string>();
                requestHeader.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(requestHeader, "pinProjectID", projectId.ToString());

                HttpHelper httpHelper = new HttpHelper(3, "");

                using (var response = httpHelper.InvokeService("/DocumentAnnotation/GetAnnotationByObjectID", "GET", null, queryParams, requestHeader, out Error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    DocumentAnnotDtlResponse documentAnnotDtlResult = new DocumentAnnotDtlResponse
                    {
                        documentAnnotation = JsonConvert.DeserializeObject<DocumentAnnotation>(HttpHelper.GetText(response)),
                        Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error)
                    };

                    return documentAnnotDtlResult;
                }
            }
            catch (Exception pwex)
            {
                // Traced under the GetAnnotationInfo label, so log entries from this method carry
                // that label.
                LogManager.Trace("JaldeRioWebApi.GetAnnotationInfo", TraceCategoryType.Error, pwex.ToString());
                DocumentAnnotDtlResponse documentAnnotDtlResult = new DocumentAnnotDtlResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = pwex
                };

                return documentAnnotDtlResult;
            }
            finally
            {
                this.InvokeDisposer();
            }
        }

        /// <summary>
        /// Removes one album image from an annotation with a POST that has no body. Every
        /// identifier, including albumImageId taken from imageId, goes in the query string, and the
        /// response body carries a count.
        /// </summary>
        public DeleteAnnotResponse DeletePhotoFromAnnotation(int pinProjectID, int objectId, int imageId, int annotationId)
        {
            try
            {
                string Error = string.Empty;

                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("pinProjectID", pinProjectID.ToString());
                queryParams.Add("objectId", objectId.ToString());
                queryParams.Add("albumImageId", imageId.ToString());
                queryParams.Add("annotationId", annotationId.ToString());

                Dictionary<string, string> requestHeader = new Dictionary<string, string>();
                addPinProjectIDToHeader(requestHeader, "pinProjectID", pinProjectID.ToString());
                
                HttpHelper httpHelper = new HttpHelper(3, "");

                using (var response = httpHelper.InvokeService("/DocumentAnnotation/DeletePhotoFromAnnotation", "POST", null, queryParams, requestHeader, out Error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Count is parsed from the body before Status is set, whatever Error holds. A
                    // body that Convert.ToInt32 cannot read throws, and the catch returns Failed.
                    DeleteAnnotResponse DeletePhotoResult = new DeleteAnnotResponse
                    {
                        Count = Convert.ToInt32(HttpHelper.GetText(response)),
                        Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error)
                    };

                    return DeletePhotoResult;
                }
            }
            catch (Exception pwex)
            {
                // Also traced under the GetAnnotationInfo label.
                LogManager.Trace("JaldeRioWebApi.GetAnnotationInfo", TraceCategoryType.Error, pwex.ToString());
                DeleteAnnotResponse DeletePhotoResult = new DeleteAnnotResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = pwex
                };

                return DeletePhotoResult;
            }
            finally
            {
                this.InvokeDisposer();
            }
        }
        #endregion Annotations

        #region SetProjectSettings

        /// <summary>
        /// Posts the settings collection as JSON to ProjectSettingsResource and returns the boolean
        /// written in the response body. false covers a "false" body, a reported Error and any
        /// exception alike.
        /// </summary>
        public bool SetProjectSettings(int pinProjectId, IEnumerable<ProjectSettings> projectSettingsList)
        {
            bool isSuccess = false;
            try
            {
                string Error = string.Empty;

               
                var json = JsonConvert.SerializeObject(projectSettingsList);
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                // false.GetHashCode() is 0, so the query carries x=0, and x1 carries the project
                // ID.
                queryParams.Add("x", false.GetHashCode().ToString());
                queryParams.Add("x1", pinProjectId.ToString());
                Dictionary<string, string> requestHeader = null;
                // As in CreateDocumentAnnotation, a project ID of 0 or less leaves requestHeader
                // null, although the ID is still sent as x1.
                if (pinProjectId > 0)
                {
                    requestHeader = new Dictionary<string, string>();
                    addPinProjectIDToHeader(requestHeader, string.Empty, pinProjectId.ToString());
                }
                using (var response = new HttpHelper(3, "").InvokeService(ProjectSettingsResource, "POST", json, queryParams, requestHeader, out Error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(Error))
                    {
                        // Convert.ToBoolean accepts "true" or "false" in any letter case. Other
                        // text, such as "1", throws FormatException, and the method returns false
                        // from the catch.
                        isSuccess = Convert.ToBoolean(HttpHelper.GetText(response));
                    }
                    return isSuccess;
                }
            }
            catch (Exception pwex)
            {
                LogManager.Trace("JaldeRioWebApi.SetProjectSettings : ", TraceCategoryType.Error, pwex.ToString());
                return isSuccess;
            }
			finally
			{
				this.InvokeDisposer();
			}
        }
        #endregion

        #region GetOtherRevInfo

        /// <summary>
        /// Lists the documents in a folder's sort order around a given revision and tags each with
        /// its position relative to currentDocIndex.
        /// </summary>
        public OtherRevInfoResponse GetOtherRevInfo(int documentRevId, int projectFolderId, int pinProjectId, int currentDocIndex, bool IsFromLatestDocuments = false, string sortBy = "OrdinalNumber", string sortOrder = "0")
        {
            string Error = string.Empty;

            try
            {

                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("documentRevId", documentRevId.ToString());
                queryParams.Add("projectFolderId", projectFolderId.ToString());
                queryParams.Add("pinProjectId", pinProjectId.ToString());
                queryParams.Add("currentDocIndex", currentDocIndex.ToString());
                // bool.ToString() sends this flag as "True" or "False".
                queryParams.Add("IsFromLatestDocuments", IsFromLatestDocuments.ToString());

                Dictionary<string, string> requestHeader = new Dictionary<string, string>();
                // Sorting travels in headers rather than query parameters; sortBy defaults to
                // OrdinalNumber and sortOrder to "0".
                requestHeader.Add("SortBy", sortBy.ToString());
                requestHeader.Add("SortOrder", sortOrder.ToString());
                requestHeader.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(requestHeader, "pinProjectId", pinProjectId.ToString());
                HttpHelper httpHelper = new HttpHelper(3, "");

                using (var response = httpHelper.InvokeService("/ProjectDocument/GetRevDetailsOnSortOrder", "GET", null, queryParams, requestHeader, out Error, 2, true, ExternalAPIs.CollaborationAPI))
                {

                    List<OtherRevisionInfo> otherRevInfoList = null;
                    if (string.IsNullOrEmpty(Error))
                    {
                        var output = HttpHelper.GetText(response);
                        var documents = JsonConvert.DeserializeObject<IEnumerable<Document>>(output);
                        // A null or empty document list leaves otherRevInfoList null, so
                        // OtherRevisionsInfo ends up null rather than an empty array.
                        if (documents != null && documents.Any())
                        {
                            otherRevInfoList = new List<OtherRevisionInfo>();
                            foreach (Document doc in documents)
                            {
                                // Every ID is passed through ExtensionClass.EncriptInt, and
                                // DocumentName is URL-encoded with HttpUtility.UrlEncode, so a
                                // space becomes "+". An entry counts as a shortcut when
                                // RefDocumentRevisionID is positive.
                                OtherRevisionInfo otherRevInfo = new OtherRevisionInfo
                                {
                                    ProjectFolderId = ExtensionClass.EncriptInt(doc.ProjectFolderID),
                                    DocumentRevisionId = ExtensionClass.EncriptInt(doc.DocumentRevisionID),
                                    DocumentId = ExtensionClass.EncriptInt(doc.ProjectDocumentID),
                                    RefDocumentRevisionId = ExtensionClass.EncriptInt(doc.RefDocumentRevisionID),
                                    DocumentName = System.Web.HttpUtility.UrlEncode(doc.DocumentName),
                                    RowNumber = (int)doc.RowNumber,
                                    IsShortcut = doc.RefDocumentRevisionID > 0 ? true : false
                                };
                                // Relative positions are assigned only when there is more than one
                                // entry and this entry is not documentRevId. With currentDocIndex
                                // 5, rows 3, 4, 5, 6 and 8 become left, previous, current, next
                                // and right. A single result, or the entry for documentRevId
                                // itself, is marked current.
                                if (documents.Count() > 1 && doc.DocumentRevisionID != documentRevId)
                                {
                                    if (doc.RowNumber == currentDocIndex)
                                    {
                                        // Positions are stored as the GetHashCode value of each
                                        // DocPosition member, the same numeric form used for
                                        // ZipStatus in GetZipURL.
                                        otherRevInfo.position = DocPosition.current.GetHashCode();
                                    }
                                    else if (doc.RowNumber == currentDocIndex - 1)
                                    {
                                        otherRevInfo.position = DocPosition.previous.GetHashCode();
                                    }
                                    else if (doc.RowNumber == currentDocIndex + 1)
                                    {
                                        otherRevInfo.position = DocPosition.next.GetHashCode();
                                    }
                                    else if (doc.RowNumber > currentDocIndex + 1)
                                    {
                                        otherRevInfo.position = DocPosition.right.GetHashCode();
                                    }
                                    else if (doc.RowNumber < currentDocIndex - 1)
                                    {
                                        otherRevInfo.position = DocPosition.left.GetHashCode();
                                    }
                                }
                                else
                                {
                                    otherRevInfo.position = DocPosition.current.GetHashCode();
                                }
                                otherRevInfoList.Add(otherRevInfo);
                            }

                        }
                    }
                    // TotalDocCount comes from the FileCount header. It is 0 when Error is set or
                    // the header is empty, and a non-numeric header makes int.Parse throw, ending
                    // in the catch.
                    OtherRevInfoResponse otherRevInfoResponse = new OtherRevInfoResponse
                    {
                        Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                        OtherRevisionsInfo = otherRevInfoList != null ? otherRevInfoList.ToArray() : null,
                        TotalDocCount = string.IsNullOrEmpty(Error) ? string.IsNullOrEmpty(response.Headers["FileCount"]) ? 0 : int.Parse(response.Headers["FileCount"]) : 0
                     };
                    return otherRevInfoResponse;
                }
            }
            catch (Exception pwex)
            {
                // The exception is returned in Error without a LogManager trace, with no documents
                // and TotalDocCount 0.
                var otherRevInfoResponse = new OtherRevInfoResponse { Status = ResponseStatus.Failed, OtherRevisionsInfo = null, TotalDocCount = 0, Error = pwex };
                return otherRevInfoResponse;
            }

        }

        /// <summary>
        /// Same request and mapping as GetOtherRevInfo, sent to GetRevDetailsOnSortOrderSingleDoc.
        /// There is no currentDocIndex, so no position is assigned and each entry keeps
        /// OtherRevisionInfo's default position.
        /// </summary>
        public OtherRevInfoResponse GetOtherRevInfoSingleDoc(int documentRevId, int projectFolderId, int pinProjectId, bool IsFromLatestDocuments = false, string sortBy = "OrdinalNumber", string sortOrder = "0")
        {
            string Error = string.Empty;

            try
            {

                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("documentRevId", documentRevId.ToString());
                queryParams.Add("projectFolderId", projectFolderId.ToString());
                queryParams.Add("pinProjectId", pinProjectId.ToString());
                queryParams.Add("IsFromLatestDocuments", IsFromLatestDocuments.ToString());

                Dictionary<string, string> requestHeader = new Dictionary<string, string>();
                requestHeader.Add("SortBy", sortBy.ToString());
                requestHeader.Add("SortOrder", sortOrder.ToString());
                requestHeader.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(requestHeader, "pinProjectId", pinProjectId.ToString());
                HttpHelper httpHelper = new HttpHelper(3, "");

                using (var response = httpHelper.InvokeService("/ProjectDocument/GetRevDetailsOnSortOrderSingleDoc", "GET", null, queryParams, requestHeader, out Error, 2, true, ExternalAPIs.CollaborationAPI))
                {

                    List<OtherRevisionInfo> otherRevInfoList = null;
                    if (string.IsNullOrEmpty(Error))
                    {
                        var output = HttpHelper.GetText(response);
                        var documents = JsonConvert.DeserializeObject<IEnumerable<Document>>(output);
                        if (documents != null && documents.Any())
                        {
                            otherRevInfoList = new List<OtherRevisionInfo>();
                            foreach (Document doc in documents)
                            {
                                OtherRevisionInfo otherRevInfo = new OtherRevisionInfo
                                {
                                    ProjectFolderId = ExtensionClass.EncriptInt(doc.ProjectFolderID),
                                    DocumentRevisionId = ExtensionClass.EncriptInt(doc.DocumentRevisionID),
                                    DocumentId = ExtensionClass.EncriptInt(doc.ProjectDocumentID),
                                    RefDocumentRevisionId = ExtensionClass.EncriptInt(doc.RefDocumentRevisionID),
                                    DocumentName = System.Web.HttpUtility.UrlEncode(doc.DocumentName),
                                    RowNumber = (int)doc.RowNumber,
                                    IsShortcut = doc.RefDocumentRevisionID > 0 ? true : false
                                };
                                otherRevInfoList.Add(otherRevInfo);
                            }

                        }
                    }
                    OtherRevInfoResponse otherRevInfoResponse = new OtherRevInfoResponse
                    {
                        Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                        OtherRevisionsInfo = otherRevInfoList != null ? otherRevInfoList.ToArray() : null,
                        TotalDocCount = string.IsNullOrEmpty(Error) ? string.IsNullOrEmpty(response.Headers["FileCount"]) ? 0 : int.Parse(response.Headers["FileCount"]) : 0
                    };
                    return otherRevInfoResponse;
                }
            }
            catch (Exception pwex)
            {
                var otherRevInfoResponse = new OtherRevInfoResponse { Status = ResponseStatus.Failed, OtherRevisionsInfo = null, TotalDocCount = 0, Error = pwex };
                return otherRevInfoResponse;
            }

        }

        #endregion //End OtherRevInfo

        #region GetAllPageSizes
        /// <summary>
        /// Gets a signed URL for a stored file, downloads that file with a plain WebRequest and
        /// returns its whole content as text in Val.
        /// </summary>
        public GetStringResponse GetAllPageSizes(int pinProjectID, int docRevID, string originalFileName, int itemType, int storageID)
        {
            string streamContent = string.Empty;

            try
            {
                string Error = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("pinProjectID", pinProjectID.ToString());
                queryParams.Add("docRevID", docRevID.ToString());
                // originalFileName.ToString() throws NullReferenceException when the name is null,
                // and the catch turns that into a Failed result.
                queryParams.Add("originalFileName", originalFileName.ToString());
                queryParams.Add("itemType", itemType.ToString());
                queryParams.Add("storageID", storageID.ToString());
                Dictionary<string, string> requestHeader = new Dictionary<string, string>();
                requestHeader.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(requestHeader, "pinProjectID", pinProjectID.ToString());
                // Only OriginalFileUrl of the returned SignedUrl is used by this method.
                using (var response = new HttpHelper(3, "").InvokeService("/ProjectCommon/GetSignedUrlEx", "GET", null, queryParams, requestHeader, out Error, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(Error))
                    {
                        string output = HttpHelper.GetText(response);

                        var objSignedUrl = JsonConvert.DeserializeObject<SignedUrl>(output);

                        // A null SignedUrl still counts as Successful with an empty Val, so
                        // Successful with an empty Val does not prove that a file was read.
                        if (objSignedUrl != null)
                        {
                            // The file is fetched straight from OriginalFileUrl without the
                            // project header. A non-success HTTP status makes GetResponse throw
                            // WebException, which the catch returns as Failed. The nested using
                            // blocks close the reader, stream and response when the method
                            // returns.
                            System.Net.WebRequest req = System.Net.WebRequest.Create(objSignedUrl.OriginalFileUrl);

                            using (System.Net.WebResponse resp = req.GetResponse())
                            {
                                using (System.IO.Stream stream = resp.GetResponseStream())
                                {
                                    using (System.IO.StreamReader sr = new System.IO.StreamReader(stream))
                                    {
                                        // ReadToEnd loads the whole file into one string using
                                        // StreamReader's default UTF-8 decoding, so memory use
                                        // grows with the file's size.
                                        streamContent = sr.ReadToEnd();

                                        return new GetStringResponse { Status = ResponseStatus.Successful, Val = streamContent };
                                    }
                                }
                            }
                        }
                        return new GetStringResponse { Status = ResponseStatus.Successful, Val = string.Empty };
                    }
                }
                // Reached only when InvokeService reported Error; its message becomes the returned
                // exception.
                return new GetStringResponse { Status = ResponseStatus.Failed, Val = string.Empty, Error = new Exception(Error) };
            }
            catch (Exception pwex)
            {
                var getStringResponse = new GetStringResponse { Status = ResponseStatus.Failed, Val = string.Empty, Error = pwex };
                return getStringResponse;
            }

        }
        #endregion
    }
}
