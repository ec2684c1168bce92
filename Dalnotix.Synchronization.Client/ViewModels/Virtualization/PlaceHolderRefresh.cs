/*
 * Declares a callback type that takes no arguments and returns nothing.
 */
namespace Dalnotix.Synchronization.ViewModels.Virtualization
{
  public delegate void PlaceHolderRefresh();
}
