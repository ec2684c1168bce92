/*
 * Client-side wrappers for a remote web API, covering shared folders, billing, transmittal emails,
 * app configuration, payment keys, default state and country, auto save, project access, workflow
 * designer data and submittals. Most methods build a dictionary of query parameters, call
 * HttpHelper.InvokeService with a resource path and verb, treat an empty out string as success,
 * read the body with HttpHelper.GetText, and deserialize it with Json.NET. The submittal methods
 * each store a fresh SubmittalWebApi in the shared objSubmittalWebApi field and forward to it. On
 * failure a method logs through LogManager.Trace and then, depending on the method, returns a
 * failed response, a default value or null, or rethrows. Most methods call InvokeDisposer in a
 * finally block, and two of them read the instance's _pinprojectid.
 */
using System;
using System.Linq;
using System.Net;
using System.Web;
using System.Collections.Generic;
using JaldeRio.WebApi.sdk.Common;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JaldeRio.WebApi;
using Mirrorplus.FrameWork.LogManagement;
using Mirrorplus.FrameWork;
using System.Security.Authentication;
namespace JaldeRio.WebApi.sdk
{
   public sealed partial class JaldeRioWebApi : IJaldeRioWebApi, ISkysiteWebApiRFI, ISkysiteWebApiPunch, ISkysiteWebApiPhoto
   {

       /// <summary>
       /// Returns a response whose folderIDs holds the deserialized id list. On any exception it
       /// returns a response with Status Failed and the exception instead. The body is read without
       /// checking the out string, unlike most methods below.
       /// </summary>
       public Entities.GetProjectFolderSharedResponse GetSharedFolderIdByPId(int projectID, int selectedfolderID)
       {
           List<int> lstFolderIds = null;
           try
           {
               string resultString = string.Empty;

               Dictionary<string, string> param = new Dictionary<string, string>();
               param.Add("pinProjectId", projectID.ToString());
               // Boolean.TrueString is the literal "True", so the query carries IsNew=True.
               param.Add("IsNew", Boolean.TrueString);
               using (HttpWebResponse responseStream = new HttpHelper().InvokeService("/ProjectFolder/GetSharedFolderIdsByPId", "GET", null, param, null, out resultString))
               {
                   string strResult = HttpHelper.GetText(responseStream);

                   // An empty body leaves lstFolderIds null, so the caller gets a response with
                   // null folderIDs rather than an empty list.
                   if (strResult != string.Empty)
                   {
                       lstFolderIds = JsonConvert.DeserializeObject<List<int>>(strResult);
                   }
               }

               Entities.GetProjectFolderSharedResponse folderResp = new Entities.GetProjectFolderSharedResponse();
               folderResp.folderIDs = lstFolderIds;
               return folderResp;

           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.GetSharedFolderIdsByPId", TraceCategoryType.Error, ex.ToString());
               return new Entities.GetProjectFolderSharedResponse() { Status = Entities.ResponseStatus.Failed, Error = ex };
           }
           finally
           {
               // Runs after either return above, so InvokeDisposer is called on both the success
               // and the failure path.
               InvokeDisposer();
           }
       }
       /// <summary>
       /// Method to Get Account Bill Amount
       /// </summary>
       public decimal GetAccountBillAmount()
       {
           // Zero is the value returned when the out string is non-empty, the body is empty, or
           // any exception is caught, so a zero result covers a zero bill and all of those paths.
           decimal amount = 0;
           try
           {
               string res = string.Empty;
               using (HttpWebResponse response = new HttpHelper().InvokeService("/UserBilling/GetAccountBillAmount", "GET", null, null, null, out res))
               {
                   // Only an empty out string counts as success; any text there skips reading the
                   // body.
                   if (string.IsNullOrEmpty(res))
                   {
                       string responseString = HttpHelper.GetText(response);
                       if (!string.IsNullOrEmpty(responseString))
                       {
                           // Convert.ToDecimal parses with the current culture, so a body of
                           // "12.50" gives 12.50m under an invariant-style culture. A non-numeric
                           // body throws FormatException, which the catch logs, and 0 is returned.
                           amount = Convert.ToDecimal(responseString);
                       }
                   }
               }
           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.GetAccountBillAmount", TraceCategoryType.Error, ex.ToString());
           }
           finally
           {
               InvokeDisposer();
           }
           return amount;
       }

