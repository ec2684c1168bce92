/*
 * Wraps one SubmittalWorkflow, which can be assigned only from inside this assembly.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class GetSubmittalWorkflowResponse : ResponseBase
    {
        public SubmittalWorkflow ObjSubmittalWorkflow { get; internal set; }
    }
}
