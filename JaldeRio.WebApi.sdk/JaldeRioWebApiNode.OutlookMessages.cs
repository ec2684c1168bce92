/*
 * Calls the collaboration web API for project documents, stored Outlook messages, zip downloads
 * and account share policies. Each method builds a query-parameter dictionary, and often a header
 * dictionary, and sends them through a new HttpHelper against PWCollaborateAPIURL. It then
 * deserializes the response body with Newtonsoft.Json and wraps the result in a response object.
 * Most methods set Status and Error from the errorMessage out value of InvokeService rather than
 * from the HTTP status code. Several methods read the project id from the shared _pinprojectid
 * field, so that field must hold the intended project before they run. Most methods catch and log
 * exceptions through LogManager.Trace, and most call InvokeDisposer in a finally block; methods
 * without a try block let exceptions from the call or from deserialization reach the caller.
 */
using System;
using System.Collections.Generic;
using Cyvaro.FrameWork.LogManagement;
using JaldeRio.WebApi.sdk.Entities;
using CustomWorkflow.Model;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Net;
using Alphaleonis.Win32.Filesystem;
using WebClient_Impl;
using JaldeRio.WebApi.sdk.HttpClient;


namespace JaldeRio.WebApi.sdk
{
    public partial class JaldeRioWebApiNode : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
    {
		/// <summary>
		/// Sends a document revision id, its version-control status and a password for a
		/// password-protected document, and returns the server's processing result. It returns null
		/// when anything throws, after logging the exception.
		/// </summary>
		public DocumentPasswordProcessInfoReturnObject ProcessPasswordProtectedDocument(int docRevId, VCStatusType docVCStatus, string docPassword, int pinProjectId)
		{
			// Stays null unless deserialization completes, so null is the failure signal for
			// callers.
			DocumentPasswordProcessInfoReturnObject obj = null;
			try
			{
				// Filled by InvokeService but never inspected here, so an error reported that way
				// does not by itself make the method return null.
				string errString;
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("docRevId", docRevId.ToString());
				// The enum is cast to int before conversion, so the numeric value of docVCStatus
				// is sent rather than its member name.
				parameters.Add("docVCStatus", Convert.ToString((int)docVCStatus));
				parameters.Add("docPassword", docPassword);
				parameters.Add("pinProjectId", pinProjectId.ToString());
				Dictionary<string, string> headers = new Dictionary<string, string>();
				// The project id travels both as a parameter and as the PINProjectID header.
				headers.Add("PINProjectID", pinProjectId.ToString());

				using (HttpWebResponse r = new HttpHelper(3, PWCollaborateAPIURL).InvokeService("/ProjectDocument/ProcessPasswordProtectedDocument", "GET", null, parameters, headers, out errString, 2, true, ExternalAPIs.CollaborationAPI))
				{
					// Whatever body comes back is deserialized; a body that does not fit
					// DocumentPasswordProcessInfoReturnObject throws, and the catch below then
					// leaves obj as null.
					obj = JsonConvert.DeserializeObject<DocumentPasswordProcessInfoReturnObject>(HttpHelper.GetText(r));
				}
			}
			catch (Exception ex)
			{
				LogManager.Trace("JaldeRioWebApi.ProcessPasswordProtectedDocument", TraceCategoryType.Full, new string[] { ex.ToString() });
			}
			finally
			{
				// Runs on every exit path, after the using block has already disposed the
				// response.
				InvokeDisposer();
			}
			return obj;
		}