       /// <summary>
       /// Purpose of method is to get Account Billing Details of User
       /// </summary>
       public Entities.BillingDetails GetAccountBillingDetails()
       {
           // Stays null when the out string is non-empty, the body is empty, or an exception is
           // caught. Callers must treat null as "no details".
           Entities.BillingDetails details = null;
           try
           {
               string res = string.Empty;
               using (HttpWebResponse response = new HttpHelper().InvokeService("/UserBilling/GetAccountBillingDetails", "GET", null, null, null, out res))
               {
                   if (string.IsNullOrEmpty(res))
                   {
                       string responseString = HttpHelper.GetText(response);
                       if (!string.IsNullOrEmpty(responseString))
                       {
                           // Json.NET maps the body's properties onto BillingDetails. A body of
                           // JSON null also yields null here.
                           details = JsonConvert.DeserializeObject<Entities.BillingDetails>(responseString);
                       }
                   }
               }
           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.GetAccountBillAmount", TraceCategoryType.Error, ex.ToString());
           }
           finally
           {
               InvokeDisposer();
           }
           return details;
       }
    


       /// <summary>
       /// Purpose of this method to get the email for 
       /// transmittal by reference id (RFI/Forms/Drawing)
       /// </summary>
       /// <param name="referenceID"></param>
       /// <param name="transModuleType"></param>
       /// <returns>List< TransmittalEmail></returns>
       public List<Entities.TransmittalEmail> GetTransmittalEmailbyRefId(int referenceID, Entities.TransmittalModuleType transModuleType)
       {
           string res = string.Empty;
           Dictionary<string, string> param = new Dictionary<string, string>();
           // Only TransmittalEmails from this wrapper is returned. The Status set below is never
           // seen by the caller.
           Entities.GetTransmittalResponse tResponse = new Entities.GetTransmittalResponse();

           try
           {
               param.Add("referenceID", referenceID.ToString());
               // Enum ToString sends the member name, not its numeric value, so the server must
               // accept names for transModuleType.
               param.Add("transModuleType", transModuleType.ToString());

               // The first call fetches the emails. The second call reuses the same param
               // dictionary and overwrites res.
               using (HttpWebResponse response = new HttpHelper().InvokeService("/Transmittal/GetTransmittalEmailbyRefId", "GET", null, param, null, out res))
               {
                   if (string.IsNullOrEmpty(res))
                   {
                       tResponse.Status = Entities.ResponseStatus.Successful;
                       tResponse.TransmittalEmails = JsonConvert.DeserializeObject<List<Entities.TransmittalEmail>>(HttpHelper.GetText(response));

                   }
                   else
                   {
                       // A non-empty out string sets the list to null, and that null is what the
                       // method returns.
                       tResponse.Status = Entities.ResponseStatus.Failed;
                       tResponse.TransmittalEmails = null;
                   }

               }

               // Fetches the project link so it can be stripped from each email's HTML. It runs
               // only after the first call and uses the same referenceID and transModuleType.
               using (HttpWebResponse response = new HttpHelper().InvokeService("/Transmittal/GetTransmittalProjectLink", "GET", null, param, null, out res))
               {
                   if (string.IsNullOrEmpty(res))
                   {
                       // The body is a JSON string literal, so it is deserialized rather than used
                       // raw; this removes the surrounding quotes.
                       string sProjectLink = JsonConvert.DeserializeObject<string>(HttpHelper.GetText(response));

                       // Rewrites every email so the HTML can be shown without a working accept
                       // action. It appends pointer-events none to the button style, replaces each
                       // occurrence of the project link with "#", drops the background colour and
                       // removes the "Accept project" text. String.Replace is ordinal and
                       // case-sensitive, so only exact matches change.
                       for (int i = 0; i < tResponse.TransmittalEmails.Count();i++ )
                       {
                           tResponse.TransmittalEmails[i].EmailHTML = tResponse.TransmittalEmails[i].EmailHTML.Replace("text-decoration:none; height:34px; color:#fff; font-size:12pt; display:block; line-height:34px;", "text-decoration:none; height:34px; color:#fff; font-size:12pt; display:block; line-height:34px;pointer-events: none")
                                                                                                      .Replace(sProjectLink, "#")
                                                                                                      .Replace("background:#0E6EB5;", "")
                                                                                                      .Replace("Accept project", "");                                                                                                                
                       }

                   }
               }
               // Returns the list, modified in place by the loop when the link call succeeded, or
               // unchanged when its out string was non-empty.
               return tResponse.TransmittalEmails;

           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.GetTransmittalEmailbyRefId", TraceCategoryType.Error, ex.ToString());
               // Any exception, including one from the link call or the HTML rewrite, discards the
               // list and returns null.
               return null;
           }
           finally
           {
               InvokeDisposer();
           }

       }

