/*
 * Wraps endpoints of the collaboration API for share-acceptance policies, a per-user feature flag,
 * RFI folder and document listing, and photo sharing. Nearly every method follows one path: it
 * builds a string dictionary of query values, calls HttpHelper.InvokeService (which reports
 * service errors through the out string err), reads the body as text, parses it as JSON or an
 * integer, and wraps the result in a response object with a Status. Exceptions are caught and
 * turned into Failed results, some logged through LogManager.Trace, and a finally block calls
 * InvokeDisposer. Failure is signalled differently per method: null, value -1, value 0, or a
 * Failed response carrying an Error.
 */
using System;
using System.Net;
using System.Collections.Generic;
using JaldeRio.WebApi.sdk.Entities;
using Mirrorplus.FrameWork.LogManagement;
using JaldeRio.WebApi.sdk.Common;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Linq;

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// Provide easy API methods for integration with Skysite-related systems.
    /// </summary>
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi,ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region <ShareAccept Modal>

        /// <summary>
        /// Retrieve If Account Share Policy is Enabled
        /// </summary>
        /// <param name="PWAccountID"></param>
        /// <param name="PINProjectID"></param>
        /// <param name="PolicyType"></param>
        /// <returns></returns>
        public ShareAcceptModalResponse IsAccountSharePolicyEnabled(int PWAccountID, int PINProjectID, int PolicyType)
        {
            // Looks up whether the account share policy is on for a project and returns the parsed
            // ShareAcceptModal. When InvokeService sets err, the method returns null rather than a
            // Failed response, so callers must null-check before reading Status.
            try
            {
                string err = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();

                // The project goes out under the key "Pid" and each int as its decimal text, e.g.
                // PINProjectID 42 becomes Pid=42.
                queryParams.Add("Pid", PINProjectID.ToString());
                queryParams.Add("PWAccountID", PWAccountID.ToString());
                queryParams.Add("PolicyType", PolicyType.ToString());

                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "pinProjectId", PINProjectID.ToString());

                // The using block disposes the response on every exit, including the early return
                // inside it; a non-empty err means the body is never read.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Account/GetIsAccountSharePolicyEnabled", "GET", null, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Only an empty err leads to parsing; any other value falls through to the
                    // null return after the using block.
                    if (string.IsNullOrEmpty(err))
                    {
                        string text = HttpHelper.GetText(response);
                        // A body that is not valid JSON for the entity makes DeserializeObject
                        // throw, which the catch turns into a Failed response holding that
                        // exception.
                        ShareAcceptModal result = JsonConvert.DeserializeObject<ShareAcceptModal>(text);

                        // Inside this branch err is already empty, so Status resolves to
                        // Successful and Error to null.
                        return new ShareAcceptModalResponse
                        {
                            ShareAcceptModal = result,
                            Status = string.IsNullOrEmpty(err) ? ResponseStatus.Successful : ResponseStatus.Failed,
                            Error = string.IsNullOrEmpty(err) ? null : new Exception(err)
                        };
                    }
                }

                // Reached only when err was non-empty; the error text is not passed back to the
                // caller.
                return null;
            }
            catch (Exception ex)
            {
                // The exception text goes to the trace log under a fixed tag before it is returned
                // in Error.
                LogManager.Trace("JaldeRioWebApi.GetFolderList", TraceCategoryType.General, ex.ToString());

                return new ShareAcceptModalResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs on every path, whether success, null return or caught exception, after the
                // response has been disposed.
                InvokeDisposer();
            }
        }


        /// <summary>
        /// Retrieve ShareAcceptModalDetails
        /// </summary>
        /// <param name="PWAccountID"></param>
        /// <param name="PINProjectID"></param>
        /// <param name="PolicyType"></param>
        /// <returns></returns>
        public ShareAcceptModalResponse ShareAcceptModal(int PWAccountID, int PINProjectID, int PolicyType)
        {
            // Same request and result pattern as IsAccountSharePolicyEnabled, sent to the
            // modal-details endpoint: the parsed modal on success, null when err is set, or Failed
            // with the exception.
            try
            {
                string err = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();

                queryParams.Add("Pid", PINProjectID.ToString());
                queryParams.Add("PWAccountID", PWAccountID.ToString());
                queryParams.Add("PolicyType", PolicyType.ToString());

                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "pinProjectId", PINProjectID.ToString());

                // GET with no body; the three ids travel only in the query string.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Account/GetShareAcceptModalDetails", "GET", null, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        string text = HttpHelper.GetText(response);
                        ShareAcceptModal result = JsonConvert.DeserializeObject<ShareAcceptModal>(text);

                        return new ShareAcceptModalResponse
                        {
                            ShareAcceptModal = result,
                            Status = string.IsNullOrEmpty(err) ? ResponseStatus.Successful : ResponseStatus.Failed,
                            Error = string.IsNullOrEmpty(err) ? null : new Exception(err)
                        };
                    }
                }

                // Reached only when err was non-empty.
                return null;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetFolderList", TraceCategoryType.General, ex.ToString());

                return new ShareAcceptModalResponse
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

        /// <summary>
        /// Update Share policy status
        /// </summary>
        /// <param name="RENTANOProjectUserID"></param>
        /// <param name="RENTANOPolicyID"></param>
        /// <param name="IsPolicyAccepted"></param>
        /// <returns></returns>
        public IntResponse UpdateSharePolicyStatus(int RENTANOProjectUserID, int RENTANOPolicyID, int IsPolicyAccepted)
        {
            // Posts a project user's acceptance decision for a policy. The plain-text body is
            // converted to an int and returned in value, with -1 and Failed marking any failure.
            try
            {
                string err = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();

                queryParams.Add("RENTANOProjectUserID", RENTANOProjectUserID.ToString());
                queryParams.Add("RENTANOPolicyID", RENTANOPolicyID.ToString());
                queryParams.Add("IsPolicyAccepted", IsPolicyAccepted.ToString());
                // POST without a request body; all three values go in the query string.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Account/UpdateShareAcceptPolicyStatus", "POST", null, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        // The body must be integer text: Convert.ToInt32 throws FormatException on
                        // anything else (e.g. "ok"), which lands in the catch and yields Failed
                        // with -1.
                        return new IntResponse
                        {
                            Status = ResponseStatus.Successful,
                            value = Convert.ToInt32(HttpHelper.GetText(response)),
                        };
                    }
                    else
                        return new IntResponse
                        {
                            Status = ResponseStatus.Failed,
                            value = -1,
                        };
                }
            }
            catch (Exception ex)
            {
                // The exception is swallowed without logging; the caller sees only Failed and -1,
                // since this IntResponse is built from Status and value alone.
                return new IntResponse
                {
                    Status = ResponseStatus.Failed,
                    value = -1,
                };
            }
            finally
            {
                // Called after every outcome, as in the other methods of this file.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Records acceptance of the policy on a sent folder share, identified by object link and
        /// recipient. It posts to the Download controller rather than Account and uses the same
        /// int-or--1 result pattern.
        /// </summary>
        public IntResponse UpdateSentFolderPolicyAcceptStatus(int RENTANOPolicyID, int IsPolicyAccepted, int RENTANOObjectLinkID, int LinkRecipientID, int pid)
        {
            try
            {
                string err = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();

                queryParams.Add("RENTANOPolicyID", RENTANOPolicyID.ToString());
                queryParams.Add("IsPolicyAccepted", IsPolicyAccepted.ToString());
                queryParams.Add("RENTANOObjectLinkID", RENTANOObjectLinkID.ToString());
                queryParams.Add("LinkRecipientID", LinkRecipientID.ToString());
                // The key here is lower-case "pid", where the Account calls use "Pid"; keys are
                // sent exactly as spelled.
                queryParams.Add("pid", pid.ToString());
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Download/UpdateSentFolderPolicyAcceptStatus", "POST", null, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        // Success value is the integer parsed from the response text; service
                        // error or exception gives -1.
                        return new IntResponse
                        {
                            Status = ResponseStatus.Successful,
                            value = Convert.ToInt32(HttpHelper.GetText(response)),
                        };
                    }
                    else
                        return new IntResponse
                        {
                            Status = ResponseStatus.Failed,
                            value = -1,
                        };
                }
            }
            catch (Exception ex)
            {
                return new IntResponse
                {
                    Status = ResponseStatus.Failed,
                    value = -1,
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Counterpart for sent files. The share is identified by LinkGroupID instead of
        /// RENTANOObjectLinkID; the other query keys, the controller and the -1 failure value match
        /// the folder version.
        /// </summary>
        public IntResponse UpdateSentFilePolicyAcceptStatus(int RENTANOPolicyID, int IsPolicyAccepted, int LinkGroupID, int LinkRecipientID, int pid)
        {
            try
            {
                string err = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();

                queryParams.Add("RENTANOPolicyID", RENTANOPolicyID.ToString());
                queryParams.Add("IsPolicyAccepted", IsPolicyAccepted.ToString());
                queryParams.Add("LinkGroupID", LinkGroupID.ToString());
                queryParams.Add("LinkRecipientID", LinkRecipientID.ToString());
                queryParams.Add("pid", pid.ToString());
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Download/UpdateSentFilePolicyAcceptStatus", "POST", null, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        // Same integer parsing as the folder variant; a non-numeric body ends in
                        // the catch.
                        return new IntResponse
                        {
                            Status = ResponseStatus.Successful,
                            value = Convert.ToInt32(HttpHelper.GetText(response)),
                        };
                    }
                    else
                        return new IntResponse
                        {
                            Status = ResponseStatus.Failed,
                            value = -1,
                        };
                }
            }
            catch (Exception ex)
            {
                return new IntResponse
                {
                    Status = ResponseStatus.Failed,
                    value = -1,
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Create and Update Share Policy Data
        /// </summary>
        /// <param name="CreateUpdatePolicyData"></param>
        /// <param name="PolicyType"></param>
        /// <param name="PolicyEnabled"></param>
        /// <param name="CreateBy"></param>
        /// <returns></returns>
        public IntResponse CreateUpdatePolicy(ShareAcceptModal CreateUpdatePolicyData, int PolicyType, int PolicyEnabled, int CreateBy)
        {
            // Creates or updates a policy. The whole ShareAcceptModal is sent as the JSON body,
            // and the account and project ids are also copied into the query string from that same
            // object.
            try
            {
                string err = string.Empty;

                // A null CreateUpdatePolicyData serializes to "null", but the next lines
                // dereference it, so a null argument ends in the catch with Failed and -1.
                string Data = JsonConvert.SerializeObject(CreateUpdatePolicyData);

                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                // The account and project ids come from the modal object, not from separate
                // parameters, so they must be set on it before the call.
                queryParams.Add("PWAccountID", CreateUpdatePolicyData.PWAccountID.ToString());
                queryParams.Add("Pid", CreateUpdatePolicyData.PINProjectID.ToString());
                queryParams.Add("PolicyType", PolicyType.ToString());
                queryParams.Add("PolicyEnabled", PolicyEnabled.ToString());
                queryParams.Add("CreateBy", CreateBy.ToString());


                // Unlike the other POSTs in this file, Data is passed as the request body.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Account/CreateUpdatePolicy", "POST", Data, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        // value is whatever integer the service writes back in the body.
                        return new IntResponse
                        {
                            Status = ResponseStatus.Successful,
                            value = Convert.ToInt32(HttpHelper.GetText(response)),
                        };
                    }
                    else
                        return new IntResponse
                        {
                            Status = ResponseStatus.Failed,
                            value = -1,
                        };
                }
            }
            catch (Exception ex)
            {
                // No logging here; only Failed and -1 reach the caller.
                return new IntResponse
                {
                    Status = ResponseStatus.Failed,
                    value = -1,
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// For Setting Whether Policy Applies Or not.Only Disable/Enable Status
        /// </summary>
        /// <param name="PWAccountID"></param>
        /// <param name="Pid"></param>
        /// <param name="PolicyType"></param>
        /// <param name="PolicyEnabled"></param>
        /// <param name="ModifyBy"></param>
        /// <returns></returns>
        public IntResponse UpdatePolicyVisibleStatus(int PWAccountID, int Pid, int PolicyType, int PolicyEnabled, int ModifyBy)
        {
            // Changes only the enabled flag of a policy for an account and project, recording
            // ModifyBy; no policy content is sent.
            try
            {
                string err = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();

                queryParams.Add("PWAccountID", PWAccountID.ToString());
                queryParams.Add("Pid", Pid.ToString());
                queryParams.Add("PolicyType", PolicyType.ToString());
                queryParams.Add("PolicyEnabled", PolicyEnabled.ToString());
                queryParams.Add("ModifyBy", ModifyBy.ToString());

                // Another query-only POST; the result follows the int-or--1 pattern.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Account/UpdatePolicyVisibleStatus", "POST", null, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        return new IntResponse
                        {
                            Status = ResponseStatus.Successful,
                            value = Convert.ToInt32(HttpHelper.GetText(response)),
                        };
                    }
                    else
                        return new IntResponse
                        {
                            Status = ResponseStatus.Failed,
                            value = -1,
                        };
                }
            }
            catch (Exception ex)
            {
                return new IntResponse
                {
                    Status = ResponseStatus.Failed,
                    value = -1,
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Method  to Load  Policy  on the  PopupWindow  On Project Owner  Portal And Logged User  Portal
        /// For Admin And Logged User
        /// </summary>
        /// <param name="PINProjectID"></param>
        /// <param name="PolicyType"></param>
        /// <returns></returns>
        public ShareAcceptModalResponse GetProjectLevelPolicyData(int PINProjectID, int PolicyType)
        {
            // Loads the policy for a project and type without an account id. It keeps the same
            // contract as the other modal lookups: parsed modal, null on service error, Failed on
            // exception.
            try
            {
                string err = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();

                queryParams.Add("Pid", PINProjectID.ToString());
                queryParams.Add("PolicyType", PolicyType.ToString());

                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "pinProjectId", PINProjectID.ToString());

                // The response body must be JSON matching ShareAcceptModal, or the catch returns
                // Failed.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Account/GetProjectLevelPolicyData", "GET", null, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        string text = HttpHelper.GetText(response);
                        ShareAcceptModal result = JsonConvert.DeserializeObject<ShareAcceptModal>(text);

                        return new ShareAcceptModalResponse
                        {
                            ShareAcceptModal = result,
                            Status = string.IsNullOrEmpty(err) ? ResponseStatus.Successful : ResponseStatus.Failed,
                            Error = string.IsNullOrEmpty(err) ? null : new Exception(err)
                        };
                    }
                }

                // Reached only when err was non-empty.
                return null;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetFolderList", TraceCategoryType.General, ex.ToString());

                return new ShareAcceptModalResponse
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

        /// <summary>
        /// For Check if Policy is enable or not
        /// </summary>
        /// <param name="PINProjectID"></param>
        /// <param name="PolicyType"></param>
        /// <returns></returns>
        public IntResponse GetPolicyEnableStatus(int PINProjectID, int PolicyType)
        {
            // Reads the policy's enable status for a project and type as an integer from the
            // response text. A service error or a non-integer body yields Failed with -1.
            try
            {
                string err = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();

                queryParams.Add("Pid", PINProjectID.ToString());
                queryParams.Add("PolicyType", PolicyType.ToString());

                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "pinProjectId", PINProjectID.ToString());

                // GET with query parameters only.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Account/GetPolicyEnableStatus", "GET", null, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        return new IntResponse
                        {
                            Status = ResponseStatus.Successful,
                            value = Convert.ToInt32(HttpHelper.GetText(response)),
                        };
                    }
                    else
                        return new IntResponse
                        {
                            Status = ResponseStatus.Failed,
                            value = -1,
                        };
                }
            }
            catch (Exception ex)
            {
                return new IntResponse
                {
                    Status = ResponseStatus.Failed,
                    value = -1,
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #endregion


        #region <ShareAccept Modal>

        /// <summary>
        /// Fetches the share policy status for a project user. Failure here sets value to 0, not -1
        /// as in the other int calls in this file, so callers must check Status to tell a failure
        /// from a returned 0.
        /// </summary>
        public IntResponse GetSharePolicyStatus(int RENTANOProjectUserID)
        {
            try
            {
                string err = string.Empty;
                Dictionary<string, string> queryParams = new Dictionary<string, string>();

                queryParams.Add("RENTANOProjectUserID", RENTANOProjectUserID.ToString());

                // The method string is passed as "Get" exactly as written.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Account/GetSharePolicyStatus", "Get", null, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        // value holds the integer from the response text.
                        return new IntResponse
                        {
                            Status = ResponseStatus.Successful,
                            value = Convert.ToInt32(HttpHelper.GetText(response)),
                        };
                    }
                    else
                        return new IntResponse
                        {
                            Status = ResponseStatus.Failed,
                            value = 0,
                        };
                }
            }
            catch (Exception ex)
            {
                // The exception is not logged; only Failed and 0 are returned.
                return new IntResponse
                {
                    Status = ResponseStatus.Failed,
                    value = 0,
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Posts the flag value for a user under the same key name as the parameter. It returns the
        /// service's integer on success and -1 on service error or exception.
        /// </summary>
        public IntResponse UpdateIsRENTANOWhatNewFeatureAccepted(int PWUserID, int IsRENTANOWhatNewFeatureAccepted)
        {
            try
            {
                string err = string.Empty;

                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("PWUserID", PWUserID.ToString());
                queryParams.Add("IsRENTANOWhatNewFeatureAccepted", IsRENTANOWhatNewFeatureAccepted.ToString());


                // Query-only POST to the Account controller.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/Account/UpdateIsRENTANOWhatNewFeatureAccepted", "POST", null, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        return new IntResponse
                        {
                            Status = ResponseStatus.Successful,
                            value = Convert.ToInt32(HttpHelper.GetText(response)),
                        };
                    }
                    else
                        return new IntResponse
                        {
                            Status = ResponseStatus.Failed,
                            value = -1,
                        };
                }
            }
            catch (Exception ex)
            {
                return new IntResponse
                {
                    Status = ResponseStatus.Failed,
                    value = -1,
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion


        #region <RFI TOOL>

        /// <summary>
        /// Lists a project's system folders and stamps each with an encoded id derived from
        /// ProjectFolderID. On a service error folders stays null while Status is Failed and Error
        /// wraps the err text.
        /// </summary>
        public GetFolderListResponse GetSystemFolderList(int projectID)//ISkysiteWebApiRFI
        {
            try
            {
                string err = string.Empty;

                Dictionary<string, string> queryParams = new Dictionary<string, string>();

                queryParams.Add("pinProjectId", projectID.ToString());
                // folderType is always "0" for this call.
                queryParams.Add("folderType", "0");

                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "pinProjectId", projectID.ToString());
                // Unlike the share-policy calls, headers are passed to InvokeService here,
                // carrying the project id and the sharefolderprintorder flag.
                headers.Add("sharefolderprintorder", "true");

                Folder[] folders = null;

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectFolder/GetSystemFolders", "GET", null, queryParams, headers, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        string text = HttpHelper.GetText(response);
                        // A body of "null" deserializes to null, so the Count read below throws
                        // NullReferenceException and the catch returns Failed; an empty JSON array
                        // gives a zero-length array instead.
                        IList<Folder> lstFolders = JsonConvert.DeserializeObject<List<Folder>>(text);
                        folders = new Folder[lstFolders.Count];
                        int i = 0;
                        foreach(Folder ff in lstFolders)
                        {
                            // Each folder object is changed in place before it is copied, so
                            // callers get the encoded id alongside the raw ProjectFolderID.
                            ff.EncryptProjectFolderID = ExtensionClass.EncriptInt(ff.ProjectFolderID);
                            // i follows list order, so the array keeps the service's ordering.
                            folders[i++] = ff;
                        }
                    }

                    // Built for both outcomes; on error folders is null and Error carries the err
                    // text.
                    return new GetFolderListResponse
                    {
                        folders = folders,
                        Status = string.IsNullOrEmpty(err) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(err) ? null : new Exception(err)
                    };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetFolderList", TraceCategoryType.General, ex.ToString());

                return new GetFolderListResponse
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



        /// <summary>
        /// Fetches one page of documents in a project, optionally within a folder. The page number
        /// and size go out in request headers, and the page range comes back in response headers.
        /// </summary>
        public GetDocumentListResponse GetDocumentList(int projectID, int? folderID, int? pageNo, int? pageSize, string fileNameContains = null)//ISkysiteWebApiRFI
        {
            try
            {
                string err = string.Empty;

                Dictionary<string, string> queryParams = new Dictionary<string, string>();

                queryParams.Add("pinProjectId", projectID.ToString());
                // Null optional values are left out of the request entirely; a set nullable's
                // ToString gives the plain number, e.g. 17.
                if (folderID.HasValue) queryParams.Add("parentFolderId", folderID.ToString());
                // fileNameContains is sent under the query key "start".
                if (fileNameContains != null) queryParams.Add("start", fileNameContains.ToString());

                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "pinProjectId", projectID.ToString());
                // Page and PerPage go in headers, not the query string, and each is left out when
                // null.
                if (pageNo.HasValue) headers.Add("Page", pageNo.ToString());
                if (pageSize.HasValue) headers.Add("PerPage", pageSize.ToString());

                Document[] documents = null;

                // The path comes from the ProjectDocumentResource member of this class.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(ProjectDocumentResource, "GET", null, queryParams, headers, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        string text = HttpHelper.GetText(response);
                        IList<Document> lstDocs = JsonConvert.DeserializeObject<List<Document>>(text);
                        documents = new Document[lstDocs.Count];
                        int i = 0;
                        foreach (Document doc in lstDocs)
                        {
                            // Copied in list order into the array the response exposes.
                            documents[i++] = doc;
                        }
                    }
                    // Each page number falls back to -1 when err is set or its header is missing
                    // or empty. For example Next-Page "3" gives Next 3, while a missing Max-Page
                    // gives Last -1. A header that is not an integer makes int.Parse throw, so the
                    // whole call returns Failed without Documents.
                    return new GetDocumentListResponse
                    {
                        Documents = documents,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(err) ? string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]) : -1,
                            Next = string.IsNullOrEmpty(err) ? string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]) : -1,
                            Last = string.IsNullOrEmpty(err) ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]) : -1,
                            ContentRange = string.IsNullOrEmpty(err) ? string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"] : string.Empty
                        },
                        Status = string.IsNullOrEmpty(err) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(err) ? null : new Exception(err)
                    };
                }
            }
            catch (Exception ex)
            {
                // Logged under this method's own tag before the Failed response is returned.
                LogManager.Trace("JaldeRioWebApi.GetDocumentList", TraceCategoryType.General, ex.ToString());

                return new GetDocumentListResponse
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

        #region <Photos Module>
        /// <summary>
        /// Creates a new PhotosWebApi for the given project on each call and delegates to it. The
        /// photosWebApi field is overwritten each time, so it holds the instance from the most
        /// recent photo call.
        /// </summary>
        public ShareLinkResponse SharePhotoLink(IEnumerable<ObjectLink> sharelinks, int duplicate, int autoUpdate, int enableViewer, int pinProjectId)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.SharePhotoLink(sharelinks, duplicate, autoUpdate, enableViewer);
        }

        /// <summary>
        /// Same delegation as SharePhotoLink, but it calls SharePhotoLinkNew and returns a
        /// ShareLinkFileResponse.
        /// </summary>
        public ShareLinkFileResponse SharePhotoLinkNew(IEnumerable<ObjectLink> sharelinks, int duplicate, int autoUpdate, int enableViewer, int pinProjectId)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.SharePhotoLinkNew(sharelinks,duplicate,autoUpdate,enableViewer);
        }

        /// <summary>
        /// The helper is built with project id 0; everything about the selection is passed in
        /// param.
        /// </summary>
        public ShareLinkFileResponse ShareAllPhotoLink(SelectionParam param)
        {
            photosWebApi = new PhotosWebApi(0);
            return photosWebApi.ShareAllPhotoLink(param);
        }

        /// <summary>
        /// Posts share-history records as a JSON body, with autoUpdate and the billing option in
        /// the query string, and returns the records the service sends back.
        /// </summary>
        public SharedHistoryResponse SharedHistory(IEnumerable<ObjectSharedHistory> sharehistory, int autoUpdate, int DefaultBillingOption)
        {
            try
            {
                string err = string.Empty;
                // Starts as an empty list, so on a service error the response carries an empty
                // list rather than null.
                List<ObjectSharedHistory> objsharedHistory = new List<ObjectSharedHistory>();

                Dictionary<string, string> queryParams = new Dictionary<string, string>();
                queryParams.Add("autoUpdate", autoUpdate.ToString());
                queryParams.Add("DefaultBillingOption", DefaultBillingOption.ToString());

                // requestXML holds the JSON text of sharehistory and is sent as the POST body to
                // the RENTANOGuestUserLinkResource path.
                string requestXML = Newtonsoft.Json.JsonConvert.SerializeObject(sharehistory);

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(RENTANOGuestUserLinkResource, "POST", requestXML, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        string text = HttpHelper.GetText(response);
                        // Replaces the empty list; a body of "null" would leave objectShdHistory
                        // null.
                        objsharedHistory = JsonConvert.DeserializeObject<List<ObjectSharedHistory>>(text);                        
                    }

                    // Status and Error are both taken from err, so a service error gives Failed
                    // with the err text wrapped in an Exception.
                    return new SharedHistoryResponse
                    {
                        objectShdHistory = objsharedHistory,
                        Status = string.IsNullOrEmpty(err) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(err) ? null : new Exception(err)
                    };
                }               
            }
            catch (Exception ex)
            {
                // Logged with this method's name before the Failed response is returned.
                LogManager.Trace("JaldeRioWebApi.SharedHistory", TraceCategoryType.General, ex.ToString());
                return new SharedHistoryResponse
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

        /// <summary>
        /// Posts one shared-details record as JSON. It returns a response with Successful status on
        /// success and null on a service error or exception, so callers must null-check.
        /// </summary>
        public SharedHistoryResponse UpdateSharedDetails(ObjectSharedHistory ShrDetails, int DefaultBillingOption)
        {
            string err = string.Empty;
            Dictionary<string, string> queryParams = new Dictionary<string, string>();
            // Serialized before the try, so an exception thrown here reaches the caller instead of
            // becoming null.
            string requestXML = Newtonsoft.Json.JsonConvert.SerializeObject(ShrDetails);

            SharedHistoryResponse shdHistResponse = new SharedHistoryResponse();
            try
            {
                // With a null ShrDetails this ToString call throws NullReferenceException, which
                // the catch turns into a null result.
                queryParams.Add("ShrDetails", ShrDetails.ToString());
                queryParams.Add("DefaultBillingOption", DefaultBillingOption.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/RENTANOGuestUserLink/UpdateSharedDetails", "POST", requestXML, queryParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(err))
                    {
                        shdHistResponse.Status = ResponseStatus.Successful;
                        string text = HttpHelper.GetText(response);
                        // Only Status is set on the returned object; no history records are
                        // attached.
                        return shdHistResponse;
                    }
                    else
                    {
                        shdHistResponse.Status = ResponseStatus.Failed;
                        // Service errors return null, and the err text is not passed on.
                        return null;
                    }
                }
            }
            catch(Exception ex)
            {
                // Logs the exception text, then returns null rather than a Failed response.
                LogManager.Trace("JaldeRioWebApi.GetObjectLinkByID", TraceCategoryType.General, ex.ToString());
                return null;
            }
            finally
            {
                // Runs after the response is disposed, on every path.
                InvokeDisposer();
            }
        }


        #endregion

    }
}
