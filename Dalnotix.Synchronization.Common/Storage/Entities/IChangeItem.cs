namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  /// <summary>
  /// Activity codes are not contiguous: 4 to 7 are absent from the listed values.
  /// </summary>
  public interface IChangeItem
  {
    int ParentType { get; }
    int RootFolderId { get; }
    int ParentFolderID { get; }//indicates container id also
    int ParentID { get; }
    int ItemId { get; }
    int ItemType { get; }

    /// <summary>
    /// See Enum. ENUM_ACTIVITY_TYPE[create = 1; edit = 2; delete = 3; move = 8; rename = 9
    /// </summary>
    int ActivityType { get; }

    string ActionDescription { get; }

    string ModifyDateUTCString { get; }

    string lastsynccontext { get; }

    //both for the case of Container and Folder
    bool HasPermission { get; }

    int UserId { get; }
  }
}
