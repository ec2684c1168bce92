/*
 * Numbering and reminder settings for RFIs of one communication type in an account or project: a
 * pattern, prefix, start and running number, a reminder interval with its unit, and inheritance
 * and creation flags. RFINo and CombinedRFINo are stored strings; nothing here builds them from
 * NumberPattern, NumberPrefix or RunningNumber.
 */
using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    [Serializable]
    public class RFISetting
    {
        /// <summary>
        /// Surrogate Key
        /// </summary>
        public int RFISettingID { get; set; }
        /// <summary>
        /// Foreign key to  PWAccount
        /// </summary>
        public int PWAccountID { get; set; }
        /// <summary>
        /// Foreign key to Project
        /// </summary>
        public int PINProjectID { get; set; }
        public int CommunicationType { get; set; }
        public string NumberPattern { get; set; }
        public int StartNumber { get; set; }
        public int RunningNumber { get; set; }
        public int ResponseReminderInterval { get; set; }
        /// <summary>
        /// The unit is kept as a separate int, unlike RFIEntity.ResponseReminderInterval, which is
        /// documented in hours.
        /// </summary>
        public int UnitOfReminderInterval { get; set; }
        public string OtherSetting { get; set; }
        public int CreateBy { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }
        public bool InheritToProjectLevel { get; set; }
        public string NumberPrefix { get; set; }
        public int PCModuleID { get; set; }
        public string RFINo { get; set; }
        public string CombinedRFINo { get; set; }

        public bool IsRFICreated { get; set; }
    }
}
