/*
 * Wraps calls to a remote collaboration service for document markups, project settings, user roles
 * and product permissions, and hands RFI operations to a separate RFIWebApi object. The direct
 * calls build a request-parameter dictionary and a header dictionary, call
 * HttpHelper.InvokeService, read the body with HttpHelper.GetText and deserialize it with
 * Json.NET. The out error message then sets the response Status: empty means Successful. The RFI
 * wrappers assign a fresh RFIWebApi(0) to the shared objRFIWebApi field and return its result.
 * When something throws, they log it and return a Failed response instead, or 0 where the result
 * is an int. From GetSettingsByProjectID on, a finally block calls InvokeDisposer after the return
 * value has been produced.
 */
#region "Namespaces"
using System;
using System.Collections.Generic;

using System.Linq;
using System.Net;


using Mirrorplus.FrameWork.LogManagement;

using Newtonsoft.Json;

using JaldeRio.WebApi.sdk.Common;
using JaldeRio.WebApi.sdk.Entities;
using JaldeRio.WebApi.sdk;

#endregion

namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// Class grouping the JaldeRio WebAPI methods
    /// </summary>
    public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
        #region "More Methods"
        /// <summary>
        /// Get the Document markup and comments
        /// </summary>
        /// <param name="pinProjectId">Project on which the document reside</param>
        /// <param name="markupId">Document markup id </param>
        public GetDocumentMarkupDetailsResponse GetDocumentMarkUpWithoutHyperlink(int pinProjectId, int markupId)
        {
            // InvokeService fills ErrMsg through its out parameter. In this method Status and
            // Error depend only on whether it comes back empty.
            string ErrMsg = string.Empty;
            // The body is deserialized whatever ErrMsg holds. Any exception from the call, the
            // body read or the JSON parse lands in the catch below, which returns it in Error.
            try
            {
                //Parameters
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // Both ids go out as request parameters. The project id is also passed to
                // addPinProjectIDToHeader below.
                parameters.Add("pinProjectId", pinProjectId.ToString());
                parameters.Add("markupId", markupId.ToString());
                // markuppdfdownload is always the literal "true" here, and
                // GetAllMarkUpWithoutHyperlink sends the same value.
                parameters.Add("markuppdfdownload", "true");
                //Headers
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // addPinProjectIDToHeader receives the header dictionary, the key and the id as
                // text. It runs before InvokeService, so whatever it places in headers is part of
                // the request.
                addPinProjectIDToHeader(headers, "pinProjectId", pinProjectId.ToString());
                // Invoke servie
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/DocumentMarkup/GetWithoutHyperlinkMarkUpXML", "GET", null, parameters, headers, out ErrMsg,
                                                                   2, true, ExternalAPIs.CollaborationAPI))
                {
                    //Check error
                    return new GetDocumentMarkupDetailsResponse
                    {
                        Status = string.IsNullOrEmpty(ErrMsg) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(ErrMsg) ? null : new Exception(ErrMsg),
                        DocumentMarkup = JsonConvert.DeserializeObject<DocumentMarkup>(HttpHelper.GetText(response))
                    };
                }
            }
            catch (Exception ex)
            {
                // The exception is returned inside the response rather than rethrown, with
                // DocumentMarkup null. This catch writes no trace entry.
                return new GetDocumentMarkupDetailsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex,
                    DocumentMarkup = null
                };
            }
        }//GetDocumentMarkUpWithoutHyperlink ends here ...

        /// <summary>
        /// Get the Document markup and comments without HyperLink
        /// </summary>
        /// <param name="projectID">Project on which the document reside</param>
        /// <param name="documentRevisionId">markup linked document id </param>
        /// <param name="pageNo">markup list page number </param>
        /// <param name="pageSize">markup list size requested</param>
        /// <param name="markupPageNo">markup page no </param>
        /// <param name="orderBy">Order by </param>
        public GetDocumentMarkupListResponse GetAllMarkUpWithoutHyperlink(int projectID, int documentRevisionId, List<int> markupIds, int? pageNo,
                                                            int? pageSize, int markupPageNo, int orderBy = 0)
        {
            // Posts markupIds as a JSON body for a document revision and returns one page of
            // markups. The paging values come back in the response headers, not in the body.
            try
            {
                // Declared inside the try, so the catch cannot see ErrMsg and reports only the
                // exception.
                string ErrMsg = string.Empty;
                // Stays null whenever ErrMsg is non-empty, so a service error returns
                // DocumentMarkups as null rather than as an empty array.
                DocumentMarkup[] arrMarkups = null;


                //Parameters
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("pinProjectId", projectID.ToString());
                parameters.Add("documentRevisionId", documentRevisionId.ToString());
                // markupPageNo is separate from the pageNo argument. It travels as a request
                // parameter, while pageNo and pageSize travel as the Page and PerPage headers.
                parameters.Add("markupPageNo", markupPageNo.ToString());
                parameters.Add("markuppdfdownload", "true");
                // Json.NET turns a list such as {4, 7} into "[4,7]" and a null list into "null".
                // That string becomes the POST body.
                string jsonstring = JsonConvert.SerializeObject(markupIds);

                //Headers
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // sharefolderprintorder is always "true". Page and PerPage are added only when the
                // caller supplies them: pageNo 2 with pageSize null gives the header Page "2" and
                // no PerPage.
                headers.Add("sharefolderprintorder", "true");
                //Check not null
                if (pageNo.HasValue)
                {
                    //Add header
                    headers.Add("Page", pageNo.ToString());
                }

                //Check not null
                if (pageSize.HasValue)
                {
                    //Add
                    headers.Add("PerPage", pageSize.ToString());

                }
                // Invoke servie
                string resourceName = "/DocumentMarkup/GetAllWithoutHyperlinkMarkUpXML";
                addPinProjectIDToHeader(headers, "pinProjectId", projectID.ToString());
                // ErrMsg decides what follows. The body is parsed and the paging headers are read
                // only when it is empty.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(resourceName, "POST", jsonstring, parameters, headers, out ErrMsg,
                                                        2, true, ExternalAPIs.CollaborationAPI))
                {
                    //Check
                    if (string.IsNullOrEmpty(ErrMsg))
                    {
                        //Results
                        var strJSON = HttpHelper.GetText(response);
                        // If the body is the JSON literal null, Json.NET returns null and
                        // objMarkups.Count throws a NullReferenceException. The catch then reports
                        // that exception as a Failed response.
                        var objMarkups = JsonConvert.DeserializeObject<List<DocumentMarkup>>(strJSON);
                        arrMarkups = new DocumentMarkup[objMarkups.Count];
                        // The page range built next comes from response headers. A missing header
                        // gives -1, or an empty ContentRange. With Previous-Page "1", Next-Page
                        // "3" and no Max-Page, the result is Previous 1, Next 3, Last -1. On any
                        // ErrMsg all three are -1, and a non-numeric header makes int.Parse throw
                        // into the catch.
                        arrMarkups = objMarkups.ToArray();
                    }
                    //Check error
                    return new GetDocumentMarkupListResponse
                    {
                        DocumentMarkups = arrMarkups,
                        PageRange = new PageRange
                        {
                            Previous = string.IsNullOrEmpty(ErrMsg) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"])) : -1,                            
                            Next = string.IsNullOrEmpty(ErrMsg) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"])) : -1,                            
                            Last = string.IsNullOrEmpty(ErrMsg) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"])) : -1,
                            ContentRange = string.IsNullOrEmpty(ErrMsg) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty
                        },
                        Status = string.IsNullOrEmpty(ErrMsg) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(ErrMsg) ? null : new Exception(ErrMsg)
                    };

                }

            }
            catch (Exception ex)
            {
                // Trace entries from this method carry the label GetAllMarkupListWithoutHyperLink,
                // not the method's own name, so logs must be searched by that string.
                LogManager.Trace("JaldeRioWebApi.GetAllMarkupListWithoutHyperLink", TraceCategoryType.SERVICE_ERROR, ex.ToString());
                // PageRange is not assigned on this path, so no paging values from the server
                // reach the caller when Status is Failed.
                return new GetDocumentMarkupListResponse
                {
                    DocumentMarkups = null,
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
        }//GetAllMarkupListWithoutHyperLink ends here ...



        /// <summary>
        /// Get All Project settings
        /// </summary>
        /// <param name="RENTANOModuleType"></param>
        /// <param name="ProjectID"></param>
        public GetProjectSettingsListResponse GetSettingsByProjectID(int RENTANOModuleType, int ProjectID)
        {
            // lstProjectSettings is filled only when ErrMsg is empty and the body parses. Whether
            // it is null then picks the branch below.
            string ErrMsg = string.Empty;
            List<ProjectSettings> lstProjectSettings = null;

            try
            {

                //Parameters
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // The keys x and x1 are sent as they stand. x1 is also the key handed to
                // addPinProjectIDToHeader, with the same ProjectID.
                parameters.Add("x", RENTANOModuleType.ToString());
                parameters.Add("x1", ProjectID.ToString());


                //Headers
                Dictionary<string, string> headers = new Dictionary<string, string>();
                addPinProjectIDToHeader(headers, "x1", ProjectID.ToString());
                string resourceName = "/ProjectSettings/GetSettingsByProject";
                // A GET with no body, built with the same HttpHelper(3, "") construction and
                // trailing arguments as the markup calls.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService(resourceName, "GET", null, parameters, headers, out ErrMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (string.IsNullOrEmpty(ErrMsg))
                    {
                        //Results
                        var strJSON = HttpHelper.GetText(response);
                        // A body of "null" deserializes to null and takes the Failed branch, the
                        // same as a transport error does.
                        lstProjectSettings = JsonConvert.DeserializeObject<List<ProjectSettings>>(strJSON);
                    }

                    // The list can be non-null only when ErrMsg was empty. The Status and Error
                    // expressions inside this branch therefore always give Successful and null.
                    if (lstProjectSettings != null)
                    {
                        // Success writes an INFORMATION trace before the list is returned to the
                        // caller.
                        LogManager.Trace("JaldeRioWebApi.GetSettingsByProjectID", TraceCategoryType.INFORMATION, "Error: Update success: " + lstProjectSettings);
                        //Check error
                        return new GetProjectSettingsListResponse
                        {
                            Status = string.IsNullOrEmpty(ErrMsg) ? ResponseStatus.Successful : ResponseStatus.Failed,
                            Error = string.IsNullOrEmpty(ErrMsg) ? null : new Exception(ErrMsg),
                            ListProjectSettings = lstProjectSettings
                        };
                    }
                    else
                    {
                        // This response sets only Status. Error and ListProjectSettings keep their
                        // defaults, and the ErrMsg text is not passed on to the caller.
                        LogManager.Trace("JaldeRioWebApi.GetSettingsByProjectID", TraceCategoryType.ERROR, "Error: Update not success: " + -1);
                        //Check error
                        return new GetProjectSettingsListResponse
                        {
                            Status = ResponseStatus.Failed
                        };
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are traced as SERVICE_ERROR and then returned in Error, so the caller
                // receives the same exception object.
                LogManager.Trace("JaldeRioWebApi.GetSettingsByProjectID", TraceCategoryType.SERVICE_ERROR, ex.ToString());
                return new GetProjectSettingsListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally
            {
                // Runs whichever return was taken, the catch included. C# evaluates the return
                // expression before the finally block executes.
                InvokeDisposer();
            }
        } //GetSettingsByProjectID ends here...

        #region RFI Functions


        /// <summary>
        /// Create RFI with Status = RFI
        /// </summary>
        /// <param name="item">RFIEntity</param>
        /// <returns>Newly created RFIEntity</returns>
        public CreateRFIResponse CreateRFI(RFIEntity item)
        {
            // Every RFI wrapper down to GetRFIList has this shape, except GetUserRole and
            // GetProductPermission, which call the service directly.
            try
            {
                // The shared objRFIWebApi field is overwritten on each wrapper call, so afterwards
                // it refers to the instance the latest call created. The 0 argument is passed as
                // it stands.
                objRFIWebApi = new RFIWebApi(0);
                // The RFIWebApi result is returned unchanged, whether it reports success or
                // failure. Only a thrown exception reaches the catch.
                return objRFIWebApi.CreateRFI(item);
            }
            catch (Exception exp)
            {
                // The full exception text, stack included, goes to the trace under the method's
                // name before it is wrapped in the failure response.
                LogManager.Trace("JaldeRioWebApi.CreateRFI", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new CreateRFIResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                // InvokeDisposer runs after CreateRFI's response has been built, so the caller
                // still receives that response.
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Create RFI with Status = Draft
        /// </summary>
        /// <param name="item">RFIEntity</param>
        /// <returns>Newly created RFIEntity</returns>
        public CreateRFIResponse CreateRFIAsDraft(RFIEntity item)
        {
            try
            {
                // Same delegation as CreateRFI, but calls CreateRFIAsDraft on the new RFIWebApi
                // instance. The return type on both paths is still CreateRFIResponse.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.CreateRFIAsDraft(item);
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.CreateRFIAsDraft", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new CreateRFIResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Update Draft RFI Fields
        /// </summary>
        /// <param name="item">RFIEntity</param>
        /// <returns>Updated RFIEntity</returns>
        public UpdateRFIResponse UpdateRFIAsDraft(RFIEntity item)
        {
            try
            {
                // The RFIEntity is forwarded untouched. Both this method and its catch return an
                // UpdateRFIResponse.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.UpdateRFIAsDraft(item);
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateRFIAsDraft", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new UpdateRFIResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Update from Draft to RFI
        /// </summary>
        /// <param name="item">RFIEntity</param>
        /// <returns>Updated RFIEntity</returns>
        public UpdateRFIResponse UpdateDraftToRFI(RFIEntity item)
        {
            try
            {
                // Forwards the same RFIEntity to UpdateDraftToRFI. No state check happens at this
                // layer; any rule about the draft's current state lives in RFIWebApi.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.UpdateDraftToRFI(item);
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.UpdateDraftToRFI", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new UpdateRFIResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Forward the RFI
        /// </summary>
        /// <param name="objRFIDetail">RFIDetail</param>
        /// <returns>Returns the UpdateRFIResponse</returns>
        public UpdateRFIResponse ForwardRFI(RFIDetail objRFIDetail)
        {
            try
            {
                // Takes an RFIDetail rather than an RFIEntity but otherwise mirrors the other
                // wrappers, including the field reassignment.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.ForwardRFI(objRFIDetail);
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.ForwardRFI", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new UpdateRFIResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Get Recipient roll based on PWUSERID and PINPROJECTID
        /// </summary>
        /// <param name="userId">int</param>
        /// <param name="pinProjectId">int</param>
        /// <returns>UpdateRFIResponse</returns>
        public UpdateRFIResponse GetRecipientRoll(int userId, int pinProjectId)
        {
            try
            {
                // A lookup that still returns UpdateRFIResponse, on success as well as in the
                // catch below. Callers read its result from that type.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetRecipientRoll(userId, pinProjectId);
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.GetRecipientRoll", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new UpdateRFIResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Get users role
        /// </summary>
        /// <param name="userId">int</param>
        /// <param name="pinProjectId">int</param>
        /// <returns>UserRoleResponse</returns>
        public UserRoleResponse GetUserRole(int userId, int pinProjectId)
        {
            try
            {
                // Unlike the wrappers around it, this method calls /ProjectCommon/GetUserRole
                // itself, as a POST with no body. ErrMsg is scoped to the try, so the catch
                // reports only the exception.
                string ErrMsg = string.Empty;

                //Parameters
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                parameters.Add("userId", userId.ToString());
                parameters.Add("pinProjectId", pinProjectId.ToString());
                //Headers
                Dictionary<string, string> headers = new Dictionary<string, string>();
                // Only the project id is added as a header. The user id travels just as a request
                // parameter.
                addPinProjectIDToHeader(headers, "pinProjectId", pinProjectId.ToString());
                // The body is parsed as an int before ErrMsg is looked at, so RoleID comes from
                // the body whatever ErrMsg holds. A body that is not a JSON integer throws and
                // ends in the catch with Status Failed.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectCommon/GetUserRole", "POST", null, parameters, headers, out ErrMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    //Check error
                    int roleId = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(response));
                    return new UserRoleResponse
                    {
                        Status = string.IsNullOrEmpty(ErrMsg) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(ErrMsg) ? null : new Exception(ErrMsg),
                        RoleID = roleId
                    };

                }
            }
            catch (Exception exception)
            {
                // Traced under the label GetUserRoll, which differs from the method name.
                LogManager.Trace("JaldeRioWebApi.GetUserRoll", TraceCategoryType.SERVICE_ERROR, exception.ToString());
                return new UserRoleResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exception
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Get the product permission of a user for a module
        /// </summary>
        /// <param name="pwAccountID"></param>
        /// <param name="pwUserID"></param>
        /// <param name="pcModule"></param>
        /// <returns>ProductPermissionResponse</returns>
        public ProductPermissionResponse GetProductPermission(int pwAccountID, int pwUserID, int pcModule)
        {
            try
            {
                // Calls /ProjectCommon/GetProductPermission directly with GET. Headers are null,
                // so no project-id header is added, and nothing project-specific is sent.
                var ErrMsg = string.Empty;



                //Parameters
                Dictionary<string, string> parameters = new Dictionary<string, string>();
                // pwAccountID goes through EncriptInt, while pwUserID and pcModule use plain
                // ToString. The service receives them in that mixed form.
                parameters.Add("pwAccountID", pwAccountID.EncriptInt());
                parameters.Add("pwUserID", pwUserID.ToString());
                parameters.Add("pcModule", pcModule.ToString());

                // The trailing arguments 2, true and ExternalAPIs.CollaborationAPI are identical
                // in every direct call here, so all of them target the same external API.
                using (HttpWebResponse response = new HttpHelper(3, "").InvokeService("/ProjectCommon/GetProductPermission", "GET", null, parameters, null, out ErrMsg, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    //Check error
                    var permission = JsonConvert.DeserializeObject<PackagePermission>(HttpHelper.GetText(response));
                    // Permission is set from the parsed body whatever ErrMsg holds. Only Status
                    // shows whether the service reported an error.
                    return new ProductPermissionResponse
                    {
                        Status = string.IsNullOrEmpty(ErrMsg) ? ResponseStatus.Successful : ResponseStatus.Failed,
                        Error = string.IsNullOrEmpty(ErrMsg) ? null : new Exception(ErrMsg),
                        Permission = permission,
                    };
                }
            }
            catch (Exception exception)
            {
                // A parse failure of the PackagePermission body also arrives here and comes back
                // as Status Failed with that exception.
                LogManager.Trace("JaldeRioWebApi.GetProductPermission", TraceCategoryType.SERVICE_ERROR, exception.ToString());
                return new ProductPermissionResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exception

                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Reopen a RFI that has been closed
        /// </summary>
        /// <param name="objRFIIDpinProjectId">RFIIDpinProjectId</param>
        /// <returns>UpdateResponse</returns>
        public UpdateRFIResponse ReopenRFI(RFIIDpinProjectId objRFIIDpinProjectId)
        {
            try
            {
                // One of the wrappers that take an RFIIDpinProjectId. ReopenRFI, VoidRFI,
                // CloseRFI, RejectRFI and DeleteRFIDraft all forward it unchanged to the method of
                // the same name.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.ReopenRFI(objRFIIDpinProjectId);
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.ReopenRFI", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new UpdateRFIResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Void a RFI
        /// </summary>
        /// <param name="objRFIIDpinProjectId">RFIIDpinProjectId</param>
        /// <returns>UpdateResponse</returns>
        public UpdateRFIResponse VoidRFI(RFIIDpinProjectId objRFIIDpinProjectId)
        {
            try
            {
                // VoidRFI puts no status precondition of its own on the RFI. Whatever rule applies
                // is decided inside RFIWebApi.VoidRFI.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.VoidRFI(objRFIIDpinProjectId);
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.VoidRFI", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new UpdateRFIResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Close a RFI that has been Approved
        /// </summary>
        /// <param name="objRFIIDpinProjectId">RFIIDpinProjectId</param>
        /// <returns>UpdateResponse</returns>
        public UpdateRFIResponse CloseRFI(RFIIDpinProjectId objRFIIDpinProjectId)
        {
            try
            {
                // The summary describes closing an approved RFI. This layer does not check the
                // approved state; it only forwards the identifier object.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.CloseRFI(objRFIIDpinProjectId);
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.CloseRFI", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new UpdateRFIResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Reject a RFI
        /// </summary>
        /// <param name="objRFIIDpinProjectId">RFIIDpinProjectId</param>
        /// <returns>UpdateResponse</returns>
        public UpdateRFIResponse RejectRFI(RFIIDpinProjectId objRFIIDpinProjectId)
        {
            try
            {
                // Same pattern as the other state changes. A rejection that RFIWebApi reports as
                // failed comes back through the return value, not through the catch.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.RejectRFI(objRFIIDpinProjectId);
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.RejectRFI", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new UpdateRFIResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Reassign the RFI
        /// </summary>
        /// <param name="lstRFIRecipient">List of RFIRecipient</param>
        /// <param name="pwContactId"></param>
        /// <param name="pwUserIDForCountUpdate"></param>
        /// <returns>UpdateRFIResponse</returns>
        public UpdateRFIResponse ReassignRFI(List<RFIRecipient> lstRFIRecipient, int pwContactId, int pwUserIDForCountUpdate)
        {
            try
            {
                // The recipient list and both ids are passed through unchanged. Nothing here
                // checks the list for null or empty input.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.ReassignRFI(lstRFIRecipient, pwContactId, pwUserIDForCountUpdate);
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.ReassignRFI", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new UpdateRFIResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Delete Draft
        /// </summary>
        /// <param name="objRFIIDpinProjectId">RFIIDpinProjectId</param> 
        /// <returns>UpdateResponse</returns>
        public UpdateRFIResponse DeleteRFIDraft(RFIIDpinProjectId objRFIIDpinProjectId)
        {
            try
            {
                // Deletion goes through the same RFIIDpinProjectId shape as the state changes, so
                // one identifier object serves all of them.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.DeleteRFIDraft(objRFIIDpinProjectId);
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.DeleteRFIDraft", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new UpdateRFIResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Create RFI attachment
        /// </summary>
        /// <param name="objRFIAttachment">RFIAttachment</param>
        /// <returns>UpdateRFIResponse</returns>
        public UpdateRFIResponse CreateRFIAttachment(RFIAttachment objRFIAttachment)
        {
            try
            {
                // Sends one attachment per call. CreateRFIAttachmentMultiple below takes a whole
                // list in a single call.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.CreateRFIAttachment(objRFIAttachment);
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.CreateRFIAttachment", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new UpdateRFIResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Create RFI attachment against a RFIDetail
        /// </summary>
        /// <param name="ListRFIAttachment">List of RFIAttachment</param>
        /// <returns>UpdateRFIResponse</returns>
        public UpdateRFIResponse CreateRFIAttachmentMultiple(IList<RFIAttachment> ListRFIAttachment)
        {
            try
            {
                // The IList is handed over as is, so the whole list goes through one RFIWebApi
                // call rather than one call per item.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.CreateRFIAttachmentMultiple(ListRFIAttachment);
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.CreateRFIAttachmentMultiple", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new UpdateRFIResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Create RFI response as a message type
        /// </summary>
        /// <param name="objRFIResponse">RFIResponse</param>
        /// <returns>UpdateRFIResponse</returns>
        public UpdateRFIResponse CreateRFIResponseMessage(RFIResponse objRFIResponse)
        {
            try
            {
                // Message and comment responses share the RFIResponse input and the
                // UpdateRFIResponse output. Only the RFIWebApi method called differs.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.CreateRFIResponseMessage(objRFIResponse);
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.CreateRFIResponseMessage", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new UpdateRFIResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Create RFI response as a comment type
        /// </summary>
        /// <param name="objRFIResponse">RFIResponse</param>
        /// <returns>UpdateRFIResponse</returns>
        public UpdateRFIResponse CreateRFIResponseComment(RFIResponse objRFIResponse)
        {
            try
            {
                // Counterpart of CreateRFIResponseMessage that calls CreateRFIResponseComment.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.CreateRFIResponseComment(objRFIResponse);
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.CreateRFIResponseComment", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new UpdateRFIResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Updates the AttachmentCount after creating comment and replying with attachment
        /// </summary>
        /// <param name="pwAccountId"></param>
        /// <param name="PINProjectID"></param>
        /// <param name="nRFIID"></param>
        /// <returns>int</returns>
        public int UpdateAttachmentCountAfterComment(int pwAccountId, int PINProjectID, int nRFIID)
        {
            try
            {
                // Returns the int from RFIWebApi directly. On an exception it returns 0, so a
                // caller cannot tell a failure from a real zero by the value alone.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.UpdateAttachmentCountAfterComment(pwAccountId, PINProjectID, nRFIID);
            }
            catch (Exception exp)
            {
                // Trace entries from this method carry the CreateRFIResponseComment label, so
                // failures here appear under that name in the log.
                LogManager.Trace("JaldeRioWebApi.CreateRFIResponseComment", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return 0;
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Get all the RFIAttachments by RFIDetailID
        /// </summary>
        /// <param name="RFIDetailID"></param>
        /// <returns>GetRFIAttachmentListResponse</returns>
        public GetRFIAttachmentListResponse GetRFIAttachmentListByRFIDetailID(int PWAccountID, int PINProjectID, int RFIDetailID)
        {
            try
            {
                // All three ids are forwarded in the order account, project, detail, which the
                // RFIWebApi method receives positionally.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetRFIAttachmentListByRFIDetailID(PWAccountID, PINProjectID, RFIDetailID);
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.GetRFIAttachmentListByRFIDetailID", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new GetRFIAttachmentListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Get all the Discipline List by PINProjectID
        /// </summary>
        /// <param name="PINProjectID"></param>
        /// <returns>GetRFIDisciplineListResponse</returns>
        public GetRFIDisciplineListResponse GetDisciplineListByPINProjectID(int PWAccountID, int PINProjectID)
        {
            try
            {
                // Forwards the account and project ids. The failure path returns a
                // GetRFIDisciplineListResponse with Status Failed and the exception in Error.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetDisciplineListByPINProjectID(PWAccountID, PINProjectID);
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.GetDisciplineListByPINProjectID", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new GetRFIDisciplineListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Validate DisciplineList
        /// </summary>
        /// <param name="objDisciplineValidation">DisciplineValidation</param>
        /// <returns>GetRFIDisciplineListResponse</returns>
        public GetRFIDisciplineListResponse ValidateDisciplineList(DisciplineValidation objDisciplineValidation)
        {
            try
            {
                // Returns the same response type as GetDisciplineListByPINProjectID, so validation
                // results come back in the shape of a discipline list.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.ValidateDisciplineList(objDisciplineValidation);
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.ValidateDisciplineList", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new GetRFIDisciplineListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                InvokeDisposer();
            }
        }

        /// <summary>
        /// Get all the RFIItem by PINProjectID optionally per page
        /// </summary>
        /// <param name="PWAccountID"></param>
        /// <param name="pinProjectId"></param>
        /// <param name="pageNo">int?</param>
        /// <param name="pageSize">int?</param>
        /// <param name="SortBy">string</param>
        /// <param name="SortOrder">string</param>
        /// <param name="criteria">int</param>
        /// <returns>GetRFIListResponse</returns>
        public GetRFIListResponse GetRFIList(int PWAccountID, int pinProjectId, int? pageNo, int? pageSize, string SortBy = "", string SortOrder = "", int criteria = 0)
        {
            try
            {
                // The defaults give SortBy and SortOrder as empty strings and criteria as 0. All
                // seven values are forwarded unchanged, including null pageNo or pageSize.
                objRFIWebApi = new RFIWebApi(0);
                return objRFIWebApi.GetRFIList(PWAccountID, pinProjectId, pageNo, pageSize, SortBy, SortOrder, criteria);
            }
            catch (Exception exp)
            {
                LogManager.Trace("JaldeRioWebApi.GetRFIList", TraceCategoryType.SERVICE_ERROR, exp.ToString());
                return new GetRFIListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = exp
                };
            }
            finally
            {
                // As in every wrapper, InvokeDisposer runs after the list response, or the failure
                // response, has been produced.
                InvokeDisposer();
            }
        }
        #endregion

        #endregion "More Methods

    }//JaldeRioWebApi class ends here ...
}//JaldeRio.WebApi.sdk namespace ends here ...
