/*
 * Item kinds with explicit values 0 to 3; File aliases Document.
 */
namespace Dalnotix.Synchronization.Common.Models
{
  public enum ItemType
  {
    None = 0,
    Container = 1,
    Folder = 2,
    Document = 3,

    File = Document
  }
}
