/*
 * Sends the sync client's requests to the service's ProjectSync resource and turns the answers
 * into results. Link and UnLink go through Post, which sends an optional JSON body and reports
 * success as a bool. GetChangeSet posts one request item per project and folder to the service.
 * When the BigData store is chosen, it instead reads changes from a URL kept in the app settings
 * and maps each record into a ChangeItem. Errors and exceptions are caught, logged through
 * Log.WriteLog and returned as false, null or a Failed response instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using JaldeRio.WebApi.sdk.Entities;
using Newtonsoft.Json;

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// The sync client's own calls to the service: linking the client to the user, the change feed of the
    /// synced projects and where the client's log goes.
    /// </summary>
    public class DalnotixSyncApi
    {
        /// <summary>
        /// Every request path is built by appending a resource such as "/Link" to this prefix,
        /// giving "/ProjectSync/Link".
        /// </summary>
        private const string ProjectSyncResource = "/ProjectSync";
        /// <summary>
        /// Tags each change request item: project ids are sent with 1, folder ids with 2.
        /// </summary>
        private const int ProjectItemType = 1;
        private const int FolderItemType = 2;

        private readonly string baseURLFilechunk;
        private readonly string baseURLPresignFileChunk;

        public DalnotixSyncApi(string baseURLFilechunk, string baseURLPresignFileChunk)
        {
            this.baseURLFilechunk = baseURLFilechunk;
            this.baseURLPresignFileChunk = baseURLPresignFileChunk;
        }

        /// <summary>
        /// Links this client (its version and system) to the signed-in user.
        /// </summary>
        public bool Link(string appVersion, string osVersion, int systemType = 1, OSType oSType = OSType.Windows)
        {
            // The anonymous object is serialized to JSON with these property names; the result is
            // true only when the service returned no error.
            return this.Post("/Link", new { AppVersion = appVersion, OSVersion = osVersion, SystemType = systemType, OSType = oSType });
        }

        /// <summary>
        /// Unlinks this client from the signed-in user.
        /// </summary>
        public bool UnLink()
        {
            // A null body makes Post send no JSON content at all.
            return this.Post("/UnLink", null);
        }

        /// <summary>
        /// Gets the changes made in the given projects and folders since the last sync context.
        /// </summary>
        /// <param name="projectIds">The projects</param>
        /// <param name="folderIds">The folders (may be null)</param>
        /// <param name="lastSyncContext">The context of the last changes received</param>
        /// <param name="source">The application source</param>
        /// <param name="activeDb">Where the changes are kept: ActiveDb.SQL (the service) or ActiveDb.BigData (BigDataChangesetGetUrl)</param>
        public GetChangeSetResponse GetChangeSet(IEnumerable<int> projectIds, IEnumerable<int> folderIds, string lastSyncContext, int source, int activeDb)
        {
            // The catch also covers the BigData path and a null projectIds, which makes Select
            // throw, so callers receive a Failed response rather than an exception.
            try
            {
                // This path sends only the project ids; folderIds and source are not used.
                if (activeDb == (int)ActiveDb.BigData)
                {
                    return this.GetBigDataChangeSet(projectIds, lastSyncContext);
                }

                // Projects {5, 7} and folders {9} give three items, (5, 1), (7, 1) and (9, 2), all
                // carrying the same lastSyncContext.
                var request = projectIds.Select(id => new ChangeRequestItem { ParentID = id, ItemType = ProjectItemType, LastSyncContext = lastSyncContext }).ToList();
                if (folderIds != null)
                {
                    request.AddRange(folderIds.Select(id => new ChangeRequestItem { ParentID = id, ItemType = FolderItemType, LastSyncContext = lastSyncContext }));
                }

                string error;
                // source travels in the query string, not in the JSON body.
                var query = new Dictionary<string, string> { { "source", source.ToString() } };
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(ProjectSyncResource + "/GetChangeSet", "POST", JsonConvert.SerializeObject(request), query, null, out error, false))
                {
                    // A non-empty error is checked before the body is read, and its text is
                    // wrapped in an Exception.
                    if (!string.IsNullOrEmpty(error))
                    {
                        return new GetChangeSetResponse { Status = ResponseStatus.Failed, Error = new Exception(error) };
                    }

                    // A body that deserializes to null makes the next line throw, and the catch
                    // turns that into a Failed response.
                    var changes = JsonConvert.DeserializeObject<ChangeSetResult>(HttpHelper.GetText(response));
                    return new GetChangeSetResponse { Status = ResponseStatus.Successful, ChangeSet = changes.ChangeSet, ChangeContext = changes.ChangeContext, IsLinked = changes.IsLinked };
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("DalnotixSyncApi.GetChangeSet - " + ex.Message, Severity.Error);
                return new GetChangeSetResponse { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        /// <summary>
        /// Gets the account and project that receive this client's log zip.
        /// </summary>
        public LogZipInfo GetLogZipInfo()
        {
            try
            {
                string error;
                using (HttpWebResponse response = new HttpHelper(3).InvokeService(ProjectSyncResource + "/GetLogZipInfo", "GET", null, null, null, out error, false))
                {
                    // Returns null both on a service error and, through the catch, on an
                    // exception, so callers must check for null.
                    return string.IsNullOrEmpty(error) ? JsonConvert.DeserializeObject<LogZipInfo>(HttpHelper.GetText(response)) : null;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("DalnotixSyncApi.GetLogZipInfo - " + ex.Message, Severity.Error);
                return null;
            }
        }

        /// <summary>
        /// Has no catch of its own, so its exceptions reach GetChangeSet's catch. Project ids are
        /// sent as one comma-joined string: {5, 7} becomes "5,7", and no projects give an empty
        /// string.
        /// </summary>
        private GetChangeSetResponse GetBigDataChangeSet(IEnumerable<int> projectIds, string lastSyncContext)
        {
            using (var access = new BigDataAccess(ConfigurationManager.AppSettings["BigDataChangesetGetUrl"], "getchanges", "GET", lastSyncContext, string.Join(",", projectIds)))
            {
                var changes = JsonConvert.DeserializeObject<GetChanges>(access.GetResponseObject(null));
                // The mapping fixes IsLinked and each item's HasPermission to true, turns each
                // missing number into 0 and treats a missing Objects list as empty. It also stamps
                // lastSyncTime as text on both ChangeContext and every item's LastSyncContext.
                return new GetChangeSetResponse
                {
                    Status = ResponseStatus.Successful,
                    IsLinked = true,
                    ChangeContext = changes.lastSyncTime.ToString(),
                    ChangeSet = (changes.Objects ?? Enumerable.Empty<BigdataChangeset>()).Select(c => new ChangeItem
                    {
                        ParentID = c.containerId ?? 0,
                        ParentType = c.containerType ?? 0,
                        ItemId = c.itemId ?? 0,
                        ItemType = c.itemType ?? 0,
                        ActivityType = c.activityType ?? 0,
                        ParentFolderID = c.parentFolderId ?? 0,
                        RootFolderId = c.rootFolderId ?? 0,
                        FolderType = c.folderType ?? 0,
                        UserId = c.userId ?? 0,
                        IsLatestSet = c.IsLatestSet ?? 0,
                        ActionDescription = c.actionDesc,
                        ModifyDateUTCString = c.modifyTS,
                        HasPermission = true,
                        LastSyncContext = changes.lastSyncTime.ToString()
                    }).ToArray()
                };
            }
        }

        /// <summary>
        /// The service's answer to GetChangeSet.
        /// </summary>
        private class ChangeSetResult
        {
            /// <summary>
            /// Json.NET fills these three properties from the GetChangeSet response body by name.
            /// </summary>
            public ChangeItem[] ChangeSet { get; set; }

            public string ChangeContext { get; set; }

            public bool IsLinked { get; set; }
        }

        /// <summary>
        /// Prefixes resource with ProjectSync, serializes body unless it is null, and returns true
        /// only when no error text came back. Errors and exceptions are logged as, for example,
        /// "DalnotixSyncApi/Link - " followed by the message.
        /// </summary>
        private bool Post(string resource, object body)
        {
            try
            {
                string error;
                // The response is disposed without being read; only the error text decides the
                // result.
                using (new HttpHelper(3).InvokeService(ProjectSyncResource + resource, "POST", body == null ? null : JsonConvert.SerializeObject(body), null, null, out error, false))
                {
                    if (!string.IsNullOrEmpty(error))
                    {
                        Log.WriteLog("DalnotixSyncApi" + resource + " - " + error, Severity.Error);
                    }

                    return string.IsNullOrEmpty(error);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("DalnotixSyncApi" + resource + " - " + ex.Message, Severity.Error);
                return false;
            }
        }
    }
}
