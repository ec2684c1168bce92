/*
 * Wraps calls to a remote collaboration API for project activity feeds, moving project items,
 * account billing and pricing or product data, and returns each result as a typed response object
 * instead of throwing. Every public method follows the same path: it fills string dictionaries
 * with its arguments and calls HttpHelper.InvokeService with a resource path and HTTP verb. When
 * the out error string comes back empty, it reads the body text and deserializes it with Json.NET.
 * An empty error string maps to ResponseStatus.Success, and a non-empty one maps to Failed with an
 * Exception wrapping that text; any thrown exception is logged through LogManager.Trace and also
 * returned as Failed. The three activity methods store the HTTP response in the shared response
 * field rather than a local, and every method calls InvokeDisposer in a finally block, so it runs
 * after both normal and failing returns.
 */
using System;
using System.Collections.Generic;
using System.Web;
using Mirrorplus.FrameWork.LogManagement;
using Newtonsoft.Json;
using JaldeRio.WebApi.sdk.Entities;

namespace JaldeRio.WebApi.sdk
{
    public sealed partial class JaldeRioWebApi
    {
        #region Project Activity
        /// <summary>
        /// Fetches a page of project activity entries plus paging data read from the response
        /// headers. Page and PerPage are added only when their nullable arguments have values, and
        /// here they go into the fifth-argument dictionary together with the pinProjectId entry,
        /// while the filter arguments go into the fourth.
        /// </summary>
        public GetProjectActivityListResponse GetProjectActivity(int pinProjectId, int activityFilter, string condition, int order, int? pageNo, int? pageSize, int userID, ActivityTypeEnum actType = ActivityTypeEnum.ALL)
        {
            try
            {
                string err = String.Empty;
                // Stays null unless the call succeeds, so callers see a null list on any
                // error-string result.
                ActivityTracker[] projectactivitytracker = null;
                var postParams = new Dictionary<string, string>();
                var headerParms = new Dictionary<string, string>();
                postParams.Add("pinProjectId", pinProjectId.ToString());
                postParams.Add("activityFilter", activityFilter.ToString());
                postParams.Add("condition", condition);
                postParams.Add("order", order.ToString());
                postParams.Add("userID", userID.ToString());
                // For an int-backed enum, GetHashCode returns the member's numeric value, so
                // actType travels as a number string rather than as its name.
                postParams.Add("actType", actType.GetHashCode().ToString());

                // A null pageNo or pageSize leaves the entry out entirely rather than sending an
                // empty value.
                if (pageNo != null)
                    headerParms.Add("Page", pageNo.ToString());

                if (pageSize != null)
                    headerParms.Add("PerPage", pageSize.ToString());

                // Called after the paging entries, so all three end up in the same dictionary
                // passed as the fifth argument.
                addPinProjectIDToHeader(headerParms, "pinProjectId", pinProjectId.ToString());

                // The result is stored in the class-level response field, and the header reads
                // below depend on that field still holding this call's response when PageRange is
                // built.
                response = new HttpHelper().InvokeService(ProjectActivityResource, "GET", null, postParams, headerParms, out err, 2, true, ExternalAPIs.CollaborationAPI);

                if (String.IsNullOrEmpty(err))
                {
                    // Body text is read only on success; with an error string the body is never
                    // touched and the list stays null.
                    var strResponse = HttpHelper.GetText(response);
                    // If the body is the JSON literal null, DeserializeObject returns null and the
                    // Count read throws, which the catch block turns into a Failed response.
                    var activities = JsonConvert.DeserializeObject<System.Collections.Generic.List<ActivityTracker>>(strResponse);
                    // Copies the deserialized list element by element into an array sized to
                    // Count, keeping its order; an empty JSON array gives a zero-length array
                    // rather than null.
                    projectactivitytracker = new ActivityTracker[activities.Count];
                    int index = 0;
                    foreach (var activityTracker in activities)
                    {
                        projectactivitytracker[index++] = activityTracker;
                    }

                }

                // Headers are read only when err is empty; otherwise every page number is -1 and
                // ContentRange is empty. A missing or empty header also yields -1, so a
                // Previous-Page of "3" gives 3 while no Previous-Page gives -1. A non-numeric
                // value makes int.Parse throw, which lands in the catch block and discards the
                // list already parsed.
                var resp = new GetProjectActivityListResponse
                {
                    listactivitytracker = projectactivitytracker,
                    PageRange = new PageRange
                    {
                        Previous = String.IsNullOrEmpty(err) ? String.IsNullOrEmpty(response.Headers["Previous-Page"]) ? -1 : int.Parse(response.Headers["Previous-Page"]) : -1,
                        Next = String.IsNullOrEmpty(err) ? String.IsNullOrEmpty(response.Headers["Next-Page"]) ? -1 : int.Parse(response.Headers["Next-Page"]) : -1,
                        Last = String.IsNullOrEmpty(err) ? string.IsNullOrEmpty(response.Headers["Max-Page"]) ? -1 : int.Parse(response.Headers["Max-Page"]) : -1,
                        ContentRange = String.IsNullOrEmpty(err) ? String.IsNullOrEmpty(response.Headers["Content-Range"]) ? string.Empty : response.Headers["Content-Range"] : string.Empty
                    },
                    Status = String.IsNullOrEmpty(err) ? ResponseStatus.Success : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(err) ? null : new Exception(err)
                };

                return resp;

            }
            catch (Exception ex)
            {
                // The trace label here is shared with GetActivitiesByGroupId, so log entries from
                // the two methods carry the same text.
                LogManager.Trace("JaldeRioWebApi.GetactivityList", TraceCategoryType.GeneralException, ex.ToString());
                // Only Status and Error are set, so the activity list and PageRange stay at
                // whatever the response type defaults them to.
                return new GetProjectActivityListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Uses the same request resource as GetProjectActivity but is keyed by activityGroupId.
        /// Unlike that method, Page and PerPage go into the fourth-argument dictionary with the
        /// other parameters, and the returned object has no PageRange filled in.
        /// </summary>
        public GetProjectActivityListResponse GetActivitiesByGroupId(int pinProjectId, int activityGroupId, int? pageNo, int? pageSize)
        {
            try
            {
                string err = String.Empty;
                ActivityTracker[] projectactivitytracker = null;

                var postParams = new Dictionary<string, string>();
                postParams.Add("pinProjectId", pinProjectId.ToString());
                postParams.Add("activityGroupId", activityGroupId.ToString());

                if (pageNo != null)
                    postParams.Add("Page", pageNo.ToString());

                if (pageSize != null)
                    postParams.Add("PerPage", pageSize.ToString());

                var headerParms = new Dictionary<string, string>();
                addPinProjectIDToHeader(headerParms, "pinProjectId", pinProjectId.ToString());

                // Also writes the shared response field, so a later read of that field sees this
                // call's result.
                response = new HttpHelper().InvokeService(ProjectActivityResource,
                                                          "GET",
                                                          null, postParams, headerParms, out err, 2, true, ExternalAPIs.CollaborationAPI);

                if (String.IsNullOrEmpty(err))
                {
                    var strResponse = HttpHelper.GetText(response);
                    // Same null-body behavior as in GetProjectActivity: a body of null throws at
                    // Count and is reported through the catch block.
                    var activities = JsonConvert.DeserializeObject<System.Collections.Generic.List<ActivityTracker>>(strResponse);
                    projectactivitytracker = new ActivityTracker[activities.Count];
                    int index = 0;
                    foreach (var activityTracker in activities)
                    {
                        projectactivitytracker[index++] = activityTracker;
                    }

                }

                var resp = new GetProjectActivityListResponse
                {
                    listactivitytracker = projectactivitytracker,
                    Status = String.IsNullOrEmpty(err) ? ResponseStatus.Success : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(err) ? null : new Exception(err)
                };

                return resp;
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetactivityList", TraceCategoryType.GeneralException, ex.ToString());
                return new GetProjectActivityListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Requests summary rows for the same project resource using the filter, condition and user
        /// arguments, without paging or ordering, and deserializes the body as a list of
        /// ActivitySummary instead of ActivityTracker.
        /// </summary>
        public GetActivitySummaryListResponse GetActivitySummary(int pinProjectId, int activityFilter, string condition, int userID)
        {
            try
            {
                string err = String.Empty;
                ActivitySummary[] activitySummary = null;
                var postParams = new Dictionary<string, string>();
                postParams.Add("pinProjectId", pinProjectId.ToString());
                postParams.Add("activityFilter", activityFilter.ToString());
                postParams.Add("condition", condition);
                postParams.Add("userID", userID.ToString());

                var headerParms = new Dictionary<string, string>();
                addPinProjectIDToHeader(headerParms, "pinProjectId", pinProjectId.ToString());

                // As in the other activity methods, the HTTP response goes into the shared
                // response field rather than into a local disposed here.
                response = new HttpHelper().InvokeService(ProjectActivityResource, "GET", null, postParams, headerParms, out err, 2, true, ExternalAPIs.CollaborationAPI);

                if (String.IsNullOrEmpty(err))
                {
                    var strResponse = HttpHelper.GetText(response);
                    var Activities = JsonConvert.DeserializeObject<System.Collections.Generic.List<ActivitySummary>>(strResponse);
                    // The array copy mirrors the activity methods; a null body throws here and is
                    // reported as Failed by the catch block.
                    activitySummary = new ActivitySummary[Activities.Count];
                    int index = 0;
                    foreach (var activitySummaryTracker in Activities)
                    {
                        activitySummary[index++] = activitySummaryTracker;
                    }
                }

                var resp = new GetActivitySummaryListResponse
                {
                    listActivitySummary = activitySummary,
                    Status = String.IsNullOrEmpty(err) ? ResponseStatus.Success : ResponseStatus.Failed,
                    Error = String.IsNullOrEmpty(err) ? null : new Exception(err)
                };

                return resp;

            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetActivitySummary", TraceCategoryType.GeneralException, ex.ToString());
                return new GetActivitySummaryListResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }
        #endregion

        #region Project Item movement
        /// <summary>
        /// Asks the item resource, through a POST with no body, to move a project item under a
        /// target folder; isfolder is sent as the raw integer text. Success is judged only from the
        /// error string, and the response body is never read.
        /// </summary>
        public GetMoveProjectItemResponse MoveProjectItem(int projectItemid, int targetFolderId, int isfolder)
        {
            try
            {
                string err = string.Empty;
                var headerParams = new Dictionary<string, string>();
                headerParams.Add("projectItemId", projectItemid.ToString());
                headerParams.Add("targetParentFolderId", targetFolderId.ToString());
                headerParams.Add("isFolder", isfolder.ToString());


                // Left null when _pinprojectid is zero or negative, so InvokeService then gets no
                // fifth-argument dictionary at all.
                Dictionary<string, string> urlheaderParams = null;
                if (_pinprojectid > 0)
                {
                    urlheaderParams = new Dictionary<string, string>();
                    addPinProjectIDToHeader(urlheaderParams, "", _pinprojectid.ToString());
                }
                // The using disposes the returned HTTP response as soon as the status object is
                // built. The object is created before disposal, so returning from inside the block
                // still yields a complete result.
                using (new HttpHelper().InvokeService(ProjectItemResource, "POST", null, headerParams, urlheaderParams, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new GetMoveProjectItemResponse
                    {
                        Status = String.IsNullOrEmpty(err) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = String.IsNullOrEmpty(err) ? null : new Exception(err)
                    };
                }

            }
            catch (Exception ex)
            {
                // The trace label names the response type rather than the method, so log searches
                // for this call should use that text.
                LogManager.Trace("JaldeRioWebApi.GetMoveProjectItemResponse", TraceCategoryType.GeneralException, ex.ToString());
                return new GetMoveProjectItemResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }
        #endregion

        #region Account Billing

        /// <summary>
        /// Gets one page of billing rows for an account from /Account. SortOrder and pwAccountId go
        /// into both dictionaries, while searchText and billingMonth go only into the
        /// fourth-argument one, and SortBy and the paging values go only into the fifth.
        /// </summary>
        public GetAccountBillingResponse GetAccountBillingInfo(string pwAccountId, int billingMonth, string searchText, int? pageNo, int? pageSize, int SortOrder, string SortBy)
        {
            try
            {
                string err = String.Empty;
                RENTANOBillingInfo[] accountBillingList = null;

                var headerParams = new Dictionary<string, string>();
                var urlParams = new Dictionary<string, string>();


                // Paging entries are conditional as elsewhere; a null pageNo sends no Page key at
                // all.
                if (pageNo != null)
                    urlParams.Add("Page", pageNo.ToString());

                if (pageSize != null)
                    urlParams.Add("PerPage", pageSize.ToString());

                headerParams.Add("pwAccountId", pwAccountId);
                headerParams.Add("searchText", searchText);
                headerParams.Add("SortOrder", SortOrder.ToString());
                headerParams.Add("billingMonth", billingMonth.ToString());

                urlParams.Add("SortBy", SortBy);
                urlParams.Add("SortOrder", SortOrder.ToString());
                urlParams.Add("pwAccountId", pwAccountId);

                // The response lives in a local that the using disposes, not in the shared
                // response field, so the header reads must stay inside this block.
                using (var billingResponse = new HttpHelper().InvokeService("/Account", "GET", null, headerParams, urlParams, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(err))
                    {
                        var strResponse = HttpHelper.GetText(billingResponse);
                        var Billing = JsonConvert.DeserializeObject<System.Collections.Generic.List<RENTANOBillingInfo>>(strResponse);
                        // Unlike the activity methods, a null body is tolerated here: the list
                        // stays null and the status is still Success.
                        if (Billing != null)
                        {
                            accountBillingList = new RENTANOBillingInfo[Billing.Count];
                            var index = 0;
                            foreach (var accountBilling in Billing)
                            {
                                accountBillingList[index++] = accountBilling;
                            }
                        }
                    }

                    // Follows the same header rules as GetProjectActivity: -1 for missing values
                    // or on error, and a non-numeric header throws into the catch block.
                    var resp = new GetAccountBillingResponse
                    {
                        AccountBillingList = accountBillingList,
                        PageRange = new PageRange
                        {
                            Previous = String.IsNullOrEmpty(err) ? String.IsNullOrEmpty(billingResponse.Headers["Previous-Page"]) ? -1 : int.Parse(billingResponse.Headers["Previous-Page"]) : -1,
                            Next = String.IsNullOrEmpty(err) ? String.IsNullOrEmpty(billingResponse.Headers["Next-Page"]) ? -1 : int.Parse(billingResponse.Headers["Next-Page"]) : -1,
                            Last = String.IsNullOrEmpty(err) ? string.IsNullOrEmpty(billingResponse.Headers["Max-Page"]) ? -1 : int.Parse(billingResponse.Headers["Max-Page"]) : -1,
                            ContentRange = String.IsNullOrEmpty(err) ? String.IsNullOrEmpty(billingResponse.Headers["Content-Range"]) ? string.Empty : billingResponse.Headers["Content-Range"] : string.Empty
                        },
                        Status = String.IsNullOrEmpty(err) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = String.IsNullOrEmpty(err) ? null : new Exception(err)
                    };

                    return resp;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAccountBillingResponse", TraceCategoryType.GeneralException, ex.ToString());
                return new GetAccountBillingResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        #endregion

        #region Pricing
        /// <summary>
        /// Returns the internal and external user breakdown for an account and module as a single
        /// object. On an error string PricingUserBreakup stays null, while Status and Error
        /// describe the failure.
        /// </summary>
        public PricingUserBreakupResponse GetInternalExternalUserDetails(int pwAccountId, int pcModule)
        {
            try
            {
                string err = string.Empty;
                var urlParams = new Dictionary<string, string>();
                urlParams.Add("pcModule", pcModule.ToString());
                urlParams.Add("pwAccountId", pwAccountId.ToString());

                PricingUserBreakup pricingUserBreakup = null;
                // Created before the call and filled in after it, so the success and error-string
                // paths return the same kind of instance with different fields set.
                var successResponse = new PricingUserBreakupResponse();

                using (var httpResponse = new HttpHelper().InvokeService("/Pricing/GetInternalExternalUserDetails", "GET", null, urlParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(err))
                    {
                        // Deserialized straight into one object; a body of null yields a null
                        // PricingUserBreakup with a Success status.
                        var strResponse = HttpHelper.GetText(httpResponse);
                        pricingUserBreakup = JsonConvert.DeserializeObject<PricingUserBreakup>(strResponse);

                    }
                    successResponse.PricingUserBreakup = pricingUserBreakup;
                    successResponse.Status = String.IsNullOrEmpty(err) ? ResponseStatus.Success : ResponseStatus.Failed;
                    successResponse.Error = String.IsNullOrEmpty(err) ? null : new Exception(err);
                    return successResponse;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetInternalExternalUserDetails", TraceCategoryType.GeneralException, ex.ToString());
                return new PricingUserBreakupResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }
        /// <summary>
        /// Loads package pricing for a module; it takes no account argument and sends only
        /// pcModule.
        /// </summary>
        public PricingDetailsResponse GetPricingProducts(int pcModule)
        {
            try
            {
                string err = String.Empty;
                var urlParams = new Dictionary<string, string>();
                urlParams.Add("pcModule", pcModule.ToString());
                // Null on an error string, so callers must check Status before using
                // PackagePricingDetails.
                PackagePricingDetails packagePricingDetails = null;


                var successResponse = new PricingDetailsResponse();


                using (var httpResponse = new HttpHelper().InvokeService("/Pricing/GetPricingProducts", "GET", null, urlParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(err))
                    {
                        var strResponse = HttpHelper.GetText(httpResponse);
                        packagePricingDetails = JsonConvert.DeserializeObject<PackagePricingDetails>(strResponse);

                    }
                    successResponse.PackagePricingDetails = packagePricingDetails;
                    successResponse.Status = String.IsNullOrEmpty(err) ? ResponseStatus.Success : ResponseStatus.Failed;
                    successResponse.Error = String.IsNullOrEmpty(err) ? null : new Exception(err);
                    return successResponse;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPricingProducts", TraceCategoryType.GeneralException, ex.ToString());
                return new PricingDetailsResponse()
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Reads billing header rows for an account and module. The module goes under the key
        /// pcModuleId here, while the other pricing calls use pcModule.
        /// </summary>
        public PricingBillingHeaderResponse GetPricingBillingHeaders(int pwAccountId, int pcModule)
        {
            try
            {
                string err = string.Empty;
                var urlParams = new Dictionary<string, string>();
                urlParams.Add("pwAccountId", pwAccountId.ToString());
                urlParams.Add("pcModuleId", pcModule.ToString());

                // Starts as an empty list, so an error string returns an empty list rather than
                // null; a successful body of null would still replace it with null.
                List<ProductBillingHeader> listBillingHeader = new List<ProductBillingHeader>();
                var successResponse = new PricingBillingHeaderResponse();

                using (var httpResponse = new HttpHelper().InvokeService("/Pricing/GetProductBillingHeader", "GET", null, urlParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(err))
                    {
                        var strResponse = HttpHelper.GetText(httpResponse);
                        listBillingHeader = JsonConvert.DeserializeObject<List<ProductBillingHeader>>(strResponse);

                    }
                    successResponse.listBillingHeader = listBillingHeader;
                    successResponse.Status = String.IsNullOrEmpty(err) ? ResponseStatus.Success : ResponseStatus.Failed;
                    successResponse.Error = String.IsNullOrEmpty(err) ? null : new Exception(err);
                    return successResponse;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetPricingBillingHeaders", TraceCategoryType.GeneralException, ex.ToString());
                return new PricingBillingHeaderResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Lists business packages for an account and module. As with the billing headers, an error
        /// string leaves ProductDetails as an empty list rather than null.
        /// </summary>
        public ProductDetailsResponse GetAllProducts(int pwAccountId, int pcModule)
        {
            try
            {
                string err = String.Empty;
                var urlParams = new Dictionary<string, string>();
                urlParams.Add("pwAccountId", pwAccountId.ToString());
                urlParams.Add("pcModule", pcModule.ToString());

                List<BusinessPackages> productDetails = new List<BusinessPackages>();
                var successResponse = new ProductDetailsResponse();

                using (var httpResponse = new HttpHelper().InvokeService("/Pricing/GetAllProducts", "GET", null, urlParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {

                    if (String.IsNullOrEmpty(err))
                    {
                        var strResponse = HttpHelper.GetText(httpResponse);
                        productDetails = JsonConvert.DeserializeObject<List<BusinessPackages>>(strResponse);

                    }
                    successResponse.ProductDetails = productDetails;
                    successResponse.Status = String.IsNullOrEmpty(err) ? ResponseStatus.Success : ResponseStatus.Failed;
                    successResponse.Error = String.IsNullOrEmpty(err) ? null : new Exception(err);
                    return successResponse;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetAllProducts", TraceCategoryType.GeneralException, ex.ToString());
                return new ProductDetailsResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Posts the purchased products as a JSON body to /Pricing/SavePurchasedProducts, with the
        /// module and first-purchase flag as the fourth-argument entries. Only the error string
        /// decides the status; the response body is discarded.
        /// </summary>
        public CreatePricingProductResponse SavePurchasedProducts(IList<PricingProduct> products, int pcModule, bool FirsttimePurchase)
        {
            try
            {
                string err = string.Empty;
                // Serialized before the call, so a serialization failure is caught below and
                // returned as Failed without any request being sent.
                var jsonProducts = JsonConvert.SerializeObject(products);
                var urlParams = new Dictionary<string, string>();
                urlParams.Add("pcModule", pcModule.ToString());
                // bool.ToString gives "True" or "False", so a first purchase sends
                // FirsttimePurchase with the value True.
                urlParams.Add("FirsttimePurchase", FirsttimePurchase.ToString());


                using (new HttpHelper().InvokeService("/Pricing/SavePurchasedProducts",
                                                          "POST",
                        jsonProducts, urlParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    return new CreatePricingProductResponse
                    {
                        Status = String.IsNullOrEmpty(err) ? ResponseStatus.Success : ResponseStatus.Failed,
                        Error = String.IsNullOrEmpty(err) ? null : new Exception(err)
                    };
                }
            }
            catch (Exception ex)
            {
                // The trace label names CreatePricingProducts, so log searches for this method
                // should use that text.
                LogManager.Trace("JaldeRioWebApi.CreatePricingProducts", TraceCategoryType.GeneralException, ex.ToString());
                return new CreatePricingProductResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// Fetches an account's accepted shared-project billing total as one object from its own
        /// pricing resource.
        /// </summary>
        public TotalAcceptedSharedProjBillingResponse GetTotalAcceptedSharedProjectBilling(int pwAccountId, int pcModule)
        {
            try
            {
                string err = string.Empty;
                var urlParams = new Dictionary<string, string>();
                urlParams.Add("pwAccountId", pwAccountId.ToString());
                // Preset to a new empty instance, so an error string returns that instance rather
                // than null.
                AcceptedSharedProjBilling acceptedSharedProjBillings = new AcceptedSharedProjBilling();
                var successResponse = new TotalAcceptedSharedProjBillingResponse();
                using (var httpResponse = new HttpHelper().InvokeService("/Pricing/GetTotalAcceptedSharedProjectBilling", "GET",
                        null, urlParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(err))
                    {
                        var strResponse = HttpHelper.GetText(httpResponse);
                        acceptedSharedProjBillings = JsonConvert.DeserializeObject<AcceptedSharedProjBilling>(strResponse);

                    }
                    successResponse.AcceptedSharedProjBilling = acceptedSharedProjBillings;
                    successResponse.Status = String.IsNullOrEmpty(err) ? ResponseStatus.Success : ResponseStatus.Failed;
                    successResponse.Error = String.IsNullOrEmpty(err) ? null : new Exception(err);
                    return successResponse;
                }
            }
            catch (Exception ex)
            {
                LogManager.Trace("JaldeRioWebApi.GetTotalAcceptedSharedProjectBilling", TraceCategoryType.GeneralException, ex.ToString());
                return new TotalAcceptedSharedProjBillingResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }

        /// <summary>
        /// List counterpart of GetTotalAcceptedSharedProjectBilling: it calls a separate resource
        /// and deserializes a list, and the default empty list covers the error-string case.
        /// </summary>
        public AcceptedSharedProjBillingResponse GetAcceptedSharedProjectBilling(int pwAccountId, int pcModule)
        {
            try
            {
                string err = string.Empty;
                var urlParams = new Dictionary<string, string>();
                urlParams.Add("pwAccountId", pwAccountId.ToString());
                List<AcceptedSharedProjBilling> acceptedSharedProjBillings = new List<AcceptedSharedProjBilling>();
                var successResponse = new AcceptedSharedProjBillingResponse();
                using (var httpResponse = new HttpHelper().InvokeService("/Pricing/GetAcceptedSharedProjectBilling", "GET",
                        null, urlParams, null, out err, 2, true, ExternalAPIs.CollaborationAPI))
                {
                    if (String.IsNullOrEmpty(err))
                    {
                        var strResponse = HttpHelper.GetText(httpResponse);
                        acceptedSharedProjBillings = JsonConvert.DeserializeObject<List<AcceptedSharedProjBilling>>(strResponse);

                    }
                    successResponse.AcceptedSharedProjBillings = acceptedSharedProjBillings;
                    successResponse.Status = String.IsNullOrEmpty(err) ? ResponseStatus.Success : ResponseStatus.Failed;
                    successResponse.Error = String.IsNullOrEmpty(err) ? null : new Exception(err);
                    return successResponse;
                }
            }
            catch (Exception ex)
            {
                // Uses the same trace label as GetTotalAcceptedSharedProjectBilling, so log lines
                // from both methods look alike.
                LogManager.Trace("JaldeRioWebApi.GetTotalAcceptedSharedProjectBilling", TraceCategoryType.GeneralException, ex.ToString());
                return new AcceptedSharedProjBillingResponse
                {
                    Status = ResponseStatus.Failed,
                    Error = ex
                };
            }
            finally { InvokeDisposer(); }
        }
        #endregion
    }
}
