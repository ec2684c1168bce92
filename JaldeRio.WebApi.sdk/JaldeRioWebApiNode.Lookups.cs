/*
 * Wraps GET and POST calls to the collaboration service for lookup data (countries, states,
 * locations, company types, time zones) and for contact groups and their members, plus helpers for
 * upload progress and upload parameters. Each lookup builds a query-string dictionary, and
 * sometimes a header dictionary, sends it through HttpHelper.InvokeService, reads the body with
 * HttpHelper.GetText and deserializes it with Json.NET. The out serverErrorMessage is the success
 * signal: where a status is reported, an empty message means Success and anything else becomes
 * Failed with a new Exception carrying that text. Thrown exceptions are traced through LogManager
 * and turned into a Failed response, a default value or the object built before the call. Every
 * service call runs InvokeDisposer in a finally block after its response has been disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using JaldeRio.FileAPI;
using JaldeRio.WebApi.sdk.Common;
using JaldeRio.WebApi.sdk.Entities;
using JaldeRio.WebApi.sdk.Entities.ContactGroup;
using Cyvaro.FrameWork.LogManagement;

namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region Common Methods

        /// <summary>
        /// Handles the files collection's TotalPercentageChanged event. While the upload is not
        /// Cancelled it copies the collection's percentage and uploaded byte count into this node's
        /// fields and marks the status Uploading, so a late progress event never overwrites a
        /// Cancelled status. The Progress event is still raised after cancellation, with the
        /// collection's current percentage, whenever filesCollection is non-null.
        /// </summary>
        private void filesCollection_TotalPercentageChanged(object sender, EventArgs e)
        {
            // When filesCollection is null nothing happens, not even a Progress notification.
            if (this.filesCollection != null)
            {
                if (this.fileUploadStatus != WebApi.sdk.Entities.UploadStatus.Cancelled)
                {
                    this.fileUploadProgress = this.filesCollection.Percentage;
                    this.uploadedBytes = this.filesCollection.BytesUploaded;
                    this.fileUploadStatus = WebApi.sdk.Entities.UploadStatus.Uploading;
                }

                //Notify the Status Change Event is something has been attached at ProgressEvent
                if (Progress != null)
                    Progress(this, new ProgressEventArgs(this.filesCollection.Percentage));
            }
        }

        /// <summary>
        /// Pulls the value of the filename parameter out of a header-style string of
        /// semicolon-separated name=value parts and turns characters Windows does not allow in file
        /// names into spaces. Example: 'attachment; filename="plan.pdf"' splits into 'attachment'
        /// and ' filename="plan.pdf"'; the second splits on '=' into ' filename' and '"plan.pdf"',
        /// whose name matches after Trim and ToLower, and the quotes then become spaces that are
        /// trimmed away, giving 'plan.pdf'. Returns an empty string when no part is named filename.
        /// </summary>
        private string GetDownloadedFileName(string customeHeaderText)
        {
            string specialChars = @"\/:*?""<>|";
            string fileName = string.Empty;
            string[] headerValues = customeHeaderText.Split(';');
            foreach (string headerValue in headerValues)
            {
                // Only the text between the first and second '=' is used, so a value that itself
                // contains '=' is cut at that point; a name such as 'filename*' does not match.
                var spiltQuery = headerValue.Split('=');

                if (spiltQuery[0].Trim().ToLower() == "filename")
                {
                    // The value is kept untrimmed here; surrounding spaces are removed by the Trim
                    // calls in the replacement loop below.
                    fileName = spiltQuery[1];
                    break;
                }
            }

            // Each reserved character is replaced with a space rather than removed, so 'a:b.txt'
            // becomes 'a b.txt', and the Trim after every replacement drops spaces left at the
            // ends, such as those from enclosing quotes.
            Array.ForEach(specialChars.ToCharArray(), specialChar =>
            {
                fileName = fileName.Replace(specialChar, ' ').Trim();
            });

            return fileName;
        }

        /// <summary>
        /// Builds the CommandType value for uploads from the integer values of
        /// UploadApplicationSource.Collaboration, UploadModuleSource.ProjectDucument,
        /// UploadType.General and UploadDBHitRequired.Yes, joined in that order with '.' to give
        /// four dot-separated numbers. Returns an empty string if building it throws.
        /// </summary>
        private string GetCommandstring()
        {
            string commandString = string.Empty;
            try
            {
                commandString = ((int)UploadApplicationSource.Collaboration).ToString();
                commandString = commandString + '.' + ((int)UploadModuleSource.ProjectDucument).ToString();
                commandString = commandString + '.' + ((int)UploadType.General).ToString();
                commandString = commandString + '.' + ((int)UploadDBHitRequired.Yes).ToString();
            }

            catch (Exception)
            {
                commandString = "";
            }
            return commandString;
        }

       

        /// <summary>
        /// Produces the upload parameter string as tilde-separated name=value pairs in the fixed
        /// order CommandType, ProjectID, FolderID, UserID. For projectId 12 and folderId 34 the
        /// result is 'CommandType=&lt;command
        /// string&gt;~ProjectID=12~FolderID=34~UserID=&lt;current user id&gt;'. folderId is the
        /// first argument even though ProjectID comes first in the output.
        /// </summary>
        private string PrepareUploadParam(int folderId, int projectId)

        {
            StringBuilder parameter = new StringBuilder();
            parameter.Append("CommandType=" + GetCommandstring());
            parameter.Append("~ProjectID=" + projectId.ToString());
            parameter.Append("~FolderID=" + folderId.ToString());
            // Reads the user id from Authenticator.CurrentUser at call time, so a current user
            // must be set before this runs.
            parameter.Append((("~UserID=" + Authenticator.CurrentUser.PWUserID).ToString()));
            return parameter.ToString();
        }

        
     

        /// <summary>
        /// Fetches the country list from /Location/GetLocations for the given action and account.
        /// The response is disposed in the inner finally before the outer finally runs
        /// InvokeDisposer. A non-empty serverErrorMessage yields a Failed status with an Exception
        /// holding the message, while Country still carries whatever was deserialized; any thrown
        /// exception is logged and returned as Error with Status Failed.
        /// </summary>
        public GetCountryListResponse GetCountryList(int action,int PWAccountId)
        {
            try
            {
                string serverErrorMessage = string.Empty;
                var querystring = new Dictionary<string, string>() { { "action", action.ToString() }, { "PWAccountId", PWAccountId.ToString() } };

                HttpWebResponse response = new HttpHelper(ContentType.JSON, "").InvokeService("/Location/GetLocations", "GET", null, querystring, null, out serverErrorMessage, 2, true, ExternalAPIs.CollaborationAPI);
                try
                {
                    // Deserialization runs whether or not the server reported an error, so a body
                    // that is not a JSON array of countries throws and ends up in the catch below.
                    IEnumerable<CountryInfo> country = JsonConvert.DeserializeObject<IEnumerable<CountryInfo>>(HttpHelper.GetText(response));

                    return new GetCountryListResponse()
                    {
                        Status = (string.IsNullOrEmpty(serverErrorMessage)) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Country = country,
                        Error = (string.IsNullOrEmpty(serverErrorMessage) == true ? null : new Exception(serverErrorMessage))
                    };
                }
                finally
                {
                    if (response != null) ((IDisposable)response).Dispose();
                }
                
            }
            catch (Exception ex)

            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetCountryList", TraceCategoryType.ErrorLog, ex.ToString());
                return new GetCountryListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Same endpoint and response handling as GetCountryList, with countryId added to the query
        /// string and the result read as StateInfo items.
        /// </summary>
        public GetStateListResponse GetStatesList(int action, int countryID,int PWAccountId)
        {
            try
            {
                IEnumerable<StateInfo> state = null; ;
                string serverErrorMessage = string.Empty;
                var querystring = new Dictionary<string, string>();
                querystring.Add("action", action.ToString());
                querystring.Add("countryId", countryID.ToString());
                querystring.Add("PWAccountId", PWAccountId.ToString());

                HttpWebResponse response = new HttpHelper(ContentType.JSON, "").InvokeService("/Location/GetLocations", "GET", null, querystring, null, out serverErrorMessage, 2, true, ExternalAPIs.CollaborationAPI);
                try
                {
                    state = JsonConvert.DeserializeObject<IEnumerable<StateInfo>>(HttpHelper.GetText(response));
                    // A null or empty result skips the loop and is returned unchanged in States.
                    if (state != null && state.Count() > 0)
                    {
                        // Every state in the list made from the result is given the requested
                        // countryID before the response is built.
                        var stateWithCountry = state.ToList<StateInfo>();
                        stateWithCountry.ForEach((StateInfo s) =>
                        {
                            s.CountryID = countryID;
                        });
                    }
                    return new GetStateListResponse()
                    {
                        Status = (string.IsNullOrEmpty(serverErrorMessage)) ? ResponseStatus.Success : ResponseStatus.Failed,
                        States = state,
                        Error = (string.IsNullOrEmpty(serverErrorMessage) == true ? null : new Exception(serverErrorMessage))
                    };
                }
                finally
                {
                    if (response != null) ((IDisposable)response).Dispose();
                }
            }
            catch (Exception ex)

            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetStatesList", TraceCategoryType.ErrorLog, ex.ToString());
                return new GetStateListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Country lookup that also sends a TokenKey header and returns the bare list instead of a
        /// response object. Any exception, including the one a null tokenKey raises on ToString, is
        /// logged and the method returns null, so a caller sees the same null for a failure as for
        /// a null deserialization result.
        /// </summary>
        public IEnumerable<CountryInfo> GetCountries(int action, string tokenKey, int PWAccountId)
        { 
            IEnumerable<CountryInfo> country = null;
            try
            {
                string serverErrorMessage = string.Empty;
                var querystring = new Dictionary<string, string>();
                querystring.Add("action", action.ToString());
                querystring.Add("PWAccountId", PWAccountId.ToString());
                var headers = new Dictionary<string, string>();
                headers.Add("TokenKey", tokenKey.ToString());
                // serverErrorMessage is filled in but not checked here; the body is deserialized
                // either way.
                using (HttpWebResponse response = new HttpHelper(ContentType.JSON, "").InvokeService("/Location/GetLocations", "GET", null, querystring, headers, out serverErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    country = JsonConvert.DeserializeObject<IEnumerable<CountryInfo>>(HttpHelper.GetText(response));
                     
                }
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetCountries", TraceCategoryType.ErrorLog, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }

            return country;
        }

        /// <summary>
        /// States lookup that returns a GetStateListResponse without setting Status or Error on any
        /// path; on failure the exception is only logged and the object created at the start is
        /// returned with States unassigned. An empty headers dictionary is sent, where
        /// GetStatesList passes null.
        /// </summary>
        public GetStateListResponse GetStatesByCountryID(int action, int countryId, int PWAccountId)
        {
            GetStateListResponse states = new GetStateListResponse();
            try
            {
                string serverErrorMessage = string.Empty;
                var querystring = new Dictionary<string, string>();
                var headers = new Dictionary<string, string>();
                querystring.Add("action", action.ToString());
                querystring.Add("countryId", countryId.ToString());
                querystring.Add("PWAccountId", PWAccountId.ToString());

                using (HttpWebResponse response = new HttpHelper(ContentType.JSON, "").InvokeService("/Location/GetLocations", "GET", null, querystring, headers, out serverErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    states.States = JsonConvert.DeserializeObject<IEnumerable<StateInfo>>(HttpHelper.GetText(response));
                }
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetStatesByCountryID", TraceCategoryType.ErrorLog, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }

            return states;
        }

        /// <summary>
        /// Location search that returns the raw response text in ResultSet without deserializing
        /// it, leaving parsing to the caller. The optional arguments are always sent, so the
        /// defaults reach the server as countryId=-1, an empty start and startwith=0.
        /// </summary>
        public GetLocationsResponse GetLocations(int action, int PWAccountId, int countryId = -1, string start = "", int startwith = 0)
        {
            GetLocationsResponse locations = new GetLocationsResponse();
            try
            {
                string serverErrorMessage = string.Empty;
                var querystring = new Dictionary<string, string>();
                querystring.Add("action", action.ToString());
                querystring.Add("countryId", countryId.ToString());
                querystring.Add("start", start);
                querystring.Add("startwith", startwith.ToString());
                querystring.Add("PWAccountId", PWAccountId.ToString());
                using (HttpWebResponse response = new HttpHelper(ContentType.JSON, "").InvokeService("/Location/GetLocations", "GET", null, querystring, null, out serverErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    locations.ResultSet = HttpHelper.GetText(response);
                }
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetStatesByCountryID", TraceCategoryType.ErrorLog, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }

            return locations;
        }

        /// <summary>
        /// Requests company types from /User/GetCompanyList with the fixed PropertyIdentifier 'CT'.
        /// Status and Error are not set; on failure the error is logged and the response comes back
        /// with Companytype unassigned.
        /// </summary>
        public GetCompanytypeListResponse GetCompanytypeList()
        {
            GetCompanytypeListResponse Companytypes = new GetCompanytypeListResponse();
            try
            {
                string serverErrorMessage = string.Empty;
                var querystring = new Dictionary<string, string>();
                querystring.Add("PropertyIdentifier", "CT");
               
                using (HttpWebResponse response = new HttpHelper(ContentType.JSON, "").InvokeService("/User/GetCompanyList", "GET", null, querystring, null, out serverErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    Companytypes.Companytype = JsonConvert.DeserializeObject<IEnumerable<CompanytypeInfo>>(HttpHelper.GetText(response));
                }
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetCompanytype", TraceCategoryType.ErrorLog, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }

            return Companytypes;
        }

        /// <summary>
        /// Looks up the id of a company type by its description within an account. Returns 0 when
        /// the server reports an error or when anything throws, for example a body that
        /// Convert.ToInt32 cannot parse, so a 0 result does not say which of these happened.
        /// </summary>
        public int GetCompanytypeId(string PropertyDesc, int PWAccountID)
        {
            try
            {
                string serverErrorMessage = string.Empty;
                var querystring = new Dictionary<string, string>();
                querystring.Add("PropertyIdentifier", "CT");
                querystring.Add("PropertyDesc",PropertyDesc);
                querystring.Add("accountId", PWAccountID.ToString());
                using (HttpWebResponse response = new HttpHelper(ContentType.JSON, "").InvokeService("/Company/GetCompanytypeId", "GET", null, querystring, null, out serverErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                   // The return inside the using block disposes the response first; the finally
                   // below then calls InvokeDisposer.
                   if (string.IsNullOrEmpty(serverErrorMessage))
                   {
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
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetCompanytype", TraceCategoryType.ErrorLog, ex.ToString());
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }
            
        }

        /// <summary>
        /// Fetches the time zone table for an account. Json.NET parses the JSON object's property
        /// names as integers, so '{"4": {...}}' becomes an entry with key 4 in ResultSet. Status
        /// and Error are not set, and on failure ResultSet is left unassigned.
        /// </summary>
        public GetTimeZoneResponse GetTimeZones(int PWAccountId)
        {
            GetTimeZoneResponse timeZones = new GetTimeZoneResponse();

            try
            {
                // key and key1 are always empty strings, so both parameters are sent with no
                // value.
                string serverErrorMessage = string.Empty; string key = string.Empty; string key1 = string.Empty;
                var querystring = new Dictionary<string, string>();
                querystring.Add("PWAccountId", PWAccountId.ToString());
                querystring.Add("key", key.ToString());
                querystring.Add("key1", key1.ToString());
                using (HttpWebResponse response = new HttpHelper(ContentType.JSON, "").InvokeService("/Location/TimeZones", "GET", null, querystring, null, out serverErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    timeZones.ResultSet = JsonConvert.DeserializeObject<IDictionary<int, Entities.TimeZoneInfo>>(HttpHelper.GetText(response));
                }
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetTimeZones", TraceCategoryType.ErrorLog, ex.ToString());
            }
            finally
            {
                InvokeDisposer();
            }

            return timeZones;
        }

        /// <summary>
        /// Asks the service for the time zone id of a user by email and account. Returns 0 when the
        /// server reports an error, when the body is empty, or when an exception is thrown, such as
        /// a FormatException from a non-numeric body.
        /// </summary>
        public int ClientTimeZone(string Email, int UserAccountid)
        {
            try
            {
                int timezoneId = 0;
                string serverErrorMessage = string.Empty;
                var querystring = new Dictionary<string, string>();
                querystring.Add("Email", Email);
                querystring.Add("UserAccountid", UserAccountid.ToString());
              
                using (HttpWebResponse response = new HttpHelper(ContentType.JSON, "").InvokeService("/Location/ClientTimeZone", "GET", null, querystring, null, out serverErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(serverErrorMessage))
                    {
                        var timeZoneID = HttpHelper.GetText(response);
                        // Convert.ToInt32 throws on an empty string, so the empty body is checked
                        // first and leaves timezoneId at 0.
                        if(!string.IsNullOrEmpty(timeZoneID))
                            timezoneId  = Convert.ToInt32( timeZoneID);
                    }
                }
                return timezoneId ;
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.ClientTimeZone", TraceCategoryType.ErrorLog, ex.ToString());
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }

        }

        /// <summary>
        /// Reads one page of contact groups from GroupResource. mode and start go in the query
        /// string, while the Page and PerPage headers are added only when a value is given, so
        /// passing null for both omits them. Each group gets EncryptedPWGroupID set from EncriptInt
        /// on its PWGroupID before the array is returned.
        /// </summary>
        public GetGroupListResponse GetGroupList(int mode, int? pageNo, int? pageSize, string start = "")

        {
            try
            {
                string serverErrorMessage = string.Empty;
                GroupInfo[] ret = null;
                var querystring = new Dictionary<string, string>();
                querystring.Add("mode", mode.ToString());
                querystring.Add("start", start);
                var headers = new Dictionary<string, string>();
                if (pageNo.HasValue)
                    headers.Add("Page", pageNo.ToString());
                if (pageSize.HasValue)
                    headers.Add("PerPage", pageSize.ToString());

                 using (HttpWebResponse response = new HttpHelper(ContentType.JSON, "")
                    .InvokeService(GroupResource, "GET", null, querystring, headers, out serverErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty((serverErrorMessage)))
                    {
                        string documentJson = HttpHelper.GetText(response);
                        var contacts = JsonConvert.DeserializeObject<System.Collections.Generic.List<GroupInfo>>(documentJson);
                        // A JSON null body makes contacts null, so reading Count throws and the
                        // call returns a Failed response through the catch.
                        ret = new GroupInfo[contacts.Count];
                        int counter = 0;
                        // Copies the list into an array of the same length, in the same order,
                        // while filling in EncryptedPWGroupID.
                        foreach (var contact in contacts)
                        {
                            contact.EncryptedPWGroupID = contact.PWGroupID.EncriptInt();
                            ret[counter++] = contact;
                        }
                    }

                    // Response headers are read only when serverErrorMessage is empty, so a failed
                    // call never touches response.Headers. Missing Previous-Page, Next-Page or
                    // Max-Page headers become -1 and a missing Content-Range becomes empty; for
                    // example Next-Page '3' and Max-Page '7' with no Previous-Page give Previous
                    // -1, Next 3, Last 7. A header value that int.Parse rejects throws, and the
                    // whole call is then reported as Failed.
                    return new GetGroupListResponse()
                    {
                        Status = (string.IsNullOrEmpty(serverErrorMessage)) ? JaldeRio.WebApi.sdk.Entities.ResponseStatus.Success : ResponseStatus.Failed,
                        PageRange = new PageRange()
                        {
                            Previous = (string.IsNullOrEmpty(serverErrorMessage)) ? ((string.IsNullOrEmpty(response.Headers["Previous-Page"]) == true) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = (string.IsNullOrEmpty(serverErrorMessage)) ? ((string.IsNullOrEmpty(response.Headers["Next-Page"]) == true) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = (string.IsNullOrEmpty(serverErrorMessage)) ? ((string.IsNullOrEmpty(response.Headers["Max-Page"]) == true) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = (string.IsNullOrEmpty(serverErrorMessage)) ? ((string.IsNullOrEmpty(response.Headers["Content-Range"]) == true) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        Groupdetails = ret,
                        Error = (string.IsNullOrEmpty(serverErrorMessage) == true ? null : new Exception(serverErrorMessage))
                    };
                }
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetGroups", TraceCategoryType.ErrorLog, ex.ToString());
                return new GetGroupListResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Fetches a single group by id from GroupResource and fills in its EncryptedPWGroupID. If
        /// the body deserializes to null, reading PWGroupID throws, so the call comes back Failed
        /// with that exception rather than Success with no group.
        /// </summary>
        public GetGroupResponse GetGroupByID(int Groupid)
        {
            try
            {
                string serverErrorMessage = string.Empty;
                GroupInfo ret = null;
                var querystring = new Dictionary<string, string>();
                querystring.Add("groupId", Groupid.ToString());
                var headers = new Dictionary<string, string>();
                using (HttpWebResponse response = new HttpHelper(ContentType.JSON, "").InvokeService(GroupResource, "GET", null, querystring, headers, out serverErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty((serverErrorMessage)))
                    {
                        string Json = HttpHelper.GetText(response);
                        ret = JsonConvert.DeserializeObject<GroupInfo>(Json);
                        ret.EncryptedPWGroupID = ret.PWGroupID.EncriptInt();
                    }

                    return new GetGroupResponse()
                    {
                        Group = ret,
                        Status = (string.IsNullOrEmpty(serverErrorMessage)) ? JaldeRio.WebApi.sdk.Entities.ResponseStatus.Success : ResponseStatus.Failed,
                        Error = (string.IsNullOrEmpty(serverErrorMessage) == true ? null : new Exception(serverErrorMessage))
                    };
                }
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetGroupByID", TraceCategoryType.ErrorLog, ex.ToString());
                return new GetGroupResponse()
                {

                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }
         /// <summary>
         /// Fetches a group by account and name. Unlike GetGroupByID, a null result is tolerated:
         /// with no server error the response is Success with Group null. A null groupName throws
         /// on ToString and is returned as Failed.
         /// </summary>
         public GetGroupResponse GetGroupByName(int pWAccountID, string groupName)
        {
            try
            {
                string serverErrorMessage = string.Empty;
                GroupInfo ret = null;
                var querystring = new Dictionary<string, string>();
                querystring.Add("pWAccountID", pWAccountID.ToString());
                querystring.Add("groupName", groupName.ToString());
              
                var headers = new Dictionary<string, string>();
                using (HttpWebResponse response = new HttpHelper(ContentType.JSON, "").InvokeService(GroupResource, "GET", null, querystring, headers, out serverErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty((serverErrorMessage)))
                    {
                        string Json = HttpHelper.GetText(response);
                        ret = JsonConvert.DeserializeObject<GroupInfo>(Json);
                        if (ret != null)
                        {
                            ret.EncryptedPWGroupID = ret.PWGroupID.EncriptInt();
                        }
                    }

                    return new GetGroupResponse()
                    {
                        Group = ret,
                        Status = (string.IsNullOrEmpty(serverErrorMessage)) ? JaldeRio.WebApi.sdk.Entities.ResponseStatus.Success : ResponseStatus.Failed,
                        Error = (string.IsNullOrEmpty(serverErrorMessage) == true ? null : new Exception(serverErrorMessage))
                    };
                }
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetGroupByName", TraceCategoryType.ErrorLog, ex.ToString());
                return new GetGroupResponse()
                {

                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }
        /// <summary>
        /// Reads one page of members of a group from GroupMemberResource. The query string fixes
        /// product to 'RENTANO' and Startwith to '1'; the SortBy and SortOrder headers are always
        /// sent, with defaults '' and '0', while Page and PerPage are sent only when given. Paging
        /// headers of the response map to PageRange the same way as in GetGroupList.
        /// </summary>
        public GetGroupMembersResponse GetGroupMembers(int? pageNo, int? pageSize, int Groupid, string start ,string SortBy ="", string SortOrder = "0")
        {
            try
            {
                string serverErrorMessage = string.Empty;
                GroupMemberInfo[] ret = null;
                var querystring = new Dictionary<string, string>();
                querystring.Add("groupId", Groupid .ToString());
                querystring.Add("product", "RENTANO");
                querystring.Add("start", start);
                querystring.Add("Startwith", "1");
                var headers = new Dictionary<string, string>();
                if (pageNo.HasValue)
                    headers.Add("Page", pageNo.ToString());
                if (pageSize.HasValue)
                    headers.Add("PerPage", pageSize.ToString());
                headers.Add("SortBy", SortBy);
                headers.Add("SortOrder", SortOrder);

                using (HttpWebResponse response = new HttpHelper(ContentType.JSON, "").InvokeService(GroupMemberResource, "GET", null, querystring, headers, out serverErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty((serverErrorMessage)))
                    {
                        string documentJson = HttpHelper.GetText(response);
                        var groupmembers = JsonConvert.DeserializeObject<System.Collections.Generic.List<GroupMemberInfo>>(documentJson);
                        ret = new GroupMemberInfo[groupmembers.Count];
                        int counter = 0;
                        // Five encrypted ids are filled in per member, three of them on
                        // ContactDetails, so a member whose ContactDetails is null throws and the
                        // whole page is returned as Failed.
                        foreach (var groupmember in groupmembers)
                        {
                            groupmember.EncryptedMemberID = groupmember.MemberID.EncriptInt();
                            groupmember.EncryptedGroupMemberID = groupmember.GroupMemberID.EncriptInt();
                            groupmember.ContactDetails.EncryptedPWContactID = groupmember.ContactDetails.PWContactID.EncriptInt();
                            groupmember.ContactDetails.EncryptedPWUserID = groupmember.ContactDetails.PublicPWUserID.EncriptInt();
                            groupmember.ContactDetails.EncryptedGuestPWUserID = groupmember.ContactDetails.GuestPWUserID.EncriptInt();
                            ret[counter++] = groupmember;
                        }
                    }

                    return new GetGroupMembersResponse()
                    {
                        GroupMemberDetails = ret,
                        Status = (string.IsNullOrEmpty(serverErrorMessage)) ? JaldeRio.WebApi.sdk.Entities.ResponseStatus.Success : ResponseStatus.Failed,
                        PageRange = new PageRange()
                        {
                            Previous = (string.IsNullOrEmpty(serverErrorMessage)) ? ((string.IsNullOrEmpty(response.Headers["Previous-Page"]) == true) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = (string.IsNullOrEmpty(serverErrorMessage)) ? ((string.IsNullOrEmpty(response.Headers["Next-Page"]) == true) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = (string.IsNullOrEmpty(serverErrorMessage)) ? ((string.IsNullOrEmpty(response.Headers["Max-Page"]) == true) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = (string.IsNullOrEmpty(serverErrorMessage)) ? ((string.IsNullOrEmpty(response.Headers["Content-Range"]) == true) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        Error = (string.IsNullOrEmpty(serverErrorMessage) == true ? null : new Exception(serverErrorMessage))
                    };
                }
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetGroupMembers", TraceCategoryType.ErrorLog, ex.ToString());
                return new GetGroupMembersResponse()
                {

                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Creates or updates a group by POSTing GroupDetails as JSON to GroupResource. The
        /// dictionary holding product 'RENTANO' and the selection parameter serialized to a JSON
        /// string goes in the fourth argument slot, the one the GET calls here use for their
        /// query-string dictionary, and null goes in the fifth. The response body is not read; only
        /// serverErrorMessage decides Success or Failed.
        /// </summary>
        public CreateUpdateGroupResponse CreateUpdateGroup(GroupInfo GroupDetails, SelectionParam selectionParam)
        {
            try
            {
                string serverErrorMessage = string.Empty;

                var headers = new Dictionary<string, string>();

                headers.Add("product", "RENTANO");
                string jsonSelectionparam = JsonConvert.SerializeObject(selectionParam);
                headers.Add("selection", jsonSelectionparam);
                string jsonString = JsonConvert.SerializeObject(GroupDetails);
                using (HttpWebResponse response = new HttpHelper(ContentType.JSON, "").InvokeService(GroupResource, "POST", jsonString, headers, null, out serverErrorMessage, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new CreateUpdateGroupResponse()
                    {
                        Status = (string.IsNullOrEmpty(serverErrorMessage)) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = (string.IsNullOrEmpty(serverErrorMessage) == true ? null : new Exception(serverErrorMessage))
                    };
                }
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.CreateUpdateGroup", TraceCategoryType.ErrorLog, ex.ToString());
                return new CreateUpdateGroupResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }
        
        #endregion
    }
}