       /// <summary>
       /// Purpose of this method to get the email for RFI/Drawing form LinkGroup
       /// </summary>
       /// <param name="LinkGroupID"></param>
       /// <param name="transModuleType"></param>
       /// <returns>List< TransmittalEmail></returns>
       public List<Entities.TransmittalEmail> GetTransmittalEmailbyLinkGroupID(int LinkGroupID, Entities.TransmittalModuleType transModuleType)
       {

           string res = string.Empty;
           Dictionary<string, string> param = new Dictionary<string, string>();
           Entities.GetTransmittalResponse tResponse = new Entities.GetTransmittalResponse();

           try
           {
               param.Add("LinkGroupID",  LinkGroupID.ToString());
               param.Add("transModuleType", transModuleType.ToString());

               // The project id comes from the instance's _pinprojectid field, not from a
               // parameter. It is sent only when positive; a zero or negative value leaves
               // pinProjectId off the query.
               if (_pinprojectid > 0)
               {
                   param.Add("pinProjectId", _pinprojectid.ToString());
               }

               using (HttpWebResponse response = new HttpHelper().InvokeService("/Transmittal/GetTransmittalEmailbyLinkGroupID", "GET", null, param, null, out res))
               {
                   if (string.IsNullOrEmpty(res))
                   {
                       tResponse.Status = Entities.ResponseStatus.Successful;
                       tResponse.TransmittalEmails = JsonConvert.DeserializeObject<List<Entities.TransmittalEmail>>(HttpHelper.GetText(response));

                   }
                   else
                   {
                       tResponse.Status = Entities.ResponseStatus.Failed;
                       tResponse.TransmittalEmails = null;
                   }

               }
                      
               // Returns the deserialized list on success, or null when the out string was
               // non-empty. Unlike the reference-id variant, no link stripping is applied.
               return tResponse.TransmittalEmails;

           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.GetTransmittalEmailbyRefId", TraceCategoryType.Error, ex.ToString());
               return null;
           }
           finally
           {
               InvokeDisposer();
           }

       }

       /// <summary>
       /// This is the Mthod for get the AppLocation From WebApicontroller//Config/GetAppLocation
       /// </summary>
       /// <returns>string</returns>
       public string GetAppLocation()
       {
           // Returned as an empty string on every failure path, so callers see "" rather than
           // null.
           string AppLocation = string.Empty;
           try
           {

               string res = string.Empty;
               Dictionary<string, string> param = new Dictionary<string, string>();
               Dictionary<string, string> header = new Dictionary<string, string>();
               // The request carries a fixed ModuleID header. The query dictionary stays empty.
               header.Add("ModuleID", "RENTANO");
               // The resource path is read from the _getAppLocationResource field rather than
               // written as a literal.
               using (HttpWebResponse response = new HttpHelper().InvokeService(_getAppLocationResource, "GET", null, param, header, out res))
               {
                   if (string.IsNullOrEmpty(res) && response != null)
                   {
                       // The body is a JSON string, so deserializing it strips the quotes.
                       AppLocation = JsonConvert.DeserializeObject<string>(HttpHelper.GetText(response));

                   }

               }
           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.GetAppLocation", TraceCategoryType.Error, ex.ToString());
           }

           return AppLocation;
       }

