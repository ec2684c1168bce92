/*
 * Implements the folder, location, account, server date, contact and company calls of the web API
 * client, each as a single HTTP call through HttpHelper.InvokeService whose out message decides
 * success. Most methods share one shape: they build query or header parameters, invoke the
 * service, parse the JSON body only when the message is empty, and wrap status, payload and an
 * Exception into a response object. A thrown exception is logged and turned into a Failed answer,
 * and InvokeDisposer runs in finally. Account, storage and folder-list lookups are forwarded to a
 * new JaldeRioApi built from Authenticator.ApiKey, and the posting contact actions share
 * PostContacts.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Common;
using JaldeRio.WebApi.sdk.Entities;
using yDrive = JaldeRio.WebApi.sdk.Entities;

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// The members of IJaldeRioWebApi that the other partial files lack: moved here from JaldeRioWebApiNode
    /// (a parallel rewrite that stays out of the build), handed on to JaldeRioApi, or written from the interface.
    /// </summary>
    public sealed partial class JaldeRioWebApi
    {
        /// <summary>
        /// Added for RENTANO-10582 
        /// </summary>
        public void ClearServerCacheOnAddChangeCreditCardRequest()
        {
            // Failures here are only logged; the caller gets no result either way.
            try
            {
                string exception = string.Empty;
                using (var response = new HttpHelper(3, "").InvokeService("/ProjectCommon/ClearServerCacheOnAddChangeCreditCardRequest", "Get", null, null, null, out exception, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The service answers with an integer: 1 is logged as cleared, and any other
                    // value is logged as an error.
                    var text = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(response));
                    if (text == 1)
                        LogManager.Trace("JaldeRioWebApi.ClearServerCacheOnAddChangeCreditCardRequest - server cache cleared", TraceCategoryType.Info);
                    else
                        LogManager.Trace("JaldeRioWebApi.ClearServerCacheOnAddChangeCreditCardRequest - ", TraceCategoryType.Error, "Unable to clear server cache");
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ClearServerCacheOnAddChangeCreditCardRequest - Unable to clear server cache - ", TraceCategoryType.Error, ex.ToString());
            }
        }

        /// <summary>
        /// Retrieving folder Info by Folder Path in Project
        /// </summary>
        /// <param name="pinProjectId"></param>
        /// <param name="absolutePath"></param>
        /// <param name="folderName"></param>
        /// <param name="forShareUser"></param>
        /// <returns></returns>
        public GetFolderDetailsResponse GetFolderInfoByFolderPath(int pinProjectId, string absolutePath, string folderName, bool forShareUser = false)
        {
            try
            {
                string exception = string.Empty;
                Dictionary<string, string> optParam = new Dictionary<string, string>();
                optParam.Add("pinProjectId", pinProjectId.ToString());
                optParam.Add("absolutePath", absolutePath);
                // The folder name travels as the start query parameter, not under a key of its
                // own.
                optParam.Add("start", folderName);//PWOS-3415
                Dictionary<string, string> headerParam = new Dictionary<string, string>();
                using (var response = new HttpHelper(3, "").InvokeService("/ProjectFolder/GetFolderInfoByFolderPath", "GET", null, optParam, headerParam, out exception, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Each field repeats the message check. An empty message gives Success with
                    // the folder parsed from the body; otherwise the result is Failed, with a null
                    // folder and the message wrapped in an Exception.
                    return new GetFolderDetailsResponse()
                    {
                        Status = string.IsNullOrEmpty(exception) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Folder = string.IsNullOrEmpty(exception) ? JsonConvert.DeserializeObject<Folder>(HttpHelper.GetText(response)) : null,
                        Error = string.IsNullOrEmpty(exception) ? null : new Exception(exception)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetFolderInfoByFolderPath", TraceCategoryType.Error, ex.ToString());
                // Thrown exceptions, including JSON parse failures, are logged and returned inside
                // a Failed response.
                return new GetFolderDetailsResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        ///  Retrieving folder Info by Folder Name of Project's Root Directory 
        /// </summary>        
        /// <param name="pinProjectId"></param>
        /// <param name="folderName"></param>
        /// <returns></returns>
        public GetFolderDetailsResponse GetrootlevelfolderInfoByFolderName(int pinProjectId, string folderName)
        {
            try
            {
                string exception = string.Empty;
                Dictionary<string, string> optParam = new Dictionary<string, string>();
                optParam.Add("pinProjectId", pinProjectId.ToString());
                // Unlike the path lookup, the name goes under its own folderName key, and no path
                // is sent.
                optParam.Add("folderName", folderName);
                Dictionary<string, string> headerParam = new Dictionary<string, string>();
                using (var response = new HttpHelper(3, "").InvokeService("/ProjectFolder/GetrootlevelfolderInfoByFolderName", "GET", null, optParam, headerParam, out exception, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new GetFolderDetailsResponse()
                    {
                        Status = string.IsNullOrEmpty(exception) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Folder = string.IsNullOrEmpty(exception) ? JsonConvert.DeserializeObject<Folder>(HttpHelper.GetText(response)) : null,
                        Error = string.IsNullOrEmpty(exception) ? null : new Exception(exception)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetrootlevelfolderInfoByFolderName", TraceCategoryType.Error, ex.ToString());
                return new GetFolderDetailsResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Retrieving country by stateId
        /// </summary>
        /// <param name="StateId"></param>
        /// <returns></returns>
        public CountryInfo GetCountryByStateId(int StateId)
        {
            // Starts as null and stays null on any failure, so callers test the result for null
            // rather than reading a status.
            CountryInfo country = null;
            try
            {
                
                string exception = string.Empty;
                Dictionary<string, string> OptParam = new Dictionary<string, string>();
                OptParam.Add("StateId", StateId.ToString());

                using (var response = new HttpHelper(3, "").InvokeService("/Location/GetCountryByStateId", "GET", null, OptParam, null, out exception, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Parsed without checking the out message; a body that does not parse throws,
                    // is logged below and leaves null.
                    country = JsonConvert.DeserializeObject<CountryInfo>(HttpHelper.GetText(response));
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetCountryByStateId", TraceCategoryType.Error, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }
            // Returned after finally, so InvokeDisposer has already run.
            return country;
        }

        public IntResponse GetAccountPaymentModeByAccountID()
        {
            try
            {
                string err;
                // A POST with no body, query or headers.
                using (HttpWebResponse httpResponse = new HttpHelper(3, "").
                    InvokeService("/Account/GetAccountPaymentModeByAccountID", "POST", null, null, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    int intResponse = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(httpResponse));
                    // OK needs both an empty message and a positive value. A reply of 0 or less is
                    // Failed with a null Error, while value still carries the number.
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
                LogManager.Trace("JaldeRioWebApi.GetAccountPaymentModeByAccountID", TraceCategoryType.Platform, ex.ToString());

                // This response sets no Error; the exception reaches only the log.
                return new IntResponse { Status = ResponseStatus.Failed };
            }
        }

        /// <summary>
        /// Method to get current DateTime of the server.
        /// Method GET
        /// </summary>
        /// <returns></returns>
        public DateTime GetCurrentDateTime()
        {
            DateTime _currentTime;
            string err = string.Empty;
            Dictionary<string, string> queryParams = new Dictionary<string, string>();
            try
            {

                using (HttpWebResponse httpResponse = new HttpHelper(3, "").
                    InvokeService("/ProjectCommon/GetCurrentDateTime", "GET", null, null, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is a JSON string, so it is deserialized to string before any date
                    // parsing.
                    string response = JsonConvert.DeserializeObject<string>(HttpHelper.GetText(httpResponse));
                    if (!string.IsNullOrEmpty(response))
                    {
                        // TryParse uses the current culture's formats and leaves DateTime.MinValue
                        // when the text is no date, so MinValue stands for both an unparseable
                        // reply and an empty one.
                        DateTime.TryParse(response, out _currentTime);
                    }
                    else { _currentTime = DateTime.MinValue; }

                }


                return _currentTime;

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetCurrentDateTime", TraceCategoryType.Platform, ex.ToString());

                // Exceptions also yield MinValue, so callers cannot tell a failed call from an
                // empty reply.
                return DateTime.MinValue;
            }
            finally
            {
                InvokeDisposer();
            }

        }

        /// <summary>
        /// Method to get the contact list from the API.
        /// Method GET
        /// </summary>
        /// <param name="StrCondition"></param>
        /// <param name="ContactListForShare"></param>
        /// <returns></returns>
        public GetContactListResponse GetSortedContactList(string StrCondition, int ContactListForShare = 0)
        {
            string err = string.Empty;
            ContactDetails[] contactDetails = null;
            Dictionary<string, string> queryParams = new Dictionary<string, string>();
            try
            {

                // StrCondition.ToString throws on null, and the catch turns that into a Failed
                // response.
                queryParams.Add("StrCondition", StrCondition.ToString());
                queryParams.Add("ContactListForShare", ContactListForShare.ToString());
                using (HttpWebResponse httpResponse = new HttpHelper(3, "").
                    InvokeService(ContactResource, "GET", null, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is read only on an empty message; otherwise contactdetails stays
                    // null.
                    if (string.IsNullOrEmpty(err))
                    {
                        var strResponse = HttpHelper.GetText(httpResponse);
                        var ContactList = JsonConvert.DeserializeObject<List<ContactDetails>>(strResponse);
                        if (ContactList != null)
                        {
                            // The list is copied into an array of the same length; a JSON null
                            // body leaves contactdetails null while Status is still OK.
                            contactDetails = new ContactDetails[ContactList.Count];
                            int i = 0;
                            foreach (ContactDetails cont in ContactList)
                            {
                                cont.Email = cont.Email;
                                contactDetails[i++] = cont;
                            }
                        }
                    }



                    return new GetContactListResponse
                    {
                        Status = string.IsNullOrEmpty(err) ? ResponseStatus.OK : ResponseStatus.Failed,
                        contactdetails = contactDetails,
                        Error = string.IsNullOrEmpty(err) ? null : new Exception(err)

                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSortedContactList", TraceCategoryType.Platform, ex.ToString());
                return new GetContactListResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Moves a folder from the project to another folder or to the root of project.  If target folder is Root then folder name should be "Root"
        /// </summary>
        /// <param name="pinProjectId">Id of the selected project</param>
        /// <param name="sourceFolderId">Id of the selected source folder</param>
        /// <param name="targetFolderId">Id of target folder </param>
        /// <returns>id of the moved folder</returns>
        public MoveFolderResponse MoveFolder(int pinProjectId, int sourceFolderId, int targetFolderId)
        {
            try
            {
                string err = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("pinProjectId", pinProjectId.ToString());

                queryParams.Add("sourceFolderId", sourceFolderId.ToString());

                queryParams.Add("targetFolderId", targetFolderId.ToString());

                // POST with an empty-string body; all three ids travel as query parameters.
                using (HttpWebResponse httpResponse = new HttpHelper(3, "").
                    InvokeService("/ProjectFolder/MoveFolder", "POST", string.Empty, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is parsed as an int before the status is checked, so a non-numeric
                    // body throws and ends in the catch with id 0.
                    var intResponse = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(httpResponse));

                    // Success needs both an empty message and HTTP 200. Otherwise Error wraps the
                    // message, which is empty when only the status code differs.
                    return new MoveFolderResponse
                    {
                        Status = string.IsNullOrEmpty(err) && httpResponse.StatusCode == System.Net.HttpStatusCode.OK ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(err) && httpResponse.StatusCode == System.Net.HttpStatusCode.OK ? null : new Exception(err),
                        id = intResponse,

                    };
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.MoveFolder", TraceCategoryType.Platform, ex.ToString());
                return new MoveFolderResponse { Status = ResponseStatus.Failed, Error = ex, id = 0 };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Used to identify if the folder move api can be processed at this point of time
        /// API will return true if the move can be processed else false
        /// </summary>
        /// <param name="pinProjectId">Id of the selected project</param>
        /// <returns></returns>
        public bool IsMoveFolderPermissible(int pinProjectId)
        {
            try
            {
                string err = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("pinProjectId", pinProjectId.ToString());
                // key and key1 are always sent as "0".
                queryParams.Add("key", "0");
                queryParams.Add("key1", "0");

                using (HttpWebResponse httpResponse = new HttpHelper(3, "").
                    InvokeService("/ProjectFolder/IsMoveFolderPermissible", "GET", string.Empty, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The JSON true or false in the body is the answer; the out message is not
                    // consulted.
                    bool isPermissible = JsonConvert.DeserializeObject<bool>(HttpHelper.GetText(httpResponse));

                    return isPermissible;
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.IsMoveFolderPermissible", TraceCategoryType.Platform, ex.ToString());
                // Any exception, including a body that is not a boolean, answers false, so a
                // failed call reads as not permissible.
                return false;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Moves the given documents to the destination folder. If the target folder is ROOT then folder name should be "Root"
        /// </summary>
        /// <param name="pinProjectId">Id of the project</param>
        /// <param name="projDocsJsonString">contains CommaSeparatedProjectDocumentId, CommaSeparatedProjectFolderOrRfId, DocsProcessing, ItemsProcessing</param>
        /// <param name="selectionParam">SelectAll mode json</param>
        /// <param name="targetFolderId">target folder id</param>
        /// <returns></returns>
        public MoveDocumentResponse MoveDocuments(int pinProjectId, string projDocsJsonString, string selectionParam, int targetFolderId)
        {
            try
            {
                string err = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("targetFolderId", targetFolderId.ToString());
                string apiUrl = string.Empty;
                string jsonData = string.Empty;
                // A non-empty selectionParam switches to the select-all endpoint with that JSON as
                // the body. In that case pinProjectId is not added and projDocsJsonString is not
                // sent.
                if (!string.IsNullOrEmpty(selectionParam))
                {
                    apiUrl = "/ProjectDocument/SelectAllOperation";
                    jsonData = selectionParam;
                }
                else
                {
                    // Only the explicit-list route sends pinProjectId, while targetFolderId goes
                    // with both routes.
                    queryParams.Add("pinProjectId", pinProjectId.ToString());
                    apiUrl = "/ProjectDocument/MoveDocuments";
                    jsonData = projDocsJsonString;
                }

                using (HttpWebResponse httpResponse = new HttpHelper(3, "").
                    InvokeService(apiUrl, "POST", jsonData, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    var intResponse = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(httpResponse));

                    // Status and Error follow the same two checks as MoveFolder, and id is the
                    // integer the service returned.
                    return new MoveDocumentResponse
                    {
                        Status = string.IsNullOrEmpty(err) && httpResponse.StatusCode == System.Net.HttpStatusCode.OK ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(err) && httpResponse.StatusCode == System.Net.HttpStatusCode.OK ? null : new Exception(err),
                        id = intResponse,

                    };
                }

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.MoveDocuments", TraceCategoryType.Platform, ex.ToString());
                return new MoveDocumentResponse { Status = ResponseStatus.Failed, Error = ex, id = 0 };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Used to identify the move status given the session id and pinProject id
        /// </summary>
        /// <param name="sessionId">Unique session identifier</param>
        /// <returns></returns>
        public MoveStatusResponse GetMoveStatus(int sessionId)
        {
            try
            {
                string err = string.Empty;
                // Defaults to an empty entity, so a call that fails without throwing still returns
                // a non-null entity alongside Status Failed.
                ImportExportEntity importExportEntity = new ImportExportEntity();
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("sessionId", sessionId.ToString());
                // The project id comes from the constructor, so an instance built with the
                // parameterless constructor sends 0.
                queryParams.Add("pinProjectId", this._pinprojectid.ToString());
                using (HttpWebResponse httpResponse = new HttpHelper(3, "").
                    InvokeService(string.Format("{0}/GetMoveStatus", ProjectFolderResource), "GET", null, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        var importList = HttpHelper.GetText(httpResponse);
                        importExportEntity = JsonConvert.DeserializeObject<ImportExportEntity>(importList);
                    }
                    return new MoveStatusResponse
                    {
                        Status = string.IsNullOrEmpty(err) ? ResponseStatus.OK : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(err) ? null : new Exception(err),
                        entity = importExportEntity
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetMoveStatus", TraceCategoryType.Platform, ex.ToString());
                // Only the exception path returns a null entity.
                return new MoveStatusResponse { Status = ResponseStatus.Failed, Error = ex, entity = null };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Reports the integer that the GetByFolderId action returns for the project and folder as
        /// FileCount.
        /// </summary>
        public GetDocumentFileCountResponse DocumentFileCount(int PINProjectID, int ProjectFolderID)
        {
            try
            {
                string err = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("PINProjectID", PINProjectID.ToString());
                queryParams.Add("ProjectFolderID", ProjectFolderID.ToString());
                int fileCount = 0;
                using (HttpWebResponse httpResponse = new HttpHelper(3, "").
                    InvokeService("/ProjectFolder/GetByFolderId", "GET", null, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        var strResponse = HttpHelper.GetText(httpResponse);
                        // TryParse leaves fileCount at 0 when the body is not a plain integer,
                        // such as a quoted or empty reply.
                        int.TryParse(strResponse, out fileCount);
                    }
                    // Status and Error keep their defaults here, so a call that fails without
                    // throwing looks like a count of 0; only an exception sets Failed.
                    return new GetDocumentFileCountResponse()
                    {
                        FileCount = fileCount
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DocumentFileCount", TraceCategoryType.Platform, ex.ToString());
                return new GetDocumentFileCountResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public yDrive.GetContactResponse GetContact(int Contactid)
        {
            try
            {
                var exceptionMessage = string.Empty;

                yDrive.ContactDetails contactDetails = null;
                var getParam = new Dictionary<string, string>();
                getParam.Add("contactId", Contactid.ToString());

                var headerParam = new Dictionary<string, string>();

                // A GET on the contact resource, using HttpHelper's default constructor with the
                // id sent as contactId.
                using (var response = new HttpHelper().InvokeService(ContactResource, "GET", null, getParam, headerParam, out exceptionMessage))
                {
                    
                    if (string.IsNullOrEmpty(exceptionMessage))
                    {
                        var getResponse = HttpHelper.GetText(response);
                        contactDetails = JsonConvert.DeserializeObject<yDrive.ContactDetails>((getResponse));
                        // The ids are also returned in encrypted form through
                        // ExtensionClass.EncriptInt; a null body throws here and becomes a Failed
                        // response.
                        contactDetails.EncryptedPWContactID = ExtensionClass.EncriptInt(contactDetails.PWContactID);
                        contactDetails.EncryptedPWUserID = ExtensionClass.EncriptInt(contactDetails.PublicPWUserID);
                    }
                   
                    // The status values used here are Success and Failed from the Entities
                    // namespace, not the OK used by the folder methods above.
                    return new yDrive.GetContactResponse
                    {
                        contactdetails = contactDetails,
                        Status = string.IsNullOrEmpty(exceptionMessage) ? yDrive.ResponseStatus.Success : yDrive.ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                    };
                }

            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetContact", TraceCategoryType.Error, exception.ToString());
                return new yDrive.GetContactResponse { Status = yDrive.ResponseStatus.Failed, Error = exception };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public yDrive.GetContactResponse GetContactByEmail(string email)
        {
            try
            {
                var exceptionMessage = string.Empty;

                yDrive.ContactDetails contactDetails = null;
                var getParam = new Dictionary<string, string>();
                getParam.Add("EmailId", email);

                var headerParam = new Dictionary<string, string>();

                // Looks the contact up by EmailId on its own action; the rest mirrors GetContact,
                // including the encrypted ids.
                using (var response = new HttpHelper().InvokeService("/Contact/GetContactInformationDetailsByEmail", "GET", null, getParam, headerParam, out exceptionMessage))
                {

                    if (string.IsNullOrEmpty(exceptionMessage))
                    {
                        var getResponse = HttpHelper.GetText(response);
                        contactDetails = JsonConvert.DeserializeObject<yDrive.ContactDetails>((getResponse));
                        contactDetails.EncryptedPWContactID = ExtensionClass.EncriptInt(contactDetails.PWContactID);
                        contactDetails.EncryptedPWUserID = ExtensionClass.EncriptInt(contactDetails.PublicPWUserID);
                    }

                    return new yDrive.GetContactResponse
                    {
                        contactdetails = contactDetails,
                        Status = string.IsNullOrEmpty(exceptionMessage) ? yDrive.ResponseStatus.Success : yDrive.ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                    };
                }

            }
            catch (Exception exception)
            {
                // Log entries from this method carry the GetContact name.
                LogManager.Trace("JaldeRioWebApi.GetContact", TraceCategoryType.Error, exception.ToString());
                return new yDrive.GetContactResponse { Status = yDrive.ResponseStatus.Failed, Error = exception };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public yDrive.GetCompanyListResponse GetCompanyList(int? pageNo, int? pageSize, string start = "")
        {
            try
            {
                var exceptionMessage = string.Empty;
                IList<yDrive.Company> allCompany = null;

                var headerParam = new Dictionary<string, string>();
                // Paging goes in request headers, not the query; a null pageNo or pageSize is
                // simply not sent.
                if (pageNo != null)
                {
                    headerParam.Add("Page", pageNo.ToString());
                }

                if (pageSize != null)
                {
                    headerParam.Add("PerPage", pageSize.ToString());
                }

                using (var response = new HttpHelper().InvokeService(CompanyResource, "GET", null, null, headerParam, out exceptionMessage))
                {
                    
                    if (string.IsNullOrEmpty(exceptionMessage))
                    {
                        var getResponse = HttpHelper.GetText(response);
                        allCompany = JsonConvert.DeserializeObject<List<yDrive.Company>>((getResponse));
                    }
                    // Paging comes back in the Previous-Page, Next-Page and Max-Page headers:
                    // Next-Page "3" yields Next 3. A missing header or a failed call gives -1, and
                    // a missing Content-Range gives an empty string. A non-numeric header makes
                    // int.Parse throw, which ends in the catch.
                    return new yDrive.GetCompanyListResponse
                    {
                        Status = string.IsNullOrEmpty(exceptionMessage) ? yDrive.ResponseStatus.Success : yDrive.ResponseStatus.Failed,
                        PageRange = new yDrive.PageRange
                        {
                            Previous = string.IsNullOrEmpty(exceptionMessage) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(exceptionMessage) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(exceptionMessage) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(exceptionMessage) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        Company=allCompany,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                    };
                }

            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetContact", TraceCategoryType.Error, exception.ToString());
                return new yDrive.GetCompanyListResponse { Status = yDrive.ResponseStatus.Failed, Error = exception };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public yDrive.DeleteContactResponse DeleteContact(IEnumerable<yDrive.ContactDetails> Contactlist, yDrive.SelectionParam selectionParam)
        {
            try
            {
                var exceptionMessage = string.Empty;
                var getParam = new Dictionary<string, string> { };
                // forceDelete is always sent as "1".
                getParam.Add("forceDelete", "1");
                // The selection is serialized to JSON and sent in the query, while the contacts go
                // in the POST body.
                var selection = JsonConvert.SerializeObject((object)selectionParam);
                getParam.Add("selection", selection);

                var postData = JsonConvert.SerializeObject(Contactlist);
                // The response is disposed without being read, so success is judged by the out
                // message alone.
                using (new HttpHelper().InvokeService(ContactResource, "POST", postData, getParam, null, out exceptionMessage))
                {
                    return new yDrive.DeleteContactResponse
                    {
                        Status = string.IsNullOrEmpty(exceptionMessage) ? yDrive.ResponseStatus.Success : yDrive.ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                    };
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.DeleteContact", TraceCategoryType.Error, exception.ToString());
                return new yDrive.DeleteContactResponse { Status = yDrive.ResponseStatus.Failed, Error = exception };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #region Handed on to JaldeRioApi

        /// <summary>
        /// Gets the account of the signed-in user (as the sync provider does: the service knows the user by its token).
        /// </summary>
        public int GetAccountIdForUser(int userId)
        {
            // Each forwarded call builds a new JaldeRioApi from the current Authenticator.ApiKey.
            return new JaldeRioApi(Authenticator.ApiKey).GetAccountIdForUser();
        }

        public AccountBucketMap GetS3InfoForAccount(int pWAccountID)
        {
            // The account id is passed through unchanged.
            return new JaldeRioApi(Authenticator.ApiKey).GetS3InfoForAccount(pWAccountID);
        }

        public SharedAppSettings GetFileChunkServiceConfigs(int pinProjectID = 0)
        {
            // Forwarded to JaldeRioApi's overload that takes no arguments.
            return new JaldeRioApi(Authenticator.ApiKey).GetFileChunkServiceConfigs();
        }

        /// <summary>
        /// Gets a page of the folders of a folder (of the project's root when folderID is null) whose names start with start,
        /// in the service's order.
        /// </summary>
        public GetFolderListResponse GetFolderList(int projectID, int? folderID, int? pageNo, int? pageSize, int? PWUserID = 0, int RENTANOProjectUserID = 0, string SortBy = "OrdinalNumber", string SortOrder = "0", int isFrompublish = 0, string start = "")
        {
            // An empty start becomes null before forwarding; only the project, folder and paging
            // values go along with it.
            return new JaldeRioApi(Authenticator.ApiKey).GetFolderList(projectID, folderID, pageNo, pageSize, string.IsNullOrEmpty(start) ? null : start);
        }

        #endregion

        #region Contacts

        public CreateUpdateContactResponse CreateUpdateContact(ContactDetails ContactDetails, int GroupId = -1, bool IsUser = false, bool IsMyProfile = false, int isFirstTime = 0)
        {
            // A single contact goes through the list call as the one selected item:
            // TotalSelectedCount 1, no select-all, an empty search, TotalRecordCount 1 and no
            // unselected list.
            return CreateUpdateContactList(new[] { ContactDetails }, null, 1, false, string.Empty, 1, GroupId, IsUser, IsMyProfile, isFirstTime);
        }

        /// <summary>
        /// Creates or updates the selected contacts (with isAllSelected, all the contacts that SearchText finds but the unselected ones).
        /// </summary>
        public CreateUpdateContactResponse CreateUpdateContactList(IEnumerable<ContactDetails> lstContactDetails, IEnumerable<ContactDetails> lstUnselectedContactDetails, int TotalSelectedCount, bool isAllSelected = false, string SearchText = "", int TotalRecordCount = 0, int GroupId = -1, bool IsUser = false, bool IsMyProfile = false, int isFirstTime = 0)
        {
            // All flags travel as query strings; bool.ToString gives "True" or "False".
            var getParam = new Dictionary<string, string>
            {
                { "TotalSelectedCount", TotalSelectedCount.ToString() },
                { "isAllSelected", isAllSelected.ToString() },
                { "SearchText", SearchText },
                { "TotalRecordCount", TotalRecordCount.ToString() },
                { "GroupId", GroupId.ToString() },
                { "IsUser", IsUser.ToString() },
                { "IsMyProfile", IsMyProfile.ToString() },
                { "isFirstTime", isFirstTime.ToString() }
            };
            // The body wraps both lists as Selected and Unselected, so Unselected is null for a
            // single-contact update.
            var postData = JsonConvert.SerializeObject(new { Selected = lstContactDetails, Unselected = lstUnselectedContactDetails });
            var response = PostContacts("/CreateUpdateContactList", postData, getParam);
            // Only the status and error are kept, and the response text is dropped.
            return new CreateUpdateContactResponse { Status = response.Status, Error = response.Error };
        }

        public ExportContactResponse ExportContact(IEnumerable<ContactDetails> ContactDetails, int? pageNo, int? pageSize, string start, string companyName, string SortBy = "", string SortOrder = "0")
        {
            // start, companyName and the sort options always go in the query, while Page and
            // PerPage are added only when given.
            var getParam = new Dictionary<string, string> { { "start", start }, { "companyName", companyName }, { "SortBy", SortBy }, { "SortOrder", SortOrder } };
            if (pageNo.HasValue)
            {
                getParam.Add("Page", pageNo.ToString());
            }

            if (pageSize.HasValue)
            {
                getParam.Add("PerPage", pageSize.ToString());
            }

            var response = PostContacts("/ExportContact", JsonConvert.SerializeObject(ContactDetails), getParam);
            // On success the body is a JSON string holding the export URL. Parsing happens here,
            // outside PostContacts' catch, so a body that is not a JSON string throws to the
            // caller.
            return new ExportContactResponse
            {
                URL = response.Status == ResponseStatus.Successful ? JsonConvert.DeserializeObject<string>(response.Text) : null,
                Status = response.Status,
                Error = response.Error
            };
        }

        public CommonResponse ShareContact(IEnumerable<ContactDetails> ContactDetails)
        {
            // Posts the contacts with no query parameters.
            var response = PostContacts("/ShareContact", JsonConvert.SerializeObject(ContactDetails), null);
            return new CommonResponse { Status = response.Status, Error = response.Error };
        }

        public GetEmailListResponse GetEmailList()
        {
            try
            {
                string exceptionMessage;
                // A GET on the GetEmailList action of the contact resource; the list is parsed
                // only when the message is empty.
                using (var response = new HttpHelper().InvokeService(ContactResource + "/GetEmailList", "GET", null, null, null, out exceptionMessage))
                {
                    return new GetEmailListResponse
                    {
                        contactdetails = string.IsNullOrEmpty(exceptionMessage) ? JsonConvert.DeserializeObject<List<ContactDetails>>(HttpHelper.GetText(response)) : null,
                        Status = string.IsNullOrEmpty(exceptionMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(exceptionMessage) ? null : new Exception(exceptionMessage)
                    };
                }
            }
            catch (Exception exception)
            {
                LogManager.Trace("JaldeRioWebApi.GetEmailList", TraceCategoryType.Error, exception.ToString());
                return new GetEmailListResponse { Status = ResponseStatus.Failed, Error = exception };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Posts contacts to an action of the contact resource; answers with the call's status and the response text.
        /// </summary>
        private (ResponseStatus Status, Exception Error, string Text) PostContacts(string action, string postData, Dictionary<string, string> getParam)
        {
            try
            {
                string exceptionMessage;
                using (var response = new HttpHelper().InvokeService(ContactResource + action, "POST", postData, getParam, null, out exceptionMessage))
                {
                    // Returning the body text lets callers such as ExportContact read a payload;
                    // on failure Text is null.
                    return string.IsNullOrEmpty(exceptionMessage)
                        ? (ResponseStatus.Successful, null, HttpHelper.GetText(response))
                        : (ResponseStatus.Failed, new Exception(exceptionMessage), null);
                }
            }
            catch (Exception exception)
            {
                // The log name joins the class name and the action directly, for example
                // "JaldeRioWebApi/ExportContact".
                LogManager.Trace("JaldeRioWebApi" + action, TraceCategoryType.Error, exception.ToString());
                return (ResponseStatus.Failed, exception, null);
            }
            finally
            {
                // InvokeDisposer runs here, so the wrapping contact methods do not call it
                // themselves.
                InvokeDisposer();
            }
        }

        #endregion
    }
}
