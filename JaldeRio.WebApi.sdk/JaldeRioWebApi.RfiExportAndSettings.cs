/*
 * Wraps the RFI, punch and photo operations of the partial JaldeRioWebApi class. Most public
 * methods create a new RFIWebApi or PunchWebApi with argument 0, store it in a shared field, pass
 * their arguments through unchanged and return that object's response. Any exception is traced
 * through LogManager under the sdkRFI category and turned into a response of the method's own
 * type, with Status set to Failed and Error holding the exception, so callers check Status instead
 * of catching. Most wrappers call InvokeDisposer in a finally block once the result is fixed. The
 * one photo method builds its own HTTP GET through HttpHelper.
 */
using System;
using System.Net;
using System.Collections.Generic;
using Newtonsoft.Json;

using JaldeRio.WebApi.sdk.Entities;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Net.Http.Headers;
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json.Linq;
using System.Web;
using Newtonsoft.Json.Bson;

namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region RFI

        #region Variable
        /// <summary>
        /// Shared by every RFI wrapper below. Each call replaces it with a new RFIWebApi, so it
        /// only ever refers to the object built by the latest RFI call on this instance.
        /// </summary>
        private RFIWebApi objRFIWebApi;
        #endregion

        #region Export

        /// <summary>
        /// Passes the account, project and import/export log id straight to
        /// RFIWebApi.GetImportExportRFIListStatus and returns its ExportLogResponse unchanged.
        /// </summary>
        public ExportLogResponse GetImportExportRFIListStatus(int PWAccountID, int pinProjectId, int ImportExportLogId)
        {
            try
            {
                // The object is built inside the try, so a failing constructor is also caught and
                // reported as a Failed response.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetImportExportRFIListStatus(PWAccountID, pinProjectId, ImportExportLogId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ExportRFIList", TraceCategoryType.sdkRFI, ex.ToString());
                // The exception becomes part of the result: Status is Failed and Error carries the
                // original exception, so the caller can inspect it without a try/catch of its own.
                return new ExportLogResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                // The finally block runs after the return value has been produced by the delegated
                // call or by the catch. It also runs when the catch itself throws.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Forwards all four values to RFIWebApi.ExportRFIList. The defaults for criteria and
        /// sortOrder apply only when the caller omits them, and no range check is made here.
        /// </summary>
        public ExportProjectResponse ExportRFIList(int PWAccountID, int pinProjectId, int criteria = 4, int sortOrder = 0)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.ExportRFIList(PWAccountID, pinProjectId, criteria, sortOrder);
            }
            catch (Exception ex)
            {
                // The trace text includes ex.ToString(), so the stack trace is logged as well as
                // the message.
                LogManager.Trace("JaldeRioWebApi.ExportRFIList", TraceCategoryType.sdkRFI, ex.ToString());
                return new ExportProjectResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Exports one RFI detail, chosen by RFIDetailID within the given account and project,
        /// through RFIWebApi.ExportToPDF.
        /// </summary>
        public ExportPDFProjectResponse ExportToPDF(int PWAccountID, int pinProjectId, int RFIDetailID)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.ExportToPDF(PWAccountID, pinProjectId, RFIDetailID);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ExportToPDF", TraceCategoryType.sdkRFI, ex.ToString());
                return new ExportPDFProjectResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #endregion

        #region UpdateRFISubject
        /// <summary>
        /// Takes no account id, only project, detail id and the new subject. The subject string is
        /// passed on as given, with no null or empty check at this layer.
        /// </summary>
        public UpdateRFIResponse UpdateRFISubject(int pinProjectId, int RFIDetailID, string RFISubject)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.UpdateRFISubject(pinProjectId, RFIDetailID, RFISubject);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateRFISubject", TraceCategoryType.sdkRFI, ex.ToString());
                // On failure, RFIResponseID is set to 0 explicitly alongside the Failed status and
                // the exception.
                return new UpdateRFIResponse() { Status = ResponseStatus.Failed, Error = ex, RFIResponseID = 0 };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

        #region Delete RFI
        /// <summary>
        /// Returns the same UpdateRFIResponse type as UpdateRFISubject, so callers read the result
        /// of a delete the same way as the result of an update.
        /// </summary>
        public UpdateRFIResponse DeleteRFI(int PWAccountID, int pinProjectId, int RFIDetailID)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.DeleteRFI(PWAccountID, pinProjectId, RFIDetailID);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DeleteRFI", TraceCategoryType.sdkRFI, ex.ToString());
                return new UpdateRFIResponse() { Status = ResponseStatus.Failed, Error = ex, RFIResponseID = 0 };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

        /// <summary>
        /// Forwards both the RFI id and the detail id, in that order, to the matching RFIWebApi
        /// method.
        /// </summary>
        public GetRFIResponse GetRFIDataByRFIDetailID(int PWAccountID, int pinProjectId, int RFIID, int RFIDetailID)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetRFIDataByRFIDetailID(PWAccountID, pinProjectId, RFIID, RFIDetailID);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetRFIDataByRFIDetailID", TraceCategoryType.sdkRFI, ex.ToString());
                return new GetRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Calls RFIWebApi.GetRFIDataByRFIDetailID with the same four arguments as
        /// GetRFIDataByRFIDetailID above, so both methods return what that one call returns.
        /// Failures are traced under that same name.
        /// </summary>
        public GetRFIResponse GetRFIRecipientListByRFIID(int PWAccountID, int pinProjectId, int RFIID, int RFIDetailID)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetRFIDataByRFIDetailID(PWAccountID, pinProjectId, RFIID, RFIDetailID);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetRFIDataByRFIDetailID", TraceCategoryType.sdkRFI, ex.ToString());
                return new GetRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Reads the history of a whole RFI by RFIID; no detail id is involved.
        /// </summary>
        public GetRFIHistoryResponse GetRFIHistory(int PWAccountID, int pinProjectId, int RFIID)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetRFIHistory(PWAccountID, pinProjectId, RFIID);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetRFIHistory", TraceCategoryType.sdkRFI, ex.ToString());
                return new GetRFIHistoryResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// The detail id comes before the RFI id here, the reverse of GetRFIDataByRFIDetailID, and
        /// both are passed on in the order received, so callers must match this signature.
        /// </summary>
        public GetRFIResponseResponse GetRFIAnswerListByRFIDetailID(int PWAccountID, int pinProjectId, int RFIDetailID, int RFIID)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetRFIAnswerListByRFIDetailID(PWAccountID, pinProjectId, RFIDetailID, RFIID);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetRFIAnswerListByRFIDetailID", TraceCategoryType.sdkRFI, ex.ToString());
                return new GetRFIResponseResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #region RFISetting

        #region CreateRFISetting

        /// <summary>
        /// The RFISetting object is handed to RFIWebApi.CreateRFISetting as is; nothing here checks
        /// it for null or fills any field.
        /// </summary>
        public CreateRFISettingResponse CreateRFISetting(RFISetting item)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.CreateRFISetting(item);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateRFISetting", TraceCategoryType.sdkRFI, ex.ToString());
                return new CreateRFISettingResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion CreateRFISetting

        #region UpdateRFISetting

        /// <summary>
        /// The setting to update is identified from inside the item, since no separate id parameter
        /// exists.
        /// </summary>
        public UpdateRFIResponse UpdateRFISettingByRFISettingID(RFISetting item)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.UpdateRFISettingByRFISettingID(item);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateRFISettingByRFISettingID", TraceCategoryType.sdkRFI, ex.ToString());
                // Unlike DeleteRFI, the failure response here does not set RFIResponseID, so it
                // keeps whatever UpdateRFIResponse gives it on construction.
                return new UpdateRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion UpdateRFISetting

        #region GetRFISetting

        /// <summary>
        /// Returns a single-setting response type for the project.
        /// </summary>
        public GetRFISettingResponse GetRFISettingByPINProjectID(int PWAccountID, int PINProjectID)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetRFISettingByPINProjectID(PWAccountID, PINProjectID);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetRFISettingByPINProjectID", TraceCategoryType.sdkRFI, ex.ToString());
                return new GetRFISettingResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// Same inputs as GetRFISettingByPINProjectID but returns the list response type
        /// GetRFISettingResponseList.
        /// </summary>
        public GetRFISettingResponseList GetRFISettingByListPINProjectID(int PWAccountID, int PINProjectID)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetRFISettingByListPINProjectID(PWAccountID, PINProjectID);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetRFISettingByListPINProjectID", TraceCategoryType.sdkRFI, ex.ToString());
                return new GetRFISettingResponseList() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion GetRFISetting

        /// <summary>
        /// Takes the detail id first and the project id second, with no account id, and forwards
        /// both in that order.
        /// </summary>
        public GetRFIResponse GetRFIDetailByRFIDetailID(int rfiDetailId, int pid)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetRFIDetailByRFIDetailID(rfiDetailId, pid);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetRFIDetailByRFIDetailID", TraceCategoryType.sdkRFI, ex.ToString());
                return new GetRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Filters settings by account, project and module id, all passed through to RFIWebApi
        /// unchanged.
        /// </summary>
        public GetRFISettingPWAccountIDAndPCModuleIDResponseList GetRFISettingListByPWAccountIDAndPCModuleID(int PWAccountID, int pinProjectId, int PCModuleID)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetRFISettingListByPWAccountIDAndPCModuleID(PWAccountID, pinProjectId, PCModuleID);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetRFISettingListByPWAccountIDAndPCModuleID", TraceCategoryType.sdkRFI, ex.ToString());
                return new GetRFISettingPWAccountIDAndPCModuleIDResponseList() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #endregion RFISetting

        #region UpdateProjectRFICount

        /// <summary>
        /// Forwards the RFI id, project, assignee user id and ModeOfOperation. The mode value is
        /// not checked here; its meaning is decided by RFIWebApi.UpdateProjectRFICount.
        /// </summary>
        public CommonResponse UpdateProjectRFICount(int RFIId, int pinProjectId, int assigneePwUserId, int ModeOfOperation)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.UpdateProjectRFICount(RFIId, pinProjectId, assigneePwUserId, ModeOfOperation);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DeletePunchTitle", TraceCategoryType.sdkRFI, ex.ToString());
                return new CommonResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion UpdateProjectRFICount

        #region ActivateRFIPostUpload

        /// <summary>
        /// fromCancel defaults to 0 when omitted. This method has no finally block, so
        /// InvokeDisposer is not called after it, and objRFIWebApi keeps the new instance.
        /// </summary>
        public CommonResponse ActivateRFIPostUpload(int RFIId, int status, int pinProjectId, int fromCancel = 0)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.ActivateRFIPostUpload(RFIId, status, pinProjectId, fromCancel);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ActivateRFIPostUpload", TraceCategoryType.sdkRFI, ex.ToString());
                return new CommonResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
        }
        #endregion ActivateRFIPostUpload

        #endregion RFI

        #region Punch

        #region Variable
        /// <summary>
        /// Shared by every punch wrapper below and replaced on each call, like objRFIWebApi.
        /// </summary>
        private PunchWebApi objPunchWebApi;
        #endregion Variable

        #region CreateUpdatePunch

        /// <summary>
        /// One entry point serves both create and update. Which one happens is left to
        /// PunchWebApi.CreateUpdatePunch, based on the Punch object passed in.
        /// </summary>
        public GetCreatePunchResponse CreateUpdatePunch(Punch punchInfo)
        {
            try
            {
                objPunchWebApi = new PunchWebApi(0);

                return objPunchWebApi.CreateUpdatePunch(punchInfo);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateUpdatePunch", TraceCategoryType.sdkRFI, ex.ToString());
                return new GetCreatePunchResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public UpdatePunchResponse DeletePunch(int PWAccountID, int pinProjectId, int iPunchDetailID)
        {
            try
            {
                objPunchWebApi = new PunchWebApi(0);
                return objPunchWebApi.DeletePunch(PWAccountID, pinProjectId, iPunchDetailID);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DeletePunch", TraceCategoryType.sdkRFI, ex.ToString());
                // As with DeleteRFI, the failure response sets PunchResponseID to 0 explicitly.
                return new UpdatePunchResponse() { Status = ResponseStatus.Failed, Error = ex, PunchResponseID = 0 };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion CreateUpdatePunch

        #region CreateUpdatePunchTitle
        /// <summary>
        /// Like CreateUpdatePunch, this sends a single PunchTitle object, and PunchWebApi decides
        /// whether it is inserted or updated.
        /// </summary>
        public GetCreatePunchTitleResponse CreateUpdatePunchTitle(PunchTitle punchTitleInfo)
        {
            try
            {
                objPunchWebApi = new PunchWebApi(0);
                return objPunchWebApi.CreateUpdatePunchTitle(punchTitleInfo);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateUpdatePunchTitle", TraceCategoryType.sdkRFI, ex.ToString());
                return new GetCreatePunchTitleResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion CreateUpdatePunchTitle

        #region GetPunchTitleList

        /// <summary>
        /// pageNo and pageSize are nullable and are forwarded as is, including null; any default
        /// paging is applied by PunchWebApi.
        /// </summary>
        public GetPunchTitleListResponse GetPunchTitleList(int pinProjectId, int? pageNo, int? pageSize)
        {
            try
            {
                objPunchWebApi = new PunchWebApi(0);
                return objPunchWebApi.GetPunchTitleList(pinProjectId, pageNo, pageSize);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPunchTitleList", TraceCategoryType.sdkRFI, ex.ToString());
                return new GetPunchTitleListResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion GetPunchTitleList        

        #region GetPunchById

        /// <summary>
        /// Returns the Punch entity itself rather than a response wrapper, so the status and
        /// exception are not passed back to the caller.
        /// </summary>
        public Punch GetPunchById(int punchId, int pinProjectId)
        {
            // Never assigned in the try, so the catch always returns null; callers must treat a
            // null result as a failure that has already been logged.
            Punch objPunch = null;
            try
            {
                objPunchWebApi = new PunchWebApi(0);
                return objPunchWebApi.GetPunchById(punchId, pinProjectId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPunchById : ", TraceCategoryType.sdkRFI, ex.ToString());
                return objPunch;
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion GetPunchById

        #region GetPunchListByPId
        /// <summary>
        /// SortBy and SortOrder default to empty strings and criteria to 0, all forwarded
        /// unchanged. There is no finally block, so InvokeDisposer is not called after this method.
        /// </summary>
        public GetPunchListResponse GetPunchListByPId(int pinProjectId, int? pageNo, int? pageSize, string SortBy = "", string SortOrder = "", int criteria = 0)
        {
            try
            {
                objPunchWebApi = new PunchWebApi(0);
                return objPunchWebApi.GetPunchListByPId(pinProjectId, pageNo, pageSize, SortBy, SortOrder, criteria);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPunchListByPId", TraceCategoryType.sdkRFI, ex.ToString());
                return new GetPunchListResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
        }
        #endregion GetPunchListByPId

        #region ExportPunchList

        /// <summary>
        /// Defaults differ from ExportRFIList: criteria 3 and sortBy CreateDate, with sortOrder 0.
        /// They apply only when the caller omits them.
        /// </summary>
        public ExportProjectResponse ExportPunchList(int pinProjectId, int criteria = 3, int sortOrder = 0, string sortBy = "CreateDate")
        {
            try
            {
                objPunchWebApi = new PunchWebApi(0);
                return objPunchWebApi.ExportPunchList(pinProjectId, criteria, sortOrder, sortBy);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ExportPunchList", TraceCategoryType.sdkRFI, ex.ToString());
                return new ExportProjectResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Takes a project id and a file name and returns the same ExportProjectResponse type as
        /// ExportPunchList, as reported by PunchWebApi.ExportPunchListStatus.
        /// </summary>
        public ExportProjectResponse ExportPunchListStatus(int pinProjectId, string fileName)
        {
            try
            {
                objPunchWebApi = new PunchWebApi(0);
                return objPunchWebApi.ExportPunchListStatus(pinProjectId, fileName);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.ExportPunchListStatus", TraceCategoryType.sdkRFI, ex.ToString());
                return new ExportProjectResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        #endregion ExportPunchList

        #region PunchListReport

        /// <summary>
        /// criteria defaults to 3, the same default ExportPunchList uses, and is passed to
        /// PunchWebApi.PunchListReport without checking.
        /// </summary>
        public GetPunchReportGenerateResponse PunchListReport(int pinProjectId, int criteria = 3)
        {
            try
            {
                objPunchWebApi = new PunchWebApi(0);
                return objPunchWebApi.PunchListReport(pinProjectId, criteria);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.PunchListReport", TraceCategoryType.sdkRFI, ex.ToString());
                return new GetPunchReportGenerateResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion PunchListReport

        #region DeletePunchTitle

        /// <summary>
        /// Identifies the title by its own id plus the project id; the result is the generic
        /// CommonResponse.
        /// </summary>
        public CommonResponse DeletePunchTitle(int punchTitleId, int pinProjectId)
        {
            try
            {
                objPunchWebApi = new PunchWebApi(0);
                return objPunchWebApi.DeletePunchTitle(punchTitleId, pinProjectId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.DeletePunchTitle", TraceCategoryType.sdkRFI, ex.ToString());
                return new CommonResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion DeletePunchTitle

        #region InsertPunchComment

        public GetPunchCommentResponse InsertPunchComment(PunchComment punchComment)
        {
            try
            {
                objPunchWebApi = new PunchWebApi(0);
                return objPunchWebApi.InsertPunchComment(punchComment);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.InsertPunchComment", TraceCategoryType.sdkRFI, ex.ToString());
                // PunchComment is set to null explicitly, so a failed insert never carries a
                // comment object back.
                return new GetPunchCommentResponse() { Status = ResponseStatus.Failed, Error = ex, PunchComment = null };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion InsertPunchComment

        #region UpdatePunchStatus

        /// <summary>
        /// The status value is forwarded unchanged; which values are accepted is decided by
        /// PunchWebApi.UpdatePunchStatus.
        /// </summary>
        public CommonResponse UpdatePunchStatus(int punchId, int status, int pinProjectId)
        {
            try
            {
                objPunchWebApi = new PunchWebApi(0);
                return objPunchWebApi.UpdatePunchStatus(punchId, status, pinProjectId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdatePunchStatus", TraceCategoryType.sdkRFI, ex.ToString());
                return new CommonResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion UpdatePunchStatus

        #region GetPunchTrack

        /// <summary>
        /// Reads the tracking records of one punch within a project.
        /// </summary>
        public GetPunchTrackResponse GetPunchTrack(int punchId, int pinProjectId)
        {
            try
            {
                objPunchWebApi = new PunchWebApi(0);
                return objPunchWebApi.GetPunchTrack(punchId, pinProjectId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPunchTrack", TraceCategoryType.sdkRFI, ex.ToString());
                return new GetPunchTrackResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion

        #region CreatPunchAttachment

        /// <summary>
        /// There is no finally block, so InvokeDisposer is not called after this method. The trace
        /// label is the response type name, not the method name.
        /// </summary>
        public GetCreatePunchAttachmentResponse CreatPunchAttachment(PunchAttachment objAttachment)
        {
            try
            {
                objPunchWebApi = new PunchWebApi(0);
                return objPunchWebApi.CreatPunchAttachment(objAttachment);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetCreatePunchAttachmentResponse", TraceCategoryType.sdkRFI, ex.ToString());
                return new GetCreatePunchAttachmentResponse() { Status = ResponseStatus.Failed, Error = ex };
            }

        }
        #endregion

        #region UpdatePunchActive

        /// <summary>
        /// isDraft defaults to false and is passed on with the status. This method also has no
        /// finally block.
        /// </summary>
        public CommonResponse UpdatePunchActive(int punchId, int status, int pinProjectId, bool isDraft = false)
        {
            try
            {
                objPunchWebApi = new PunchWebApi(0);
                return objPunchWebApi.UpdatePunchActive(punchId, status, pinProjectId, isDraft);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.UpdatePunchActive", TraceCategoryType.sdkRFI, ex.ToString());
                return new CommonResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
        }

        #endregion

        #region UpdateAttachemntCountAfterCommentAttachmentupload
        /// <summary>
        /// Returns a bare int from PunchWebApi instead of a response object.
        /// </summary>
        public int UpdateAttachemntCountAfterCommentAttachmentupload(int pwAccountId, int PINProjectID, int PunchID)
        {
            try
            {
                objPunchWebApi = new PunchWebApi(0);
                return objPunchWebApi.UpdateAttachemntCountAfterCommentAttachmentupload(pwAccountId, PINProjectID, PunchID);
            }
            catch
            {
                // The catch has no exception variable: nothing is traced, and 1 is returned in
                // place of a result, so a caller cannot tell this case from a real return value of
                // 1.
                return 1;
            }
        }
        #endregion UpdateAttachemntCountAfterCommentAttachmentupload
        #endregion Punch

        #region Photo

        #region GetProjectDocumentRevisionExt

        /// <summary>
        /// Calls the collaboration service directly through HttpHelper. It sends a GET to
        /// /ProjectDocumentRevision/GetExtraInfoByRevId with the revision and project ids, then
        /// turns the outcome into a GetProjectDocumentRevisionsExtRespose.
        /// </summary>
        public GetProjectDocumentRevisionsExtRespose GetProjectDocumentRevisionExt(int projectDocRevId, int pinProjectId)
        {
            // Filled through the out parameter of InvokeService. An empty value after the call is
            // what this method treats as success.
            string resultString = string.Empty;
            try
            {
                // Stays null unless the call succeeds, so both failed paths return a response
                // without DocumentRevExt.
                ProjectDocumentRevisionsExt projectDocRevExt = null;
                // Both ids go into the query string as strings. For example, revision 15 in
                // project 7 gives docrevId=15 and pinprojectId=7.
                Dictionary<string, string> queryString = new Dictionary<string, string>();
                queryString.Add("docrevId", projectDocRevId.ToString());
                queryString.Add("pinprojectId", pinProjectId.ToString());
                Dictionary<string, string> additionalheaders = new Dictionary<string, string>();
                // The project id is also added as a request header through
                // addPinProjectIDToHeader, so the service receives it both in the query string and
                // as a header.
                addPinProjectIDToHeader(additionalheaders, "pinprojectId", pinProjectId.ToString());

                HttpHelper objPhoto = new HttpHelper(3, "");
                // The using block disposes the HttpWebResponse when the block exits, including
                // when deserialization throws.
                using (HttpWebResponse response = objPhoto.InvokeService("/ProjectDocumentRevision/GetExtraInfoByRevId", "GET", null, queryString, additionalheaders, out resultString, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Only an empty resultString leads to reading and deserializing the body;
                    // otherwise the body is never read.
                    if (string.IsNullOrEmpty(resultString))
                    {
                        // The body text is parsed as JSON into ProjectDocumentRevisionsExt. A
                        // parse error throws and is handled by the catch below, giving a Failed
                        // response with that exception.
                        projectDocRevExt = JsonConvert.DeserializeObject<ProjectDocumentRevisionsExt>(HttpHelper.GetText(response));
                    }
                    // Status and Error both come from the same test. An empty resultString gives
                    // Success with no error; any other text gives Failed with that text wrapped in
                    // a new Exception.
                    return new GetProjectDocumentRevisionsExtRespose() { DocumentRevExt = projectDocRevExt, Status = (string.IsNullOrEmpty(resultString)) ? ResponseStatus.Success : ResponseStatus.Failed, Error = (string.IsNullOrEmpty(resultString)) ? null : new Exception(resultString) };
                }
            }
            catch (Exception ex)
            {
                // Photo failures are traced under the sdkRFI category, the same as the RFI and
                // punch wrappers.
                LogManager.Trace("JaldeRioWebApi.GetProjectDocumentRevisionExt", TraceCategoryType.sdkRFI, ex.ToString());
                return new GetProjectDocumentRevisionsExtRespose() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        #endregion GetProjectDocumentRevisionExt

        #endregion Photo
    }

}
