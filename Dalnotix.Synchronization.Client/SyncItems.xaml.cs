/*
 * Code-behind of the sync-items window. It passes window loading and dragging to WindowHelper and
 * asks a placeholder list item for the next page when that item loads. On cancel it closes the
 * window and then calls WindowManager.InvokeSync.
 */
using System.Windows;
using System.Windows.Input;
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.ViewModels.Virtualization;

namespace Dalnotix.Synchronization
{
    /// <summary>
    /// The projects (and their folders) the user selects for sync (DataContext ContainersViewModel).
    /// </summary>
    public partial class SyncItems : Window
    {
        public SyncItems()
        {
            InitializeComponent();
            Loaded += (o, e) => WindowHelper.WindowLoaded(this);
        }

        private void ItemLoaded(object sender, RoutedEventArgs e)
        {
            // Only BaseSupportPlaceholder items can page; for any other data context the cast
            // yields null and the item is ignored.
            var item = ((FrameworkElement)sender).DataContext as BaseSupportPlaceholder;
            if (item != null)
            {
                item.RequestPage();
            }
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            Close();
            WindowManager.InvokeSync();
        }

        private void WindowDragHandler(object sender, MouseButtonEventArgs e)
        {
            WindowHelper.DragWindow(this);
        }
    }
}
