/*
 * Exposes the node's RFI, project-setting, user-role and product-permission operations as methods
 * that catch every exception thrown in their bodies. Each method either calls a collaboration API
 * endpoint directly through HttpHelper or builds a fresh RFIWebApi and forwards its arguments
 * unchanged. A caught exception is logged under the FatalError category and, in all but the
 * int-returning method, returned as a response whose Status is Failed and whose Error holds that
 * exception. The three direct HTTP methods get a header error message through an out parameter and
 * set Status from whether that message is empty. Every method calls InvokeDisposer in its finally
 * block, so it runs after success, after a handled failure and after every early return.
 */
using System;
using System.Collections.Generic;
using System.Web;
using JaldeRio.WebApi.sdk;
using JaldeRio.WebApi.sdk.Entities;

using System.Net;

using Newtonsoft.Json;


namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch,ISkysiteWebApiPhoto
    {
        /// <summary>
        /// Each wrapper assigns a fresh RFIWebApi(0) here just before forwarding. The instance a
        /// call uses is therefore the one it created itself, as long as calls on this node do not
        /// overlap.
        /// </summary>
        private RFIWebApi objRFIWebApi = null;


        /// <summary>
        /// Fetches the project-settings list for a module type and project with a GET to
        /// /ProjectSettings/GetSettingsByProject on the collaboration API. The two values are sent
        /// as request parameters under the keys x and x1.
        /// </summary>
        public GetProjectSettingsListResponse GetSettingsByProjectID(int RENTANOModuleType, int ProjectID)
        {
            string HeaderErrMsg = string.Empty;           
            // Stays null unless the header check passed and the body deserialized to a non-null
            // list. The branch below relies on this: a non-null list also means HeaderErrMsg was
            // empty.
            List<ProjectSettings> ListProjSettings = null;
            try
            {
            
                Dictionary<string, string> _parameter = new Dictionary<string, string>();
                _parameter.Add("x", RENTANOModuleType.ToString());
                _parameter.Add("x1", ProjectID.ToString());

                Dictionary<string, string> _header = new Dictionary<string, string>();
                // The project ID is handed to addPinProjectIDToHeader under the same key, x1, that
                // the parameter dictionary uses for it.
                addPinProjectIDToHeader(_header, "x1", ProjectID.ToString());
                HttpHelper objHttpHelper = new HttpHelper(3, "");
                // The using block disposes the HttpWebResponse on every path out of it, including
                // the returns inside it. HeaderErrMsg is filled by InvokeService, and an empty
                // value is treated as success.
                using (HttpWebResponse http_webresponse = objHttpHelper.InvokeService("/ProjectSettings/GetSettingsByProject", "GET", null, _parameter, _header, out HeaderErrMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // The body is only read when no header error was reported. Otherwise the list
                    // stays null and the method falls to the failure branch.
                    if (string.IsNullOrEmpty(HeaderErrMsg))
                    {
                        string responseText = HttpHelper.GetText(http_webresponse);
                        // A body of the JSON literal null deserializes to a null list, which also
                        // ends in the failure branch below.
                        ListProjSettings = JsonConvert.DeserializeObject<List<ProjectSettings>>(responseText);                    
                    }

                    // The list can only be set when HeaderErrMsg was empty, so on this branch the
                    // ternaries always yield Success and a null Error.
                    if (ListProjSettings != null)
                    {
                        Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetSettingsByProjectID", Cyvaro.FrameWork.LogManagement.TraceCategoryType.GeneralInformation, "Error: Update success: " + ListProjSettings); return new GetProjectSettingsListResponse() { Status = string.IsNullOrEmpty(HeaderErrMsg) ? ResponseStatus.Success : ResponseStatus.Failed, Error = string.IsNullOrEmpty(HeaderErrMsg) ? null : new Exception(HeaderErrMsg), ListProjectSettings = ListProjSettings };
                    }
                    else
                    {
                        // Reached for either a header error or a null list. The response carries
                        // Failed but no Error, so the header message is not passed back to the
                        // caller.
                        Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetSettingsByProjectID", Cyvaro.FrameWork.LogManagement.TraceCategoryType.GeneralError, "Error: Update not success: -1");
                        return new GetProjectSettingsListResponse() { Status = ResponseStatus.Failed };
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception from building the request, the call itself, reading the body or
                // deserializing ends here and is returned as Error with Status Failed.
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetSettingsByProjectID", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new GetProjectSettingsListResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                // Runs after every return above, including the one from the catch block.
                InvokeDisposer();
            }
        }

        #region ISkysiteWebApiRFI Members

        /// <summary>
        /// Forwards to a new RFIWebApi(0) and returns its response as is. Only an exception from
        /// construction or the call is turned into a Failed CreateRFIResponse here. A failure that
        /// RFIWebApi reports inside its own response passes through untouched.
        /// </summary>
        public CreateRFIResponse CreateRFI(RFIEntity item)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.CreateRFI(item);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.CreateRFI", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new CreateRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Shares CreateRFIResponse and the same failure path with CreateRFI; only the forwarded
        /// RFIWebApi method differs.
        /// </summary>
        public CreateRFIResponse CreateRFIAsDraft(RFIEntity item)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.CreateRFIAsDraft(item);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.CreateRFIAsDraft", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new CreateRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// The draft update and the draft-to-RFI promotion below both return UpdateRFIResponse. On
        /// an exception, Error is the caught exception itself, not a wrapped one.
        /// </summary>
        public UpdateRFIResponse UpdateRFIAsDraft(RFIEntity item)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.UpdateRFIAsDraft(item);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.UpdateRFIAsDraft", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new UpdateRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public UpdateRFIResponse UpdateDraftToRFI(RFIEntity item)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.UpdateDraftToRFI(item);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.UpdateDraftToRFI", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new UpdateRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Takes an RFIDetail rather than an RFIEntity and passes it on unchanged.
        /// </summary>
        public UpdateRFIResponse ForwardRFI(RFIDetail objRFIDetail)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.ForwardRFI(objRFIDetail);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.ForwardRFI", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new UpdateRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Returns UpdateRFIResponse rather than a dedicated type, forwarding userId and
        /// pinProjectId in that order.
        /// </summary>
        public UpdateRFIResponse GetRecipientRoll(int userId, int pinProjectId)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetRecipientRoll(userId, pinProjectId);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetRecipientRoll", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new UpdateRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// Posts userId and pinProjectId to /ProjectCommon/GetUserRole on the collaboration API,
        /// with pinProjectId also passed to addPinProjectIDToHeader. The whole body is read as a
        /// single JSON integer.
        /// </summary>
        public UserRoleResponse GetUserRole(int userId, int pinProjectId)
        {
            try
            {
                string HeaderErrMsg = string.Empty;                
                Dictionary<string, string> _parameter = new Dictionary<string, string>();
                _parameter.Add("userId", userId.ToString());
                _parameter.Add("pinProjectId", pinProjectId.ToString());

                Dictionary<string, string> _header = new Dictionary<string, string>();
                addPinProjectIDToHeader(_header, "pinProjectId", pinProjectId.ToString());
                HttpHelper objHttpHelper = new HttpHelper(3, "");
                using (HttpWebResponse http_webresponse = objHttpHelper.InvokeService("/ProjectCommon/GetUserRole", "POST", null, _parameter, _header, out HeaderErrMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // Unlike GetSettingsByProjectID, the body is read and parsed whether or not
                    // HeaderErrMsg is empty. If the body is not an integer, JsonConvert throws and
                    // the catch returns Failed. Example: a body of 5 gives RoleID 5, and Status is
                    // Success only when HeaderErrMsg is empty.
                    string responseText = HttpHelper.GetText(http_webresponse);
                    var roleId = JsonConvert.DeserializeObject<int>(responseText);

                    // With a header error, the response still carries the parsed RoleID alongside
                    // Status Failed. Callers must check Status before using RoleID.
                    return new UserRoleResponse() {  Status = string.IsNullOrEmpty(HeaderErrMsg) ? ResponseStatus.Success : ResponseStatus.Failed, Error = string.IsNullOrEmpty(HeaderErrMsg) ? null : new Exception(HeaderErrMsg), RoleID = roleId  };
                }
            }
            catch (Exception ex)
            {
                // The trace category here is JaldeRioWebApi.GetUserRoll, which is the text to
                // search the logs for when this method fails.
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetUserRoll", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new UserRoleResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Sends a GET to /ProjectCommon/GetProductPermission with a null header dictionary. Unlike
        /// the two calls above, no project ID header is added.
        /// </summary>
        public ProductPermissionResponse GetProductPermission(int pwAccountID, int pwUserID, int pcModule)
        {
            try
            {
                string HeaderErrMsg = string.Empty;  
                Dictionary<string, string> _parameter = new Dictionary<string, string>();
                // Only the account ID goes through ExtensionClass.EncriptInt before sending.
                // pwUserID and pcModule are sent in their plain ToString form; for example, 42
                // becomes "42".
                _parameter.Add("pwAccountID", JaldeRio.WebApi.sdk.Common.ExtensionClass.EncriptInt(pwAccountID));
                _parameter.Add("pwUserID", pwUserID.ToString());
                _parameter.Add("pcModule", pcModule.ToString());
                
                HttpHelper objHttpHelper = new HttpHelper(3, "");

                using (HttpWebResponse http_webresponse = objHttpHelper.InvokeService("/ProjectCommon/GetProductPermission", "GET", null, _parameter, null, out HeaderErrMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    // As in GetUserRole, the body is deserialized whatever HeaderErrMsg holds. A
                    // header error can therefore still return a Permission object beside Status
                    // Failed, and a body of JSON null gives a null Permission.
                    string responseText = HttpHelper.GetText(http_webresponse);
                    var ret = JsonConvert.DeserializeObject<PackagePermission>(responseText);

                    return new ProductPermissionResponse() { Status = string.IsNullOrEmpty(HeaderErrMsg) ? ResponseStatus.Success : ResponseStatus.Failed, Error = string.IsNullOrEmpty(HeaderErrMsg) ? null : new Exception(HeaderErrMsg), Permission = ret };
                }
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetProductPermission", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new ProductPermissionResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// ReopenRFI, VoidRFI, CloseRFI, RejectRFI and DeleteRFIDraft all take the same
        /// RFIIDpinProjectId object. They differ only in the RFIWebApi method they forward it to.
        /// </summary>
        public UpdateRFIResponse ReopenRFI(RFIIDpinProjectId objRFIIDpinProjectId)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.ReopenRFI(objRFIIDpinProjectId);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.ReopenRFI", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new UpdateRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Same shape as ReopenRFI; the RFIIDpinProjectId is forwarded unchanged to the void call.
        /// </summary>
        public UpdateRFIResponse VoidRFI(RFIIDpinProjectId objRFIIDpinProjectId)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.VoidRFI(objRFIIDpinProjectId);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.VoidRFI", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new UpdateRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Same shape as ReopenRFI; only the forwarded close call differs.
        /// </summary>
        public UpdateRFIResponse CloseRFI(RFIIDpinProjectId objRFIIDpinProjectId)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.CloseRFI(objRFIIDpinProjectId);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.CloseRFI", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new UpdateRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public UpdateRFIResponse RejectRFI(RFIIDpinProjectId objRFIIDpinProjectId)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.RejectRFI(objRFIIDpinProjectId);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.RejectRFI", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new UpdateRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// The recipient list and both IDs are passed through unchanged. The list is not checked
        /// for null or emptiness in this method.
        /// </summary>
        public UpdateRFIResponse ReassignRFI(List<RFIRecipient> lstRFIRecipient, int pwContactId, int pwUserIDForCountUpdate)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.ReassignRFI(lstRFIRecipient, pwContactId, pwUserIDForCountUpdate);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.ReassignRFI", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new UpdateRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public UpdateRFIResponse DeleteRFIDraft(RFIIDpinProjectId objRFIIDpinProjectId)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.DeleteRFIDraft(objRFIIDpinProjectId);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.DeleteRFIDraft", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new UpdateRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// The single and multiple attachment calls both return UpdateRFIResponse; the exception
        /// path is identical for each.
        /// </summary>
        public UpdateRFIResponse CreateRFIAttachment(RFIAttachment objRFIAttachment)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.CreateRFIAttachment(objRFIAttachment);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.CreateRFIAttachment", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new UpdateRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// The IList is handed over as is, so the forwarded call sees the caller's own list object.
        /// </summary>
        public UpdateRFIResponse CreateRFIAttachmentMultiple(IList<RFIAttachment> ListRFIAttachment)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.CreateRFIAttachmentMultiple(ListRFIAttachment);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.CreateRFIAttachmentMultiple", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new UpdateRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Message and comment creation take the same RFIResponse type. Which method is called
        /// decides only the forwarded RFIWebApi method.
        /// </summary>
        public UpdateRFIResponse CreateRFIResponseMessage(RFIResponse objRFIResponse)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.CreateRFIResponseMessage(objRFIResponse);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.CreateRFIResponseMessage", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new UpdateRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        public UpdateRFIResponse CreateRFIResponseComment(RFIResponse objRFIResponse)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.CreateRFIResponseComment(objRFIResponse);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.CreateRFIResponseComment", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new UpdateRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        /// <summary>
        /// The only method here that returns a bare int. Its trace uses the
        /// JaldeRioWebApi.CreateRFIResponseComment category, so its log entries appear under that
        /// name.
        /// </summary>
        public int UpdateAttachmentCountAfterComment(int pwAccountId, int PINProjectID, int nRFIID)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.UpdateAttachmentCountAfterComment(pwAccountId, PINProjectID, nRFIID);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.CreateRFIResponseComment", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                // On any exception the result is 0, which callers cannot tell apart from a
                // forwarded result of 0.
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Arguments stay in account, project, detail-ID order, matching the forwarded call.
        /// </summary>
        public GetRFIAttachmentListResponse GetRFIAttachmentListByRFIDetailID(int PWAccountID, int PINProjectID, int RFIDetailID)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetRFIAttachmentListByRFIDetailID(PWAccountID, PINProjectID, RFIDetailID);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetRFIAttachmentListByRFIDetailID", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new GetRFIAttachmentListResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        public GetRFIDisciplineListResponse GetDisciplineListByPINProjectID(int PWAccountID, int PINProjectID)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetDisciplineListByPINProjectID(PWAccountID, PINProjectID);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetDisciplineListByPINProjectID", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new GetRFIDisciplineListResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        /// <summary>
        /// Shares GetRFIDisciplineListResponse with the discipline lookup above, so a validation
        /// failure and a lookup failure have the same type and the same Failed shape.
        /// </summary>
        public GetRFIDisciplineListResponse ValidateDisciplineList(DisciplineValidation objDisciplineValidation)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.ValidateDisciplineList(objDisciplineValidation);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.ValidateDisciplineList", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new GetRFIDisciplineListResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// pageNo and pageSize are nullable and passed through as they are. Omitted optional
        /// arguments arrive as an empty SortBy, an empty SortOrder and criteria 0.
        /// </summary>
        public GetRFIListResponse GetRFIList(int PWAccountID, int pinProjectId, int? pageNo, int? pageSize,  string SortBy = "", string SortOrder = "", int criteria = 0)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetRFIList(PWAccountID, pinProjectId, pageNo, pageSize,SortBy, SortOrder, criteria);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetRFIList", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new GetRFIListResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Its trace category is JaldeRioWebApi.ExportRFIList, the same one ExportRFIList uses. Log
        /// entries from the two cannot be told apart by category.
        /// </summary>
        public ExportLogResponse GetImportExportRFIListStatus(int PWAccountID, int pinProjectId, int ImportExportLogId)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetImportExportRFIListStatus(PWAccountID, pinProjectId, ImportExportLogId);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.ExportRFIList", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new ExportLogResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }
        /// <summary>
        /// When omitted, criteria defaults to 4 and sortOrder to 0, unlike GetRFIList, where
        /// criteria defaults to 0. Both values are forwarded without any check.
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
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.ExportRFIList", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new ExportProjectResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Forwards account, project and detail ID to the PDF export call; on an exception it
        /// returns a Failed ExportPDFProjectResponse carrying it.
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
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.ExportToPDF", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new ExportPDFProjectResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Takes RFIID before RFIDetailID, while GetRFIAnswerListByRFIDetailID below takes
        /// RFIDetailID first. All four arguments are int, so swapped arguments at a call site are
        /// not caught by the compiler.
        /// </summary>
        public GetRFIResponse GetRFIDataByRFIDetailID(int PWAccountID, int pinProjectId, int RFIID, int RFIDetailID)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetRFIDataByRFIDetailID(PWAccountID, pinProjectId, RFIID,RFIDetailID);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetRFIDataByRFIDetailID", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new GetRFIResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Forwards account, project and RFI ID to the history call unchanged.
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
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetRFIHistory", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new GetRFIHistoryResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// The last two int arguments are in the reverse order of GetRFIDataByRFIDetailID and are
        /// forwarded in that same order.
        /// </summary>
        public GetRFIResponseResponse GetRFIAnswerListByRFIDetailID(int PWAccountID, int pinProjectId, int RFIDetailID,int RFIID)
        {
            try
            {
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetRFIAnswerListByRFIDetailID(PWAccountID, pinProjectId, RFIDetailID,RFIID);
            }
            catch (Exception ex)
            {
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.GetRFIAnswerListByRFIDetailID", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new GetRFIResponseResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }


        /// <summary>
        /// The last of the RFI wrappers. Like the rest, it turns an exception into a Failed
        /// CreateRFISettingResponse carrying it, and InvokeDisposer runs afterwards.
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
                Cyvaro.FrameWork.LogManagement.LogManager.Trace("JaldeRioWebApi.CreateRFISetting", Cyvaro.FrameWork.LogManagement.TraceCategoryType.FatalError, ex.ToString());
                return new CreateRFISettingResponse() { Status = ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }


        #endregion
    }
}