		/// <summary>
		/// Fetches the data of one document revision by its revision id within a project, returning
		/// null if the call or deserialization throws.
		/// </summary>
		public Document GetDocRevisionDataByRevId(int docRevId, int pinProjectId, bool requiredNewViewerData)
		{
			Document doc = null;
			try
			{
				string errString;
				Dictionary<string, string> parameters = new Dictionary<string, string>();
				parameters.Add("pinProjectId", pinProjectId.ToString());
				parameters.Add("documentRevisionId", docRevId.ToString());
				Dictionary<string, string> headers = new Dictionary<string, string>();
				headers.Add("PINProjectID", pinProjectId.ToString());

				// The project id is sent as both the pinProjectId parameter and the PINProjectID
				// header, as in ProcessPasswordProtectedDocument.
				using (HttpWebResponse r = new HttpHelper(3, PWCollaborateAPIURL).InvokeService("/ProjectDocument/GetDocRevisionDataByRevId", "GET", null, parameters, headers, out errString, 2, true, ExternalAPIs.CollaborationAPI))
				{
					doc = JsonConvert.DeserializeObject<Document>(HttpHelper.GetText(r));
				}

			}
			catch (Exception ex)
			{
				// Any failure is only logged; the caller sees it only as a null return.
				LogManager.Trace("JaldeRioWebApi.GetDocRevisionDataByRevId", TraceCategoryType.Full, new string[] { ex.ToString() });
			}
			finally
			{
				InvokeDisposer();
			}
			return doc;
		}

