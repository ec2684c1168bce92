/*
 * Wraps the RFI endpoints of a remote web API as blocking calls that return typed result objects.
 * Each public method fills a JSON body, a query-string dictionary or both, plus a header
 * dictionary that usually receives the project-ID headers from addPinProjectIDToHeader, then calls
 * HttpHelper.InvokeService with a path under "/RFI", an HTTP verb and an out error string. Inside
 * a using block the response text is read with HttpHelper.GetText and deserialized with Json.NET
 * into the type that endpoint returns. An empty error string maps to ResponseStatus.Sucess with a
 * null Error, and any other text maps to ResponseStatus.Error with an Exception carrying that
 * text. The calls read no instance field besides the RFIResource constant, and each one builds its
 * own dictionaries and HttpHelper.
 */
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Common;
using JaldeRio.WebApi.sdk.Entities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
namespace JaldeRio.WebApi.sdk
{
    /// <summary>
    /// Internal client for the RFI endpoints. Its methods are grouped into POST-style mutations,
    /// GET-style reads and setting calls, and they all share the same build-request, invoke,
    /// deserialize and map-status sequence.
    /// </summary>
    internal class RFIWebApi
    {
        /// <summary>
        /// Prefix joined to each endpoint name. For example, RFIResource + "/CreateRFI" gives
        /// "/RFI/CreateRFI", which is the relative path handed to InvokeService.
        /// </summary>
        private const string RFIResource = "/RFI";
        private int PINProjectID;

        /// <summary>
        /// The argument is optional, so new RFIWebApi() stores 0.
        /// </summary>
        internal RFIWebApi(int pinProjectID = 0)
        {
            this.PINProjectID = pinProjectID;
        }

        /// <summary>
        /// Adds the three project-ID headers to a dictionary the caller has just created.
        /// Dictionary.Add throws ArgumentException on a repeated key, so this must run at most once
        /// per dictionary, and the caller must not add these keys itself. Body-carrying calls pass
        /// an empty query name. Most GET calls pass the query-string key that carries the same
        /// project ID, for example "pinProjectId", "PINProjectID" or "pid".
        /// </summary>
        private void addPinProjectIDToHeader(Dictionary<string, string> header, string pinprojectidqname, string value)
        {
            // Constant flag header sent on every call that uses this helper.
            header.Add("checkpinprojectid", "1");
            // Sends the project ID as text after passing it through ExtensionClass.Encript, not as
            // the plain number.
            header.Add("pinprojectidxx", ExtensionClass.Encript(value));
            // An empty string here means no query key is named, which is what the JSON-body calls
            // send.
            header.Add("pinprojectidqname", pinprojectidqname);
        }

        #region Post Call

        /// <summary>
        /// Serializes the whole RFIEntity to JSON and posts it to /RFI/CreateRFI, expecting an
        /// RFIIDCollection back. The headers come from item.PINProjectID, so a null item throws
        /// NullReferenceException at that read before any request is sent.
        /// </summary>
        public CreateRFIResponse CreateRFI(RFIEntity item)
        {
            // Initial value only. InvokeService overwrites it through the out argument, and an
            // empty result is what marks success in the mapping below.
            string Error = string.Empty;
            string appJson = JsonConvert.SerializeObject(item);
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", item.PINProjectID.ToString());
            // The using block disposes the HttpWebResponse once the result object is built.
            // GetText has to run inside the block, because disposing the response closes its
            // stream.
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/CreateRFI", "POST", appJson, null, header, out Error))
            {
                // Deserialized before Error is inspected, so objRFIIDCollection holds whatever the
                // body parses to even when Status ends up as Error.
                RFIIDCollection objRFIIDCollection = JsonConvert.DeserializeObject<RFIIDCollection>(HttpHelper.GetText(_HttpResponse));
                // Worked mapping: an empty Error gives Status Sucess and Error null. An Error of
                // "bad request" gives Status Error and an Exception whose Message is "bad
                // request". Most methods below repeat this exact pair of conditionals.
                return new CreateRFIResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    objRFIIDCollection = objRFIIDCollection
                };
            }
        }