       /// <summary>
       /// Returns the deserialized config on success. It returns an empty new AppUIConfig when the
       /// out string is non-empty or the response is null, and null when an exception is caught.
       /// </summary>
       public Entities.AppUIConfig GetSecuredAppUIConfig()
       {
           Entities.AppUIConfig appUIConfig = new Entities.AppUIConfig();
           try
           {
               string res = string.Empty;
               using (HttpWebResponse response = new HttpHelper().InvokeService("/Config/GetSecuredAppUIConfig", "GET", null, null, null, out res))
               {
                   if (string.IsNullOrEmpty(res) && response != null)
                   {
                       appUIConfig = JsonConvert.DeserializeObject<Entities.AppUIConfig>(HttpHelper.GetText(response));
                       // The AWSAppIDForKloudless value is passed through ExtensionClass.Decript
                       // only when it has content; null or empty becomes "". Callers therefore
                       // never see the raw received form of a non-empty value.
                       appUIConfig.AWSAppIDForKloudless = string.IsNullOrEmpty(appUIConfig.AWSAppIDForKloudless) ? "" : ExtensionClass.Decript(appUIConfig.AWSAppIDForKloudless);
                   }
               }
           }
           catch (Exception ex)
           {
               // Replaces the default object so callers can tell an exception (null) from an
               // unsuccessful call (an empty config).
               appUIConfig = null;
               LogManager.Trace("JaldeRioWebApi.GetSecuredAppUIConfig", TraceCategoryType.Error, ex.ToString());
           }
           return appUIConfig;
       }

       /// <summary>
       /// Returns the merchant info with Status Successful on success. When the out string is
       /// non-empty or the response is null, the object comes back with Status unset and null
       /// CyberSourceMerchantInfo. On an exception it returns a new response with Status Failed and
       /// the exception.
       /// </summary>
       public Entities.GetCyberSourceMerchantInfoResponse GetAccountPaymentKey(int PWAccountID, int CountryID)
       {
           Entities.GetCyberSourceMerchantInfoResponse _objCyberSourceMerchantInfo = new Entities.GetCyberSourceMerchantInfoResponse();
           Dictionary<string, string> param = new Dictionary<string, string>();
           // Parameters are built outside the try; int.ToString cannot throw, so nothing here
           // escapes the catch.
           param.Add("PWAccountID", PWAccountID.ToString());
           param.Add("CountryID", CountryID.ToString());
           try
           {
               string res = string.Empty;
               using (HttpWebResponse response = new HttpHelper().InvokeService("/Account/GetAccountPaymentKey", "GET", null, param, null, out res))
               {
                   if (string.IsNullOrEmpty(res) && response != null)
                   {
                       // Status is set before deserializing. If deserializing or Decript throws,
                       // the catch returns a separate failed response, so the caller never sees
                       // this half-filled object.
                       _objCyberSourceMerchantInfo.Status = Entities.ResponseStatus.Successful;
                       _objCyberSourceMerchantInfo.CyberSourceMerchantInfo = JsonConvert.DeserializeObject<Entities.CyberSourceMerchantInfo>(HttpHelper.GetText(response));
                       // Decrypt the merchant key details.
                       _objCyberSourceMerchantInfo.CyberSourceMerchantInfo.CyberSourceProfileID = string.IsNullOrEmpty(_objCyberSourceMerchantInfo.CyberSourceMerchantInfo.CyberSourceProfileID) ? "" : ExtensionClass.Decript(_objCyberSourceMerchantInfo.CyberSourceMerchantInfo.CyberSourceProfileID);
                       // Same rule as the profile id: an empty value becomes "", and anything else
                       // goes through ExtensionClass.Decript.
                       _objCyberSourceMerchantInfo.CyberSourceMerchantInfo.CyberSourceAccessKey = string.IsNullOrEmpty(_objCyberSourceMerchantInfo.CyberSourceMerchantInfo.CyberSourceAccessKey) ? "" : ExtensionClass.Decript(_objCyberSourceMerchantInfo.CyberSourceMerchantInfo.CyberSourceAccessKey);
                       _objCyberSourceMerchantInfo.CyberSourceMerchantInfo.CyberSourceSecretKey = string.IsNullOrEmpty(_objCyberSourceMerchantInfo.CyberSourceMerchantInfo.CyberSourceSecretKey) ? "" : ExtensionClass.Decript(_objCyberSourceMerchantInfo.CyberSourceMerchantInfo.CyberSourceSecretKey);

                   }
               }
           }
           catch (Exception ex)
           {
               _objCyberSourceMerchantInfo = null;
               LogManager.Trace("JaldeRioWebApi.GetAccountPaymentKey", TraceCategoryType.Error, ex.ToString());
               return new Entities.GetCyberSourceMerchantInfoResponse() { Status = Entities.ResponseStatus.Failed, Error = ex };

           }
           finally
           {
               InvokeDisposer();
           }

           // Reached after InvokeDisposer has run in the finally block.
           return _objCyberSourceMerchantInfo;
       }

