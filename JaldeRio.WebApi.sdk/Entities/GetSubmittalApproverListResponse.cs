/*
 * Holds a list of SubmittalWorkflowCreatorApprovers, which stays null until it is assigned.
 */
using System;
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetSubmittalApproverListResponse : ResponseBase
    {
        public List<SubmittalWorkflowCreatorApprovers> SubmittalApproverList { get; set; }
    }
}
