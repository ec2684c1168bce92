/*
 * Forwards submittal operations to a fresh SubmittalWebApi and turns its failures into whatever
 * shape each caller expects, plus a few direct HTTP reads of account-level data. Each submittal
 * method stores a new SubmittalWebApi(0) in the shared objSubmittalWebApi field, makes one call on
 * it and logs any exception through LogManager.Trace; most then run InvokeDisposer in a finally
 * block. Each method handles a failure in one of several ways: it rethrows, returns a response
 * with Status Failed and the exception in Error, or returns null or an empty list. The last four
 * methods build HttpHelper requests against the CollaborationAPI and read the body with Json.NET
 * or Convert.ToInt32.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Mirrorplus.FrameWork.LogManagement;

namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        /// <summary>
        /// Returns the delegate's number unchanged. On failure it logs and rethrows, so callers get
        /// the exception rather than a sentinel value, and the finally block still runs
        /// InvokeDisposer on both the return and the throw path.
        /// </summary>
        public int GetLatestSetNoFromAttachmentMergeBySubmittalId(int pinProjectId, int submittalId)
        {
            try
            {
                // The shared field is overwritten on every call, so the instance used is always
                // the one created here, not one left by an earlier call.
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.GetLatestSetNoFromAttachmentMergeBySubmittalId(pinProjectId, submittalId);
            }
            catch (Exception ex)
            {
                // ex.ToString() puts the exception type, message and stack trace as seen at this
                // catch into the trace entry.
                LogManager.Trace("JaldeRioWebApi.GetLatestSetNoFromAttachmentMergeBySubmittalId", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                // Rethrows the same exception object after logging, so the caller must handle it.
                throw ex;
            }
            finally
            {
                InvokeDisposer();
            }
        }
        /// <summary>
        /// Same create, delegate and rethrow shape as the set-number lookup. The arguments are
        /// passed through in the same order with no checks.
        /// </summary>
        public int GetLatestOrdinalNumberBySubmittalId(int PINProjectId, int SubmittalId)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return objSubmittalWebApi.GetLatestOrdinalNumberBySubmittalId(PINProjectId, SubmittalId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetLatestOrdinalNumberBySubmittalId", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                throw ex;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Sends the whole attachment list in one delegate call and returns its int unchanged.
        /// Nothing here checks the list for null or for being empty, so SubmittalWebApi decides
        /// those cases; any exception it raises is logged and rethrown.
        /// </summary>
        public int CreateSubmittalAttachmentMultiple(IList<Entities.SubmittalAttachment> attachments)
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.CreateSubmittalAttachmentMultiple(attachments);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateSubmittalAttachmentMultiple", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                throw ex;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Passes the project id and recipient straight through and returns the delegate's int.
        /// Exceptions are logged and rethrown, and InvokeDisposer runs in the finally.
        /// </summary>
        public int CreateSubmittalRecipient(int PINProjectID, Entities.SubmittalRecipient item)
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.CreateSubmittalRecipient(PINProjectID, item);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateSubmittalRecipient", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                throw ex;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Maps the delegate's bool onto a CreateSubmittalResponse: true gives Successful, false
        /// gives Failed, and SubmittalID always echoes the id passed in. Exceptions do not reach
        /// the caller: they become a Failed response, and Error is null on both paths, so only the
        /// log tells a false result apart from an exception.
        /// </summary>
        public Entities.CreateSubmittalResponse ReassignSubmittal(int pinProjectId, int submittalID, int userId, Entities.SubmittalRecipient item)
        {
           try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                bool response = objSubmittalWebApi.ReassignSubmittal(pinProjectId,submittalID,userId, item);
                // Worked case: submittalID 42 with a true result yields Status Successful,
                // SubmittalID 42 and Error null. A false result yields the same response except
                // that Status is Failed.
                return new Entities.CreateSubmittalResponse { Error = null , Status = (response == true ? Entities.ResponseStatus.Successful : Entities.ResponseStatus.Failed), SubmittalID = submittalID };
            }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.ReassignSubmittal", TraceCategoryType.ERROR, new String[] { ex.ToString() });
               // Same response shape as a false result, so the caller sees Failed with the
               // original id whether the delegate returned false or threw.
               return new Entities.CreateSubmittalResponse { Error = null, Status = Entities.ResponseStatus.Failed, SubmittalID = submittalID };
           }
        }

        /// <summary>
        /// Uses the same bool-to-response mapping as ReassignSubmittal but forwards a
        /// SubmittalEntity instead of a recipient. A thrown exception likewise becomes a Failed
        /// response with Error null and the input submittalID.
        /// </summary>
        public Entities.CreateSubmittalResponse ForwardSubmittal(int pinProjectId, int submittalID, int userId, Entities.SubmittalEntity item)
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                bool response = objSubmittalWebApi.ForwardSubmittal(pinProjectId, submittalID, userId, item);
                return new Entities.CreateSubmittalResponse { Error = null, Status = (response == true ? Entities.ResponseStatus.Successful : Entities.ResponseStatus.Failed), SubmittalID = submittalID };
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ReassignSubmittal", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return new Entities.CreateSubmittalResponse { Error = null, Status = Entities.ResponseStatus.Failed, SubmittalID = submittalID };
            }
        }

        /// <summary>
        /// Returns the delegate's int unchanged. Unlike the list and export methods, a failure is
        /// logged and rethrown rather than turned into a response object.
        /// </summary>
        public int UpdateSubmittal(int PINProjectID, Entities.SubmittalEntity item)
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.UpdateSubmittal(PINProjectID, item);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateSubmittal", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                throw ex;
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// The optional sort, filter and criteria arguments default to empty strings and 0, and the
        /// nullable page number and size are forwarded as given; no paging defaults are filled in
        /// here. On failure the caller gets a response with Status Failed and the exception in
        /// Error instead of a throw.
        /// </summary>
        public Entities.GetSubmittalListResponse GetSubmittalList(int PWAccountID, int pinProjectId, int? pageNo, int? pageSize, string SortBy = "", string SortOrder = "", int criteria = 0, string FilterBy = "", string CustomFilterBy = "")
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.GetSubmittalList(PWAccountID, pinProjectId, pageNo, pageSize, SortBy, SortOrder, criteria, FilterBy, CustomFilterBy);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalList", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                // Only Status and Error are set, so every other member of the response keeps the
                // default value of its type.
                return new Entities.GetSubmittalListResponse { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Forwards the paging values as nullable ints, just as the list call does. A failure comes
        /// back as a Failed history response that carries the exception in Error.
        /// </summary>
        public Entities.GetSubmittalHistoryListResponse GetSubmittalHistory(int PWAccountID, int pinProjectId, int SubmittalID, int? PageNo, int? PageSize)
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.GetSubmittalHistory(PWAccountID, pinProjectId, SubmittalID, PageNo, PageSize);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalHistory", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return new Entities.GetSubmittalHistoryListResponse { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// The file name and JSON path strings go straight to the delegate unchecked. Any exception
        /// becomes a Failed ExportProjectResponse rather than a throw.
        /// </summary>
        public Entities.ExportProjectResponse ExportErroneousSubmittalList(int PWAccountID, int pinProjectId, string ProperFilename, string JsonPath)
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.ExportErroneousSubmittalList(PWAccountID, pinProjectId, ProperFilename, JsonPath);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ExportErroneousSubmittalList", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return new Entities.ExportProjectResponse { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Takes the same arguments, with the same defaults, as GetSubmittalList, but returns an
        /// ExportProjectResponse. On failure it reports the error the same way the other export
        /// methods do.
        /// </summary>
        public Entities.ExportProjectResponse ExportSubmittalList(int PWAccountID, int pinProjectId, int? pageNo, int? pageSize, string SortBy = "", string SortOrder = "", int criteria = 0, string FilterBy = "", string CustomFilterBy = "")
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.ExportSubmittalList(PWAccountID, pinProjectId, pageNo, pageSize, SortBy, SortOrder, criteria, FilterBy, CustomFilterBy);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ExportSubmittalList", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return new Entities.ExportProjectResponse { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// SetNo defaults to 0 and is forwarded as is; SubmittalWebApi decides what a value of 0
        /// selects.
        /// </summary>
        public Entities.ExportProjectResponse ExportSubmittalDocById(int PWAccountID, int pinProjectId, int SubmittalId, int SetNo = 0)
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.ExportSubmittalDocById(PWAccountID, pinProjectId, SubmittalId, SetNo);
            }
            catch (Exception ex)
            {
                // The trace label differs from the method name, so search the log for this exact
                // string when tracing this call.
                LogManager.Trace("JaldeRioWebApi.ExportSubmittalDoc", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return new Entities.ExportProjectResponse { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// On failure this returns an empty list, so a caller cannot tell a failed lookup from a
        /// project with no submittal types except by checking the log.
        /// </summary>
        public List<Entities.SubmittalType> GetSubmittalType(int PWAccountID, int pinProjectId)
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.GetSubmittalType(PWAccountID, pinProjectId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalType", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return new List<Entities.SubmittalType>();
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Returns null on failure, so callers must check for null before using the entity.
        /// </summary>
        public Entities.SubmittalEntity GetSubmittalBySubmittalId(int pwAccountId, int pinProjectId, int submittalId)
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.GetSubmittalBySubmittalId(pwAccountId, pinProjectId, submittalId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalBySubmittalId", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Wraps the delegate's list in a response. Status is Successful whenever the call returns,
        /// even if the list is null or empty. A failure gives Status Failed, a null list and the
        /// exception in Error.
        /// </summary>
        public Entities.GetSubmittalApproverListResponse GetSubmittalApproversBySubmittalId(int pinProjectId, int submittalId)
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                List<Entities.SubmittalWorkflowCreatorApprovers> objResponse = this.objSubmittalWebApi.GetSubmittalApproversBySubmittalId(pinProjectId, submittalId);

                return new Entities.GetSubmittalApproverListResponse() { Status = Entities.ResponseStatus.Successful, SubmittalApproverList = objResponse, Error = null };
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalApproversBySubmittalId", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return new Entities.GetSubmittalApproverListResponse() { Status = Entities.ResponseStatus.Failed, SubmittalApproverList = null, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// CompanyName defaults to an empty string and is forwarded as is. A failure returns null
        /// rather than an empty list.
        /// </summary>
        public List<Entities.SubmittalCompany> GetSubmittalCompanyList(int pwAccountId, int pinProjectId, string CompanyName = "")
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.GetSubmittalCompanyList(pwAccountId, pinProjectId, CompanyName);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalCompanyList", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// The search text, calling control and key2 strings default to empty and are passed
        /// through positionally. A failure yields null, not a Failed response object.
        /// </summary>
        public Entities.GetUserInfoListResponse GetSubmittalCompanyUserList(int companyAccountId, int pinProjectId, int submittalId, string searchText = "", string callingCtl = "", string key2 = "")
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.GetSubmittalCompanyUserList(companyAccountId, pinProjectId, submittalId, searchText, callingCtl, key2);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalCompanyUserList", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return null;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Returns the delegate's response unchanged when the call succeeds.
        /// </summary>
        public Entities.UpdateSubmittalResponse UpdateSubmittalNameNumber(int pinProjectId, int submittalId, string Name, string Number)
        {
             try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.UpdateSubmittalNameNumber(pinProjectId, submittalId, Name, Number);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateSubmittalNameNumber", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                // Only Error is set, so Status keeps the default value of its type; check Error
                // rather than Status to detect this path.
                return new Entities.UpdateSubmittalResponse { Error = ex };
            }
        }

        /// <summary>
        /// Shapes a failure the same way UpdateSubmittalNameNumber does: a new response that
        /// carries only the exception in Error.
        /// </summary>
        public Entities.DeleteSubmittalResponse DeleteSubmittal(int pinProjectId , int submittalId)
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.DeleteSubmittal(pinProjectId , submittalId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DeleteSubmittal", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return new Entities.DeleteSubmittalResponse { Error = ex };
            }
        }

        /// <summary>
        /// Calls the account endpoint directly through HttpHelper instead of SubmittalWebApi and
        /// sends PWUserID as a query parameter. An empty respText from InvokeService counts as
        /// success, and the response body is then read as an integer; a non-empty respText or any
        /// exception yields Failed with value -1.
        /// </summary>
        public Entities.IntResponse GetIsRENTANOWhatNewFeatureAccepted(int PWUserID)
        {
            try
            {
                string respText = string.Empty;
                HttpHelper httpHelper = new HttpHelper(3, "");
                System.Collections.Generic.Dictionary<string, string> objQueryParams = new System.Collections.Generic.Dictionary<string, string>();
                objQueryParams.Add("PWUserID", PWUserID.ToString());
                // The using block disposes the HttpWebResponse on each return path inside it,
                // including the failed one.
                using (HttpWebResponse objHttpResult = httpHelper.InvokeService("/Account/GetIsRENTANOWhatNewFeatureAccepted", "GET", null, objQueryParams, null, out respText, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(respText))
                    {
                        // A body of "1" gives value 1. A body that is not an integer makes
                        // Convert.ToInt32 throw a FormatException, which the outer catch turns
                        // into the -1 response.
                        return new Entities.IntResponse { Status = Entities.ResponseStatus.Successful, value = Convert.ToInt32(HttpHelper.GetText(objHttpResult)) };
                    }
                    else
                    {
                        return new Entities.IntResponse { Status = Entities.ResponseStatus.Failed, value = -1 };
                    }
                }
            }
            catch (Exception)
            {
                // This catch does not log, so a failure here leaves no trace entry, unlike the
                // submittal methods.
                return new Entities.IntResponse { Status = Entities.ResponseStatus.Failed, value = -1 };
            }
        }

        /// <summary>
        /// Forwards the setting object and returns the delegate's response. On failure it builds a
        /// Failed response with the exception in Error, and InvokeDisposer runs afterwards.
        /// </summary>
        public Entities.CreateSubmittalSettingResponse CreateSubmittalSetting(Entities.SubmittalSetting item)
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.CreateSubmittalSetting(item);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateSubmittalSetting", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return new Entities.CreateSubmittalSettingResponse { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Same pattern as create, but the setting object is sent to the update call keyed by its
        /// setting id.
        /// </summary>
        public Entities.UpdateSubmittalSettingResponse UpdateSubmittalSettingBySubmittalSettingID(Entities.SubmittalSetting item)
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.UpdateSubmittalSettingBySubmittalSettingID(item);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateSubmittalSettingBySubmittalSettingID", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return new Entities.UpdateSubmittalSettingResponse { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Looks up the list of settings for the account and project. A failure becomes a Failed
        /// response with the exception in Error.
        /// </summary>
        public Entities.GetSubmittalSettingResponseList GetSubmittalSettingByListPINProjectID(int PWAccountID, int PINProjectID)
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.GetSubmittalSettingByListPINProjectID(PWAccountID, PINProjectID);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalSettingByListPINProjectID", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return new Entities.GetSubmittalSettingResponseList { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Adds PCModuleID to the account and project ids and forwards all three in order. Failures
        /// are reported the same way as in the other setting reads.
        /// </summary>
        public Entities.GetSubmittalSettingPWAccountIDAndPCModuleIDResponseList GetSubmittalSettingListByPWAccountIDAndPCModuleID(int PWAccountID, int pinProjectId, int PCModuleID)
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.GetSubmittalSettingListByPWAccountIDAndPCModuleID(PWAccountID, pinProjectId, PCModuleID);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalSettingListByPWAccountIDAndPCModuleID", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return new Entities.GetSubmittalSettingPWAccountIDAndPCModuleIDResponseList { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Single-setting counterpart of the list lookup above, with the same failure handling.
        /// </summary>
        public Entities.GetSubmittalSettingResponse GetSubmittalSettingByPINProjectID(int PWAccountID, int PINProjectID)
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.GetSubmittalSettingByPINProjectID(PWAccountID, PINProjectID);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalSettingByPINProjectID", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return new Entities.GetSubmittalSettingResponse { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// PWUserId arrives as a string while the other ids are ints, and it is forwarded without
        /// conversion. A failure comes back as a Failed IntResponse carrying the exception.
        /// </summary>
        public Entities.IntResponse CreateSubmittalAttachmentMerge(int SubmittalId, int pinProjectId, int pwAccountId, string PWUserId)
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.CreateSubmittalAttachmentMerge(SubmittalId, pinProjectId, pwAccountId, PWUserId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateSubmittalAttachmentMerge", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return new Entities.IntResponse { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// IsCoverPageRequired is an int, not a bool, and is passed through as given; the delegate
        /// interprets its value.
        /// </summary>
        public Entities.SubmittalDownloadToPdfResponse SubmittalDownloadToPdf(int PWAccountID, int pinProjectId, int SubmittalId,int IsCoverPageRequired)
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.SubmittalDownloadToPdf(PWAccountID, pinProjectId, SubmittalId, IsCoverPageRequired);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.SubmittalDownloadToPdf", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return new Entities.SubmittalDownloadToPdfResponse { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Forwards the project and workflow ids. A failure yields a Failed workflow response with
        /// the exception in Error.
        /// </summary>
        public Entities.GetSubmittalWorkflowResponse GetSubmittalWorkflowById(int PINProjectID, int SubmittalWFId)
        {
            try
            {
                // for single application, all module is co application for now. 
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.GetSubmittalWorkflowById(PINProjectID, SubmittalWFId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalWorkflowById", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return new Entities.GetSubmittalWorkflowResponse { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }

        }

        /// <summary>
        /// Sends the mapping object for the given project in one call. A failure yields a Failed
        /// import response instead of a throw.
        /// </summary>
        public Entities.ImportSubmittalMappingResponse ImportDataByMapping(int pinProjectId, Entities.SubmittalImportDataMappingObject importObject)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.ImportDataByMapping(pinProjectId, importObject);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ImportDataByMapping", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return new Entities.ImportSubmittalMappingResponse { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// IsInsertRequest defaults to 0 and is forwarded unchanged along with the object id.
        /// </summary>
        public Entities.GetImportExportEntityResponse GetImportLogStatus(int pinProjectId,int objectId,int IsInsertRequest = 0)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi(0);
                return this.objSubmittalWebApi.GetImportLogStatus(pinProjectId, objectId, IsInsertRequest);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetImportLogStatus", TraceCategoryType.ERROR, new String[] { ex.ToString() });
                return new Entities.GetImportExportEntityResponse { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Fetches the password policy straight from the CollaborationAPI and deserializes the
        /// response body with Json.NET. It returns null whenever the request or the deserialization
        /// throws, because pep is only assigned on success.
        /// </summary>
        public Entities.PasswordPolicy GetPasswordPolicyDetails(int pwUserId)
        {
            Entities.PasswordPolicy pep = null;
            string tmpStr = string.Empty;
            string serverToken = string.Empty;
            try
            {
                Dictionary<string, string> additionalPara = new System.Collections.Generic.Dictionary<string, string>();
                // A pwUserId of 0 or less leaves serverToken empty, yet the ServerToken entry is
                // still added, so the request always carries that key.
                if (pwUserId > 0)
                {
                    serverToken = Entities.Utility.MD5Encryption(pwUserId.ToString(), Entities.Utility.EncryptionKey.LOG);
                }
                additionalPara.Add("ServerToken", serverToken);
                additionalPara.Add("ModuleId", "");
                // ServerToken and ModuleId go in the fifth argument slot, the one the branding
                // calls below fill with their header dictionary, while the fourth slot is null.
                using (HttpWebResponse httpResult = new HttpHelper(3, "").InvokeService("/PasswordPolicy/Get", "GET", string.Empty, null, additionalPara, out tmpStr, 2, false, ExternalAPIs.CollaborationAPI))
                {
                    pep = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.PasswordPolicy>(HttpHelper.GetText(httpResult));
                }
            }
            catch (Exception err)
            {
                // This overload of Trace takes the exception object itself rather than a string
                // array built from ToString.
                LogManager.Trace("JaldeRioWebApi:GetPasswordPolicyDetails", err, null);
            }
            return pep;
        }
        /// <summary>
        /// Requests branding for PWAccountID, sent in the parameter dictionary, and deserializes
        /// the response body. PWUserID and pcModuleId are not placed in the request.
        /// </summary>
        public Entities.AccountBranding GetAccountBrandingInfo(int PWUserID, int PWAccountID, int pcModuleId)
        {
            Entities.AccountBranding result = null;
            string tmpStr = string.Empty;
            string serverToken = string.Empty;
            try
            {
                Dictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>();
                Dictionary<string, string> header = new System.Collections.Generic.Dictionary<string, string>();
                // result is set to an empty AccountBranding before the request. An exception from
                // InvokeService or from deserializing therefore leaves the caller that empty
                // object rather than null, while a JSON body of null would set it to null.
                result = new Entities.AccountBranding();
                param.Add("pwAccountID", PWAccountID.ToString());
                using (HttpWebResponse httpResult = new HttpHelper(3, "").InvokeService("/AccountBranding/Get", "GET", string.Empty, param, header, out tmpStr, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    result = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.AccountBranding>(HttpHelper.GetText(httpResult));
                }
            }
            catch (Exception err)
            {
                LogManager.Trace("JaldeRioWebApi:GetAccountBrandingInfo", err, null);
            }
            return result;
        }
        /// <summary>
        /// Looks up branding by DNS name using the same request shape as GetAccountBrandingInfo.
        /// result starts as null, so any failure returns null rather than an empty object.
        /// </summary>
        public Entities.AccountBranding GetCustomURLSetting(string dnsname, int pcModuleId)
        {
            Entities.AccountBranding result = null;
            string tmpStr = string.Empty;
            string serverToken = string.Empty;
            try
            {
                Dictionary<string, string> header = new System.Collections.Generic.Dictionary<string, string>();
                Dictionary<string, string> param = new System.Collections.Generic.Dictionary<string, string>();
                // A null dnsname throws a NullReferenceException on ToString; the catch logs it
                // and the method returns null.
                param.Add("dnsname", dnsname.ToString());
                using (HttpWebResponse httpResult = new HttpHelper(3, "").InvokeService("/AccountBranding/GetByDNS", "GET", string.Empty, param, header, out tmpStr, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    result = Newtonsoft.Json.JsonConvert.DeserializeObject<Entities.AccountBranding>(HttpHelper.GetText(httpResult));
                }
            }
            catch (Exception err)
            {
                LogManager.Trace("JaldeRioWebApi:GetCustomURLSetting", err, null);
            }
            return result;
        }
    }
}