       /// <summary>
       /// Returns the deserialized StateInfo, or null on any exception. The out string is not
       /// checked.
       /// </summary>
       public Entities.StateInfo GetDefaultState(int PWAccountId)
       {
           try
           {
               Entities.StateInfo successResult = null ;
               string res = string.Empty;
               string state = string.Empty;
               int key = 0;
               Dictionary<string, string> param = new Dictionary<string, string>();
               param.Add("PWAccountId", PWAccountId.ToString());  
               // state is an empty string, so key is sent empty. key1 is sent as "0".
               param.Add("key",state.ToString());              
               param.Add("key1", key.ToString());
               // The resource path comes from the _getDefaultState field.
               using (HttpWebResponse response = new HttpHelper().InvokeService(_getDefaultState, "GET", null, param, null, out res))
               {
                   successResult = JsonConvert.DeserializeObject<Entities.StateInfo>(HttpHelper.GetText(response)); 

                   // Returning inside the using disposes the response first; then the finally
                   // block calls InvokeDisposer.
                   return successResult;
               }
           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.GetDefaultState", TraceCategoryType.Error, ex.ToString());
               return null;
           }
           finally
           {
               InvokeDisposer();
           }
       }

       /// <summary>
       /// Same shape as GetDefaultState, but both key and key1 are sent as "0" and the path comes
       /// from _getDefaultCountry.
       /// </summary>
       public Entities.CountryInfo GetDefaultCountry(int PWAccountId)
       {
           try
           {
               Entities.CountryInfo successResult = null;
               string res = string.Empty;
               int key = 0;
               int key1 = 0;
               Dictionary<string, string> param = new Dictionary<string, string>();
               param.Add("PWAccountId", PWAccountId.ToString());
               param.Add("key", key.ToString());
               param.Add("key1", key1.ToString());
               using (HttpWebResponse response = new HttpHelper().InvokeService(_getDefaultCountry, "GET", null, param, null, out res))
               {
                   successResult = JsonConvert.DeserializeObject<Entities.CountryInfo>(HttpHelper.GetText(response));

                   return successResult;
               }
           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.GetDefaultCountry", TraceCategoryType.Error, ex.ToString());
               return null;
           }
           finally
           {
               InvokeDisposer();
           }
       }

