using System;

namespace JaldeRio.WebApi.sdk.Entities
{
    /// <summary>
    /// An RFI with its details, as the service returns it.
    /// </summary>
    [Serializable]
    public class RFIData
    {
    }

    /// <summary>
    /// A row of the RFI list.
    /// </summary>
    [Serializable]
    public class RFIElement
    {
    }

    /// <summary>
    /// An entry of an RFI's history.
    /// </summary>
    [Serializable]
    public class RFIHistory
    {
    }

    /// <summary>
    /// The ids the service gives a created RFI.
    /// </summary>
    [Serializable]
    public class RFIIDCollection
    {
    }

    [Serializable]
    public class RFIDiscipline
    {
    }

    [Serializable]
    public class RFIProperties
    {
    }

    [Serializable]
    public class RFITrack
    {
    }

    /// <summary>
    /// Names the RFI that an action (reopen, void, close, reject, delete) applies to.
    /// </summary>
    [Serializable]
    public class RFIIDpinProjectId
    {
        /// <summary>
        /// An int, so it is 0 when the caller never sets it.
        /// </summary>
        public int PINProjectID { get; set; }
    }

    /// <summary>
    /// An answer or comment to an RFI.
    /// </summary>
    [Serializable]
    public class RFIResponse
    {
        public int PINProjectID { get; set; }

        /// <summary>
        /// Not nullable: when unset it is DateTime.MinValue, not null.
        /// </summary>
        public DateTime ResponseDate { get; set; }
    }

    /// <summary>
    /// The disciplines of a project to validate.
    /// </summary>
    [Serializable]
    public class DisciplineValidation
    {
        public int PINProjectID { get; set; }
    }
}