        /// <summary>
        /// Same request shape as CreateRFI, aimed at /RFI/CreateRFIAsDraft. It also answers with an
        /// RFIIDCollection, wrapped in the same CreateRFIResponse type.
        /// </summary>
        public CreateRFIResponse CreateRFIAsDraft(RFIEntity item)
        {
            string Error = string.Empty;
            string appJson = JsonConvert.SerializeObject(item);
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", item.PINProjectID.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/CreateRFIAsDraft", "POST", appJson, null, header, out Error))
            {
                RFIIDCollection objRFIIDCollection = JsonConvert.DeserializeObject<RFIIDCollection>(HttpHelper.GetText(_HttpResponse));
                return new CreateRFIResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    objRFIIDCollection = objRFIIDCollection
                };
            }
        }

        /// <summary>
        /// Posts the full RFIEntity to /RFI/UpdateRFIAsDraft. Unlike the create calls, the body is
        /// expected to be a bare JSON integer, not an object.
        /// </summary>
        public UpdateRFIResponse UpdateRFIAsDraft(RFIEntity item)
        {
            string Error = string.Empty;
            string appJson = JsonConvert.SerializeObject(item);
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", item.PINProjectID.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/UpdateRFIAsDraft", "POST", appJson, null, header, out Error))
            {
                // A body that is not valid JSON for an int makes DeserializeObject<int> throw, so
                // the status mapping below is never reached in that case.
                int success = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(_HttpResponse));
                // Success passes the endpoint's integer through unchanged. This class does not
                // interpret its value.
                return new UpdateRFIResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    Success = success
                };
            }
        }

        /// <summary>
        /// Posts the RFIEntity to /RFI/UpdateDraftToRFI. Apart from the endpoint name, it is
        /// identical to UpdateRFIAsDraft, including the int result placed in Success.
        /// </summary>
        public UpdateRFIResponse UpdateDraftToRFI(RFIEntity item)
        {
            string Error = string.Empty;
            string appJson = JsonConvert.SerializeObject(item);
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", item.PINProjectID.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/UpdateDraftToRFI", "POST", appJson, null, header, out Error))
            {
                int success = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(_HttpResponse));
                return new UpdateRFIResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    Success = success
                };
            }
        }

        /// <summary>
        /// Sends an RFIDetail instead of an RFIEntity, and takes the header project ID from
        /// objRFIDetail.PINProjectID. The integer result lands in UpdateRFIResponse.Success.
        /// </summary>
        public UpdateRFIResponse ForwardRFI(RFIDetail objRFIDetail)
        {
            string Error = string.Empty;
            string appJson = JsonConvert.SerializeObject(objRFIDetail);
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", objRFIDetail.PINProjectID.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/ForwardRFI", "POST", appJson, null, header, out Error))
            {
                int success = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(_HttpResponse));
                return new UpdateRFIResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    Success = success
                };
            }
        }
        /// <summary>
        /// A POST with no JSON body: both arguments travel in the query string. The same
        /// pinProjectId is also passed to the header helper with an empty query name. The
        /// endpoint's integer reply is returned in Success.
        /// </summary>
        public UpdateRFIResponse GetRecipientRoll(int userId, int pinProjectId)
        {
            string Error = string.Empty;
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("userId", userId.ToString());
            querystring.Add("pinProjectId", pinProjectId.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", pinProjectId.ToString());
            // Passes null for the body and the query dictionary for parameters, the reverse of the
            // JSON-body calls such as CreateRFI.
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/GetRecipientRoll", "POST", null, querystring, header, out Error))
            {
                // The reply is read as one integer, so a single numeric value is all the caller
                // gets back from this call.
                int success = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(_HttpResponse));
                return new UpdateRFIResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    Success = success
                };
            }
        }

        /// <summary>
        /// Posts an RFIIDpinProjectId to /RFI/ReopenRFI. This method and VoidRFI, CloseRFI,
        /// RejectRFI and DeleteRFIDraft share this argument type and differ only in the endpoint
        /// name.
        /// </summary>
        public UpdateRFIResponse ReopenRFI(RFIIDpinProjectId objRFIIDpinProjectId)
        {
            string Error = string.Empty;
            string appJson = JsonConvert.SerializeObject(objRFIIDpinProjectId);
            Dictionary<string, string> header = new Dictionary<string, string>();
            // The header value comes from the same object that forms the body, so the body and the
            // headers always name the same project.
            addPinProjectIDToHeader(header, "", objRFIIDpinProjectId.PINProjectID.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/ReopenRFI", "POST", appJson, null, header, out Error))
            {
                int success = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(_HttpResponse));
                return new UpdateRFIResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    Success = success
                };
            }
        }

        /// <summary>
        /// Posts the RFIIDpinProjectId to /RFI/VoidRFI and returns the endpoint's integer in
        /// Success, with the usual status mapping.
        /// </summary>
        public UpdateRFIResponse VoidRFI(RFIIDpinProjectId objRFIIDpinProjectId)
        {
            string Error = string.Empty;
            string appJson = JsonConvert.SerializeObject(objRFIIDpinProjectId);
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", objRFIIDpinProjectId.PINProjectID.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/VoidRFI", "POST", appJson, null, header, out Error))
            {
                int success = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(_HttpResponse));
                return new UpdateRFIResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    Success = success
                };
            }
        }

        /// <summary>
        /// Posts the RFIIDpinProjectId to /RFI/CloseRFI. The request and result handling match
        /// ReopenRFI step for step.
        /// </summary>
        public UpdateRFIResponse CloseRFI(RFIIDpinProjectId objRFIIDpinProjectId)
        {
            string Error = string.Empty;
            string appJson = JsonConvert.SerializeObject(objRFIIDpinProjectId);
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", objRFIIDpinProjectId.PINProjectID.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/CloseRFI", "POST", appJson, null, header, out Error))
            {
                int success = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(_HttpResponse));
                return new UpdateRFIResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    Success = success
                };
            }
        }

        /// <summary>
        /// Posts the RFIIDpinProjectId to /RFI/RejectRFI. Success carries the integer reply, and
        /// Status and Error reflect only the transport error string.
        /// </summary>
        public UpdateRFIResponse RejectRFI(RFIIDpinProjectId objRFIIDpinProjectId)
        {
            string Error = string.Empty;
            string appJson = JsonConvert.SerializeObject(objRFIIDpinProjectId);
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", objRFIIDpinProjectId.PINProjectID.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/RejectRFI", "POST", appJson, null, header, out Error))
            {
                int success = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(_HttpResponse));
                return new UpdateRFIResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    Success = success
                };
            }
        }

        /// <summary>
        /// Serializes the whole recipient list as a JSON array body, while the two extra IDs go in
        /// the query string. The server answers with a full UpdateRFIResponse object rather than a
        /// bare int.
        /// </summary>
        public UpdateRFIResponse ReassignRFI(List<RFIRecipient> lstRFIRecipient, int pwContactId, int pwUserIDForCountUpdate)
        {
            string Error = string.Empty;
            string appJson = JsonConvert.SerializeObject(lstRFIRecipient);
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("pwContactId", pwContactId.ToString());
            querystring.Add("pwUserIDForCountUpdate", pwUserIDForCountUpdate.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            // Only the first recipient's PINProjectID reaches the headers, and the other entries
            // are not compared with it. An empty list throws ArgumentOutOfRangeException here, and
            // a null list throws NullReferenceException, both before any request is made.
            addPinProjectIDToHeader(header, "", lstRFIRecipient[0].PINProjectID.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/ReassignRFI", "POST", appJson, querystring, header, out Error))
            {
                // The whole response object comes from the body, so fields such as Success keep
                // whatever the server sent.
                var objUpdateRFIResponse = JsonConvert.DeserializeObject<UpdateRFIResponse>(HttpHelper.GetText(_HttpResponse));
                // Error and Status are then overwritten from the local error string, so any Status
                // or Error values present in the body are replaced.
                objUpdateRFIResponse.Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error);
                objUpdateRFIResponse.Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error;
                return objUpdateRFIResponse;
            }
        }

        /// <summary>
        /// Posts the RFIIDpinProjectId to /RFI/DeleteRFIDraft. Here the headers are built before
        /// the body is serialized; the two steps are independent, so the order has no effect.
        /// </summary>
        public UpdateRFIResponse DeleteRFIDraft(RFIIDpinProjectId objRFIIDpinProjectId)
        {

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", objRFIIDpinProjectId.PINProjectID.ToString());
            string Error = string.Empty;
            string appJson = JsonConvert.SerializeObject(objRFIIDpinProjectId);
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/DeleteRFIDraft", "POST", appJson, null, header, out Error))
            {
                int success = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(_HttpResponse));
                return new UpdateRFIResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    Success = success
                };
            }
        }
        /// <summary>
        /// Posts a single RFIAttachment, with the header project ID taken from that attachment, and
        /// returns the integer reply in Success.
        /// </summary>
        public UpdateRFIResponse CreateRFIAttachment(RFIAttachment objRFIAttachment)
        {
            string Error = string.Empty;
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", objRFIAttachment.PINProjectID.ToString());
            string appJson = JsonConvert.SerializeObject(objRFIAttachment);
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/CreateRFIAttachment", "POST", appJson, null, header, out Error))
            {
                int success = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(_HttpResponse));
                return new UpdateRFIResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    Success = success
                };
            }
        }
        /// <summary>
        /// Posts every attachment in one JSON array to /RFI/CreateRFIAttachmentMultiple, and reads
        /// back one integer for the whole batch.
        /// </summary>
        public UpdateRFIResponse CreateRFIAttachmentMultiple(IList<RFIAttachment> ListRFIAttachment)
        {
            string Error = string.Empty;
            Dictionary<string, string> header = new Dictionary<string, string>();
            // The headers use the first element's PINProjectID only, so an empty list throws on
            // this index before serialization or sending.
            addPinProjectIDToHeader(header, "", ListRFIAttachment[0].PINProjectID.ToString());
            string appJson = JsonConvert.SerializeObject(ListRFIAttachment);
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/CreateRFIAttachmentMultiple", "POST", appJson, null, header, out Error))
            {
                int success = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(_HttpResponse));
                return new UpdateRFIResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    Success = success
                };
            }
        }
        /// <summary>
        /// Posts an RFIResponse and, like ReassignRFI, deserializes a complete UpdateRFIResponse
        /// from the body before replacing its Error and Status with the locally mapped values.
        /// </summary>
        public UpdateRFIResponse CreateRFIResponseMessage(RFIResponse objRFIResponse)
        {
            string Error = string.Empty;
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", objRFIResponse.PINProjectID.ToString());
            string appJson = JsonConvert.SerializeObject(objRFIResponse);
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/CreateRFIResponseMessage", "POST", appJson, null, header, out Error))
            {
                var objUpdateRFIResponse = JsonConvert.DeserializeObject<UpdateRFIResponse>(HttpHelper.GetText(_HttpResponse));
                objUpdateRFIResponse.Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error);
                objUpdateRFIResponse.Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error;
                return objUpdateRFIResponse;
            }
        }
        /// <summary>
        /// Same as CreateRFIResponseMessage except for the endpoint, /RFI/CreateRFIResponseComment.
        /// The returned object again keeps server fields other than Error and Status.
        /// </summary>
        public UpdateRFIResponse CreateRFIResponseComment(RFIResponse objRFIResponse)
        {
            string Error = string.Empty;
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", objRFIResponse.PINProjectID.ToString());
            string appJson = JsonConvert.SerializeObject(objRFIResponse);
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/CreateRFIResponseComment", "POST", appJson, null, header, out Error))
            {
                var objUpdateRFIResponse = JsonConvert.DeserializeObject<UpdateRFIResponse>(HttpHelper.GetText(_HttpResponse));
                objUpdateRFIResponse.Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error);
                objUpdateRFIResponse.Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error;
                return objUpdateRFIResponse;
            }
        }
        /// <summary>
        /// A GET whose three integers all go in the query string. Unlike the other calls, it
        /// returns the bare integer from the body rather than a response object carrying Status and
        /// Error.
        /// </summary>
        public int UpdateAttachmentCountAfterComment(int pwAccountId, int PINProjectID, int nRFIID)
        {
            string Error = string.Empty;
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("pwAccountId", pwAccountId.ToString());
            querystring.Add("rfiPINProjectID", PINProjectID.ToString());
            querystring.Add("nRFIID", nRFIID.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", PINProjectID.ToString());
            // The Error string is filled by InvokeService but not used after this call, since only
            // the deserialized integer is returned.
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/UpdateAttachmentCountAfterComment", "GET", null, querystring, header, out Error))
            {
                int success = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(_HttpResponse));
                return success;
            }
        }
        #endregion

        #region Get Call

        /// <summary>
        /// GET with account, project and detail IDs in the query string. The header helper names
        /// "PINProjectID", the same key that carries the project ID in the query.
        /// </summary>
        public GetRFIAttachmentListResponse GetRFIAttachmentListByRFIDetailID(int PWAccountID, int PINProjectID, int RFIDetailID)
        {
            string Error = string.Empty;
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("PWAccountID", PWAccountID.ToString());
            querystring.Add("PINProjectID", PINProjectID.ToString());
            querystring.Add("RFIDetailID", RFIDetailID.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "PINProjectID", PINProjectID.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/GetRFIAttachmentListByRFIDetailID", "GET", null, querystring, header, out Error))
            {
                // A JSON array body becomes a List<RFIAttachment>. A body of null leaves the list
                // null, and that is passed on as is.
                List<RFIAttachment> ListRFIAttachment = JsonConvert.DeserializeObject<List<RFIAttachment>>(HttpHelper.GetText(_HttpResponse));

                return new GetRFIAttachmentListResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    ListRFIAttachment = ListRFIAttachment,
                };

            }
        }

        /// <summary>
        /// GET that returns the discipline names for one project as a JSON array of strings.
        /// Account and project IDs are sent as query parameters.
        /// </summary>
        public GetRFIDisciplineListResponse GetDisciplineListByPINProjectID(int PWAccountID, int PINProjectID)
        {
            string Error = string.Empty;
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("PWAccountID", PWAccountID.ToString());
            querystring.Add("PINProjectID", PINProjectID.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "PINProjectID", PINProjectID.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/GetDisciplineListByPINProjectID", "GET", null, querystring, header, out Error))
            {
                List<string> ListRFIDiscipline = JsonConvert.DeserializeObject<List<string>>(HttpHelper.GetText(_HttpResponse));

                return new GetRFIDisciplineListResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    ListRFIDiscipline = ListRFIDiscipline,
                };

            }
        }

        /// <summary>
        /// POSTs a DisciplineValidation object and reads back a list of strings, reusing the
        /// response type of GetDisciplineListByPINProjectID.
        /// </summary>
        public GetRFIDisciplineListResponse ValidateDisciplineList(DisciplineValidation objDisciplineValidation)
        {
            string Error = string.Empty;
            string appJson = JsonConvert.SerializeObject(objDisciplineValidation);
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", objDisciplineValidation.PINProjectID.ToString());
            // The header project ID comes from the validation object, with an empty query name,
            // because the data travels in the body, not the query string.
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/ValidateDisciplineList", "POST", appJson, null, header, out Error))
            {
                List<string> ListRFIDiscipline = JsonConvert.DeserializeObject<List<string>>(HttpHelper.GetText(_HttpResponse));

                return new GetRFIDisciplineListResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    ListRFIDiscipline = ListRFIDiscipline,
                };

            }
        }

        /// <summary>
        /// GET keyed by four IDs in the query string. It returns one RFIData object wrapped in
        /// GetRFIResponse, the same wrapper that GetRFIDetailByRFIDetailID uses.
        /// </summary>
        public GetRFIResponse GetRFIDataByRFIDetailID(int PWAccountID, int pinProjectId, int RFIID, int RFIDetailID)
        {
            string Error = string.Empty;
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("PWAccountID", PWAccountID.ToString());
            querystring.Add("PINProjectID", pinProjectId.ToString());
            querystring.Add("RFIID", RFIID.ToString());
            querystring.Add("RFIDetailID", RFIDetailID.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "PINProjectID", pinProjectId.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/GetRFIDataByRFIDetailID", "GET", null, querystring, header, out Error))
            {
                RFIData objRFIData = JsonConvert.DeserializeObject<RFIData>(HttpHelper.GetText(_HttpResponse));

                return new GetRFIResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    objRFIData = objRFIData
                };

            }
        }


        /// <summary>
        /// Sends the IDs and criteria in the query string, but paging and sorting as request
        /// headers: Page, PerPage, SortBy and SortOrder. A null page value or an empty sort string
        /// simply omits that header. The response headers are turned into a PageRange next to the
        /// RFIElement array.
        /// </summary>
        public GetRFIListResponse GetRFIList(int PWAccountID, int pinProjectId, int? pageNo, int? pageSize, string SortBy = "", string SortOrder = "", int criteria = 0)
        {

            string Error = string.Empty;
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("PWAccountID", PWAccountID.ToString());
            querystring.Add("pinProjectId", pinProjectId.ToString());
            querystring.Add("criteria", criteria.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            // For a non-null int?, ToString gives the plain number, for example pageNo 2 becomes
            // header Page "2".
            if (pageNo != null)
                header.Add("Page", pageNo.ToString());
            if (pageSize != null)
                header.Add("PerPage", pageSize.ToString());
            if (!string.IsNullOrEmpty(SortBy))
            {
                // Enum.Parse accepts a GetRFIlistSortBy member name, case-sensitive, or a numeric
                // string. Any other text throws ArgumentException before the request is sent. The
                // header carries the member's integer value, not its name.
                GetRFIlistSortBy enSortBy = (GetRFIlistSortBy)Enum.Parse(typeof(GetRFIlistSortBy), SortBy);
                header.Add("SortBy", ((int)enSortBy).ToString());
            }
            if (!string.IsNullOrEmpty(SortOrder))
            {
                // SortOrder is forwarded verbatim, with no parsing or validation, unlike SortBy.
                header.Add("SortOrder", SortOrder.ToString());
            }
            // Added after the paging and sort headers. Their keys are all distinct, so the Add
            // calls cannot collide.
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/GetRFIList", "GET", null, querystring, header, out Error))
            {
                // The list body is read as an array of RFIElement and returned unchanged in
                // RFIList.
                RFIElement[] ListRFI = JsonConvert.DeserializeObject<RFIElement[]>(HttpHelper.GetText(_HttpResponse));
                // PageRange is built from the response headers. Previous-Page, Next-Page and
                // Max-Page feed Previous, Next and Last through int.Parse, and a missing or empty
                // header gives -1. For example, Next-Page "4" with no Previous-Page gives Next 4
                // and Previous -1. When Error is set, all three are -1 and ContentRange is empty.
                // A non-numeric header makes int.Parse throw FormatException.
                return new GetRFIListResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    PageRange = new PageRange()
                    {
                        Previous = string.IsNullOrEmpty(Error) ? string.IsNullOrEmpty(_HttpResponse.Headers["Previous-Page"]) ? -1 : int.Parse(_HttpResponse.Headers["Previous-Page"]) : -1,
                        Next = string.IsNullOrEmpty(Error) ? string.IsNullOrEmpty(_HttpResponse.Headers["Next-Page"]) ? -1 : int.Parse(_HttpResponse.Headers["Next-Page"]) : -1,
                        Last = string.IsNullOrEmpty(Error) ? string.IsNullOrEmpty(_HttpResponse.Headers["Max-Page"]) ? -1 : int.Parse(_HttpResponse.Headers["Max-Page"]) : -1,
                        ContentRange = string.IsNullOrEmpty(Error) ? string.IsNullOrEmpty(_HttpResponse.Headers["Content-Range"]) ? string.Empty : _HttpResponse.Headers["Content-Range"] : string.Empty
                    }
                    ,
                    RFIList = ListRFI
                };

            }
        }



        /// <summary>
        /// GET using the short query key "pid" for the project. The same name is given to the
        /// header helper, so the query key and the header query name match.
        /// </summary>
        public GetRFIResponse GetRFIDetailByRFIDetailID(int rfiDetailId, int pid)
        {
            string Error = string.Empty;
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("rfiDetailId", rfiDetailId.ToString());
            querystring.Add("pid", pid.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pid", pid.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/GetRFIDetailByRFIDetailID", "GET", null, querystring, header, out Error))
            {
                // Parsed into the same RFIData type as GetRFIDataByRFIDetailID, and wrapped the
                // same way.
                RFIData objRFIData = JsonConvert.DeserializeObject<RFIData>(HttpHelper.GetText(_HttpResponse));

                return new GetRFIResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    objRFIData = objRFIData
                };

            }

        }


        /// <summary>
        /// Queries /RFI/GetImportExportInfo with the import/export log ID, and reports the stored
        /// file name and status as an ExportLogResponse. This method never sets a Status field; the
        /// caller learns of failure only through Error.
        /// </summary>
        public ExportLogResponse GetImportExportRFIListStatus(int PWAccountID, int pinProjectId, int ImportExportLogId)
        {
            string Error = string.Empty;
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("PWAccountID", "0");
            querystring.Add("pinProjectId", "0");
            querystring.Add("importExportId", ImportExportLogId.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());

            // Starts null and stays null whenever Error is non-empty, which selects the first of
            // the two returns below.
            ImportExportEntity exportEntity = null;

            using (var _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/GetImportExportInfo", "GET", null, querystring, header, out Error))
            {
                // The body is read and deserialized only when no error was reported.
                if (string.IsNullOrEmpty(Error))
                {
                    var _jsonresult = HttpHelper.GetText(_HttpResponse);
                    exportEntity = JsonConvert.DeserializeObject<ImportExportEntity>(_jsonresult);
                }

                // Written on every call, successful or not, with the current local time as its
                // only detail.
                LogManager.Trace("SDK:JaldeRioWebApi ExportRFIList", TraceCategoryType.Debug, new string[] { "Time:" + DateTime.Now.ToString() });

                // Reached when a call fails, or when a successful body deserializes to null, for
                // example the JSON literal null. Only Error is set, so URL and ExportStatus keep
                // their defaults.
                if (exportEntity == null)
                {
                    return new ExportLogResponse()
                    {
                        Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    };
                }

                // URL is taken from the entity's OriginalFileName and ExportStatus from its
                // Status. Error is null on this path, because an entity exists only after a
                // successful call.
                return new ExportLogResponse()
                {
                    URL = exportEntity.OriginalFileName,
                    ExportStatus = exportEntity.Status,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                };
            }

        }

        /// <summary>
        /// GET that asks the server for an export of the filtered RFI list. The export location
        /// comes back as a JSON string body.
        /// </summary>
        public ExportProjectResponse ExportRFIList(int PWAccountID, int pinProjectId, int criteria, int sortOrder = 0)
        {
            string Error = string.Empty;
            // Stays empty when the call reports an error, because the body is then never read.
            string URL = "";
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("PWAccountID", PWAccountID.ToString());
            querystring.Add("pinProjectId", pinProjectId.ToString());
            querystring.Add("criteria", criteria.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());
            // This method always sends SortBy "1", and only the sort order can be chosen by the
            // caller, defaulting to "0".
            header.Add("SortBy", "1");
            header.Add("SortOrder", sortOrder.ToString());

            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/ExportRFIList", "GET", null, querystring, header, out Error))
            {
                if (string.IsNullOrEmpty(Error))
                {
                    var _jsonresult = HttpHelper.GetText(_HttpResponse);
                    // The body is a JSON string, so the quoted text is unwrapped into a plain
                    // string.
                    URL = JsonConvert.DeserializeObject<string>(_jsonresult);
                }
                return new ExportProjectResponse()
                {
                    URL = URL,
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                };
            }

        }
        /// <summary>
        /// GET that returns the data for one RFI detail as an RFIDataforPDF. Status and Error are
        /// mapped in the usual way, and the parsed data is returned in RFIforPDF.
        /// </summary>
        public ExportPDFProjectResponse ExportToPDF(int PWAccountID, int pinProjectId, int RFIDetailID)
        {
            string Error = string.Empty;
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("PWAccountID", PWAccountID.ToString());
            querystring.Add("pinProjectId", pinProjectId.ToString());
            querystring.Add("RFIDetailID", RFIDetailID.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());

            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/ExportToPDF", "GET", null, querystring, header, out Error))
            {
                RFIDataforPDF rfiforpdf = JsonConvert.DeserializeObject<RFIDataforPDF>(HttpHelper.GetText(_HttpResponse));
                if (!string.IsNullOrEmpty(Error))
                {
                    var _jsonresult = HttpHelper.GetText(_HttpResponse);
                    string URL = JsonConvert.DeserializeObject<string>(_jsonresult);
                }
                return new ExportPDFProjectResponse()
                {
                    RFIforPDF = rfiforpdf,
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                };
            }

        }
        /// <summary>
        /// Posts a minimal RFIEntity, with the project ID only in the query string. The result
        /// carries just Status and Error, with no data from the body.
        /// </summary>
        public UpdateRFIResponse UpdateRFISubject(int pinProjectId, int RFIDetailID, string RFISubject)
        {
            string Error = string.Empty;
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("pinProjectId", pinProjectId.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            // A fresh RFIEntity carries the two values to change. Its RFIID property receives the
            // RFIDetailID argument, and every other property is serialized with whatever a new
            // RFIEntity holds.
            RFIEntity rfiForSubject = new RFIEntity();
            rfiForSubject.RFIID = RFIDetailID;
            rfiForSubject.Subject = RFISubject;
            string appJson = JsonConvert.SerializeObject(rfiForSubject);

            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/UpdateRFISubject", "POST", appJson, querystring, header, out Error))
            {
                RFIDataforPDF rfiforpdf = JsonConvert.DeserializeObject<RFIDataforPDF>(HttpHelper.GetText(_HttpResponse));
                if (!string.IsNullOrEmpty(Error))
                {
                    var _jsonresult = HttpHelper.GetText(_HttpResponse);
                    string URL = JsonConvert.DeserializeObject<string>(_jsonresult);
                }
                return new UpdateRFIResponse()
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                };
            }
        }

        /// <summary>
        /// GET to /RFI/Delete with the project and RFI identifiers in the query string; the
        /// RFIDetailID argument is sent under the key "rfiId". Only Status and Error are returned.
        /// </summary>
        public UpdateRFIResponse DeleteRFI(int PWAccountID, int pinProjectId, int RFIDetailID)
        {
            string Error = string.Empty;
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("pinProjectId", pinProjectId.ToString());
            querystring.Add("rfiId", RFIDetailID.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/Delete", "GET", null, querystring, header, out Error))
            {
                RFIDataforPDF rfiforpdf = JsonConvert.DeserializeObject<RFIDataforPDF>(HttpHelper.GetText(_HttpResponse));
                if (!string.IsNullOrEmpty(Error))
                {
                    var _jsonresult = HttpHelper.GetText(_HttpResponse);
                    string URL = JsonConvert.DeserializeObject<string>(_jsonresult);
                }
                return new UpdateRFIResponse()
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                };
            }
        }





        #endregion

        #region Setting Call

        /// <summary>
        /// Posts a new RFISetting and reads back a bare integer, which is returned as RFISettingID.
        /// </summary>
        public CreateRFISettingResponse CreateRFISetting(RFISetting item)
        {
            string Error = string.Empty;
            string appJson = JsonConvert.SerializeObject(item);
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", item.PINProjectID.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/CreateRFISetting", "POST", appJson, null, header, out Error))
            {
                // The integer body is taken as the setting's identifier; a non-integer body makes
                // deserialization throw before the mapping.
                int RFISettingID = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(_HttpResponse));
                return new CreateRFISettingResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    RFISettingID = RFISettingID
                };
            }
        }

        /// <summary>
        /// Posts the full RFISetting to update an existing setting, and returns the endpoint's
        /// integer in Success.
        /// </summary>
        public UpdateRFIResponse UpdateRFISettingByRFISettingID(RFISetting item)
        {
            string Error = string.Empty;
            string appJson = JsonConvert.SerializeObject(item);
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "", item.PINProjectID.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/UpdateRFISettingByRFISettingID", "POST", appJson, null, header, out Error))
            {
                int success = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(_HttpResponse));
                return new UpdateRFIResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    Success = success
                };
            }
        }




        /// <summary>
        /// GET for a single RFISetting by account and project. A JSON null body gives a null
        /// ObjRFISetting, even though Status is Sucess.
        /// </summary>
        public GetRFISettingResponse GetRFISettingByPINProjectID(int PWAccountID, int PINProjectID)
        {
            string Error = string.Empty;
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("PWAccountID", PWAccountID.ToString());
            querystring.Add("PINProjectID", PINProjectID.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "PINProjectID", PINProjectID.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/GetRFISettingByPINProjectID", "GET", null, querystring, header, out Error))
            {
                RFISetting objRFISetting = JsonConvert.DeserializeObject<RFISetting>(HttpHelper.GetText(_HttpResponse));

                return new GetRFISettingResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    ObjRFISetting = objRFISetting
                };

            }
        }

        /// <summary>
        /// GET for an RFI's history entries, which are returned as an RFIHistory array in the order
        /// the server sent them.
        /// </summary>
        public GetRFIHistoryResponse GetRFIHistory(int PWAccountID, int pinProjectId, int RFIID)
        {
            string Error = string.Empty;
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("PWAccountID", PWAccountID.ToString());
            querystring.Add("pinProjectId", pinProjectId.ToString());
            querystring.Add("RFIID", RFIID.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/GetRFIHistory", "GET", null, querystring, header, out Error))
            {
                RFIHistory[] LstRFIHistory = JsonConvert.DeserializeObject<RFIHistory[]>(HttpHelper.GetText(_HttpResponse));
                return new GetRFIHistoryResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    RFIHistoryList = LstRFIHistory,
                };

            }
        }

        /// <summary>
        /// GET for the answers attached to one RFI detail. The list is reordered on the client
        /// before it is returned.
        /// </summary>
        public GetRFIResponseResponse GetRFIAnswerListByRFIDetailID(int PWAccountID, int pinProjectId, int RFIDetailID, int RFIID)
        {
            string Error = string.Empty;
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("PWAccountID", PWAccountID.ToString());
            querystring.Add("pinProjectId", pinProjectId.ToString());
            querystring.Add("RFIDetailID", RFIDetailID.ToString());
            querystring.Add("RFIID", RFIID.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/GetRFIAnswerListByRFIDetailID", "GET", null, querystring, header, out Error))
            {
                List<RFIResponse> lstRFIResponse = JsonConvert.DeserializeObject<List<RFIResponse>>(HttpHelper.GetText(_HttpResponse));
                // Null and empty lists pass through untouched. Otherwise the list is ordered
                // newest ResponseDate first: responses dated A < B < C that arrive as A, C, B come
                // back as C, B, A. OrderByDescending is stable, so entries with equal dates keep
                // the server's order.
                if (lstRFIResponse != null && lstRFIResponse.Count() > 0)
                    lstRFIResponse = lstRFIResponse.OrderByDescending(x => x.ResponseDate).ToList();

                return new GetRFIResponseResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    RFIResponseList = lstRFIResponse,
                };

            }
        }

        /// <summary>
        /// GET that returns every RFISetting for a project as a list, unlike
        /// GetRFISettingByPINProjectID, which returns one setting.
        /// </summary>
        public GetRFISettingResponseList GetRFISettingByListPINProjectID(int PWAccountID, int PINProjectID)
        {
            string Error = string.Empty;
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("PWAccountID", PWAccountID.ToString());
            querystring.Add("PINProjectID", PINProjectID.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "PINProjectID", PINProjectID.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/GetRFISettingByListPINProjectID", "GET", null, querystring, header, out Error))
            {
                IList<RFISetting> objRFISetting = JsonConvert.DeserializeObject<IList<RFISetting>>(HttpHelper.GetText(_HttpResponse));

                return new GetRFISettingResponseList
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    ListRFISetting = objRFISetting
                };

            }
        }

        /// <summary>
        /// The method name differs from the endpoint it calls,
        /// /RFI/GetRFISettingByPWAccountIDAndPCModuleIDList, and the results are filtered by
        /// account, project and module ID.
        /// </summary>
        public GetRFISettingPWAccountIDAndPCModuleIDResponseList GetRFISettingListByPWAccountIDAndPCModuleID(int PWAccountID, int pinProjectId, int PCModuleID)
        {
            string Error = string.Empty;
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("PWAccountID", PWAccountID.ToString());
            querystring.Add("pinProjectId", pinProjectId.ToString());
            querystring.Add("PCModuleID", PCModuleID.ToString());

            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/GetRFISettingByPWAccountIDAndPCModuleIDList", "GET", null, querystring, header, out Error))
            {
                IList<RFISetting> objRFISetting = JsonConvert.DeserializeObject<IList<RFISetting>>(HttpHelper.GetText(_HttpResponse));

                return new GetRFISettingPWAccountIDAndPCModuleIDResponseList
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                    ListRFISetting = objRFISetting
                };

            }
        }

        /// <summary>
        /// GET that passes four integers, including ModeOfOperation, through the query string and
        /// returns only the mapped Status and Error.
        /// </summary>
        public CommonResponse UpdateProjectRFICount(int RFIId, int pinProjectId, int assigneePwUserId, int ModeOfOperation)
        {
            string Error = string.Empty;
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("RFIId", RFIId.ToString());
            querystring.Add("pinProjectId", pinProjectId.ToString());
            querystring.Add("assigneePwUserId", assigneePwUserId.ToString());
            querystring.Add("ModeOfOperation", ModeOfOperation.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());
            // The response body is never read. The using block only disposes the response, so the
            // outcome depends entirely on the Error string.
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/UpdateProjectRFICount", "GET", null, querystring, header, out Error))
            {

                return new CommonResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                };

            }
        }

        /// <summary>
        /// GET whose status argument travels under the query key "x". fromCancel, which defaults to
        /// 0, is sent as a header instead of a query parameter.
        /// </summary>
        public CommonResponse ActivateRFIPostUpload(int RFIId, int status, int pinProjectId, int fromCancel = 0)
        {
            string Error = string.Empty;
            Dictionary<string, string> querystring = new Dictionary<string, string>();
            querystring.Add("pinProjectId", pinProjectId.ToString());
            querystring.Add("RFIId", RFIId.ToString());
            querystring.Add("x", status.ToString());
            Dictionary<string, string> header = new Dictionary<string, string>();
            // Added before the project-ID headers. Its key differs from theirs, so the later Add
            // calls do not collide.
            header.Add("fromCancel", fromCancel.ToString());
            addPinProjectIDToHeader(header, "pinProjectId", pinProjectId.ToString());
            using (HttpWebResponse _HttpResponse = new HttpHelper(3).InvokeService(RFIResource + "/ActivateRFIPostUpload", "GET", null, querystring, header, out Error))
            {

                return new CommonResponse
                {
                    Status = string.IsNullOrEmpty(Error) ? ResponseStatus.Sucess : ResponseStatus.Error,
                    Error = string.IsNullOrEmpty(Error) ? null : new Exception(Error),
                };

            }
        }
        #endregion

    }
}
