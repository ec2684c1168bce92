namespace Dalnotix.Synchronization.Common.Models
{
  /// <summary>
  /// A row of the ApplicationSettings table
  /// </summary>
  public class Settings
  {
    /// <summary>
    /// Value is kept as text whatever the setting's type.
    /// </summary>
    public string Key { get; set; }
    public string Value { get; set; }
  }
}
