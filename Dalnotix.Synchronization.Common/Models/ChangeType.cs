namespace Dalnotix.Synchronization.Common.Models
{
  /// <summary>
  /// Change Type
  /// </summary>
  public enum ChangeType
  {
    /// <summary>
    /// Possible values for action type in the activity log table; join with Reference table
    /// </summary>
    None = 0,  // NA IN DALNOTIX
    /// <summary>
    /// Create the object specified by ACTIONOWNERID. The parent of the object is listed in ACTIONPARENTID.
    /// </summary>
    Create = 1, // NA
    /// <summary>
    /// Rename the object specified by ACTIONOWNERID. The parent of the object is listed in ACTIONPARENTID.
    /// </summary>
    Rename = 2, // SAME IN DALNOTIX
    /// <summary>
    /// Update the object specified by ACTIONOWNERID. The parent of the object is listed in ACTIONPARENTID.
    /// </summary>
    Update = 3, // UPDATE IN DALNOTIX
    /// <summary>
    /// Documents can be either updated or deleted by the client, change or delete type
    /// </summary>
    Delete = 4,  // SAME IN DALNOTIX
    /// <summary>
    /// Move the object specified by ACTIONOWNERID from ACTIONPARENTID to ACTIONPARENTOLDID
    /// </summary>
    Move = 5,
    /// <summary>
    /// This object is designated as a workflow change rather than just an update; User perform this step in UI
    /// </summary>
    Complete = 6,
    /// <summary>
    /// This object is designated as a workflow change rather than just an update; User perform this step in UI
    /// </summary>
    OnHold = 7,
    /// <summary>
    /// Remove a team member from the designated object; User perform this step in UI
    /// </summary>
    DeleteTeamMember = 8,
    /// <summary>
    /// Markup changed from the description of a markupID to the description of the markupNewID.
    /// </summary>
    MarkupChange = 20,
    /// <summary>
    /// Rotate by degrees
    /// </summary>
    Rotate = 31, // Rotation not supported in Dalnotix
    /// <summary>
    /// These fill the numbers between 8 and 20, and the values are those of the activity log, so
    /// existing numbers must not change.
    /// </summary>
    AccessRightsModified = 9,
    RestorePreviousVersion = 10,
    UserDeleted = 11,
    ShareInvitationRevoked = 12,
    ShareInvitationRejected = 13,
    MyAccountDisabled = 14,
    MyAccountDeleted = 15,

    /// <summary>
    /// Aliases share numbers, and Enum.ToString of a shared value may return any of its names;
    /// Notification builds user text from ToString, so adding an alias can change that text.
    /// </summary>
    New = Create,
    Added = Create,
    Insert = Create,
    Renamed = Rename,
    Modified = Update,
    Modify = Update,
    Deleted = Delete,
    Remove = Delete,
    Moved = Move,
    UserRemoved = DeleteTeamMember,
  }
}
