/*
 * Wraps collaboration-service HTTP endpoints for share policies, system folders, project
 * documents, shared history and share links, and turns their replies into typed response objects.
 * Most methods fill a dictionary of query parameters, sometimes with headers or a JSON body, and
 * call HttpHelper.InvokeService against ExternalAPIs.CollaborationAPI. An empty exceptionMesg from
 * that call is the only success signal. On success, the body text from HttpHelper.GetText is
 * either passed to Convert.ToInt32 or deserialized with Json.NET. On failure, the result has a
 * Failed status with a sentinel value, an Error, or null. Each try block ends with InvokeDisposer
 * in finally, while the photo-sharing methods replace the photosWebApi field on every call and
 * hand the work to it.
 */
using JaldeRio.WebApi.sdk.Entities;
using Cyvaro.FrameWork.LogManagement;
using Cyvaro.FrameWork.Security.Policy;
using Cyvaro.FrameWork.Security.Principal;
using Cyvaro.FrameWork.Security.Principal.LoginProviders;
using Cyvaro.FrameWork.Security.Principal.UserRoles;
using Collaborator.Translations;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http.Headers;
using UserSettingTranslations;
using JaldeRio.WebApi.sdk.Common;
using JaldeRio.WebApi.sdk.Entities;

namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        /// <summary>
        /// Posts five integer query parameters with no body to the folder policy-accept endpoint
        /// and returns the integer the service sends back. Any failure yields value -1 with status
        /// Failed: an error message from InvokeService, a thrown exception, or a non-numeric body,
        /// since Convert.ToInt32 throws FormatException and the catch turns that into -1. Callers
        /// should check Status, because a server reply of -1 looks the same by value alone.
        /// </summary>
        public IntResponse UpdateSentFolderPolicyAcceptStatus(int RENTANOPolicyID, int IsPolicyAccepted, int RENTANOObjectLinkID, int LinkRecipientID, int pid)
        {
            try
            {
                string exceptionMesg = string.Empty;
                Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                queryParameters.Add("RENTANOPolicyID", RENTANOPolicyID.ToString());
                queryParameters.Add("IsPolicyAccepted", IsPolicyAccepted.ToString());
                queryParameters.Add("RENTANOObjectLinkID", RENTANOObjectLinkID.ToString());
                queryParameters.Add("LinkRecipientID", LinkRecipientID.ToString());
                queryParameters.Add("pid", pid.ToString());

                // The using block disposes the HttpWebResponse after the return value has been
                // built from its body, so the body must be read inside this block.
                using (HttpWebResponse response = new HttpHelper(3, "")
            .InvokeService("/Download/UpdateSentFolderPolicyAcceptStatus", "POST", null, queryParameters, null, out exceptionMesg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Success is judged only by exceptionMesg being null or empty. No HTTP status
                    // code is checked here.
                    if (string.IsNullOrEmpty(exceptionMesg))
                    {
                        return new IntResponse { Status = ResponseStatus.Successful, value = (Convert.ToInt32(HttpHelper.GetText(response))) };
                    }
                    else
                    {
                        return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
                    }
                }
            }
            catch (Exception)
            {
                // Every exception ends up here, including network errors and parse errors, and
                // becomes the same -1 result with no Error attached, so the cause is lost to the
                // caller.
                return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
            }
            finally
            {
                // Runs on every path, both after a normal return and after the catch has built its
                // result.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Works the same way as UpdateSentFolderPolicyAcceptStatus, but sends LinkGroupID in place
        /// of RENTANOObjectLinkID and calls the file-level endpoint. The -1 sentinel and catch-all
        /// handling are the same.
        /// </summary>
        public IntResponse UpdateSentFilePolicyAcceptStatus(int RENTANOPolicyID, int IsPolicyAccepted, int LinkGroupID, int LinkRecipientID, int pid)
        {
            try
            {
                string exceptionMesg = string.Empty;
                Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                queryParameters.Add("RENTANOPolicyID", RENTANOPolicyID.ToString());
                queryParameters.Add("IsPolicyAccepted", IsPolicyAccepted.ToString());
                queryParameters.Add("LinkGroupID", LinkGroupID.ToString());
                queryParameters.Add("LinkRecipientID", LinkRecipientID.ToString());
                queryParameters.Add("pid", pid.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "")
            .InvokeService("/Download/UpdateSentFilePolicyAcceptStatus", "POST", null, queryParameters, null, out exceptionMesg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMesg))
                    {
                        return new IntResponse { Status = ResponseStatus.Successful, value = (Convert.ToInt32(HttpHelper.GetText(response))) };
                    }
                    else
                    {
                        return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
                    }
                }
            }
            catch (Exception)
            {
                return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Sends the whole ShareAcceptModal as the JSON body and repeats its account and project
        /// IDs as query parameters, together with the policy type, the enabled flag and the
        /// creator. If CreateUpdatePolicyData is null, serializing it succeeds, but reading
        /// PWAccountID then throws NullReferenceException, which the catch turns into value -1 and
        /// status Failed.
        /// </summary>
        public IntResponse CreateUpdatePolicy(ShareAcceptModal CreateUpdatePolicyData, int PolicyType, int PolicyEnabled, int CreateBy)
        {
            try
            {
                string exceptionMesg = string.Empty;
                string jsonCreateUpdatePolicyData = JsonConvert.SerializeObject(CreateUpdatePolicyData);
                Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                queryParameters.Add("PWAccountID", CreateUpdatePolicyData.PWAccountID.ToString());
                // The query key is "Pid" while its value comes from PINProjectID, so the name the
                // server sees differs from the property name.
                queryParameters.Add("Pid", CreateUpdatePolicyData.PINProjectID.ToString());
                queryParameters.Add("PolicyType", PolicyType.ToString());
                queryParameters.Add("PolicyEnabled", PolicyEnabled.ToString());
                queryParameters.Add("CreateBy", CreateBy.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "")
            .InvokeService("/Account/CreateUpdatePolicy", "POST", jsonCreateUpdatePolicyData, queryParameters, null, out exceptionMesg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMesg))
                    {
                        return new IntResponse { Status = ResponseStatus.Successful, value = (Convert.ToInt32(HttpHelper.GetText(response))) };
                    }
                    else
                    {
                        return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
                    }
                }
            }
            catch (Exception)
            {
                return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Takes the same account, project, type and enabled parameters as CreateUpdatePolicy, with
        /// ModifyBy in place of CreateBy, and sends no body. It returns the service's integer, or
        /// -1 on any failure.
        /// </summary>
        public IntResponse UpdatePolicyVisibleStatus(int PWAccountID, int Pid, int PolicyType, int PolicyEnabled, int ModifyBy)
        {
            try
            {
                string exceptionMesg = string.Empty;
                Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                queryParameters.Add("PWAccountID", PWAccountID.ToString());
                queryParameters.Add("Pid", Pid.ToString());
                queryParameters.Add("PolicyType", PolicyType.ToString());
                queryParameters.Add("PolicyEnabled", PolicyEnabled.ToString());
                queryParameters.Add("ModifyBy", ModifyBy.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "")
            .InvokeService("/Account/UpdatePolicyVisibleStatus", "POST", null, queryParameters, null, out exceptionMesg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMesg))
                    {
                        return new IntResponse { Status = ResponseStatus.Successful, value = (Convert.ToInt32(HttpHelper.GetText(response))) };
                    }
                    else
                    {
                        return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
                    }
                }
            }
            catch (Exception)
            {
                return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Fetches the project-level policy for one project and policy type and deserializes it
        /// into a ShareAcceptModal. If InvokeService reports an error message, the method returns
        /// null rather than a Failed response, so callers must null-check the result. A thrown
        /// exception is logged and returned as Failed with Error set.
        /// </summary>
        public ShareAcceptModalResponse GetProjectLevelPolicyData(int PINProjectID, int PolicyType)
        {

            try
            {
                string exceptionMesg = string.Empty;
                Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                queryParameters.Add("Pid", PINProjectID.ToString());
                queryParameters.Add("PolicyType", PolicyType.ToString());
                Dictionary<string, string> httpHeaders = new Dictionary<string, string>();
                addPinProjectIDToHeader(httpHeaders, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "")
                        .InvokeService("/Account/GetProjectLevelPolicyData", "GET", null, queryParameters, null, out exceptionMesg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMesg))
                    {
                        string jsonString = HttpHelper.GetText(response);

                        // A body of "null" deserializes to a null ShareAcceptModal, which is still
                        // wrapped with status Successful.
                        ShareAcceptModal jsonData = JsonConvert.DeserializeObject<ShareAcceptModal>(jsonString);

                        // In this branch exceptionMesg is already known to be empty, so Status
                        // always resolves to Successful and Error to null.
                        return new ShareAcceptModalResponse { ShareAcceptModal = jsonData, Status = string.IsNullOrEmpty(exceptionMesg) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(exceptionMesg) ? null : new Exception(exceptionMesg) };
                    }

                    // Reached only when exceptionMesg is non-empty, which means no response object
                    // is built on this path.
                    return null;
                }
            }
            catch (Exception ex)
            {
                // Writes the full exception text to the trace log before a Failed response is
                // returned that carries the exception itself.
                LogManager.Trace("JaldeRioWebApi.GetFolderList", TraceCategoryType.Error, ex.ToString());
                return new ShareAcceptModalResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Asks whether a policy type is enabled for a project and returns the service's integer
        /// unchanged. It uses the same -1 sentinel for both a reported error and a thrown
        /// exception, including a body that can't be parsed as an integer.
        /// </summary>
        public IntResponse GetPolicyEnableStatus(int PINProjectID, int PolicyType)
        {
            try
            {
                string exceptionMesg = string.Empty;
                Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                queryParameters.Add("Pid", PINProjectID.ToString());
                queryParameters.Add("PolicyType", PolicyType.ToString());
                Dictionary<string, string> httpHeaders = new Dictionary<string, string>();
                addPinProjectIDToHeader(httpHeaders, "pinProjectId", PINProjectID.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "")
            .InvokeService("/Account/GetPolicyEnableStatus", "GET", null, queryParameters, null, out exceptionMesg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMesg))
                    {
                        return new IntResponse { Status = ResponseStatus.Successful, value = (Convert.ToInt32(HttpHelper.GetText(response))) };
                    }
                    else
                    {
                        return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
                    }
                }
            }
            catch (Exception)
            {
                return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Looks up the share-policy status for one project user. Unlike the other integer methods
        /// in this file, failure here yields value 0 rather than -1, so a 0 reply from the service
        /// can't be told apart from a failure without checking Status.
        /// </summary>
        public IntResponse GetSharePolicyStatus(int RENTANOProjectUserID)
        {
            try
            {
                string exceptionMesg = string.Empty;
                Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                queryParameters.Add("RENTANOProjectUserID", RENTANOProjectUserID.ToString());


                using (HttpWebResponse response = new HttpHelper(3, "")
            .InvokeService("/Account/GetSharePolicyStatus", "Get", null, queryParameters, null, out exceptionMesg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMesg))
                    {
                        return new IntResponse { Status = ResponseStatus.Successful, value = (Convert.ToInt32(HttpHelper.GetText(response))) };
                    }
                    else
                    {
                        return new IntResponse { Status = ResponseStatus.Failed, value = 0 };
                    }
                }
            }
            catch (Exception)
            {
                return new IntResponse { Status = ResponseStatus.Failed, value = 0 };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Posts a user's accept flag as two query parameters with no body and returns the
        /// service's integer, or -1 on any failure.
        /// </summary>
        public IntResponse UpdateIsRENTANOWhatNewFeatureAccepted(int PWUserID, int IsRENTANOWhatNewFeatureAccepted)
        {
            try
            {
                string exceptionMesg = string.Empty;
                Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                queryParameters.Add("PWUserID", PWUserID.ToString());
                queryParameters.Add("IsRENTANOWhatNewFeatureAccepted", IsRENTANOWhatNewFeatureAccepted.ToString());
                using (HttpWebResponse response = new HttpHelper(3, "")
            .InvokeService("/Account/UpdateIsRENTANOWhatNewFeatureAccepted", "POST", null, queryParameters, null, out exceptionMesg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMesg))
                    {
                        return new IntResponse { Status = ResponseStatus.Successful, value = (Convert.ToInt32(HttpHelper.GetText(response))) };
                    }
                    else
                    {
                        return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
                    }
                }
            }
            catch (Exception)
            {
                return new IntResponse { Status = ResponseStatus.Failed, value = -1 };
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// Lists a project's system folders by calling the service with folderType "0" and the
        /// sharefolderprintorder header set to "true". It then copies each folder into an array
        /// while filling in EncryptProjectFolderID. On a reported error, folders stays null, Status
        /// is Failed and Error wraps the message. A body of "null" leaves folderList null, so
        /// reading folderList.Count throws, and the catch returns Failed.
        /// </summary>
        public GetFolderListResponse GetSystemFolderList(int projectID)
        {
            try
            {
                string exceptionMesg = string.Empty;
                Folder[] folderListArray = null;

                Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                queryParameters.Add("pinProjectId", projectID.ToString());
                queryParameters.Add("folderType", "0");

                Dictionary<string, string> httpHeaders = new Dictionary<string, string>();
                // The project ID travels both as the pinProjectId query parameter and through the
                // header helper, alongside the print-order header added next.
                addPinProjectIDToHeader(httpHeaders, "pinProjectId", projectID.ToString());
                httpHeaders.Add("sharefolderprintorder", "true");

                using (HttpWebResponse response = new HttpHelper(3, "")
                        .InvokeService("/ProjectFolder/GetSystemFolders", "GET", null, queryParameters, httpHeaders, out exceptionMesg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMesg))
                    {
                        string jsonString = HttpHelper.GetText(response);

                        IList<Folder> folderList = JsonConvert.DeserializeObject<List<Folder>>(jsonString);

                        // The array is sized to the list's count, so the iterator below stays in
                        // range. For example, three folders give an array of length 3, filled at
                        // indexes 0, 1 and 2.
                        folderListArray = new Folder[folderList.Count];

                        int iterator = 0;

                        foreach (Folder result in folderList)
                        {
                            // Each Folder object is changed in place: its encrypted ID is computed
                            // on the client from ProjectFolderID before the object is stored in
                            // the array.
                            result.EncryptProjectFolderID = ExtensionClass.EncriptInt(result.ProjectFolderID);
                            folderListArray[iterator++] = result;
                        }

                    }
                    // Built on both success and a reported error. On error, folders is still the
                    // null set at the start.
                    return new GetFolderListResponse { folders = folderListArray, Status = string.IsNullOrEmpty(exceptionMesg) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(exceptionMesg) ? null : new Exception(exceptionMesg) };

                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetFolderList", TraceCategoryType.Error, ex.ToString());
                return new GetFolderListResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Lists documents in a project, with optional parent folder, paging and name filter. Only
        /// non-null arguments are sent: folder and name filter go in the query string, and page
        /// number and page size go in the Page and PerPage headers. Paging details are read back
        /// from the response headers. A missing or empty header becomes -1, or an empty string for
        /// ContentRange. For example, Previous-Page empty, Next-Page "3" and Max-Page "7" give
        /// Previous -1, Next 3 and Last 7.
        /// </summary>
        public GetDocumentListResponse GetDocumentList(int projectID, int? folderID, int? pageNo, int? pageSize, string fileNameContains = null)
        {
            try
            {
                string exceptionMesg = string.Empty;
                var documentArray = default(Document[]);

                Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                queryParameters.Add("pinProjectId", projectID.ToString());

                if (folderID != null) { queryParameters.Add("parentFolderId", folderID.ToString()); }

                // The filter is sent under the key "start". Only null is skipped, so an empty
                // string is still added as an empty parameter.
                if (fileNameContains != null) { queryParameters.Add("start", fileNameContains.ToString()); }

                Dictionary<string, string> httpHeaders = new Dictionary<string, string>();
                addPinProjectIDToHeader(httpHeaders, "pinProjectId", projectID.ToString());
                if (pageNo != null) { httpHeaders.Add("Page", pageNo.ToString()); }
                if (pageSize != null) { httpHeaders.Add("PerPage", pageSize.ToString()); }

                using (HttpWebResponse response = new HttpHelper(3, "")
                        .InvokeService(ProjectDocumentResource, "GET", null, queryParameters, httpHeaders, out exceptionMesg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMesg))
                    {
                        string jsonString = HttpHelper.GetText(response);
                        IList<Document> documentList = JsonConvert.DeserializeObject<List<Document>>(jsonString);

                        // The copy loop keeps the service's order in the returned array, and the
                        // array length equals the deserialized count.
                        documentArray = new Document[documentList.Count];

                        int iterator = 0;

                        foreach (Document result in documentList)
                        {
                            documentArray[iterator++] = result;
                        }



                    }
                    // On failure, Documents stays null and every page field is -1 or empty,
                    // because headers are read only when exceptionMesg is empty. A header that is
                    // present but not an integer makes int.Parse throw, and the catch then returns
                    // Failed with no documents.
                    return new GetDocumentListResponse
                    {
                        Documents = documentArray,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(exceptionMesg) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,
                            Next = string.IsNullOrEmpty(exceptionMesg) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,
                            Last = string.IsNullOrEmpty(exceptionMesg) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(exceptionMesg) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        Status = string.IsNullOrEmpty(exceptionMesg) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(exceptionMesg) ? null : new Exception(exceptionMesg)
                    };
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and returned in Error, and no documents or page range
                // are set.
                LogManager.Trace("JaldeRioWebApi.GetDocumentList", TraceCategoryType.Error, ex.ToString());
                return new GetDocumentListResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Replaces the photosWebApi field with a new instance bound to pinProjectId on every call
        /// and forwards the share arguments to it. There is no try or finally here, so exceptions
        /// from the delegate reach the caller and InvokeDisposer isn't called by this method.
        /// </summary>
        public ShareLinkResponse SharePhotoLink(IEnumerable<ObjectLink> sharelinks, int duplicate, int autoUpdate, int enableViewer, int pinProjectId)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.SharePhotoLink(sharelinks, duplicate, autoUpdate, enableViewer);
        }

        /// <summary>
        /// Uses the same replace-then-forward pattern as SharePhotoLink, but returns the
        /// ShareLinkFileResponse produced by SharePhotoLinkNew.
        /// </summary>
        public ShareLinkFileResponse SharePhotoLinkNew(IEnumerable<ObjectLink> sharelinks, int duplicate, int autoUpdate, int enableViewer, int pinProjectId)
        {
            photosWebApi = new PhotosWebApi(pinProjectId);
            return photosWebApi.SharePhotoLinkNew(sharelinks, duplicate, autoUpdate, enableViewer);
        }

        /// <summary>
        /// Builds the delegate with project ID 0, so whatever project context applies has to come
        /// from SelectionParam.
        /// </summary>
        public ShareLinkFileResponse ShareAllPhotoLink(SelectionParam param)
        {
            photosWebApi = new PhotosWebApi(0);
            return photosWebApi.ShareAllPhotoLink(param);
        }

        /// <summary>
        /// Posts the shared-history entries as a JSON array, with autoUpdate and
        /// DefaultBillingOption as query parameters, and returns the list the service sends back.
        /// On a reported error, objectShdHistory is the empty list created at the start rather than
        /// null. On success with a body of "null", it becomes null.
        /// </summary>
        public SharedHistoryResponse SharedHistory(IEnumerable<ObjectSharedHistory> sharehistory, int autoUpdate, int DefaultBillingOption)
        {
            try
            {
                string exceptionMesg = string.Empty;
                List<ObjectSharedHistory> ObjectLinksList = new List<ObjectSharedHistory>();


                Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                queryParameters.Add("autoUpdate", autoUpdate.ToString());
                queryParameters.Add("DefaultBillingOption", DefaultBillingOption.ToString());


                string jsonSharedHisObject = JsonConvert.SerializeObject(sharehistory);

                using (HttpWebResponse response = new HttpHelper(3, "")
                .InvokeService(RENTANOGuestUserLinkResource, "POST", jsonSharedHisObject, queryParameters, null, out exceptionMesg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMesg))
                    {
                        string jsonString = HttpHelper.GetText(response);

                        ObjectLinksList = JsonConvert.DeserializeObject<List<ObjectSharedHistory>>(jsonString);

                    }

                    return new SharedHistoryResponse { objectShdHistory = ObjectLinksList, Status = string.IsNullOrEmpty(exceptionMesg) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(exceptionMesg) ? null : new Exception(exceptionMesg) };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.SharedHistory", TraceCategoryType.Error, ex.ToString());
                return new SharedHistoryResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Posts one shared-history entry as JSON with the billing option. The serialization and
        /// the response object are made before the try, so an exception thrown there reaches the
        /// caller without InvokeDisposer running. On success it returns a response whose only field
        /// set here is Status. Both a reported error and a caught exception return null.
        /// </summary>
        public SharedHistoryResponse UpdateSharedDetails(ObjectSharedHistory ShrDetails, int DefaultBillingOption)
        {
            string exceptionMesg = string.Empty;
            Dictionary<string, string> queryParameters = new Dictionary<string, string>();

            string jsonSharedHisObject = JsonConvert.SerializeObject(ShrDetails);
            SharedHistoryResponse SHResponse = new SharedHistoryResponse();
            try
            {
                queryParameters.Add("ShrDetails", ShrDetails.ToString());
                queryParameters.Add("DefaultBillingOption", DefaultBillingOption.ToString());

                using (HttpWebResponse response = new HttpHelper(3, "")
                .InvokeService("/RENTANOGuestUserLink/UpdateSharedDetails", "POST", jsonSharedHisObject, queryParameters, null, out exceptionMesg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMesg))
                    {
                        SHResponse.Status = ResponseStatus.Successful;
                        // The body is read into jsonString, but nothing from it is copied into
                        // SHResponse, so callers receive only the Successful status.
                        string jsonString = HttpHelper.GetText(response); return SHResponse;
                    }
                    else
                    { SHResponse.Status = ResponseStatus.Failed; return null; }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetObjectLinkByID", TraceCategoryType.Error, ex.ToString());
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Posts the list of shared-history entries as a JSON body with an empty query dictionary.
        /// It returns a response with status Successful when the call reports no error, and null on
        /// a reported error or a caught exception. As in UpdateSharedDetails, serialization runs
        /// before the try.
        /// </summary>
        public SharedHistoryResponse DeleteSharedDetails(List<ObjectSharedHistory> ShrDetails)
        {
            string exceptionMesg = string.Empty;
            Dictionary<string, string> queryParameters = new Dictionary<string, string>();

            string jsonSharedHisObject = JsonConvert.SerializeObject(ShrDetails);
            SharedHistoryResponse SHResponse = new SharedHistoryResponse();
            try
            {
                using (HttpWebResponse response = new HttpHelper(3, "")
                .InvokeService("/RENTANOGuestUserLink/DeleteShareFolderShare", "POST", jsonSharedHisObject, queryParameters, null, out exceptionMesg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMesg))
                    {

                        SHResponse.Status = ResponseStatus.Successful;
                        // The reply text is read but not parsed, so the returned object carries
                        // only Status.
                        string jsonString = HttpHelper.GetText(response); return SHResponse;
                    }
                    else
                    { SHResponse.Status = ResponseStatus.Failed; return null; }
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetObjectLinkByID", TraceCategoryType.Error, ex.ToString());
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Creates share links for the given objects by posting them as JSON, with the duplicate,
        /// autoUpdate, enableViewer and folderId flags and a fixed operation of "0". It returns the
        /// links the service creates. On a reported error, objectLinks is the empty list created at
        /// the start, and a thrown exception is logged and returned as Failed with Error set.
        /// </summary>
        public ShareLinkResponse ShareLink(IEnumerable<ObjectLink> sharelinks, int duplicate, int autoUpdate, int enableViewer, int folderId)
        {
            try
            {
                string exceptionMesg = string.Empty;
                List<ObjectLink> ObjectLinksList = new List<ObjectLink>();

                Dictionary<string, string> queryParameters = new Dictionary<string, string>();
                queryParameters.Add("duplicate", duplicate.ToString());
                queryParameters.Add("autoUpdate", autoUpdate.ToString());
                queryParameters.Add("enableViewer", enableViewer.ToString());
                queryParameters.Add("operation", "0");
                queryParameters.Add("folderId", folderId.ToString());


                string jsonObjectLink = JsonConvert.SerializeObject(sharelinks);
               
                Dictionary<string, string> httpHeaders = null;
                // The project header is added only when the _pinprojectid field is positive. For
                // zero or negative values, httpHeaders stays null and the request goes out without
                // custom headers.
                if (_pinprojectid > 0)
                {
                    httpHeaders = new Dictionary<string, string>();
                    addPinProjectIDToHeader(httpHeaders, string.Empty, _pinprojectid.ToString());
                }
                using (HttpWebResponse response = new HttpHelper(3, "")
                .InvokeService("/ProjectFolder/CreateShareLinks", "POST", jsonObjectLink, queryParameters, httpHeaders, out exceptionMesg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(exceptionMesg))
                    {
                        string jsonString = HttpHelper.GetText(response);

                        // A body of "null" replaces the empty list with null even though Status is
                        // Successful.
                        ObjectLinksList = JsonConvert.DeserializeObject<List<ObjectLink>>(jsonString);

                    }

                    // Status and Error both come from exceptionMesg alone, so a successful call
                    // always returns Error null, whatever the list contains.
                    return new ShareLinkResponse { objectLinks = ObjectLinksList, Status = string.IsNullOrEmpty(exceptionMesg) ? ResponseStatus.Successful : ResponseStatus.Failed, Error = string.IsNullOrEmpty(exceptionMesg) ? null : new Exception(exceptionMesg) };
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ShareLink", TraceCategoryType.Error, ex.ToString());
                return new ShareLinkResponse { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
    }
}
