/*
 * Response types for RFI calls, each adding its payload to the status and error it inherits from
 * ResponseBase.
 */
using System.Collections.Generic;

namespace JaldeRio.WebApi.sdk.Entities
{
    public class UpdateRFIResponse : ResponseBase
    {
        /// <summary>
        /// Success is an int, not a bool, and no values for it are defined here.
        /// </summary>
        public int Success { get; set; }

        public int RFIResponseID { get; set; }
    }

    public class CreateRFIResponse : ResponseBase
    {
        public RFIIDCollection objRFIIDCollection { get; set; }
    }

    public class GetRFIResponse : ResponseBase
    {
        public RFIData objRFIData { get; set; }
    }

    public class GetRFIListResponse : ResponseBase
    {
        public RFIElement[] RFIList { get; set; }

        public PageRange PageRange { get; set; }
    }

    public class GetRFIHistoryResponse : ResponseBase
    {
        public RFIHistory[] RFIHistoryList { get; set; }
    }

    public class GetRFIResponseResponse : ResponseBase
    {
        /// <summary>
        /// This and the other list properties here start null, as nothing initializes them.
        /// </summary>
        public List<RFIResponse> RFIResponseList { get; set; }
    }

    public class GetRFIAttachmentListResponse : ResponseBase
    {
        public List<RFIAttachment> ListRFIAttachment { get; set; }
    }

    public class GetRFIDisciplineListResponse : ResponseBase
    {
        /// <summary>
        /// Disciplines come back as plain strings here, not as RFIDiscipline objects.
        /// </summary>
        public List<string> ListRFIDiscipline { get; set; }
    }

    public class CreateRFISettingResponse : ResponseBase
    {
        public int RFISettingID { get; set; }
    }

    public class GetRFISettingResponse : ResponseBase
    {
        public RFISetting ObjRFISetting { get; set; }
    }

    public class GetRFISettingResponseList : ResponseBase
    {
        public IList<RFISetting> ListRFISetting { get; set; }
    }

    /// <summary>
    /// Has the same shape as GetRFISettingResponseList, but the two are separate types, so one
    /// cannot be passed where the other is expected.
    /// </summary>
    public class GetRFISettingPWAccountIDAndPCModuleIDResponseList : ResponseBase
    {
        public IList<RFISetting> ListRFISetting { get; set; }
    }
}
