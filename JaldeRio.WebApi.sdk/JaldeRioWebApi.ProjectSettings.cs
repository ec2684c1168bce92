/*
 * Wraps project, document, annotation, settings and user calls to a remote collaboration service
 * inside one partial class. Each method turns its arguments into query-string pairs, and often
 * request headers, then calls InvokeService on a new HttpHelper. That call returns an
 * HttpWebResponse and an out error message, and an empty message counts as success. Only then is
 * the body read, as JSON through Newtonsoft or as plain text. Every method catches exceptions and
 * turns them into a Failed status, false, 0, null or an empty collection, so nothing propagates to
 * callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Net;
using System.Configuration;
using System.Web;
using System.ComponentModel.DataAnnotations;

using JaldeRio.WebApi.sdk.Common;
using JaldeRio.WebApi.sdk.Entities;
using Newtonsoft.Json;
using Mirrorplus.FrameWork.LogManagement;
using System.IO.Compression;


namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// Concrete implementation of JaldeRio Web API.
    /// </summary>
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {      
                  #region function to Delete Photos Annotations
        /// <summary>
        ///  To Delete album and object pin from photo annotation. 
        /// </summary>
        /// <param name="pinProjectID">pinProjectID</param>
        /// <param name="objectId">objectId</param>
        /// <param name="imageId">imageId</param>
        /// <param name="annotationId">Annotation Id</param>
        /// <returns></returns>
        public Entities.DeleteAnnotResponse DeletePhotoFromAnnotation(int pinProjectID, int objectId, int imageId, int annotationId)
        {
            // Posts the project, object, image and annotation ids to
            // DocumentAnnotation/DeletePhotoFromAnnotation and returns the service's text reply as
            // a count along with a status. The imageId parameter is sent under the key
            // "albumImageId".
            try
            {
                // Filled by InvokeService through its out parameter, and it decides both Status
                // and Error below.
                string _errorMessage = string.Empty;
                Dictionary<string, string> _queryStringPair = new Dictionary<string, string>();
                _queryStringPair.Add("pinProjectID", pinProjectID.ToString());
                _queryStringPair.Add("objectId", objectId.ToString());
                _queryStringPair.Add("albumImageId", imageId.ToString());
                _queryStringPair.Add("annotationId", annotationId.ToString());

                Dictionary<string, string> _requestHeaders = new Dictionary<string, string>();
                // The project id goes into the query string and is also handed to
                // addPinProjectIDToHeader with the same key name, so it travels in both places.
                addPinProjectIDToHeader(_requestHeaders, "pinProjectID", pinProjectID.ToString());
                using (HttpWebResponse response = new HttpHelper((int)PCModule.RENTANO, "").InvokeService("/DocumentAnnotation/DeletePhotoFromAnnotation", "POST", null, _queryStringPair, _requestHeaders, out _errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Count is parsed before the status is chosen, even when an error message came
                    // back. Convert.ToInt32 gives 0 for null text and throws FormatException for
                    // non-numeric text. That exception lands in the catch, so the caller sees the
                    // exception rather than the service message.
                    return new Entities.DeleteAnnotResponse
                    {
                        Count = Convert.ToInt32(HttpHelper.GetText(response)),
                        Status = string.IsNullOrEmpty(_errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(_errorMessage) ? null : new Exception(_errorMessage),
                    };
                }
            }
            catch (Exception ex)
            {
                // Logs the full exception text at debug level. Count keeps its default in this
                // path.
                LogManager.Trace("JaldeRioWebApi.GetAnnotationInfo", TraceCategoryType.DebugLog, ex.ToString());
                return new Entities.DeleteAnnotResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs on both the normal and the error return, after the using block has already
                // released the response.
                InvokeDisposer();
            }

        }
        #endregion

        #region get other revisions details
        /// <summary>
        /// Fetches the ordered documents around a revision in a folder and tags each with a
        /// carousel position relative to currentDocIndex. Sorting is chosen through the SortBy and
        /// SortOrder headers, not the query string. The defaults are "OrdinalNumber" and "0".
        /// </summary>
        public Entities.OtherRevInfoResponse GetOtherRevInfo(int documentRevId, int projectFolderId, int pinProjectId, int currentDocIndex, bool IsFromLatestDocuments = false, string sortBy = "OrdinalNumber", string sortOrder = "0")
        {
            string _errorMessage = string.Empty;
            try
            {
                Dictionary<string, string> _queryStringPair = new Dictionary<string, string>();
                _queryStringPair.Add("documentRevId", documentRevId.ToString());
                _queryStringPair.Add("projectFolderId", projectFolderId.ToString());
                _queryStringPair.Add("pinProjectId", pinProjectId.ToString());
                _queryStringPair.Add("currentDocIndex", currentDocIndex.ToString());
                // bool.ToString() yields "True" or "False", so the service receives capitalised
                // flag values.
                _queryStringPair.Add("IsFromLatestDocuments", IsFromLatestDocuments.ToString());

                Dictionary<string, string> _requestHeaders = new Dictionary<string, string>();
                _requestHeaders.Add("SortBy", sortBy.ToString());
                _requestHeaders.Add("SortOrder", sortOrder.ToString());
                // The fixed header sharefolderprintorder=true is also sent by
                // GetOtherRevInfoSingleDoc and GetAllPageSizes.
                _requestHeaders.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(_requestHeaders, "pinProjectId", pinProjectId.ToString());

                // A GET with no body. Every read of the response, including the FileCount header
                // below, happens before the using block disposes it.
                using (HttpWebResponse response = new HttpHelper((int)PCModule.RENTANO, "").InvokeService("/ProjectDocument/GetRevDetailsOnSortOrder", "GET", null, _queryStringPair, _requestHeaders, out _errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Stays null unless the call succeeds and returns at least one document. An
                    // empty or null JSON array therefore gives OtherRevisionsInfo null, not an
                    // empty array.
                    List<Entities.OtherRevisionInfo> otherRevisionsInfo = null;
                    if (string.IsNullOrEmpty(_errorMessage))
                    {
                        // Reached only after the error check, so a failed call never gets to JSON
                        // parsing.
                        string jsonResult = HttpHelper.GetText(response);
                        var revDetails = JsonConvert.DeserializeObject<IEnumerable<Entities.Document>>(jsonResult);
                        if (revDetails != null && revDetails.Any())
                        {
                            otherRevisionsInfo = new List<Entities.OtherRevisionInfo>();
                            foreach (Entities.Document detail in revDetails)
                            {
                                // Each id passes through EncriptInt and the name is URL-encoded,
                                // so callers get the transformed values, not the raw ones. A
                                // document counts as a shortcut when its RefDocumentRevisionID is
                                // positive.
                                Entities.OtherRevisionInfo orinfo = new Entities.OtherRevisionInfo()
                                {
                                    ProjectFolderId = detail.ProjectFolderID.EncriptInt(),
                                    DocumentRevisionId = detail.DocumentRevisionID.EncriptInt(),
                                    DocumentId = detail.ProjectDocumentID.EncriptInt(),
                                    RefDocumentRevisionId = detail.RefDocumentRevisionID.EncriptInt(),
                                    DocumentName = HttpUtility.UrlEncode(detail.DocumentName),
                                    RowNumber = (int)detail.RowNumber,
                                    IsShortcut = detail.RefDocumentRevisionID > 0 ? true : false
                                };

                                // A position is only worked out when more than one document came
                                // back and this entry is not the requested revision. A
                                // single-entry result, or the entry whose DocumentRevisionID
                                // equals documentRevId, is always marked current, whatever its row
                                // number.
                                if (revDetails.Count() > 1 && detail.DocumentRevisionID != documentRevId)
                                {
                                    // Example with currentDocIndex 5: row 5 is current, row 4
                                    // prev, row 6 next, rows 7 and up rightOut, and rows 3 and
                                    // below leftOut. Every integer row lands in exactly one
                                    // branch.
                                    if (detail.RowNumber == currentDocIndex)
                                    {
                                        orinfo.position = (int)CarousalPositionEnum.current;
                                    }
                                    else if (detail.RowNumber == currentDocIndex - 1)
                                    {
                                        orinfo.position = (int)CarousalPositionEnum.prev;
                                    }
                                    else if (detail.RowNumber == currentDocIndex + 1)
                                    {
                                        orinfo.position = (int)CarousalPositionEnum.next;
                                    }
                                    else if (detail.RowNumber > currentDocIndex + 1)
                                    {
                                        orinfo.position = (int)CarousalPositionEnum.rightOut;
                                    }
                                    else if (detail.RowNumber < currentDocIndex - 1)
                                    {
                                        orinfo.position = (int)CarousalPositionEnum.leftOut;
                                    }
                                }
                                else
                                {
                                    orinfo.position = (int)CarousalPositionEnum.current;
                                }
                                // Every returned document is added in service order. The position
                                // logic never filters any out.
                                otherRevisionsInfo.Add(orinfo);
                            }
                        }
                    }

                    // On failure the body is never read, and status, error and a zero count come
                    // from the message alone. TotalDocCount comes from the FileCount header, or 0
                    // when the header is missing. int.Parse throws on a non-numeric header, which
                    // the catch reports as Failed even though the call itself worked.
                    return new Entities.OtherRevInfoResponse
                    {
                        Status = string.IsNullOrEmpty(_errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(_errorMessage) ? null : new Exception(_errorMessage),
                        OtherRevisionsInfo = otherRevisionsInfo == null ? null : otherRevisionsInfo.ToArray(),
                        TotalDocCount = string.IsNullOrEmpty(_errorMessage) ? (string.IsNullOrEmpty(response.Headers["FileCount"]) ? 0 : int.Parse(response.Headers["FileCount"])) : 0,
                    };
                }
            }
            catch (Exception ex)
            {
                // Any exception, from the call, JSON parsing or header parsing, comes back in
                // Error with null revisions and a zero count.
                return new Entities.OtherRevInfoResponse
                {
                    Status = ResponseStatus.Failed,
                    OtherRevisionsInfo = null,
                    TotalDocCount = 0,
                    Error = ex
                };
            }
        }
        #endregion

        #region get other revisions details
        /// <summary>
        /// Performs the same lookup as GetOtherRevInfo against
        /// ProjectDocument/GetRevDetailsOnSortOrderSingleDoc, but takes no currentDocIndex. No
        /// carousel position is assigned to the returned entries.
        /// </summary>
        public Entities.OtherRevInfoResponse GetOtherRevInfoSingleDoc(int documentRevId, int projectFolderId, int pinProjectId, bool IsFromLatestDocuments = false, string sortBy = "OrdinalNumber", string sortOrder = "0")
        {
            string _errorMessage = string.Empty;
            try
            {
                Dictionary<string, string> _queryStringPair = new Dictionary<string, string>();
                _queryStringPair.Add("documentRevId", documentRevId.ToString());
                _queryStringPair.Add("projectFolderId", projectFolderId.ToString());
                _queryStringPair.Add("pinProjectId", pinProjectId.ToString());
                // Like the other flags here, this arrives at the service as "True" or "False".
                _queryStringPair.Add("IsFromLatestDocuments", IsFromLatestDocuments.ToString());

                Dictionary<string, string> _requestHeaders = new Dictionary<string, string>();
                _requestHeaders.Add("SortBy", sortBy.ToString());
                _requestHeaders.Add("SortOrder", sortOrder.ToString());
                _requestHeaders.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(_requestHeaders, "pinProjectId", pinProjectId.ToString());

                using (HttpWebResponse response = new HttpHelper((int)PCModule.RENTANO, "").InvokeService("/ProjectDocument/GetRevDetailsOnSortOrderSingleDoc", "GET", null, _queryStringPair, _requestHeaders, out _errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Null unless the call succeeds with at least one document, the same rule as
                    // in GetOtherRevInfo.
                    List<Entities.OtherRevisionInfo> otherRevisionsInfo = null;
                    if (string.IsNullOrEmpty(_errorMessage))
                    {
                        string jsonResult = HttpHelper.GetText(response);
                        var revDetails = JsonConvert.DeserializeObject<IEnumerable<Entities.Document>>(jsonResult);
                        if (revDetails != null && revDetails.Any())
                        {
                            otherRevisionsInfo = new List<Entities.OtherRevisionInfo>();
                            foreach (Entities.Document detail in revDetails)
                            {
                                // Uses the same mapping as GetOtherRevInfo: ids through
                                // EncriptInt, URL-encoded name, and a shortcut when
                                // RefDocumentRevisionID is above zero.
                                Entities.OtherRevisionInfo orinfo = new Entities.OtherRevisionInfo()
                                {
                                    ProjectFolderId = detail.ProjectFolderID.EncriptInt(),
                                    DocumentRevisionId = detail.DocumentRevisionID.EncriptInt(),
                                    DocumentId = detail.ProjectDocumentID.EncriptInt(),
                                    RefDocumentRevisionId = detail.RefDocumentRevisionID.EncriptInt(),
                                    DocumentName = HttpUtility.UrlEncode(detail.DocumentName),
                                    RowNumber = (int)detail.RowNumber,
                                    IsShortcut = detail.RefDocumentRevisionID > 0 ? true : false
                                };
                                otherRevisionsInfo.Add(orinfo);
                            }
                        }
                    }

                    // Status and Error depend only on the error message. TotalDocCount is again
                    // read from the FileCount header, with the same 0 default and parse rule.
                    return new Entities.OtherRevInfoResponse
                    {
                        Status = string.IsNullOrEmpty(_errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(_errorMessage) ? null : new Exception(_errorMessage),
                        OtherRevisionsInfo = otherRevisionsInfo == null ? null : otherRevisionsInfo.ToArray(),
                        TotalDocCount = string.IsNullOrEmpty(_errorMessage) ? (string.IsNullOrEmpty(response.Headers["FileCount"]) ? 0 : int.Parse(response.Headers["FileCount"])) : 0,
                    };
                }
            }
            catch (Exception ex)
            {
                // Exceptions, including a bad FileCount header, give Failed with no revisions and
                // a zero count.
                return new Entities.OtherRevInfoResponse
                {
                    Status = ResponseStatus.Failed,
                    OtherRevisionsInfo = null,
                    TotalDocCount = 0,
                    Error = ex
                };
            }
        }
        #endregion


        #region Get All Page Sizes

        /// <summary>
        /// Reads a file in two steps. It first asks ProjectCommon/GetSignedUrlEx for a signed URL,
        /// then downloads OriginalFileUrl directly with WebRequest and returns the whole body as
        /// text in Val. The second request bypasses HttpHelper, so none of the headers built here
        /// go with it.
        /// </summary>
        public Entities.GetStringResponse GetAllPageSizes(int pinProjectID, int docRevID, string originalFileName, int itemType, int storageID)
        {
            string _errorMessage = string.Empty;
            try
            {
                Dictionary<string, string> _queryStringPair = new Dictionary<string, string>();
                _queryStringPair.Add("pinProjectID", pinProjectID.ToString());
                _queryStringPair.Add("docRevID", docRevID.ToString());
                // originalFileName.ToString() throws NullReferenceException on a null name, and
                // the catch reports that as Failed.
                _queryStringPair.Add("originalFileName", originalFileName.ToString());
                _queryStringPair.Add("itemType", itemType.ToString());
                _queryStringPair.Add("storageID", storageID.ToString());

                Dictionary<string, string> _requestHeaders = new Dictionary<string, string>();
                _requestHeaders.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(_requestHeaders, "pinProjectID", pinProjectID.ToString());

                // Only the signed URL comes from this call. The file content comes from the second
                // request below.
                using (HttpWebResponse response = new HttpHelper((int)PCModule.RENTANO, "").InvokeService("/ProjectCommon/GetSignedUrlEx", "GET", null, _queryStringPair, _requestHeaders, out _errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(_errorMessage))
                    {
                        string jsonResult = HttpHelper.GetText(response);
                        Entities.SignedUrl signedUrl = JsonConvert.DeserializeObject<Entities.SignedUrl>(jsonResult);
                        // A reply of JSON null falls through to the "Signed URL not available."
                        // failure after the using block.
                        if (signedUrl != null)
                        {
                            // WebRequest.GetResponse throws WebException for error HTTP statuses.
                            // A rejected signed URL therefore ends in the catch, not in the
                            // "Signed URL not available." path.
                            WebRequest request = WebRequest.Create(signedUrl.OriginalFileUrl);
                            using (WebResponse response1 = request.GetResponse())
                            {
                                using (Stream dataStream = response1.GetResponseStream())
                                {
                                    // StreamReader decodes as UTF-8 by default, and ReadToEnd
                                    // holds the entire file in memory as one string.
                                    using (StreamReader reader = new StreamReader(dataStream))
                                    {
                                        string responseFromServer = reader.ReadToEnd();
                                        // Returns from inside the nested using blocks, which
                                        // dispose the reader, the stream and both responses on the
                                        // way out.
                                        return new Entities.GetStringResponse()
                                        {
                                            Status = ResponseStatus.Successful,
                                            Val = responseFromServer
                                        };
                                    }
                                }
                            }
                        }
                    }
                }
                // Reached when the service reported an error or the signed URL deserialised to
                // null. The service message is used when present, otherwise a fixed text.
                return new Entities.GetStringResponse
                {
                    Status = ResponseStatus.Failed,
                    Val = string.Empty,
                    Error = new Exception(string.IsNullOrEmpty(_errorMessage) ? "Signed URL not available." : _errorMessage)
                };
            }
            catch (Exception ex)
            {
                // Covers WebException from the download as well as JSON and argument errors. Val
                // is always an empty string on failure.
                return new Entities.GetStringResponse
                {
                    Status = ResponseStatus.Failed,
                    Val = string.Empty,
                    Error = ex
                };
            }
        }
        #endregion
        #region Update Project Settings
        /// <summary>
        /// To update project setting list
        /// </summary>
        /// <param name="pinProjectId">pinProjectId</param>
        /// <param name="projectSettingsList">List of settings</param>
        /// <returns>true or false</returns>
        public bool SetProjectSettings(int pinProjectId, IEnumerable<Entities.ProjectSettings> projectSettingsList)
        {
            // Sends the whole settings list as a JSON body to ProjectSettingsResource and returns
            // the service's boolean reply. success starts false, so every error or exception path
            // reports false.
            bool success = false;
            try
            {
                string _errorMessage = string.Empty;
                // JsonConvert turns an empty list into "[]" and a null list into "null", and
                // either is posted as is.
                string strProjectSettingsList = JsonConvert.SerializeObject(projectSettingsList);
                Dictionary<string, string> _queryStringPair = new Dictionary<string, string>();
                // The query keys "x" and "x1" carry a fixed "0" and the project id.
                _queryStringPair.Add("x", 0.ToString());
                _queryStringPair.Add("x1", pinProjectId.ToString());

                // Headers stay null when pinProjectId is 0 or negative, so no project header is
                // added. Here addPinProjectIDToHeader receives an empty key name, unlike the other
                // methods.
                Dictionary<string, string> _requestHeaders = null;
                if (pinProjectId > 0)
                {
                    _requestHeaders = new Dictionary<string, string>();
                    addPinProjectIDToHeader(_requestHeaders, "", pinProjectId.ToString());
                }
                using (HttpWebResponse response = new HttpHelper((int)PCModule.RENTANO, "").InvokeService(ProjectSettingsResource, "POST", strProjectSettingsList, _queryStringPair, _requestHeaders, out _errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(_errorMessage))
                    {
                        // Convert.ToBoolean accepts "True" or "false" in any case, ignoring
                        // surrounding whitespace, and null text gives false. A reply such as "1"
                        // throws FormatException, and the catch turns that into false.
                        success = Convert.ToBoolean(HttpHelper.GetText(response));
                    }

                    return success;
                }
            }
            catch (Exception ex)
            {
                // Logs the exception, while the caller only sees false.
                LogManager.Trace("JaldeRioWebApi.SetProjectSettings : ", TraceCategoryType.DebugLog, ex.ToString());
                return success;
            }
            finally
            {
                InvokeDisposer();
            }

        }

        /// <summary>
        /// Updates the sort option, email, auto-hyperlink, hyperlink navigation and auto-publish
        /// settings through one POST with an empty body. All values travel in the query string.
        /// </summary>
        public bool SetProjectOtherSettings(int pinProjectId, string sortSetting, string ProjectEmail, bool isAutoHyperlinkEnabled = false, int HyperLinkNavigationOption = 1, bool IsAutoPublishEnabled = false)
        {
            bool success = false;
            try
            {

                string _errorMessage = string.Empty;

                Dictionary<string, string> _queryStringPair = new Dictionary<string, string>();
                // Note the key spelling "pinProjectid", which is also the name passed to
                // addPinProjectIDToHeader below.
                _queryStringPair.Add("pinProjectid", pinProjectId.ToString());
                _queryStringPair.Add("sortSetting", sortSetting);
                _queryStringPair.Add("isAutoHyperlinkEnabled", isAutoHyperlinkEnabled.ToString());
                _queryStringPair.Add("hyperlinkNavigationOption", HyperLinkNavigationOption.ToString());
                _queryStringPair.Add("isAutoPublishEnabled", IsAutoPublishEnabled.ToString());
                _queryStringPair.Add("ProjectEmail", ProjectEmail);

                Dictionary<string, string> _requestHeaders = new Dictionary<string, string>();
                addPinProjectIDToHeader(_requestHeaders, "pinProjectid", pinProjectId.ToString());
                // The body is an empty string, not null, while the settings ride in the query
                // string.
                using (HttpWebResponse response = new HttpHelper((int)PCModule.RENTANO, "").InvokeService("/ProjectSettings/UpdateDocumentSortOptionSetting", "POST", "", _queryStringPair, _requestHeaders, out _errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(_errorMessage))
                    {
                        // Only the exact reply "1" counts as success. "true", " 1" or "1\n" all
                        // give false.
                        success = HttpHelper.GetText(response) == "1" ? true : false;
                    }

                    return success;
                }
            }
            catch (Exception ex)
            {
                // Logs the exception, while callers only see false.
                LogManager.Trace("JaldeRioWebApi.SetProjectOtherSettings : ", TraceCategoryType.DebugLog, ex.ToString());
                return success;
            }
            finally
            {
                InvokeDisposer();
            }

        }
        #endregion
        #region Chage Project Owner
        /// <summary>
        /// Asks Project/ProjectOwnershipChange to move PWPinProjectId to PWUserId. It returns a new
        /// ProjectInfo whose ShareResponseStatus is the only value set here, read from the "Id"
        /// entry of the JSON reply.
        /// </summary>
        public ProjectInfo UpdateProjectOwner(int PWUserId, int PWPinProjectId)
        {
            ProjectInfo pInfo = new ProjectInfo();
            try
            {
                string _errorMessage = string.Empty;
                Dictionary<string, string> _queryStringPair = new Dictionary<string, string>();
                _queryStringPair.Add("UserId", PWUserId.ToString());
                _queryStringPair.Add("pinProjectId", PWPinProjectId.ToString());
                // No request headers are sent for this call.
                using (HttpWebResponse response = new HttpHelper((int)PCModule.RENTANO, "").InvokeService("/Project/ProjectOwnershipChange", "POST", "", _queryStringPair, null, out _errorMessage, (int)PCModule.RENTANO, true, ExternalAPIs.CollaborationAPI))
                {
                    // Reads the body without checking _errorMessage. A null reply, a missing "Id"
                    // key or a non-numeric value throws, and the catch then sets
                    // ShareResponseStatus to 0.
                    Dictionary<string, string> dp = JsonConvert.DeserializeObject<Dictionary<string, string>>(HttpHelper.GetText(response));
                    pInfo.ShareResponseStatus = Convert.ToInt32(dp["Id"].ToString());
                }
            }
            catch (Exception ex)
            {
                // 0 marks failure, so a reply whose Id is 0 looks the same to callers as an
                // exception.
                pInfo.ShareResponseStatus = 0;
                LogManager.Trace("JaldeRioWebApi.UpdateProfilePicture : ", TraceCategoryType.DebugLog, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            return pInfo;
        }
        #endregion

        #region Updates Project Setting For SkysiteApp360
        /// <summary>
        /// Posts a user's 360 app setting value. Only the user id and the setting go in the query
        /// string, with no headers. Success needs the exact reply "1"; any other text, error or
        /// exception returns false.
        /// </summary>
        public bool SetProjectSkysiteApp360Setting(int PWUserID, int setting)
        {
            bool success = false;
            try
            {
                string _errorMessage = string.Empty;
                Dictionary<string, string> _queryStringPair = new Dictionary<string, string>();
                _queryStringPair.Add("PWUserID", PWUserID.ToString());
                _queryStringPair.Add("setting", setting.ToString());

                using (HttpWebResponse response = new HttpHelper((int)PCModule.RENTANO, "").InvokeService("/UserExt/UpdateSkysiteApp360Setting", "POST", "", _queryStringPair, null, out _errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(_errorMessage))
                    {
                        success = HttpHelper.GetText(response) == "1" ? true : false;
                    }

                    return success;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.SetProjectSkysiteApp360Setting : ", TraceCategoryType.DebugLog, ex.ToString());
                return success;
            }
            finally
            {
                InvokeDisposer();
            }

        }
        #endregion

        #region Update Profile Picture
        /// <summary>
        /// Sends the new picture name to UserExt/UpdateProfilePicture. Success depends only on
        /// InvokeService reporting no error, and the response body is never read.
        /// </summary>
        public bool UpdateProfilePicture(string picName)
        {
            bool success = false;
            try
            {
                string _errorMessage = string.Empty;
                Dictionary<string, string> _queryStringPair = new Dictionary<string, string>();
                _queryStringPair.Add("picName", picName);
                using (HttpWebResponse response = new HttpHelper((int)PCModule.RENTANO, "").InvokeService("/UserExt/UpdateProfilePicture", "POST", "", _queryStringPair, null, out _errorMessage, (int)PCModule.RENTANO, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(_errorMessage))
                    {
                        // Any reply body is accepted once the error message is empty.
                        success = true;
                    }

                    return success;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateProfilePicture : ", TraceCategoryType.DebugLog, ex.ToString());
                return success;
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

        #region Get Server TimeZones and ID
        /// <summary>
        /// Returns the time zones for an account keyed by integer id. A service error returns null,
        /// while an exception returns an empty dictionary, so callers must handle both.
        /// </summary>
        public IDictionary<int, Entities.TimeZone> GetServerTimeZones(int PWAccountId)
        {
            IDictionary<int, Entities.TimeZone> timeZones = null;
            try
            {
                string _errorMessage = string.Empty;
                Dictionary<string, string> _queryStringPair = new Dictionary<string, string>();
                _queryStringPair.Add("PWAccountId", PWAccountId.ToString());
                // A GET with an empty-string body and no headers.
                using (HttpWebResponse response = new HttpHelper((int)PCModule.RENTANO, "").InvokeService("/Common/GetServerTimeZones", "GET", "", _queryStringPair, null, out _errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(_errorMessage))
                    {
                        string jsonResult = HttpHelper.GetText(response);
                        // JSON object keys are strings, and Json.NET converts them to int keys. A
                        // non-numeric key throws, which lands in the catch and yields an empty
                        // dictionary.
                        timeZones = JsonConvert.DeserializeObject<IDictionary<int, Entities.TimeZone>>(jsonResult);
                    }
                    return timeZones;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetServerTimeZones : ", TraceCategoryType.DebugLog, ex.ToString());
                // The empty dictionary in the exception path is what separates a thrown failure
                // from a service error, which returns null.
                timeZones = new Dictionary<int, Entities.TimeZone>();
                return timeZones;
            }
            finally
            {
                InvokeDisposer();
            }

        }
        #endregion

        #region Get Server config TimeZones
        /// <summary>
        /// Returns the server's configured time zone id as an int. A service error, a non-numeric
        /// reply or an exception all give 0, so 0 cannot be told apart from a real zone numbered 0.
        /// </summary>
        public int GetServerConfigTimeZone()
        {
            try
            {
                string _errorMessage = string.Empty;
                // Has no query pairs and no headers, so both dictionaries are passed as null.
                using (HttpWebResponse response = new HttpHelper((int)PCModule.RENTANO, "").InvokeService("/Common/GetServerConfigTimeZone", "GET", "", null, null, out _errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(_errorMessage))
                    {
                        // Convert.ToInt32 turns null text into 0 and throws FormatException on
                        // other text, which the catch also maps to 0.
                        return Convert.ToInt32(HttpHelper.GetText(response));
                    }
                    return 0;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetServerTimeZones : ", TraceCategoryType.DebugLog, ex.ToString());
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

        #region Gets Project Setting For SkysiteApp360
        /// <summary>
        /// Reads a user's 360 app setting. The exact reply "1" gives true. Anything else, a service
        /// error or an exception gives false, so false covers both "off" and "failed".
        /// </summary>
        public bool GetProjectSkysiteApp360Setting(int PWUserID)
        {
            bool success = false;
            try
            {
                string _errorMessage = string.Empty;
                Dictionary<string, string> _queryStringPair = new Dictionary<string, string>();
                _queryStringPair.Add("PWUserID", PWUserID.ToString());

                using (HttpWebResponse response = new HttpHelper((int)PCModule.RENTANO, "").InvokeService("/UserExt/GetSkysiteApp360Setting", "GET", "", _queryStringPair, null, out _errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(_errorMessage))
                    {
                        success = HttpHelper.GetText(response) == "1" ? true : false;
                    }

                    return success;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.SetProjectSkysiteApp360Setting : ", TraceCategoryType.DebugLog, ex.ToString());
                return success;
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion


        /// <summary>
        /// Looks up UserSystemMap/GetLinkedSystemsEx for the given userSystemName and returns the
        /// deserialised items with a status. items is null whenever the call fails or the reply is
        /// JSON null.
        /// </summary>
        public Entities.UserSystemMapResponse GetSkysiteAppInstalledInfo(string userSystemName)
        {
            UserSystemMapItem[] userSystemMapItems = null;

            try
            {
                string _errorMessage = string.Empty;

                Dictionary<string, string> _queryStringPair = new Dictionary<string, string>();

                // A null userSystemName is accepted by the dictionary and passed on as is.
                _queryStringPair.Add("userSystemName", userSystemName);

                using (HttpWebResponse response = new HttpHelper((int)PCModule.RENTANO, "").InvokeService("/UserSystemMap/GetLinkedSystemsEx", "GET", "", _queryStringPair, null, out _errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(_errorMessage))
                    {
                        string jsonResult = HttpHelper.GetText(response);
                        userSystemMapItems = JsonConvert.DeserializeObject<UserSystemMapItem[]>(jsonResult);
                    }
                    // Status and Error come only from the error message. A successful call may
                    // still carry null items.
                    return new Entities.UserSystemMapResponse()
                    {
                        items=userSystemMapItems,
                        Status = string.IsNullOrEmpty(_errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(_errorMessage) ? null : new Exception(_errorMessage),
                    };
                }
            }
            catch (Exception ex)
            {
                // Logs the exception and returns Failed with items left unset.
                LogManager.Trace("JaldeRioWebApi.GetSkysiteAppInstalledInfo : ", TraceCategoryType.DebugLog, ex.ToString());
                return new Entities.UserSystemMapResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #region function to Delete Annotation.
        /// <summary>
        ///  To Delete Markup Annotation. 
        /// </summary>
        /// <param name="TokenKey">UserToken</param>
        /// <param name="projectID">pinProject Id</param>
        /// <param name="annotationId">Annotation Id</param>
        /// <returns></returns>
        public Entities.DocumentAnnotDtlResponse DeleteAnnotation(string TokenKey, int projectID, int annotationId)
        {
            // Deletes an annotation by posting to DocumentAnnotationResource with isDelete=true in
            // the query and a null body. The outcome comes from the error message alone, and the
            // reply body is not read.
            try
            {
                string _errorMessage = string.Empty;
                Dictionary<string, string> _queryStringPair = new Dictionary<string, string>();
                _queryStringPair.Add("pinProjectID", projectID.ToString());
                _queryStringPair.Add("annotationId", annotationId.ToString());
                _queryStringPair.Add("isDelete", "true");

                Dictionary<string, string> _requestHeaders = new Dictionary<string, string>();
                // As elsewhere, the project id travels in both the query string and the header
                // set.
                addPinProjectIDToHeader(_requestHeaders, "pinProjectID", projectID.ToString());
                using (HttpWebResponse response = new HttpHelper((int)PCModule.RENTANO, "").InvokeService(DocumentAnnotationResource, "POST", null, _queryStringPair, _requestHeaders, out _errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new Entities.DocumentAnnotDtlResponse
                    {
                        Status = string.IsNullOrEmpty(_errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(_errorMessage) ? null : new Exception(_errorMessage),
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DeleteAnnotation", TraceCategoryType.DebugLog, ex.ToString());
                // Logs and returns the exception in Error with a Failed status.
                return new Entities.DocumentAnnotDtlResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                InvokeDisposer();
            }

        }
        #endregion

        #region function to Get All Annotation List.
        /// <summary>
        ///  To Get All Annotation List. 
        /// </summary>
        /// <param name="TokenKey">UserToken</param>
        /// <param name="projectID">pinProject Id</param>
        /// <param name="documentRevisionId">DocumentRevision Id</param>
        /// <returns></returns>
        public Entities.AnnotationListResponse GetALLAnnotationList(string TokenKey, int projectID, int documentRevisionId, int orderBy = 0)
        {
            // Fetches every annotation for one document revision from
            // DocumentAnnotation/GetAnnotationListXML with markuppdfdownload=true. Despite the
            // resource name, the body is parsed as JSON into a DocumentAnnotation array, and
            // paging details come from the response headers.
            try
            {
                string _errorMessage = string.Empty;
                Entities.DocumentAnnotation[] annotations = null;
                Dictionary<string, string> _queryStringPair = new Dictionary<string, string>();
                _queryStringPair.Add("pinProjectId", projectID.ToString());
                _queryStringPair.Add("documentRevisionId", documentRevisionId.ToString());
                _queryStringPair.Add("markuppdfdownload", "true");
                Dictionary<string, string> _requestHeaders = new Dictionary<string, string>();
                addPinProjectIDToHeader(_requestHeaders, "pinProjectId", projectID.ToString());
                string _resource = "/DocumentAnnotation/GetAnnotationListXML";
                using (HttpWebResponse response = new HttpHelper((int)PCModule.RENTANO, "").InvokeService(_resource, "GET", null, _queryStringPair, _requestHeaders, out _errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(_errorMessage))
                    {
                        string jsonResult = HttpHelper.GetText(response);
                        // Annotations stays null on a service error or a JSON null reply.
                        annotations = JsonConvert.DeserializeObject<Entities.DocumentAnnotation[]>(jsonResult);
                    }
                    // Previous, Next and Last come from the Previous-Page, Next-Page and Max-Page
                    // headers, each -1 when the header is absent or the call failed. Content-Range
                    // is copied as text or left empty. Example: Previous-Page 1, Next-Page 3 and
                    // no Max-Page give 1, 3 and -1. A malformed number makes int.Parse throw, and
                    // the catch returns Failed.
                    return new Entities.AnnotationListResponse()
                    {
                        Annotations = annotations,
                        PageRange = new Entities.PageRange
                        {
                            Previous = string.IsNullOrEmpty(_errorMessage) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(_errorMessage) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(_errorMessage) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(_errorMessage) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },

                        Status = string.IsNullOrEmpty(_errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(_errorMessage) ? null : new Exception(_errorMessage),
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAnnotationList", TraceCategoryType.DebugLog, ex.ToString());
                // In this path PageRange and Annotations are left unassigned, so callers cannot
                // rely on paging data after a failure.
                return new Entities.AnnotationListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs after every return path, once the response has been disposed.
                InvokeDisposer();
            }
        }

        #endregion

    }
}
