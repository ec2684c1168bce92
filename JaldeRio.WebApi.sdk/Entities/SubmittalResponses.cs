/*
 * Response wrappers for submittal calls. Each adds one payload (the new submittal id, workflows,
 * custom statuses or merged attachment details) to the status fields inherited from ResponseBase.
 */
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    public class CreateSubmittalResponse : ResponseBase
    {
        public int SubmittalID { get; set; }
    }

    public class SubmittalWorkflowResponse : ResponseBase
    {
        public List<SubmittalWorkflow> SubmittalWorkflows { get; set; }
    }

    public class SubmittalCustomStatusResponse : ResponseBase
    {
        public List<SubmittalCustomStatus> SubmittalCustomStatus { get; set; }
    }

    public class SubmittalDownloadToPdfResponse : ResponseBase
    {
        public SubmittalAttachmentDetailsmerge SubmittalAttachmentDetailsmerge { get; set; }
    }
}
