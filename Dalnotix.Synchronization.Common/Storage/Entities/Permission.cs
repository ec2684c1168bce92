namespace Dalnotix.Synchronization.Common.Storage.Entities
{
  /// <summary>
  /// All permissions the user holds on an object
  /// </summary>
  public class Permission
  {
    /// <summary>
    /// Every flag defaults to false, so a flag that is never set reads as not granted.
    /// </summary>
    public bool Read { get; set; }
    public bool Download { get; set; }
    public bool Upload { get; set; }
    public bool Modify { get; set; }
    public bool Delete { get; set; }
    public bool CheckOut { get; set; }
    public bool ChangeTask { get; set; }
  }
}