		/// <summary>
		/// Reads one page of Outlook messages for a module of the project held in _pinprojectid,
		/// along with the total item count the server reports.
		/// </summary>
		public OutlookMessagesResponse GetOutlookMessages(int ModuleID, int PageNo, int PageSize, string SortBy, int OrderBy)
		{
			string errorMessage = string.Empty;
			Dictionary<string, string> clientParams = new Dictionary<string, string>();
			// The project id comes from the _pinprojectid field, not from a parameter, so it must
			// already be set on this node.
			clientParams.Add("PinProjectID", _pinprojectid.ToString());
			clientParams.Add("ModuleID", ModuleID.ToString());
			clientParams.Add("SortBy", SortBy);
			clientParams.Add("OrderBy", OrderBy.ToString());
			List<OutlookMessage> objs = new List<OutlookMessage>();
			Dictionary<string, string> dic = new Dictionary<string, string>();
			// Paging and sort values go into the header dictionary, while the query parameters
			// carry the project, module and sort settings. SortBy is sent both ways, and OrderBy
			// is sent as the OrderBy parameter and the SortOrder header.
			addPinProjectIDToHeader(dic, "PinProjectID", _pinprojectid.ToString());
			dic.Add("PerPage", PageSize.ToString());
			dic.Add("Page", PageNo.ToString());
			dic.Add("SortBy", SortBy);
			dic.Add("SortOrder", OrderBy.ToString());

			try
			{
				using (HttpWebResponse response = new HttpHelper(3, PWCollaborateAPIURL).InvokeService("/Outlook/GetOutlookMessages", "GET", null, clientParams, dic, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
				{
					// The list is deserialized before errorMessage is checked, so a non-list error
					// body throws here and ends in the catch below.
					objs = JsonConvert.DeserializeObject<List<OutlookMessage>>(HttpHelper.GetText(response));
					// If the TotalOrdinals header is missing, the header indexer yields null and
					// ToString throws. A non-numeric value makes Convert.ToInt32 throw. Either way
					// the catch returns a Failed response with no messages.
					OutlookMessagesResponse _Response = new OutlookMessagesResponse()
					{
						Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
						Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
						Messages = objs,
						TotalItemCount = Convert.ToInt32(response.Headers["TotalOrdinals"].ToString())
					};
					return _Response;
				}
			}
			catch (Exception ex)
			{
				LogManager.Trace("JaldeRioWebApi.GetOutlookMessages", TraceCategoryType.Full, new string[] { ex.ToString() });
				// Only Status and Error are set on failure; Messages and TotalItemCount keep
				// whatever defaults the response type gives them.
				return new OutlookMessagesResponse()
				{
					Status = ResponseStatus.Failed,
					Error = ex
				};
			}
		}

		/// <summary>
		/// Asks the server how many projects use the given default email address. Success requires
		/// both an HTTP 200 status and an empty errorMessage.
		/// </summary>
		public OutlookDefaultMailCheckResponse CheckDefaultMailExiset(string defaultEmail)
		{
			// projCnt stays 0 and isOk stays false unless the 200 branch below runs, so any other
			// status yields ProjectCount 0 and Failed.
			int projCnt = 0;
			bool isOk = false;
			string errorMessage = string.Empty;
			Dictionary<string, string> clientParams = new Dictionary<string, string>();
			clientParams.Add("DefaultEmail", defaultEmail);
			clientParams.Add("PinProjectId", _pinprojectid.ToString());

			Dictionary<string, string> dic = new Dictionary<string, string>();
			addPinProjectIDToHeader(dic, "PinProjectId", _pinprojectid.ToString());
			try
			{
				using (HttpWebResponse response = new HttpHelper(3, PWCollaborateAPIURL).InvokeService("/Outlook/CheckDefaultMailExiset", "GET", null, clientParams, dic, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
				{
					// Comparing the hash codes of the two enum values compares their underlying
					// status numbers; for example, a 204 response skips this branch.
					if (response.StatusCode.GetHashCode() == HttpStatusCode.OK.GetHashCode())
					{
						// The untyped DeserializeObject returns a boxed number for a bare JSON
						// integer such as 3, which Convert.ToInt32 turns into 3. A JSON null gives
						// null, which Convert.ToInt32 turns into 0.
						projCnt = Convert.ToInt32(JsonConvert.DeserializeObject(HttpHelper.GetText(response)));
						isOk = string.IsNullOrEmpty(errorMessage);
					}
				}

				return new OutlookDefaultMailCheckResponse()
				{
					Status = isOk ? ResponseStatus.Successful : ResponseStatus.Failed,
					Error = isOk ? null : new Exception(string.IsNullOrEmpty(errorMessage) ? "Fail" : errorMessage),
					ProjectCount = projCnt
				};
			}
			catch (Exception ex)
			{
				LogManager.Trace("JaldeRioWebApi.ExportOutlookResponse", TraceCategoryType.Full, new string[] { ex.ToString() });
				return new OutlookDefaultMailCheckResponse()
				{
					Status = ResponseStatus.Failed,
					Error = ex,
					ProjectCount = 0
				};
			}
			finally
			{
				InvokeDisposer();
			}
		}

		/// <summary>
		/// Asks the server to export a page of the module's Outlook messages and returns the
		/// download URL it answers with.
		/// </summary>
		public ExportOutlookResponse ExportOutlookMessageList(int ModuleID, int PageNo, int PageSize)
		{
			string errorMessage = string.Empty;
			string downLoadURL = string.Empty;
			try
			{
				Dictionary<string, string> clientParams = new Dictionary<string, string>();
				clientParams.Add("PinProjectID", _pinprojectid.ToString());
				clientParams.Add("ModuleID", ModuleID.ToString());
				Dictionary<string, string> dic = new Dictionary<string, string>();
				addPinProjectIDToHeader(dic, "PinProjectID", _pinprojectid.ToString());
				// As in GetOutlookMessages, paging goes in the headers, not in the query
				// parameters.
				dic.Add("PerPage", PageSize.ToString());
				dic.Add("Page", PageNo.ToString());

				using (HttpWebResponse response = new HttpHelper(3, PWCollaborateAPIURL).InvokeService("/Outlook/ExportOutlookMessages", "GET", null, clientParams, dic, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
				{
					// The body is read only when InvokeService reported no error; otherwise
					// downLoadURL stays empty and the response is marked Failed.
					if (string.IsNullOrEmpty(errorMessage))
					{
						string x = HttpHelper.GetText(response);
						// The server answers with a JSON string literal, so it is deserialized as
						// string to strip the JSON quoting.
						downLoadURL = JsonConvert.DeserializeObject<string>(x);
					}
					// This run-time trace is written after every completed call, successful or
					// not, with the local time of the export.
					LogManager.Trace("SDK:JaldeRioWebApi ExportOutlookResponse", TraceCategoryType.RunTime, new string[] { "Time:" + DateTime.Now.ToString() });
					ExportOutlookResponse _Response = new ExportOutlookResponse()
					{
						URL = downLoadURL,
						Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
						Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
					};
					return _Response;
				}
			}
			catch (Exception ex)
			{
				LogManager.Trace("JaldeRioWebApi.ExportOutlookResponse", TraceCategoryType.Full, new string[] { ex.ToString() });
				return new ExportOutlookResponse()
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
		/// Loads one Outlook message by id for the given project; this call sends no custom headers
		/// and takes the project id from its argument.
		/// </summary>
		public OutlookMessageResponse GetOutlookMessageById(int PinProject, int OutlookMessageId)
		{
			try
			{
				string errorMessage = string.Empty;
				OutlookMessage objMessage = null;
				Dictionary<string, string> clientParams = new Dictionary<string, string>();
				clientParams.Add("PinProjectID", PinProject.ToString());
				clientParams.Add("OutlookMessageID", OutlookMessageId.ToString());

				using (HttpWebResponse response = new HttpHelper(3, PWCollaborateAPIURL).InvokeService("/Outlook/GetOutlookMessageById", "GET", null, clientParams, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
				{
					// The message is deserialized only on success, so Message stays null whenever
					// errorMessage is set.
					if (string.IsNullOrEmpty(errorMessage))
					{
						string dd = HttpHelper.GetText(response).ToString();
						objMessage = JsonConvert.DeserializeObject<OutlookMessage>(dd);
					}
					OutlookMessageResponse objResponse = new OutlookMessageResponse()
					{
						Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
						Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
						Message = objMessage
					};
					return objResponse;
				}
			}
			catch (Exception ex)
			{
				LogManager.Trace("JaldeRioWebApi.GetFileChunkServiceConfigs", TraceCategoryType.Full, new string[] { ex.ToString() });
				return new OutlookMessageResponse()
				{
					Status = ResponseStatus.Failed,
					Error = new Exception(ex.Message),
					Message = null
				};
			}
			finally
			{
				InvokeDisposer();
			}
		}

		/// <summary>
		/// Gets a download URL for one message stored as an .eml file, named by its numeric id and
		/// offered under the subject as the display name.
		/// </summary>
		public OutlookMessageDownloadURLResponse GetOutlookMessageDownloadUrl(int PinProjectID, string relativePath, int OutlookMessageID, string MessageSubject)
		{
			try
			{
				string errorMessage = string.Empty;
				Dictionary<string, string> clientParams = new Dictionary<string, string>();
				clientParams.Add("PinProjectID", PinProjectID.ToString());
				// The stored name is the id plus ".eml"; for example, 42 becomes "42.eml".
				clientParams.Add("documentName", OutlookMessageID + ".eml");
				// The display name appends ".eml" to the subject; for example, "Weekly report"
				// becomes "Weekly report.eml". A null subject gives just ".eml".
				clientParams.Add("displayName", MessageSubject + ".eml");
				clientParams.Add("relativePath", relativePath);

				using (HttpWebResponse response = new HttpHelper(3, PWCollaborateAPIURL).InvokeService("/Outlook/GetAttachmentDownloadURL", "GET", null, clientParams, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
				{
					if (string.IsNullOrEmpty(errorMessage))
					{
						string dd = HttpHelper.GetText(response).ToString();
						// The body is a JSON string literal holding the URL.
						string _url = JsonConvert.DeserializeObject<string>(dd);
						OutlookMessageDownloadURLResponse objResponse = new OutlookMessageDownloadURLResponse()
						{
							Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
							Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
							MessageURL = _url
						};
						return objResponse;
					}
					else
					{
						// The text of errorMessage is not carried over; callers only see the
						// generic "Fail" and an empty URL.
						return new OutlookMessageDownloadURLResponse()
						{
							Status = ResponseStatus.Failed,
							Error = new Exception("Fail"),
							MessageURL = string.Empty
						};
					}                    
				}
			}
			catch (Exception ex)
			{
				LogManager.Trace("JaldeRioWebApi.GetFileChunkServiceConfigs", TraceCategoryType.Full, new string[] { ex.ToString() });
				return new OutlookMessageDownloadURLResponse()
				{
					Status = ResponseStatus.Failed,
					Error = new Exception(ex.Message),
					MessageURL = string.Empty
				};
			}
			finally
			{
				InvokeDisposer();
			}
		}		
        
		/// <summary>
		/// Gets a download URL for a zip of messages. Unlike GetOutlookMessageDownloadUrl, the
		/// message id arrives as a string and is sent unchanged as the document name.
		/// </summary>
		public OutlookMessageDownloadURLResponse GetOutlookMessageZipURL(int PinProjectID, string relativePath, string OutlookMessageID, string MessageSubject)
		{
			try
			{
				string errorMessage = string.Empty;
				Dictionary<string, string> clientParams = new Dictionary<string, string>();
				clientParams.Add("PinProjectID", PinProjectID.ToString());
				clientParams.Add("documentName", OutlookMessageID);
				// Only the display name gets an extension; for example, subject "Site photos"
				// becomes "Site photos.zip".
				clientParams.Add("displayName", MessageSubject + ".zip");
				clientParams.Add("relativePath", relativePath);

				using (HttpWebResponse response = new HttpHelper(3, PWCollaborateAPIURL).InvokeService("/Outlook/GetOutlookMessageZipURL", "GET", null, clientParams, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
				{
					if (string.IsNullOrEmpty(errorMessage))
					{
						string dd = HttpHelper.GetText(response).ToString();
						string _url = JsonConvert.DeserializeObject<string>(dd);
						OutlookMessageDownloadURLResponse objResponse = new OutlookMessageDownloadURLResponse()
						{
							Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
							Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
							MessageURL = _url
						};
						return objResponse;
					}
					else
					{
						// On a reported error the caller gets Failed, a generic "Fail" exception
						// and an empty URL, as in GetOutlookMessageDownloadUrl.
						return new OutlookMessageDownloadURLResponse()
						{
							Status = ResponseStatus.Failed,
							Error = new Exception("Fail"),
							MessageURL = string.Empty
						};
					}
				}
			}
			catch (Exception ex)
			{
				LogManager.Trace("JaldeRioWebApi.GetFileChunkServiceConfigs", TraceCategoryType.Full, new string[] { ex.ToString() });
				return new OutlookMessageDownloadURLResponse()
				{
					Status = ResponseStatus.Failed,
					Error = new Exception(ex.Message),
					MessageURL = string.Empty
				};
			}
			finally
			{
				InvokeDisposer();
			}
		}

		/// <summary>
		/// Posts a list of message ids for deletion within a module; IsDeleteAll is sent alongside
		/// the list. There is no try block, so exceptions from the call reach the caller.
		/// </summary>
		public DeleteOutlookMessageResponse DeleteOutlookMessage(List<int> lstMessageId, int PinProjectId, int ModuleID, bool IsDeleteAll)
		{
			string errorMessage = string.Empty;
			// The ids form the POST body as a JSON array; for example, 3 and 7 become "[3,7]".
			string _message = JsonConvert.SerializeObject(lstMessageId);
			Dictionary<string, string> clientParams = new Dictionary<string, string>();
			clientParams.Add("pinProjectId", PinProjectId.ToString());
			// bool.ToString sends "True" or "False".
			clientParams.Add("IsDeleteAll", IsDeleteAll.ToString());
			clientParams.Add("ModuleID", ModuleID.ToString());

			Dictionary<string, string> dic = new Dictionary<string, string>();
			addPinProjectIDToHeader(dic, "pinProjectId", PinProjectId.ToString());

			using (HttpWebResponse response = new HttpHelper(3, PWCollaborateAPIURL).InvokeService("/Outlook/DeleteOutlookMessage", "POST", _message, clientParams, dic, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
			{
				// The response body is not read; only errorMessage decides Status. DeleteStatus is
				// filled with the integer value of ResponseStatus.Successful.
				DeleteOutlookMessageResponse _Response = new DeleteOutlookMessageResponse()
				{
					Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
					Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
					DeleteStatus = ResponseStatus.Successful.GetHashCode()
				};
				return _Response;
			}
		}

		/// <summary>
		/// Asks the server to start building one download for several messages and returns the
		/// integer id it answers with as ObjectId. The project id comes from _pinprojectid.
		/// </summary>
		public DownloadMultiOutlookMessageResponse CreateMultiOutlookMessageDownload(List<int> MessageIds, bool IsSelectAll)
		{
			int zipId = 0;
			string errorMessage = string.Empty;
			// The selected ids are posted as a JSON array body, with IsSelectAll sent as a query
			// parameter.
			string _message = JsonConvert.SerializeObject(MessageIds);
			Dictionary<string, string> clientParams = new Dictionary<string, string>();
			clientParams.Add("pinProjectId", _pinprojectid.ToString());
			clientParams.Add("IsSelectAll", IsSelectAll.ToString());

			Dictionary<string, string> dic = new Dictionary<string, string>();
			addPinProjectIDToHeader(dic, "pinProjectId", _pinprojectid.ToString());

			using (HttpWebResponse response = new HttpHelper(3, PWCollaborateAPIURL).InvokeService("/Outlook/CreateMultiOutlookMessageDownload", "POST", _message, clientParams, dic, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
			{
				string _Response = HttpHelper.GetText(response).ToString();
				// The body is deserialized as int before errorMessage is looked at, so a
				// non-integer error body throws out of this method.
				zipId = JsonConvert.DeserializeObject<int>(_Response);

				DownloadMultiOutlookMessageResponse _OResponse = new DownloadMultiOutlookMessageResponse()
				{
					Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
					Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
					ObjectId = zipId
				};
				return _OResponse;
			}
		}

		/// <summary>
		/// Reads the status record for a zip by its id, such as the integer returned as ObjectId by
		/// CreateMultiOutlookMessageDownload.
		/// </summary>
		public OutlookMessageZipStatusResponse GetOutlookMessageZipStatus(int ZipID)
		{
			// This empty instance is replaced by the deserialized body; a JSON null body leaves
			// ZipObject null.
			OutlookZipObject objZip = new OutlookZipObject();
			string errorMessage = string.Empty;
			Dictionary<string, string> clientParams = new Dictionary<string, string>();
			clientParams.Add("ZipId", ZipID.ToString());

			Dictionary<string, string> dic = new Dictionary<string, string>();
			addPinProjectIDToHeader(dic, "pinProjectId", _pinprojectid.ToString());

			using (HttpWebResponse response = new HttpHelper(3, PWCollaborateAPIURL).InvokeService("/Outlook/GetOutlookMessageZipStatusByZipId", "GET", null, clientParams, dic, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
			{
				string _Response = HttpHelper.GetText(response).ToString();
				objZip = JsonConvert.DeserializeObject<OutlookZipObject>(_Response);
				OutlookMessageZipStatusResponse _OResponse = new OutlookMessageZipStatusResponse()
				{
					Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
					Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
					ZipObject = objZip
				};
				return _OResponse;
			}
		}

		/// <summary>
		/// Fetches the sorted list of recipients matching StrCondition in the project held by
		/// _pinprojectid.
		/// </summary>
		public OutlookRecepentListResponse GetOutlookRecepentByEmail(string StrCondition)
		{
			List<OutlookMessageRecipients> objResult = new List<OutlookMessageRecipients>();
			string errorMessage = string.Empty;
			Dictionary<string, string> clientParams = new Dictionary<string, string>();
			clientParams.Add("StrCondition", StrCondition);
			clientParams.Add("PinProjectId", _pinprojectid.ToString());

			Dictionary<string, string> dic = new Dictionary<string, string>();
			addPinProjectIDToHeader(dic, "PinProjectId", _pinprojectid.ToString());

			using (HttpWebResponse response = new HttpHelper(3, PWCollaborateAPIURL).InvokeService("/Outlook/GetSortedOutlookEmailList", "GET", null, clientParams, dic, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
			{
				// Deserialization runs whatever errorMessage holds, so an error body that is not a
				// list throws to the caller, because this method has no try block.
				objResult = JsonConvert.DeserializeObject<List<OutlookMessageRecipients>>(HttpHelper.GetText(response));
				OutlookRecepentListResponse objResponse = new OutlookRecepentListResponse()
				{
					Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
					Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
					OutlookRecepents = objResult
				};
				return objResponse;
			}
		}

		/// <summary>
		/// Posts a response to a shared project folder request for the listed folder ids and
		/// returns the integer the server sends back.
		/// </summary>
		public IntResponse UpdateShareProjectFolderResponse(List<int> lstFolderId, int responsStatus, int rentanoProjectUserId, DateTime expDate, int tempUserRoleId, int rentanoAccountId)
		{
			string errorMessage = string.Empty;
			// The folder ids form the POST body as a JSON array, while the user, role, account and
			// expiry values go as query parameters.
			string _message = JsonConvert.SerializeObject(lstFolderId);
			Dictionary<string, string> clientParams = new Dictionary<string, string>();
			clientParams.Add("responsValue", responsStatus.ToString());
			clientParams.Add("pinProjectId", _pinprojectid.ToString());
			clientParams.Add("RENTANOProjectUserId", rentanoProjectUserId.ToString());
			// DateTime.ToString without a format uses the current culture, so the expiry text sent
			// depends on the culture of the calling thread.
			clientParams.Add("expDate", expDate.ToString());
			clientParams.Add("tempUserRole", tempUserRoleId.ToString());
			clientParams.Add("rentanoAccountId", rentanoAccountId.ToString());

			Dictionary<string, string> dic = new Dictionary<string, string>();
			addPinProjectIDToHeader(dic, "pinProjectId", _pinprojectid.ToString());

			using (HttpWebResponse response = new HttpHelper(3, PWCollaborateAPIURL).InvokeService("/ProjectFolder/UpdateShareProjectFolderResponse", "POST", _message, clientParams, dic, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
			{
				// Deserialized as int before errorMessage is checked, so a non-integer body throws
				// to the caller.
				int _Response = JsonConvert.DeserializeObject<int>(HttpHelper.GetText(response));
				IntResponse _OResponse = new IntResponse()
				{
					Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
					Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage),
					value = _Response
				};
				return _OResponse;
			}
		}

		/// <summary>
		/// Reads whether a share policy of the given type is enabled for an account and project,
		/// returned inside a ShareAcceptModal object.
		/// </summary>
		public ShareAcceptModalResponse IsAccountSharePolicyEnabled(int PWAccountID, int PINProjectID, int PolicyType)
		{
			try
			{
				string errorMessage = string.Empty;				
				Dictionary<string, string> clientParams = new Dictionary<string, string>();
				// The project id is sent under the parameter name Pid.
				clientParams.Add("Pid", PINProjectID.ToString());
				clientParams.Add("PWAccountID", PWAccountID.ToString());
				clientParams.Add("PolicyType", PolicyType.ToString());

				Dictionary<string, string> dic = new Dictionary<string, string>();
				addPinProjectIDToHeader(dic, "pinProjectId", PINProjectID.ToString());

				using (HttpWebResponse response = new HttpHelper(3, PWCollaborateAPIURL).InvokeService("/Account/GetIsAccountSharePolicyEnabled", "GET", null, clientParams, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
				{
					if (string.IsNullOrEmpty(errorMessage))
					{
						string x = HttpHelper.GetText(response);
						ShareAcceptModal _response = JsonConvert.DeserializeObject<ShareAcceptModal>(x);
						ShareAcceptModalResponse _Response = new ShareAcceptModalResponse()
						{
							ShareAcceptModal = _response,
							Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
							Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
						};
						return _Response;
					}
					else
					{
						// A reported error returns null rather than a Failed response, so callers
						// must check for null as well as for Status.
						return null;
					}
				}
			}
			catch (Exception ex)
			{
				// Exceptions return a Failed response with ShareAcceptModal left unset, unlike the
				// null returned for a reported error.
				LogManager.Trace("JaldeRioWebApi.GetFolderList", TraceCategoryType.Full, new string[] { ex.ToString() });
				ShareAcceptModalResponse _Response = new ShareAcceptModalResponse()
				{
					Status = ResponseStatus.Failed,
					Error = ex
				};
				return _Response;
			}
			finally
			{
				InvokeDisposer();
			}
		}

		/// <summary>
		/// Reads the details for the share-accept dialog for an account, project and policy type,
		/// using the same parameters and result shape as IsAccountSharePolicyEnabled.
		/// </summary>
		public ShareAcceptModalResponse ShareAcceptModal(int PWAccountID, int PINProjectID, int PolicyType)
		{
			try
			{
				string errorMessage = string.Empty;
				Dictionary<string, string> clientParams = new Dictionary<string, string>();
				clientParams.Add("Pid", PINProjectID.ToString());
				clientParams.Add("PWAccountID", PWAccountID.ToString());
				clientParams.Add("PolicyType", PolicyType.ToString());

				Dictionary<string, string> dic = new Dictionary<string, string>();
				addPinProjectIDToHeader(dic, "pinProjectId", PINProjectID.ToString());

				using (HttpWebResponse response = new HttpHelper(3, PWCollaborateAPIURL).InvokeService("/Account/GetShareAcceptModalDetails", "GET", null, clientParams, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
				{
					if (string.IsNullOrEmpty(errorMessage))
					{
						string x = HttpHelper.GetText(response);
						ShareAcceptModal _response = JsonConvert.DeserializeObject<ShareAcceptModal>(x);
						ShareAcceptModalResponse _Response = new ShareAcceptModalResponse()
						{
							ShareAcceptModal = _response,
							Status = string.IsNullOrEmpty(errorMessage) ? ResponseStatus.Successful : ResponseStatus.Failed,
							Error = string.IsNullOrEmpty(errorMessage) ? null : new Exception(errorMessage)
						};
						return _Response;
					}
					else
                    {
						// As in IsAccountSharePolicyEnabled, a reported error yields null, not a
						// Failed response.
						return null;
                    }
				}
			}
			catch (Exception ex)
			{
				LogManager.Trace("JaldeRioWebApi.GetFolderList", TraceCategoryType.Full, new string[] { ex.ToString() });
				ShareAcceptModalResponse _Response = new ShareAcceptModalResponse()
				{
					Status = ResponseStatus.Failed,
					Error = ex
				};
				return _Response;
			}
			finally
			{
				InvokeDisposer();
			}
		}

		/// <summary>
		/// Records whether a project user accepted a share policy and returns the integer the
		/// server answers with. Failure is signalled only by Status Failed and value -1, and Error
		/// is never set.
		/// </summary>
		public IntResponse UpdateSharePolicyStatus(int RENTANOProjectUserID, int RENTANOPolicyID, int IsPolicyAccepted)
		{
			try
			{
				string errorMessage = string.Empty;
				Dictionary<string, string> clientParams = new Dictionary<string, string>();
				clientParams.Add("RENTANOProjectUserID", RENTANOProjectUserID.ToString());
				clientParams.Add("RENTANOPolicyID", RENTANOPolicyID.ToString());
				clientParams.Add("IsPolicyAccepted", IsPolicyAccepted.ToString());

				// This POST sends no body; all three values travel as query parameters.
				using (HttpWebResponse response = new HttpHelper(3, PWCollaborateAPIURL).InvokeService("/Account/UpdateShareAcceptPolicyStatus", "POST", null, clientParams, null, out errorMessage, 2, true, ExternalAPIs.CollaborationAPI))
				{
					if (string.IsNullOrEmpty(errorMessage))
					{
						string x = HttpHelper.GetText(response);
						// The raw body text is parsed directly with Convert.ToInt32, not as JSON.
						// A plain "1" gives 1, but a quoted or non-numeric body throws
						// FormatException and the catch below returns -1.
						int _response = Convert.ToInt32(x);
						IntResponse objResponse = new IntResponse()
						{
							Status = ResponseStatus.Successful,
							value = _response
						};
						return objResponse;
					}
					else
					{
						return new IntResponse()
						{
							Status = ResponseStatus.Failed,
							value = -1
						};
					}
				}
			}
			catch (Exception)
			{
				// The exception is dropped without logging, so this path leaves no trace beyond
				// the -1 result.
				return new IntResponse()
				{
					Status = ResponseStatus.Failed,
					value = -1
				};
			}
			finally
			{
				InvokeDisposer();
			}
		}

	}
}
