namespace Dalnotix.Synchronization.ViewModels.Virtualization
{
  /// <summary>
  /// Item of a paged list: a placeholder item stands at the end of a loaded page; when the list shows it,
  /// it asks for the next page (PageRequest) and is dropped (HasRecycled) when that page is merged in.
  /// </summary>
  public abstract class BaseSupportPlaceholder : BaseViewModel
  {
    private bool isPlaceholderItem;
    private bool hasRecycled;

    public event PlaceHolderRefresh PageRequest;

    public bool IsPlaceholderItem
    {
      get { return isPlaceholderItem; }
      set
      {
        isPlaceholderItem = value;
        OnPropertyChanged("IsPlaceholderItem");
      }
    }

    /// <summary>
    /// True once the placeholder has asked for its page: it is then left out of the list.
    /// </summary>
    public bool HasRecycled
    {
      get { return hasRecycled; }
      set
      {
        hasRecycled = value;
        OnPropertyChanged("HasRecycled");
      }
    }

    /// <summary>
    /// Called when the list shows this item: a placeholder asks for the next page once.
    /// </summary>
    public void RequestPage()
    {
      // Non-placeholder items and already-used placeholders do nothing, so each placeholder asks
      // at most once.
      if (!IsPlaceholderItem || HasRecycled)
      {
        return;
      }

      // Set before raising, so a re-entrant call from a handler returns early.
      HasRecycled = true;
      // Copied to a local so a handler removed after the null check cannot cause a null call.
      var request = PageRequest;
      if (request != null)
      {
        request();
      }
    }
  }
}
