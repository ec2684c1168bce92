/*
 * Serializable data carriers for project submittals. They cover the submittal itself, the wrapper
 * used to create one, and its attachments, settings, workflow, recipients, tracking, comments,
 * companies, types, history, custom statuses, workflow approvers, merged attachment details and
 * import mapping. Most of these types carry nothing or only a project id. SubmittalUpdateResponse
 * reports the outcome of an update.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// A submittal of a project.
    /// </summary>
    [Serializable]
    public class SubmittalEntity
    {
        public int SubmittalID { get; set; }

        public int PINProjectID { get; set; }

        public string SubmittalName { get; set; }

        public string SubmittalNumber { get; set; }
    }

    /// <summary>
    /// What the service needs to create a submittal.
    /// </summary>
    [Serializable]
    public class SubmittalCreation
    {
        /// <summary>
        /// Creation wraps a whole SubmittalEntity rather than copying its id, project, name and
        /// number fields.
        /// </summary>
        public SubmittalEntity SubmittalEntityObject { get; set; }
    }

    [Serializable]
    public class SubmittalAttachment
    {
        public int PINProjectID { get; set; }
    }

    [Serializable]
    public class SubmittalSetting
    {
        public int PINProjectID { get; set; }
    }

    [Serializable]
    public class SubmittalWorkflow
    {
        public int PinProjectID { get; set; }
    }

    [Serializable]
    public class SubmittalRecipient
    {
    }

    [Serializable]
    public class SubmittalTrack
    {
    }

    [Serializable]
    public class SubmittalComment
    {
    }

    [Serializable]
    public class SubmittalCompany
    {
    }

    [Serializable]
    public class SubmittalType
    {
    }

    [Serializable]
    public class SubmittalHistory
    {
    }

    [Serializable]
    public class SubmittalCustomStatus
    {
    }

    [Serializable]
    public class SubmittalWorkflowCreatorApprovers
    {
    }

    [Serializable]
    public class SubmittalAttachmentDetailsmerge
    {
    }

    [Serializable]
    public class SubmittalImportDataMappingObject
    {
    }

    [Serializable]
    public class SubmittalImportReturnObject
    {
    }

    /// <summary>
    /// The service's answer to a submittal update.
    /// </summary>
    [Serializable]
    public class SubmittalUpdateResponse
    {
        /// <summary>
        /// Success is an int rather than a bool, so any value other than what the caller tests for
        /// must be handled explicitly.
        /// </summary>
        public int Success { get; set; }

        /// <summary>
        /// Users already on the CC list are reported in one string value, not as a list.
        /// </summary>
        public string AlreadyExistCCUsers { get; set; }
    }
}