       /// <summary>
       /// Takes the project id in the string form the caller holds and sends it as an int. It
       /// returns the deserialized string result, or null on any exception.
       /// </summary>
       public string RunAutoSaveFunc(string pinProjectId)
       {
           try
           {
               string successResult = "";
               Dictionary<string, string> param = new Dictionary<string, string>();
               // ExtensionClass.DecriptInt turns the string into an int before it is sent. If that
               // call throws, the request is never made and the catch returns null.
               param.Add("pinProjectId", ExtensionClass.DecriptInt(pinProjectId).ToString());

               string res = string.Empty;
               // Uses POST with the id as a parameter; the out string is not checked before
               // reading the body.
               using (HttpWebResponse response = new HttpHelper().InvokeService("/AutoHyperLink/RunAutoSaveFunc/RunAutoSaveFunc", "POST", null, param, null, out res))
               {
                   successResult = JsonConvert.DeserializeObject<string>(HttpHelper.GetText(response));

                   return successResult;
               }
           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.RunAutoSaveFunc", TraceCategoryType.Error, ex.ToString());
               return null;
           }
           finally
           {
               InvokeDisposer();
           }
       }

       /// <summary>
       /// Defaults to false, and returns false when the out string is non-empty or any exception is
       /// caught. Callers cannot tell a denied user from a failed call.
       /// </summary>
       public bool IsValidUserForProject(int pwuserId, int pinProjectId)
       {
           bool isValidUser = false;
           string resultString;
           Dictionary<string, string> param = new Dictionary<string, string>();
           
            try
            {
                param.Add("pwuserId", pwuserId.ToString() );
                param.Add("pinProjectId", pinProjectId.ToString() );
                
                using (HttpWebResponse responseStream = new HttpHelper().InvokeService("/ProjectCommon/IsValidUserForProject", "GET", null,param, null , out resultString))
                {
                    if (string.IsNullOrEmpty(resultString))
                   {
                        // Convert.ToBoolean accepts "True" or "false" in any case. Other text,
                        // such as "1", throws FormatException and the catch returns false.
                        isValidUser = Convert.ToBoolean( HttpHelper.GetText(responseStream));                       
                   }
                   return isValidUser;
                }                

           }
           catch (Exception ex)
           {

               LogManager.Trace("JaldeRioWebApi.IsValidUserForProject", TraceCategoryType.Error, ex.ToString());

              return false;

           }
       }

