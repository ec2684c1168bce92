/*
 * Wraps calls to the collaboration API that cover zip status and zip info, document markup XML,
 * pin project document counts and upload sessions, merge annotations, and hyperlink markup lists.
 * Every method follows one pattern: serialize the input to JSON or build query and header
 * dictionaries, call HttpHelper.InvokeService, then treat an empty out message as success and read
 * or deserialize the response body. Failures never leave these methods as exceptions. Each catch
 * turns them into a null, a sentinel number or a Failed response. Most methods finish with
 * InvokeDisposer in a finally block, so that call runs whether the request succeeded or threw.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Entities;

namespace JaldeRio.WebApi.sdk
{
	public partial class JaldeRioWebApiNode : IJaldeRioWebApi,IMellatiaWebApiRFI,IMellatiaWebApiPunch,IMellatiaWebApiPhoto
	{
		#region ZIP
		/// <summary>
		/// Get Zip status 
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public ZipEntity GetZipStatusMultiFile(SelectionParam param)
		{
			// Stays null unless a non-empty body comes back, so callers get null both when the
			// call fails and when the service returns nothing.
			ZipEntity zipentity = null;

			try
			{
				string msg = string.Empty;
				string body =JsonConvert.SerializeObject(param);	
				Dictionary<string, string> headers = null;
                // The pin project header is added only when _pinprojectid is positive; with 0 or a
                // negative value, headers stays null and the request goes out without it.
                if (this._pinprojectid > 0)
                {
                    headers = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headers, "", this._pinprojectid.ToString());
                }
				// Unlike most methods below, the out message is not checked here; success is
				// judged only by whether the body text is empty.
				using (HttpWebResponse response = new HttpHelper((int)HttpType.HTTP, "").InvokeService("/Zip/GetZipStatusMultiFile", "POST", body, null, headers, out msg, 2, true, ExternalAPIs.CollaborationAPI))
				{
					string result = HttpHelper.GetText(response);
					// A body that is not valid ZipEntity JSON makes DeserializeObject throw, which
					// the catch below logs before null is returned.
					if (result != string.Empty)
					{
						zipentity = JsonConvert.DeserializeObject<ZipEntity>(result);
					}
				}
			}
			catch (Exception ex)
			{
                // The exception is only logged, not rethrown, so the caller sees a null result.
                LogManager.Trace("JaldeRioWebApi.GetZipStatusMultiFile", TraceCategoryType.ExceptionLog, new string[] { ex.ToString() });
			}
            finally
            {
                // Runs after both the success path and the catch, before the method returns
                // zipentity.
                this.InvokeDisposer();
            }

			return zipentity;
		}

		/// <summary>
		/// Get Zip status to Guest User
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public ZipEntity GetZipStatusMultiFileForGuestUser(SelectionParam param)
		{
			// Same flow as GetZipStatusMultiFile, but aimed at the guest route, so null means
			// failure or empty body here too.
			ZipEntity zipentity = null;

			try
			{
				string msg = string.Empty;
				string body = JsonConvert.SerializeObject(param);
				// Guest calls go to the /ZipGuest route and always pass null headers, so no pin
				// project id is sent even if _pinprojectid is set.
				using (HttpWebResponse response = new HttpHelper((int)HttpType.HTTP, "").InvokeService("/ZipGuest/GetZipStatusMultiFile", "POST", body, null, null, out msg, 2, true, ExternalAPIs.CollaborationAPI))
				{
					string result = HttpHelper.GetText(response);
					if (result != string.Empty)
					{
						zipentity = JsonConvert.DeserializeObject<ZipEntity>(result);
					}
				}
			}
			catch (Exception ex)
			{
                LogManager.Trace("JaldeRioWebApi.GetZipStatusMultiFileForGuestUser", TraceCategoryType.ExceptionLog, new string[] { ex.ToString() });
			}
            finally
            {
                this.InvokeDisposer();
            }

			return zipentity;
		}

		/// <summary>
		/// Get Zip status for Photos
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public ZipEntity GetPhotosZipStatusMultiFile(SelectionParam param)
		{
			ZipEntity zipentity = null;

			try
			{
				string msg = string.Empty;
				string body =JsonConvert.SerializeObject(param);	
				Dictionary<string, string> headers = null;
                // Same conditional header as GetZipStatusMultiFile: it is attached only for a
                // positive _pinprojectid.
                if (this._pinprojectid > 0)
                {
                    headers = new Dictionary<string, string>();
                    addPinProjectIDToHeader(headers, "", this._pinprojectid.ToString());
                }
				using (HttpWebResponse response = new HttpHelper((int)HttpType.HTTP, "").InvokeService("/Zip/GetPhotosZipStatusMultiFile", "POST", body, null, headers, out msg, 2, true, ExternalAPIs.CollaborationAPI))
				{
					string result = HttpHelper.GetText(response);
					if (result != string.Empty)
					{
						zipentity = JsonConvert.DeserializeObject<ZipEntity>(result);
					}
				}
			}
			catch (Exception ex)
			{
                LogManager.Trace("JaldeRioWebApi.GetPhotosZipStatusMultiFile", TraceCategoryType.ExceptionLog, new string[] { ex.ToString() });
			}
            finally
            {
                this.InvokeDisposer();
            }

			return zipentity;
		}

		/// <summary>
		/// Get Photos zip status for Guest User
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public ZipEntity GetPhotosZipStatusMultiFileForGuestUser(SelectionParam param)
		{
			ZipEntity zipentity = null;

			try
			{
				string msg = string.Empty;
				string body = JsonConvert.SerializeObject(param);
				// The guest photo route mirrors the guest file route and sends no headers.
				using (HttpWebResponse response = new HttpHelper((int)HttpType.HTTP, "").InvokeService("/ZipGuest/GetPhotosZipStatusMultiFile", "POST", body, null, null, out msg, 2, true, ExternalAPIs.CollaborationAPI))
				{
					string result = HttpHelper.GetText(response);
					if (result != string.Empty)
					{
						zipentity = JsonConvert.DeserializeObject<ZipEntity>(result);
					}
				}
			}
			catch (Exception ex)
			{
                LogManager.Trace("JaldeRioWebApi.GetPhotosZipStatusMultiFileForGuestUser", TraceCategoryType.ExceptionLog, new string[] { ex.ToString() });
			}
            finally
            {
                this.InvokeDisposer();
            }

			return zipentity;
		}

		/// <summary>
		/// Update Zip Info
		/// </summary>
		/// <param name="zipEntity"></param>
		/// <returns></returns>
		public UpdateZipInfoResponse UpdateZipInfo(ZipEntity zipEntity)
		{
			string message = string.Empty;
			try
			{
				string zipEntityToJson = JsonConvert.SerializeObject(zipEntity);
				// No pin project header and no InvokeDisposer call here, unlike the status methods
				// above.
				using (HttpWebResponse response = new HttpHelper((int)HttpType.HTTP, "").InvokeService("/Zip/UpdateZipInfo", "POST", zipEntityToJson, null, null, out message, 2, true, ExternalAPIs.CollaborationAPI))
				{
					// The body is read only on success and its content is discarded; the result
					// depends on message alone.
					if (string.IsNullOrEmpty(message))
					{
						HttpHelper.GetText(response);
					}
					// The response is built inside the using, so it is complete before the HTTP
					// response is disposed. A non-empty message becomes both the Failed status and
					// the Exception text.
					return new UpdateZipInfoResponse() { Status = (string.IsNullOrEmpty(message) ? ResponseStatus.Successful : ResponseStatus.Failed), Error = (string.IsNullOrEmpty(message) ? null : new Exception(message)) };
				}
			}
			catch (Exception exception)
			{
				// Any thrown exception, from serialization or from the call, is returned as the
				// Error instead of being logged or rethrown.
				return new UpdateZipInfoResponse() { Status = ResponseStatus.Failed, Error = exception };
			}
		}
		#endregion

		#region Document MarkUp
		/// <summary>
		/// Posts the markup as JSON to the DocumentMarkup route and returns the server's
		/// DocumentMarkup. The body is deserialized even when message reports a failure, so a
		/// Failed response may still carry whatever parsed. If reading or parsing throws, the catch
		/// returns Failed with a null markup.
		/// </summary>
		public GetMarkUpXMLFromJSONResponse GetMarkUpXMLfromJSON(DocumentMarkup documentMarkUpInfo)
		{
			string message = string.Empty;
			try
			{
				string documentMarkUpInfoToJson = JsonConvert.SerializeObject(documentMarkUpInfo);
				using (HttpWebResponse response = new HttpHelper((int)HttpType.HTTP, "").InvokeService("/DocumentMarkup/GetMarkUpXMLFronJSON", "POST", documentMarkUpInfoToJson, null, null, out message, 2, true, ExternalAPIs.CollaborationAPI))
				{
					return new GetMarkUpXMLFromJSONResponse() { Status = (string.IsNullOrEmpty(message) ? ResponseStatus.Successful : ResponseStatus.Failed), Error = (string.IsNullOrEmpty(message) ? null : new Exception(message)), DocumentMarkUpInfo = JsonConvert.DeserializeObject<DocumentMarkup>(HttpHelper.GetText(response)) };
				}
			}
			catch (Exception exception)
			{
				// DocumentMarkUpInfo is set to null explicitly so callers can rely on it being
				// empty on the exception path.
				return new GetMarkUpXMLFromJSONResponse() { Status = ResponseStatus.Failed, Error = exception, DocumentMarkUpInfo = null };
			}
		}

		#endregion

		#region PIN Specific

		/// <summary>
		/// SMP - Get total count for pin project
		/// </summary>
		/// <param name="condition"></param>
		/// <returns></returns>
		public int GetDocumentCount(int pinProjectId, string condition)
		{
			try
			{
				// Stays 0 when message is non-empty, and the catch also returns 0, so a zero count
				// covers both an empty project and a failed call.
				int count = 0;
				string message = string.Empty;
				Dictionary<string, string> queries = new Dictionary<string, string>();
				queries.Add("pinProjectId", pinProjectId.ToString());
				// A null condition throws NullReferenceException on ToString; the catch then logs
				// it and returns 0.
				queries.Add("condition", condition.ToString());
				Dictionary<string, string> headers = new Dictionary<string, string>();
				addPinProjectIDToHeader(headers, "pinProjectId", pinProjectId.ToString());
				// The route comes from the ProjectDocumentRevisionResource member; the pin project
				// id travels both as a query value and through the header helper.
				using (HttpWebResponse response = new HttpHelper((int)HttpType.HTTP, "").InvokeService(ProjectDocumentRevisionResource, "GET", null, queries, headers, out message, 2, true, ExternalAPIs.CollaborationAPI))
				{
					if (string.IsNullOrEmpty(message))
					{
						// The body must be plain integer text; anything else throws
						// FormatException and ends in the catch with 0.
						count = Convert.ToInt32(HttpHelper.GetText(response));
					}
					return count;
				}
			}
			catch (Exception ex)
			{
                LogManager.Trace("JaldeRioWebApi.GetDocumentCount", TraceCategoryType.ExceptionLog, new string[] { ex.ToString() });
				// Returning from catch still runs the finally block, so InvokeDisposer is called
				// on this path too.
				return 0;
			}
            finally
            {
                // Runs after either return, including the one inside the using block.
                this.InvokeDisposer();
            }
		}

		/// <summary>
		/// PIN Specific
		/// Method to retrieve Json content from Kloudless and save it to TMPProjectDocumentUpload table on collaboration layer.
		/// </summary>
		/// <param name="fileJson"></param>
		/// <param name="pinProjectId"></param>
		/// <returns></returns>
		public GetTMPDocumentUploadListResponse UploadProjectKloudlessFiles(string fileJson, int pinProjectId)
		{
			try
			{
				string message = string.Empty;
				Dictionary<string, string> queries = new Dictionary<string, string>();
				queries.Add("pinProjectId", pinProjectId.ToString());

				Dictionary<string, string> headers = new Dictionary<string, string>();
				addPinProjectIDToHeader(headers, "pinProjectId", pinProjectId.ToString());
				using (HttpWebResponse response = new HttpHelper((int)HttpType.HTTP, "").InvokeService("/ProjectDocumentUpload/UploadProjectKloudlessFiles", "POST", fileJson, queries, headers, out message, 2, true, ExternalAPIs.CollaborationAPI))
				{
					// fileJson is sent as given, without reserialization. The reply is parsed as a
					// list of KloudlessFileUploads whatever the message says, so a parse error on
					// a failure body turns into the catch's Failed response.
					return new GetTMPDocumentUploadListResponse() { Status = (string.IsNullOrEmpty(message) ? ResponseStatus.Successful : ResponseStatus.Failed), Error = (string.IsNullOrEmpty(message) ? null : new Exception(message)), KloudlessFileUploads = JsonConvert.DeserializeObject<IList<KloudlessFileUploads>>(HttpHelper.GetText(response)) };
				}
			}
			catch (Exception exception)
			{
				// Only KloudlessFileUploads is cleared here; DocumentUploads keeps its default.
				return new GetTMPDocumentUploadListResponse() { Status = ResponseStatus.Failed, Error = exception, KloudlessFileUploads = null };
			}
            finally
            {
                this.InvokeDisposer();
            }
		}

		/// <summary>
		/// Method to retrieve status from TMPProjectDocument table for upload in progress and completed.
		/// </summary>
		/// <param name="pinProjectId"></param>
		/// <returns></returns>
		public GetTMPDocumentUploadListResponse GetPreUploadKloudlessStatus(int pinProjectId, int SessionID)
		{
			try
			{
				string message = string.Empty;
				Dictionary<string, string> queries = new Dictionary<string, string>();
				queries.Add("pinProjectId", pinProjectId.ToString());
				queries.Add("SessionID", SessionID.ToString());
				Dictionary<string, string> headers = new Dictionary<string, string>();
				addPinProjectIDToHeader(headers, "pinProjectId", pinProjectId.ToString());
				using (HttpWebResponse response = new HttpHelper((int)HttpType.HTTP, "").InvokeService("/ProjectDocumentUpload/GetPreUploadKloudlessStatus", "GET", null, queries, headers, out message, 2, true, ExternalAPIs.CollaborationAPI))
				{
					// This shares GetTMPDocumentUploadListResponse with the upload method but
					// fills DocumentUploads, not KloudlessFileUploads.
					return new GetTMPDocumentUploadListResponse() { Status = (string.IsNullOrEmpty(message) ? ResponseStatus.Successful : ResponseStatus.Failed), Error = (string.IsNullOrEmpty(message) ? null : new Exception(message)), DocumentUploads = JsonConvert.DeserializeObject<List<TMPProjectDocumentUpload>>(HttpHelper.GetText(response)) };
				}
			}
			catch (Exception exception)
			{
				return new GetTMPDocumentUploadListResponse() { Status = ResponseStatus.Failed, Error = exception, DocumentUploads = null };
			}
            finally
            {
                this.InvokeDisposer();
            }
		}

		/// <summary>
		/// SMP - Update Document Failed status
		/// </summary>
		/// <param name="pinProjectId"></param>
		/// <param name="SessionID"></param>
		/// <returns></returns>
		public int UpdateKloudlessSessionFailedStatus(int pinProjectId, int SessionID)
		{
			try
			{
				// -1 is the failure sentinel: a non-empty message or any exception gives -1, and
				// success gives the integer the server returned.
				int result = -1;
				string message = string.Empty;
				Dictionary<string, string> queries = new Dictionary<string, string>();
				queries.Add("sessionId", SessionID.ToString());
				queries.Add("pinProjectID", pinProjectId.ToString());
				Dictionary<string, string> headers = new Dictionary<string, string>();
				addPinProjectIDToHeader(headers, "pinProjectID", pinProjectId.ToString());
				using (HttpWebResponse response = new HttpHelper((int)HttpType.HTTP, "").InvokeService("/ProjectDocument/SetKloudlessSessionFailedStatus", "POST", null, queries, headers, out message, 2, true, ExternalAPIs.CollaborationAPI))
				{
					if (string.IsNullOrEmpty(message))
					{
						// Non-numeric body text throws here and the catch turns it into -1.
						result = Convert.ToInt32(HttpHelper.GetText(response));
					}
					return result;
				}
			}
			catch (Exception ex)
			{
				// The exception is dropped without logging; only the -1 value reports it.
				return -1;
			}
            finally
            {
                this.InvokeDisposer();
            }
		}

		/// <summary>
		/// SMP - Update Document status to 'Pending'
		/// MDR Specific.
		/// </summary>
		/// <param name="pinProjectId"></param>
		/// <param name="SessionID"></param>
		/// <returns></returns>
		public IntResponse UpdatePendingSessionStatus(int pinProjectId, int SessionID)
		{
			try
			{
				string message = string.Empty;
				Dictionary<string, string> queries = new Dictionary<string, string>();
				queries.Add("pinProjectID", pinProjectId.ToString());
				queries.Add("sessionId", SessionID.ToString());
				Dictionary<string, string> headers = new Dictionary<string, string>();
				addPinProjectIDToHeader(headers, "pinProjectID", pinProjectId.ToString());
				using (HttpWebResponse response = new HttpHelper((int)HttpType.HTTP, "").InvokeService("/ProjectDocument/SetPendingSessionStatus", "POST", null, queries, headers, out message, 2, true, ExternalAPIs.CollaborationAPI))
				{
					if (string.IsNullOrEmpty(message))
					{
						// Success needs both an empty message and an integer body. If parsing
						// fails, the catch reports Failed with value -1.
						return new IntResponse() { Status = ResponseStatus.Successful, value = Convert.ToInt32(HttpHelper.GetText(response)) };
					}
					else
						return new IntResponse() { Status = ResponseStatus.Failed, value = -1 };
				}
			}
			catch (Exception ex)
			{
				return new IntResponse() { Status = ResponseStatus.Failed, value = -1 };
			}
            finally
            {
                this.InvokeDisposer();
            }
		}

        /// <summary>
        /// Sends the session and the caller's publishing choice as GET query values and wraps the
        /// returned integer in an IntResponse. Both a non-empty message and any exception give
        /// Failed with value -1.
        /// </summary>
        public IntResponse UpdateIsSkippedOnProcessComplete(int pinProjectId, int SessionID, int PublishingOption)
		{
			try
			{
				string message = string.Empty;
				Dictionary<string, string> queries = new Dictionary<string, string>();
				queries.Add("pinProjectID", pinProjectId.ToString());
				queries.Add("SessionID", SessionID.ToString());
				// The PublishingOption parameter travels under the query key UserChoice.
				queries.Add("UserChoice", PublishingOption.ToString());
				
				Dictionary<string, string> headers = new Dictionary<string, string>();
				addPinProjectIDToHeader(headers, "pinProjectID", pinProjectId.ToString());
				// This call uses GET even though it is an update; the state change is driven only
				// by the query values.
				using (HttpWebResponse response = new HttpHelper((int)HttpType.HTTP, "").InvokeService("/ProjectDocumentUpload/UpdateIsSkippedOnProcessComplete", "GET", null, queries, headers, out message, 2, true, ExternalAPIs.CollaborationAPI))
				{
					if (string.IsNullOrEmpty(message))
					{
						return new IntResponse() { Status = ResponseStatus.Successful, value = Convert.ToInt32(HttpHelper.GetText(response)) };
					}
					else
						return new IntResponse() { Status = ResponseStatus.Failed, value = -1 };
				}
			}
			catch (Exception ex)
			{
				return new IntResponse() { Status = ResponseStatus.Failed, value = -1 };
			}
            finally
            {
                this.InvokeDisposer();
            }
		}

		/// <summary>
		/// SMP - Save Merge Annotations and Merge Files in File Management
		/// </summary>
		/// <param name="objMergeEntity"></param>
		/// <returns></returns>
		public CreateMergeAnnotationResponse CreateMergeAnnotationRequest(MergeAnnotationEntity objMergeEntity)
		{
			string message = string.Empty;
			try
			{
				// No pin project header is sent with the merge request.
				string MergeAnnotationToJson = JsonConvert.SerializeObject(objMergeEntity);
				using (HttpWebResponse response = new HttpHelper((int)HttpType.HTTP, "").InvokeService("/MergeAnnotation/CreateMergeAnnotationRequest", "POST", MergeAnnotationToJson, null, null, out message, 2, true, ExternalAPIs.CollaborationAPI))
				{
					MergeAnnotationEntity entity = null;
					// The body is parsed into a MergeAnnotationEntity only on success; otherwise
					// entity stays null and the message becomes the Error.
					if (string.IsNullOrEmpty(message))
					{
						string response_result = HttpHelper.GetText(response);
						entity = JsonConvert.DeserializeObject<MergeAnnotationEntity>(response_result);
					}
					// Status, MergeEntity and Error all come from the same message check, so a
					// Successful result always has a null Error.
					return new CreateMergeAnnotationResponse() { Status = string.IsNullOrEmpty(message) ? ResponseStatus.Successful : ResponseStatus.Failed, MergeEntity = entity, Error = (string.IsNullOrEmpty(message) ? null : new Exception(message)) };
				}
			}
			catch (Exception exception)
			{
				return new CreateMergeAnnotationResponse() { Status = ResponseStatus.Failed, MergeEntity = null, Error = exception };
			}
		}

		#endregion

		#region Markup APIS to Return MarkupXml having type - 3 for Hyperlinks

		/// <summary>
		/// Fetch the details of the HyperLink type Document Markup.
		/// </summary>
		/// <param name="markupId">Markup Id</param>
		/// <returns>JSON of  the Document Markup list having Markup type 3</returns>
		public GetMarkUpXMLFromJSONResponse GetHyperlinkMarkUpXML(int pinProjectId, int markupId)
		{
			string message = string.Empty;
			try
			{
				Dictionary<string, string> queries = new Dictionary<string, string>();
				queries.Add("pinProjectId", pinProjectId.ToString());
				queries.Add("markupId", markupId.ToString());
				// markuppdfdownload is always sent as "true" by the markup methods in this region
				// and the next one.
				queries.Add("markuppdfdownload", "true");
				Dictionary<string, string> headers = new Dictionary<string, string>();
				addPinProjectIDToHeader(headers, "pinProjectId", pinProjectId.ToString());
				using (HttpWebResponse response = new HttpHelper((int)HttpType.HTTP, "").InvokeService("/DocumentMarkup/GetUserDefinedHyperlinksXML", "GET", null, queries, headers, out message, 2, true, ExternalAPIs.CollaborationAPI))
				{
					// As in GetMarkUpXMLfromJSON, the body is deserialized regardless of message,
					// so a parse failure on an error body is reported through the catch.
					return new GetMarkUpXMLFromJSONResponse() { Status = (string.IsNullOrEmpty(message) ? ResponseStatus.Successful : ResponseStatus.Failed), Error = (string.IsNullOrEmpty(message) ? null : new Exception(message)), DocumentMarkUpInfo = JsonConvert.DeserializeObject<DocumentMarkup>(HttpHelper.GetText(response)) };
				}
			}
			catch (Exception exception)
			{
				return new GetMarkUpXMLFromJSONResponse() { Status = ResponseStatus.Failed, Error = exception, DocumentMarkUpInfo = null };
			}
		}
		/// <summary>
		/// Fetch  All Document Markup List of type 3 based on  a document Revision Id
		/// This API has pagination implemented.
		/// </summary>
		/// <param name="documentRevisionId">Document Revision Id</param>
		/// <param name="pageNo">Page no Of the requested page</param>
		/// <param name="pageSize">Page Size</param>
		/// <returns></returns>
		public GetDocumentMarkupListResponse GetAllUserDefinedHypMarkUpXML(int projectID, int documentRevisionId, Nullable<int> pageNo, Nullable<int> pageSize, int markupPageNo, int orderBy = 0)
		{
			try
			{
				string message = string.Empty;
				// Stays null on a failed call, so callers get DocumentMarkups == null together
				// with Status Failed.
				DocumentMarkup[] documentMarkups = null;
				Dictionary<string, string> queries = new Dictionary<string, string>();
				queries.Add("pinProjectId", (projectID).ToString());
				queries.Add("documentRevisionId", documentRevisionId.ToString());
				queries.Add("markupPageNo", markupPageNo.ToString());
				queries.Add("markuppdfdownload", "true");

				Dictionary<string, string> headers = new Dictionary<string, string>();
				// Paging values go in request headers, not in the query: Page and PerPage are
				// added only when the nullable arguments have values. For example, pageNo 2 and
				// pageSize null send Page "2" and no PerPage.
				headers.Add("sharefolderprintorder", "true");
				if (pageNo.HasValue)
				{
					headers.Add("Page", pageNo.ToString());
				}
				if (pageSize.HasValue)
				{
					headers.Add("PerPage", pageSize.ToString());
				}
				string controller = string.Empty;
				controller = "/DocumentMarkup/GetAllUserDefinedHyperlinksXML";
				addPinProjectIDToHeader(headers, "pinProjectId", projectID.ToString());				
				using (HttpWebResponse response = new HttpHelper((int)HttpType.HTTP, "").InvokeService(controller, "GET", null, queries, headers, out message, 2, true, ExternalAPIs.CollaborationAPI))
				{
					if (string.IsNullOrEmpty(message))
					{
						string result = HttpHelper.GetText(response);
						IList<DocumentMarkup> resultMarkupList = JsonConvert.DeserializeObject<List<DocumentMarkup>>(result);

						// If the body is the JSON literal null, resultMarkupList is null and
						// ToArray throws; the catch then logs it and returns Failed.
						documentMarkups = resultMarkupList.ToArray();
					}
					// The page range comes from the response headers and is read inside the using
					// before the response is disposed. A missing header gives -1, so a Next-Page
					// of "3" gives Next 3 and no Next-Page header gives -1. A non-numeric header
					// value makes Int32.Parse throw into the catch. On failure every page field is
					// -1, ContentRange is empty and PreExistingMarkupJson is null instead of
					// empty.
					return new GetDocumentMarkupListResponse() { DocumentMarkups = documentMarkups, PreExistingMarkupJson = (string.IsNullOrEmpty(message) ? string.Empty : null), PageRange = (new PageRange() { Previous = (string.IsNullOrEmpty(message) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : Int32.Parse(response.Headers["Previous-Page"])) : -1), Next = (string.IsNullOrEmpty(message) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : Int32.Parse(response.Headers["Next-Page"])) : -1), Last = (string.IsNullOrEmpty(message) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : Int32.Parse(response.Headers["Max-Page"])) : -1), ContentRange = (string.IsNullOrEmpty(message) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty) }), Status = (string.IsNullOrEmpty(message) ? ResponseStatus.Successful : ResponseStatus.Failed), Error = (string.IsNullOrEmpty(message) ? null : new Exception(message)) };
				}
			}
			catch (Exception ex)
			{
                // The catch returns no PageRange or DocumentMarkups, so both keep the defaults of
                // GetDocumentMarkupListResponse.
                LogManager.Trace("JaldeRioWebApi.GetAllUserDefinedHypMarkUpXML", TraceCategoryType.ExceptionLog, new string[] { ex.ToString() });
				return new GetDocumentMarkupListResponse() { Status = ResponseStatus.Failed, Error = ex };
			}
            finally
            {
                this.InvokeDisposer();
            }
		}
		#endregion

		#region Apis for markup (removal of hyperlink markup)
		/// <summary>
		/// Fecth the Document Markup Details of a given markup with its links eliminated coz this is being fetched for a non-mirror user 
		/// </summary>
		/// <param name="markupId">markup id</param>
		/// <returns></returns>
		public GetDocumentMarkupDetailsResponse GetDocumentMarkUpWithoutHyperlink(int pinProjectId, int markupId)
		{
			// Declared outside the try so it is in scope for the whole call, though only the try
			// block reads it.
			string message = string.Empty;
			try
			{
				Dictionary<string, string> queries = new Dictionary<string, string>();
				queries.Add("pinProjectId", pinProjectId.ToString());
				queries.Add("markupId", markupId.ToString());
				queries.Add("markuppdfdownload", "true");
				Dictionary<string, string> headers = new Dictionary<string, string>();
				addPinProjectIDToHeader(headers, "pinProjectId", pinProjectId.ToString());
				// The query set matches GetHyperlinkMarkUpXML; only the route differs, and this
				// one returns the markup without its hyperlinks.
				using (HttpWebResponse response = new HttpHelper((int)HttpType.HTTP, "").InvokeService("/DocumentMarkup/GetWithoutHyperlinkMarkUpXML", "GET", null, queries, headers, out message, 2, true, ExternalAPIs.CollaborationAPI))
				{
					// The body is parsed into DocumentMarkup even when message is non-empty; any
					// throw while reading or parsing gives Failed with a null DocumentMarkup.
					return new GetDocumentMarkupDetailsResponse() { Status = (string.IsNullOrEmpty(message) ? ResponseStatus.Successful : ResponseStatus.Failed), Error = (string.IsNullOrEmpty(message) ? null : new Exception(message)), DocumentMarkup = JsonConvert.DeserializeObject<DocumentMarkup>(HttpHelper.GetText(response)) };
				}
			}
			catch (Exception exception)
			{
				return new GetDocumentMarkupDetailsResponse() { Status = ResponseStatus.Failed, Error = exception, DocumentMarkup = null };
			}
		}

		/// <summary>
		/// Fetch a List of Document Markup DEtails minus links  and those raised by other external users 
		/// This API to be used by External User.
		/// </summary>
		/// <param name="documentRevisionId">Document Revision Id</param>
		/// <param name="pageNo">Page No</param>
		/// <param name="pageSize">Page Size</param>
		/// <returns></returns>
		public GetDocumentMarkupListResponse GetAllMarkUpWithoutHyperlink(int projectID, int documentRevisionId, List<int> markupIds, Nullable<int> pageNo, Nullable<int> pageSize, int markupPageNo, int orderBy = 0 )
		{
			try
			{
				string message = string.Empty;
				DocumentMarkup[] documentMarkups = null;
				Dictionary<string, string> queries = new Dictionary<string, string>();
				queries.Add("pinProjectId", (projectID).ToString());
				queries.Add("documentRevisionId", documentRevisionId.ToString());
				queries.Add("markupPageNo", markupPageNo.ToString());
				queries.Add("markuppdfdownload", "true");

				// The markup id list is sent as a JSON array body, which is why this list call
				// uses POST, not GET like GetAllUserDefinedHypMarkUpXML. A null list serializes to
				// the JSON literal null.
				string body = Newtonsoft.Json.JsonConvert.SerializeObject(markupIds);

				Dictionary<string, string> headers = new Dictionary<string, string>();
				headers.Add("sharefolderprintorder", "true");
				if (pageNo.HasValue)
				{
					headers.Add("Page", pageNo.ToString());
				}
				if (pageSize.HasValue)
				{
					headers.Add("PerPage", pageSize.ToString());
				}
				string controller = "/DocumentMarkup/GetAllWithoutHyperlinkMarkUpXML";
				addPinProjectIDToHeader(headers, "pinProjectId", projectID.ToString());				
				// Paging headers, sharefolderprintorder and the pin project header are built the
				// same way as in GetAllUserDefinedHypMarkUpXML.
				using (HttpWebResponse response = new HttpHelper((int)HttpType.HTTP, "").InvokeService(controller, "POST", body, queries, headers, out message, 2, true, ExternalAPIs.CollaborationAPI))
				{
					if (string.IsNullOrEmpty(message))
					{
						string result = HttpHelper.GetText(response);
						// A JSON null body leaves resultMarkupList null, so the Count access
						// throws and the catch reports Failed.
						IList<DocumentMarkup> resultMarkupList = JsonConvert.DeserializeObject<List<DocumentMarkup>>(result);
						documentMarkups = new DocumentMarkup[resultMarkupList.Count];
						documentMarkups = resultMarkupList.ToArray();
					}
					// Same header-driven page range as GetAllUserDefinedHypMarkUpXML: a missing
					// header gives -1 and a failed call gives all -1 with an empty ContentRange.
					// This response leaves PreExistingMarkupJson unset.
					return new GetDocumentMarkupListResponse() { DocumentMarkups = documentMarkups, PageRange = (new PageRange() { Previous = (string.IsNullOrEmpty(message) ? (string.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : Int32.Parse(response.Headers["Previous-Page"])) : -1), Next = (string.IsNullOrEmpty(message) ? (string.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : Int32.Parse(response.Headers["Next-Page"])) : -1), Last = (string.IsNullOrEmpty(message) ? (string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : Int32.Parse(response.Headers["Max-Page"])) : -1), ContentRange = (string.IsNullOrEmpty(message) ? (string.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"]) : string.Empty) }), Status = (string.IsNullOrEmpty(message) ? ResponseStatus.Successful : ResponseStatus.Failed), Error = (string.IsNullOrEmpty(message) ? null : new Exception(message)) };
				}
			}
			catch (Exception ex)
			{
                // Exceptions from this method are logged under the name
                // GetAllMarkupListWithoutHyperLink, not under the method's own name, so searches
                // of the trace log must use that label.
                LogManager.Trace("JaldeRioWebApi.GetAllMarkupListWithoutHyperLink", TraceCategoryType.ExceptionLog, new string[] { ex.ToString() });
				return new GetDocumentMarkupListResponse() { DocumentMarkups = null, Status = ResponseStatus.Failed, Error = ex };
			}
		}
		#endregion
	}
}
