/*
 * Wraps a set of GET calls to the collaboration service for documents, document permissions,
 * folders and shared items, and returns a typed response object rather than rethrowing. Each
 * method builds a criteria dictionary and a header dictionary and sends them through a new
 * HttpHelper's InvokeService with CommonDef.ExternalAPIs.CollaborationAPI. It reads the body with
 * HttpHelper.GetText only when the out error string is empty and, where a typed result is
 * expected, deserializes it with Newtonsoft.Json. In most methods a non-empty error string becomes
 * a Failed status with an Exception wrapping that text, and a thrown exception is logged through
 * LogManager.Trace and returned as Failed. Several methods read the shared _pinprojectid field,
 * and each calls InvokeDisposer in its finally block, on both the success and the failure path.
 */
#region using
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Entities;
using JaldeRio.WebApi.sdk.Common;
using Mirrorplus.FrameWork.LogManagement;
using System.Linq;
#endregion

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// Provide all functionalities of JaldeRio as openly accessible web api.
    /// </summary>
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region Old RFI [MigrationDone]
        /// <summary>
        /// Returns a project's documents whose names match fileNameContains, within a page window.
        /// When the service reports an error, the response carries a null Documents array.
        /// </summary>
        public Entities.GetDocumentListResponse GetDocumentListExRFISheetSearch(int projectID, string fileNameContains, int startPageindex, int lastPageindex, bool IsOnlyfromLatestSet = false)
        {
            try
            {
                string strError = string.Empty;
                Entities.Document[] documents = null;
                // Criteria example: projectID 42, fileNameContains null, pages 1 to 20 and
                // IsOnlyfromLatestSet false give projectID=42, startPageindex=1 and
                // lastPageindex=20, with no docName key and no isOnlyfromLatestSet key.
                Dictionary<string, string> newcriteriaProperties = new Dictionary<string, string>();
                newcriteriaProperties.Add("projectID", projectID.ToString());

                // Only null omits docName; an empty string is still sent as an empty filter value.
                if ((fileNameContains) != null)
                {
                    newcriteriaProperties.Add("docName", fileNameContains.ToString());
                }
                newcriteriaProperties.Add("startPageindex", startPageindex.ToString());
                newcriteriaProperties.Add("lastPageindex", lastPageindex.ToString());
                // The latest-set flag is sent only when true, as "1"; false sends no key at all
                // rather than a zero.
                if (IsOnlyfromLatestSet)
                {
                    newcriteriaProperties.Add("isOnlyfromLatestSet", "1");
                }
                Dictionary<string, string> _headers = new Dictionary<string, string>();
                // The header helper receives the key name projectID together with the value,
                // whereas several other methods pass an empty key name.
                addPinProjectIDToHeader(_headers, "projectID", projectID.ToString());
                // strError is filled by InvokeService and is the only thing checked below to
                // decide between success and failure.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentResource, "GET", null, newcriteriaProperties, _headers, out strError, 2, true, CommonDef.ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strError))
                    {
                        // The body is read only on success, so on failure the response stream is
                        // not read and documents stays null.
                        string respText = HttpHelper.GetText(response);
                        // If the body is the JSON literal null, docs is null and docs.Count
                        // throws, which the catch turns into a Failed response.
                        IList<Entities.Document> docs = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Entities.Document>>(respText);
                        // The list is copied into an array of the same length in server order;
                        // three documents give an array of length 3.
                        documents = new Entities.Document[docs.Count];
                        int counter = 0;
                        foreach (Entities.Document doc in docs)
                        {
                            documents[counter++] = doc;
                        }
                    }
                    // Returning inside the using disposes the HttpWebResponse before the finally
                    // block runs InvokeDisposer.
                    return new Entities.GetDocumentListResponse()
                    {
                        Documents = documents,
                        Status = string.IsNullOrEmpty(strError) ? Entities.ResponseStatus.Success : Entities.ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError),
                    };
                }
            }
            catch (Exception e)
            {
                // Any exception, such as a network or JSON error, is logged with its full text and
                // returned as Error with a Failed status instead of being rethrown.
                LogManager.Trace("JaldeRioWebApi.GetDocumentListEx", TraceCategoryType.Error, e.ToString());
                return new Entities.GetDocumentListResponse { Status = ResponseStatus.Failed, Error = e };
            }
            finally
            {
                // This runs after the return value has been computed, on the success path and the
                // catch path alike.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Fetches one document for a revision, optionally narrowed to a single field, and wraps it
        /// in a one-element array so it fits the list response type.
        /// </summary>
        public Entities.GetDocumentListResponse GetSpecificValueForDocument(int docRevId, string field)
        {
            try
            {
                string strError = string.Empty;
                Entities.Document[] documents = null;
                Dictionary<string, string> newcriteriaProperties = new Dictionary<string, string>();
                newcriteriaProperties.Add("docRevId", docRevId.ToString());
                // pinProjectId comes from the shared _pinprojectid field rather than from a
                // parameter, so it must be set on this instance before the call; the same value
                // goes to the header helper.
                newcriteriaProperties.Add("pinProjectId", _pinprojectid.ToString());
                // A null field leaves the field key out; any other value, including an empty
                // string, is sent.
                if ((field) != null)
                {
                    newcriteriaProperties.Add("field", field.ToString());
                }
                Dictionary<string, string> _headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(_headers, "", _pinprojectid.ToString());
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectDocument/GetSpecificValueForDocument", "GET", null, newcriteriaProperties, _headers, out strError, 2, true, CommonDef.ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strError))
                    {
                        string respText = HttpHelper.GetText(response);
                        Entities.Document doc = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.Document>(respText);
                        // On success the array always has exactly one slot; if the body
                        // deserializes to null, that slot holds null.
                        documents = new Entities.Document[1];
                        documents[0] = doc;
                    }
                    return new Entities.GetDocumentListResponse()
                    {
                        Documents = documents,
                        Status = string.IsNullOrEmpty(strError) ? Entities.ResponseStatus.Success : Entities.ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError),
                    };
                }
            }
            catch (Exception e)
            {
                // Failures are logged and returned as Failed with the caught exception, with
                // Documents left null.
                LogManager.Trace("JaldeRioWebApi.GetSpecificValueForDocument", TraceCategoryType.Error, e.ToString());
                return new Entities.GetDocumentListResponse { Status = ResponseStatus.Failed, Error = e };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Returns the page information for one page of a document revision. DocumentPageInfo is
        /// null when the service reports an error.
        /// </summary>
        public Entities.GetPageRotationInfoResponse GetPageRotationAndVCStatus(int docRevId, int pinProjectId, int pageNo)
        {
            try
            {
                string strError = string.Empty;
                Entities.ProjectDocumentRevisionPageInfo objDocument = null;
                Dictionary<string, string> newcriteriaProperties = new Dictionary<string, string>();
                // The revision ID is sent as the string produced by ExtensionClass.EncriptInt,
                // whereas GetSpecificValueForDocument sends it as plain digits. pinProjectId and
                // pageNo go out as plain numbers.
                newcriteriaProperties.Add("docRevId", ExtensionClass.EncriptInt(docRevId));
                newcriteriaProperties.Add("pinProjectId", pinProjectId.ToString());
                newcriteriaProperties.Add("pageNo", pageNo.ToString());
                Dictionary<string, string> _headers = new Dictionary<string, string>();
                // The header here uses the pinProjectId parameter, not the _pinprojectid field.
                addPinProjectIDToHeader(_headers, "", pinProjectId.ToString());
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectDocument/GetSpecificPageVCStatusAndRotation", "GET", null, newcriteriaProperties, _headers, out strError, 2, true, CommonDef.ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strError))
                    {

                        string respText = HttpHelper.GetText(response);
                        // A body of null leaves objDocument null while Status still reads Success.
                        objDocument = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.ProjectDocumentRevisionPageInfo>(respText);
                    }
                    return new Entities.GetPageRotationInfoResponse()
                    {
                        DocumentPageInfo = objDocument,
                        Status = string.IsNullOrEmpty(strError) ? Entities.ResponseStatus.Success : Entities.ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError),
                    };
                }
            }
            catch (Exception e)
            {
                LogManager.Trace("JaldeRioWebApi.GetPageRotationAndVCStatus", TraceCategoryType.Error, e.ToString());
                return new Entities.GetPageRotationInfoResponse { Status = ResponseStatus.Failed, Error = e };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

        #region GetUserPermissionOnDocument [MigrationDone]
        /// <summary>
        /// Returns the service's permission answer for a user on a document revision as raw text in
        /// Val, without parsing it.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.GetStringResponse GetUserPermissionOnDocument(int pinProjectId, int PWUserID, int docRevId)
        {
            try
            {
                string strError = string.Empty;
                string strResponse = string.Empty;
                Dictionary<string, string> newcriteriaProperties = new Dictionary<string, string>();
                // The criteria carry the pinProjectId parameter, while the header below uses the
                // _pinprojectid field, so the two values can differ.
                newcriteriaProperties.Add("pinProjectId", pinProjectId.ToString());
                newcriteriaProperties.Add("documentRevisionId", docRevId.ToString());
                newcriteriaProperties.Add("PWUserID", PWUserID.ToString());
                Dictionary<string, string> _headers = new Dictionary<string, string>();
                // The header is added only when the field is positive; with a field of 0, the
                // request goes out with an empty header dictionary.
                if (_pinprojectid > 0)
                {
                    addPinProjectIDToHeader(_headers, "", _pinprojectid.ToString());
                }
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectDocumentRevision/GetUserPermissionOnDocument", "GET", null, newcriteriaProperties, _headers, out strError, 2, true, CommonDef.ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strError))
                    {
                        // Val keeps its empty-string start value on failure, so callers should
                        // test Status rather than Val.
                        strResponse = HttpHelper.GetText(response);
                    }
                    return new GetStringResponse()
                    {
                        Val = strResponse,
                        Status = string.IsNullOrEmpty(strError) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError),
                    };
                }
            }
            catch (Exception e)
            {
                LogManager.Trace("JaldeRioWebApi.GetUserPermissionOnDocument", TraceCategoryType.Error, e.ToString());
                return new GetStringResponse { Status = ResponseStatus.Failed, Error = e };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Returns the raw permission text for a document reached through a hyperlink, identified
        /// by revision, user and project.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.GetStringResponse GetUserPermissionOnDocumentForHyperLink(int PWUserID, int PINProjectID, int docRevId, bool IsThisrefDocRevID)
        {
            try
            {
                string strError = string.Empty;
                string strResponse = string.Empty;

                Dictionary<string, string> newcriteriaProperties = new Dictionary<string, string>();
                Dictionary<string, string> _headers = new Dictionary<string, string>();
                // The three IDs are collected in the dictionary named _headers.
                _headers.Add("RevisionId", docRevId.ToString());
                _headers.Add("PWUserID", PWUserID.ToString());
                _headers.Add("PINProjectID", PINProjectID.ToString());
                // The flag is added only when true, as the text "true"; false adds nothing rather
                // than "false".
                if (IsThisrefDocRevID)
                    newcriteriaProperties.Add("IsThisrefDocRevID", "true");

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectDocumentRevision/GetUserPermissionOnDocumentForHyperLink", "GET", null, _headers, newcriteriaProperties, out strError, 2, true, CommonDef.ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strError))
                    {
                        // As in GetUserPermissionOnDocument, Val stays empty on failure and is
                        // returned unparsed on success.
                        strResponse = HttpHelper.GetText(response);
                    }
                    return new GetStringResponse()
                    {
                        Val = strResponse,
                        Status = string.IsNullOrEmpty(strError) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError),
                    };
                }
            }
            catch (Exception e)
            {
                LogManager.Trace("JaldeRioWebApi.GetUserPermissionOnDocument", TraceCategoryType.Error, e.ToString());
                return new GetStringResponse { Status = ResponseStatus.Failed, Error = e };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

        #region GetMarkUpDetails [MigrationDone]
        /// <summary>
        /// Fetches a single document for a revision from ProjectDocumentResource.
        /// GetDocumentListExRFISheetSearch and ProjectDocumentConvertedCount also use that resource
        /// with GET, and the three calls differ only in the criteria keys and headers they send.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.GetDocumentResponse GetMarkUpDetails(int docRevID)
        {
            try
            {
                string strError = string.Empty;
                // entDoc starts as an empty Document, so on a service error the response carries
                // that empty instance rather than null; only a successful body replaces it.
                Entities.Document entDoc = new Entities.Document();
                Dictionary<string, string> newcriteriaProperties = new Dictionary<string, string>();
                newcriteriaProperties.Add("docRevID", docRevID.ToString());
                // key1 to key8 are always sent alongside docRevID, each with an empty value; each
                // key appears once, so Dictionary.Add does not throw.
                newcriteriaProperties.Add("key1", string.Empty); 
                newcriteriaProperties.Add("key2", string.Empty); 
                newcriteriaProperties.Add("key3", string.Empty); 
                newcriteriaProperties.Add("key4", string.Empty); 
                newcriteriaProperties.Add("key5", string.Empty); 
                newcriteriaProperties.Add("key6", string.Empty);
                newcriteriaProperties.Add("key7", string.Empty);
                newcriteriaProperties.Add("key8", string.Empty);
                // _headers stays null when _pinprojectid is zero or negative, and InvokeService
                // then receives null for its headers.
                Dictionary<string, string> _headers = null;
                if (_pinprojectid > 0)
                {
                    _headers = new Dictionary<string, string>();
                    addPinProjectIDToHeader(_headers, "", _pinprojectid.ToString());
                }
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentResource, "GET", null, newcriteriaProperties, _headers, out strError, 2, true, CommonDef.ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strError))
                    {
                        string respText = HttpHelper.GetText(response);
                        // A body of null replaces the empty instance with null, so Document can
                        // still be null on success.
                        entDoc = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.Document>(respText);
                    }
                    return new Entities.GetDocumentResponse()
                    {
                        Status = string.IsNullOrEmpty(strError) ? Entities.ResponseStatus.Success : Entities.ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError),
                        Document = entDoc,
                    };
                }
            }
            catch (Exception e)
            {
                LogManager.Trace("JaldeRioWebApi.GetMarkUpDetails", TraceCategoryType.Error, e.ToString());
                return new Entities.GetDocumentResponse { Status = ResponseStatus.Failed, Error = e };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

        #region GetDocumentByNameAndPath [MigrationDone]
        /// <summary>
        /// Looks up one document in a project by its indexed name, non-indexed name and absolute
        /// path, and returns it as a one-element array.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.GetDocumentListResponse GetDocumentByNameAndPath(int pinProjectID,
                  string docNameForIndex, string docNameForDonotIndex, string absolutePath)
        {
            try
            {
                string strError = string.Empty;
                Entities.Document[] documents = null;
                Dictionary<string, string> newcriteriaProperties = new Dictionary<string, string>();
                newcriteriaProperties.Add("pinProjectID", pinProjectID.ToString());
                // ToString on a null string throws NullReferenceException, so a null in any of the
                // three string arguments ends in the catch with a Failed response before any
                // request is sent.
                newcriteriaProperties.Add("docNameForIndex", docNameForIndex.ToString());
                newcriteriaProperties.Add("docNameForDonotIndex", docNameForDonotIndex.ToString());
                newcriteriaProperties.Add("absolutePath", absolutePath.ToString());
                Dictionary<string, string> _headers = new Dictionary<string, string>();
                // sharefolderprintorder is always set to "true" here, whereas
                // ProjectDocumentConvertedCount and GetLatestSharedSetItmes add it only when
                // forShareUser is true.
                _headers.Add("sharefolderprintorder", "true");
                addPinProjectIDToHeader(_headers, "pinProjectID", pinProjectID.ToString());
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectDocument/GetDocumentByNameAndPath", "GET", null, newcriteriaProperties, _headers, out strError, 2, true, CommonDef.ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strError))
                    {
                        string respText = HttpHelper.GetText(response);
                        Entities.Document doc = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.Document>(respText);
                        // On success the array has one slot, which may hold null if the body is
                        // the JSON literal null.
                        documents = new Entities.Document[1];
                        documents[0] = doc;
                    }
                    return new Entities.GetDocumentListResponse()
                    {
                        Documents = documents,
                        Status = string.IsNullOrEmpty(strError) ? Entities.ResponseStatus.Success : Entities.ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError),
                    };
                }
            }
            catch (Exception e)
            {
                LogManager.Trace("JaldeRioWebApi.GetDocumentListEx", TraceCategoryType.Error, e.ToString());
                return new Entities.GetDocumentListResponse { Status = ResponseStatus.Failed, Error = e };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

        #region ProjectDocumentConverterdCount [MigrationDone]
        /// <summary>
        /// Returns the number of converted files in a folder, parsed as an integer from the
        /// response body.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.GetDocumentConvertedCountResponse ProjectDocumentConvertedCount(int projectID, 
            int folderID, int convertedFileType, int isPublished = 1, bool forShareUser=false)
        {
            try
            {
                string strError = string.Empty;
                Dictionary<string, string> newcriteriaProperties = new Dictionary<string, string>();
                newcriteriaProperties.Add("projectID", projectID.ToString());
                newcriteriaProperties.Add("folderID", folderID.ToString());
                newcriteriaProperties.Add("convertedFileType", convertedFileType.ToString());
                // isPublished defaults to 1 and is always sent.
                newcriteriaProperties.Add("isPublished", isPublished.ToString());
                // key2 to key6 all carry the folder ID; folderID 5 gives five extra keys, each
                // with the value "5".
                newcriteriaProperties.Add("key2", folderID.ToString());
                newcriteriaProperties.Add("key3", folderID.ToString());
                newcriteriaProperties.Add("key4", folderID.ToString());
                newcriteriaProperties.Add("key5", folderID.ToString());
                newcriteriaProperties.Add("key6", folderID.ToString());
                Dictionary<string, string> _headers = new Dictionary<string, string>();
                // The share-user header is added only when forShareUser is true.
                if (forShareUser)
                {
                    _headers.Add("sharefolderprintorder", "true");
                }
                addPinProjectIDToHeader(_headers, "projectID", projectID.ToString());
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentResource, "GET", null, newcriteriaProperties, _headers, out strError, 2, true, CommonDef.ExternalAPIs.CollaborationAPI))
                {
                    // fileCounter stays 0 on a service error and when the body is not an integer:
                    // "17" yields 17, while "abc" or an empty body yields 0.
                    int fileCounter = 0;
                    if (string.IsNullOrEmpty(strError))
                    {
                        string respText = HttpHelper.GetText(response);
                        int.TryParse(respText, out fileCounter);
                    }
                    // Only FileCount is set here, so Status and Error keep the type's defaults. A
                    // count of 0 can therefore come from an empty folder, a service error or an
                    // unparsable body.
                    return new Entities.GetDocumentConvertedCountResponse
                    {
                        FileCount = fileCounter,
                    };
                }
            }
            catch (Exception e)
            {
                LogManager.Trace("JaldeRioWebApi.GetContactsCount", TraceCategoryType.Error, e.ToString());
                // Only the exception path sets Status to Failed and Error for this method.
                return new Entities.GetDocumentConvertedCountResponse { Status = ResponseStatus.Failed, Error = e };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

        #region GetSharedFolderList [MigrationDone]
        /// <summary>
        /// Returns the child folders of a folder in a project, one page at a time, with each
        /// folder's encrypted ID filled in.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.GetFolderListResponse GetSharedFolderList(int projectID,
                                                        Nullable<int> folderID, Nullable<int> pageNo, Nullable<int> pageSize)
        {
            try
            {
                string strError = string.Empty;
                Entities.Folder[] folders = null;
                Dictionary<string, string> newcriteriaProperties = new Dictionary<string, string>();
                newcriteriaProperties.Add("pinProjectId", projectID.ToString());
                // A null folderID omits parentFolderId; for a value, Nullable ToString gives plain
                // digits, such as "12".
                if (folderID.HasValue)
                {
                    newcriteriaProperties.Add("parentFolderId", folderID.ToString());
                }

                Dictionary<string, string> _headers = new Dictionary<string, string>();
                // Paging travels in the Page and PerPage headers, not in the criteria. pageNo 2
                // and pageSize 50 give Page=2 and PerPage=50, and a null leaves that header out.
                if (pageNo.HasValue)
                {
                    _headers.Add("Page", pageNo.ToString());
                }
                if (pageSize.HasValue)
                {
                    _headers.Add("PerPage", pageSize.ToString());
                }
                addPinProjectIDToHeader(_headers, "pinProjectId", projectID.ToString());
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectFolderResource, "GET", null, newcriteriaProperties, _headers, out strError, 2, true, CommonDef.ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strError))
                    {
                        string respText = HttpHelper.GetText(response);
                        // A body of null makes fols.Count throw, which ends in the catch with a
                        // Failed response.
                        IList<Entities.Folder> fols = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Entities.Folder>>(respText);
                        folders = new Entities.Folder[fols.Count];
                        int counter = 0;
                        foreach (Entities.Folder fol in fols)
                        {
                            // EncryptProjectFolderID is computed on the client from
                            // ProjectFolderID before each folder is copied, so every returned
                            // folder carries both values.
                            fol.EncryptProjectFolderID = ExtensionClass.EncriptInt(fol.ProjectFolderID);
                            folders[counter++] = fol;
                        }
                    }
                    return new Entities.GetFolderListResponse()
                    {
                        folders = folders,
                        Status = string.IsNullOrEmpty(strError) ? Entities.ResponseStatus.Success : Entities.ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError),
                    };
                }
            }
            catch (Exception e)
            {
                LogManager.Trace("JaldeRioWebApi.GetSharedFolderList", TraceCategoryType.Error, e.ToString());
                return new Entities.GetFolderListResponse { Status = ResponseStatus.Failed, Error = e };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

        #region GetSharedProjectItems-> GetLatestSharedSetItmes [MigrationDone]
        /// <summary>
        /// Returns the latest shared documents under a folder with paging information. A second
        /// request on the same resource then adds the share users' details to the same response
        /// object.
        /// </summary>
        public JaldeRio.WebApi.sdk.Entities.GetSharedProjectItemsResponse GetLatestSharedSetItmes(int pinProjectID,
            int parentFolderID, int orderBy, Nullable<int> pageNo, Nullable<int> pageSize, string nameContains = "", string SortBy = "", string SortOrder = "0", bool forShareUser=false)
        {
            try
            {
                string strError = string.Empty;
                Entities.Document[] documents = null;
                Dictionary<string, string> newcriteriaProperties = new Dictionary<string, string>();
                newcriteriaProperties.Add("pinProjectID", pinProjectID.ToString());
                newcriteriaProperties.Add("parentFolderId", parentFolderID.ToString());
                // key is always sent, as "1".
                newcriteriaProperties.Add("key", "1");
                // nameContains defaults to an empty string, not null, so the start key is sent
                // with an empty value unless the caller passes null.
                if ((nameContains) != null)
                {
                    newcriteriaProperties.Add("start", nameContains.ToString());
                }
                newcriteriaProperties.Add("orderBy", orderBy.ToString());

                Dictionary<string, string> headers = new Dictionary<string, string>();
                if (pageNo.HasValue)
                {
                    headers.Add("Page", pageNo.ToString());
                }
                if (pageSize.HasValue)
                {
                    headers.Add("PerPage", pageSize.ToString());
                }
                // SortBy and SortOrder are always added, with defaults of an empty string and "0".
                headers.Add("SortBy", SortBy);
                headers.Add("SortOrder", SortOrder);
                if (forShareUser)
                {
                    headers.Add("sharefolderprintorder", "true");
                }
                // A separate HttpHelper instance reads the logged-in user; each request below is
                // sent through a further new instance.
                HttpHelper connectionUser = new HttpHelper(3, "");
                JaldeRio.WebApi.sdk.Entities.UserDetails loggedInUser = connectionUser.GetLoggedinUser();
                // PWUserId is added only when a user with a positive PWUserID is found. The ID is
                // sent as the output of MD5Encryption with EncryptionKey.LOG, not as plain digits.
                if (loggedInUser != null && loggedInUser.CurrentUser != null && loggedInUser.CurrentUser.PWUserID > 0)
                {
                    headers.Add("PWUserId", loggedInUser.CurrentUser.PWUserID.ToString().MD5Encryption(EncryptionKey.LOG));
                }

                // The project header is added last, after the paging, sort, share and user
                // headers.
                addPinProjectIDToHeader(headers, "pinProjectID", pinProjectID.ToString());
                // response is built inside the first using block and completed by the second
                // request before it is returned.
                JaldeRio.WebApi.sdk.Entities.GetSharedProjectItemsResponse response;
                using (HttpWebResponse projects = new HttpHelper(3, "").InvokeService(ProjectItemShareResource, "GET", null,
                                       newcriteriaProperties, headers, out strError, 2, true, CommonDef.ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(strError))
                    {
                        string respText = HttpHelper.GetText(projects);
                        // A JSON null body leaves documents null instead of throwing, unlike the
                        // list copies in the other methods.
                        IList<Entities.Document> docs = Newtonsoft.Json.JsonConvert.DeserializeObject<IList<Entities.Document>>(respText);
                        documents = docs != null ? docs.ToArray() : null;
                    }
                    // Each page number is read from a response header. A Next-Page of "3" gives
                    // Next 3, and a missing or empty header gives -1. On a service error all three
                    // are -1 and ContentRange is empty. A non-numeric header makes int.Parse
                    // throw, which the catch turns into a Failed response.
                    response=new Entities.GetSharedProjectItemsResponse()
                    {
                        Documents = documents,
                        Folders = null,
                        PageRange = new Entities.PageRange()
                        {
                            Previous = string.IsNullOrEmpty(strError) ?
                                       (string.IsNullOrEmpty(projects.Headers["Previous-Page"]) ? -1
                                       : int.Parse(projects.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(strError) ?
                                       (string.IsNullOrEmpty(projects.Headers["Next-Page"]) ? -1
                                       : int.Parse(projects.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(strError) ?
                                       (string.IsNullOrEmpty(projects.Headers["Max-Page"]) ? -1
                                       : int.Parse(projects.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(strError) ?
                                           (string.IsNullOrEmpty(projects.Headers["Content-Range"])
                                           ? string.Empty : projects.Headers["Content-Range"]) : string.Empty,
                        },
                        Status = string.IsNullOrEmpty(strError) ? Entities.ResponseStatus.Success : Entities.ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(strError) ? null : new Exception(strError),
                    };
                }

                //Get Permission and Share user profile pic
                Dictionary<string, string> criteriaForUsers = new Dictionary<string, string>();
                // The second request reuses the same header dictionary, including paging and sort,
                // and sends only pinProjectIdForUserDetails as criteria. It runs even when the
                // first request failed, and it overwrites strError.
                criteriaForUsers.Add("pinProjectIdForUserDetails", pinProjectID.ToString());
                using (HttpWebResponse usrDetails = new HttpHelper(3, "").InvokeService(ProjectItemShareResource, "GET", null,
                                       criteriaForUsers, headers, out strError, 2, true, CommonDef.ExternalAPIs.CollaborationAPI))
                {
                    // A failure here leaves Users unset but keeps the Status and Error taken from
                    // the first request.
                    if (string.IsNullOrEmpty(strError))
                    {
                        string res = HttpHelper.GetText(usrDetails);
                        // Users receives a single ShareUserDetails object deserialized from the
                        // whole body.
                        response.Users = Newtonsoft.Json.JsonConvert.DeserializeObject<JaldeRio.WebApi.sdk.Entities.ShareUserDetails>(res);
                    }
                }
                // The response is returned after both using blocks have disposed their
                // HttpWebResponse objects.
                return response;
            }
            catch (Exception e)
            {
                // Any exception from either request, including a header parse error, discards the
                // partial response and returns a fresh Failed one.
                LogManager.Trace("JaldeRioWebApi.GetLatestSharedSetItmes", TraceCategoryType.Error, e.ToString());
                return new Entities.GetSharedProjectItemsResponse { Status = ResponseStatus.Failed, Error = e };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion


    }
}