       /// <summary>
       /// Each submittal method below creates a fresh SubmittalWebApi and stores it in the shared
       /// objSubmittalWebApi field, so the field holds whichever instance the latest call created.
       /// Here, exceptions become a failed response carrying the exception.
       /// </summary>
       public Entities.SubmittalCustomStatusResponse GetSubmittalCustomStatusForProject(
          int pinProjectID , int parentStatus)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi();
                return objSubmittalWebApi.GetSubmittalCustomStatusForProject(pinProjectID, parentStatus);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalCustomStatusForProject", TraceCategoryType.Error, ex.ToString());
                return new Entities.SubmittalCustomStatusResponse() { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

       /// <summary>
       /// Forwards the workflow unchanged. Exceptions become a failed SubmittalWorkflowResponse
       /// rather than propagating.
       /// </summary>
       public Entities.SubmittalWorkflowResponse CreateSubmittalWorkflow(Entities.SubmittalWorkflow item)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi();
                return objSubmittalWebApi.CreateSubmittalWorkflow(item);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.CreateSubmittalWorkflow", TraceCategoryType.Error, ex.ToString());
                return new Entities.SubmittalWorkflowResponse() { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

       /// <summary>
       /// Forwards the project id. Exceptions become a failed response with the exception attached.
       /// </summary>
       public Entities.SubmittalWorkflowResponse GetSubmittalWorkflows(int pinProjectId)
        {
            try
            {
                objSubmittalWebApi = new SubmittalWebApi();
                return objSubmittalWebApi.GetSubmittalWorkflows(pinProjectId);
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetSubmittalWorkflows", TraceCategoryType.Error, ex.ToString());
                return new Entities.SubmittalWorkflowResponse() { Status = Entities.ResponseStatus.Failed, Error = ex };
            }
            finally
            {
                InvokeDisposer();
            }
        }

       /// <summary>
       /// Posts the workflow type and deserializes the body without checking the out string. It
       /// returns null on any exception and has no finally block.
       /// </summary>
       public CustomWorkflow.Models.WorkflowData GetWorkflowDesignerData(int workflowType)
       {
           string resultString;
           Dictionary<string, string> param = new Dictionary<string, string>();
           
           try
           {
               param.Add("workflowType", workflowType.ToString());
                                             
               using (HttpWebResponse responseStream = new HttpHelper().InvokeService("/Workflow/GetWorkflowDesignerData", "POST", null,param, null, out resultString))
               {
                   CustomWorkflow.Models.WorkflowData workflowData =  JsonConvert.DeserializeObject<CustomWorkflow.Models.WorkflowData>(HttpHelper.GetText(responseStream));
                   return workflowData;
               }

           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.IsValidUserForProject", TraceCategoryType.Error, ex.ToString());

               return null;
           }
       }

       /// <summary>
       /// Forwards the creation item. Exceptions become a failed CreateSubmittalResponse.
       /// </summary>
       public Entities.CreateSubmittalResponse CreateSubmittal(Entities.SubmittalCreation item)
       {
           try
           {
               objSubmittalWebApi = new SubmittalWebApi();
               return objSubmittalWebApi.CreateSubmittal(item);
           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.CreateSubmittal", TraceCategoryType.Error, ex.ToString());
               return new Entities.CreateSubmittalResponse() { Status = Entities.ResponseStatus.Failed, Error = ex };
           }
           finally
           {
               InvokeDisposer();
           }
       }

       /// <summary>
       /// The list starts empty and is replaced only when the forwarded call returns, so an
       /// exception yields an empty list, not null. A null result from the forwarded call is passed
       /// back as null.
       /// </summary>
       public List<Entities.SubmittalWorkflowCreatorApprovers> GetWorkflowCompanies(int workflowId, int PINProjectID, int PWAccountID)
       {
           List<Entities.SubmittalWorkflowCreatorApprovers> list = new List<Entities.SubmittalWorkflowCreatorApprovers>();
           try
           {
               objSubmittalWebApi = new SubmittalWebApi();
               list = objSubmittalWebApi.GetWorkflowCompanies(workflowId, PINProjectID, PWAccountID);
           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.GetWorkflowCompanyes", TraceCategoryType.Error, ex.ToString());
               return list;
           }
           finally
           {
               InvokeDisposer();
           }
           return list;

       }

       /// <summary>
       /// Forwards the entity for validation. Exceptions become a failed response with the
       /// exception attached.
       /// </summary>
       public Entities.ValidateSubmittalNumberResponse  ValidateSubmittalNumber(Entities.SubmittalEntity item)
       {
           try
           {
               objSubmittalWebApi = new SubmittalWebApi();
               return objSubmittalWebApi.ValidateSubmittalNumber(item);
           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.ValidateSubmittalNumber", TraceCategoryType.Error, ex.ToString());
               return new Entities.ValidateSubmittalNumberResponse() { Status = Entities.ResponseStatus.Failed, Error = ex };
           }
           finally
           {
               InvokeDisposer();
           }
       }

       /// <summary>
       /// The project id passed on comes from the instance's _pinprojectid, not from a parameter,
       /// so it must hold the right project before this call.
       /// </summary>
       public Entities.UpdateSubmittalResponse UpdateSubmittalEx(Entities.SubmittalEntity item)
       {
           try
           {
               objSubmittalWebApi = new SubmittalWebApi();
               Entities.SubmittalUpdateResponse response = objSubmittalWebApi.UpdateSubmittalEx(_pinprojectid, item);
               // Maps the numeric Success into a status: 1 gives Successful, while 0 or -1 gives
               // Failed. AlreadyExistCCUsers is copied through unchanged, and Error is explicitly
               // null.
               return new Entities.UpdateSubmittalResponse() { Status = (response.Success > 0) ? Entities.ResponseStatus.Successful : Entities.ResponseStatus.Failed, AlreadyExistCCUsers = response.AlreadyExistCCUsers, Error = null };

           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.UpdateSubmittalEx", TraceCategoryType.Error, ex.ToString());
               return new Entities.UpdateSubmittalResponse() { Status = Entities.ResponseStatus.Failed, Error = ex };
           }
           finally
           {
               InvokeDisposer();
           }
       }

       /// <summary>
       /// Returns the forwarded result. An exception is logged and rethrown, and the finally block
       /// still calls InvokeDisposer before it leaves.
       /// </summary>
       public int CreateSubmittalComment(int PINProjectID, Entities.SubmittalComment item)
       {
           try
           {
               objSubmittalWebApi = new SubmittalWebApi();
               return objSubmittalWebApi.CreateSubmittalComment(PINProjectID, item);
           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.CreateSubmittalComment", TraceCategoryType.Error, ex.ToString());
               throw ex;
           }
           finally
           {
               InvokeDisposer();
           }
       }

       
       /// <summary>
       /// Same contract as CreateSubmittalComment: the forwarded int on success, otherwise log and
       /// rethrow.
       /// </summary>
       public int CreateSubmittalTrack(int PINProjectID, Entities.SubmittalTrack item)
       {
           try
           {
               objSubmittalWebApi = new SubmittalWebApi();
               return objSubmittalWebApi.CreateSubmittalTrack(PINProjectID, item);
           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.CreateSubmittalTrack", TraceCategoryType.Error, ex.ToString());
               throw ex;
           }
           finally
           {
               InvokeDisposer();
           }
       }

       /// <summary>
       /// The nullable due date is passed through as given. False is returned both when the
       /// forwarded call reports false and when an exception is caught.
       /// </summary>
       public bool RollbackSubmittalSubmittedToOpen(int pinProjectID, int submittalId, DateTime? dueDate)
       {
           try
           {
               objSubmittalWebApi = new SubmittalWebApi();
               return objSubmittalWebApi.RollbackSubmittalSubmittedToOpen(pinProjectID, submittalId, dueDate);
           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.RollbackSubmittalSubmittedToOpen", TraceCategoryType.Error, ex.ToString());
               return false;
           }
           finally
           {
               InvokeDisposer();
           }
       }



       /// <summary>
       /// Returns the forwarded bool. Exceptions are logged and rethrown, so false here always
       /// comes from the forwarded call.
       /// </summary>
       public bool AddComment(int PINProjectId, Entities.SubmittalTrack submittalTrack)
       {
           try
           {
               objSubmittalWebApi = new SubmittalWebApi();
               return objSubmittalWebApi.AddComment(PINProjectId, submittalTrack);
           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.AddComment", TraceCategoryType.Error, ex.ToString());
               throw ex;
           }
           finally
           {
               InvokeDisposer();
           }
       }


       /// <summary>
       /// Returns the forwarded int for the attachment. Exceptions are rethrown after logging
       /// rather than mapped to a sentinel value.
       /// </summary>
       public int CreateSubmittalAttachment(Entities.SubmittalAttachment attachment)
       {
           try
           {
               objSubmittalWebApi = new SubmittalWebApi();
               return objSubmittalWebApi.CreateSubmittalAttachment(attachment);
           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.CreateSubmittalAttachment", TraceCategoryType.Error, ex.ToString());
               throw ex;
           }
           finally
           {
               InvokeDisposer();
           }
       }

       /// <summary>
       /// No sentinel value is used: callers get the forwarded set number or the rethrown
       /// exception, with InvokeDisposer called in either case.
       /// </summary>
       public int GetLatestSetNoBySubmittalId(int pinProjectId, int submittalId)
       {
           try
           {
               objSubmittalWebApi = new SubmittalWebApi();
               return objSubmittalWebApi.GetLatestSetNoBySubmittalId(pinProjectId, submittalId);
           }
           catch (Exception ex)
           {
               LogManager.Trace("JaldeRioWebApi.GetLatestSetNoBySubmittalId", TraceCategoryType.Error, ex.ToString());
               throw ex;
           }
           finally
           {
               InvokeDisposer();
           }
       }
       
	}
}
