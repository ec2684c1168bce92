using System.Windows;
using System.Windows.Input;
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.ViewModels;
using Dalnotix.Synchronization.ViewModels.Virtualization;

namespace Dalnotix.Synchronization
{
    /// <summary>
    /// The main window: the synced projects (DataContext MainViewModel); shown while MainViewModel.Visible.
    /// </summary>
    public partial class SyncWindow : Window
    {
        public SyncWindow()
        {
            InitializeComponent();
            Loaded += (o, e) => WindowHelper.WindowLoaded(this);
            // The window is placed at the bottom right in the constructor, before it is first
            // shown.
            WindowHelper.PositionBottomRight(this);

            // the window stays alive beside the tray icon: closing it hides it
            Closing += (o, e) =>
            {
                // The window object is kept. Setting Visible to false leaves the hiding to the
                // view model.
                e.Cancel = true;
                ((MainViewModel)DataContext).Visible = false;
            };
        }

        private void ItemLoaded(object sender, RoutedEventArgs e)
        {
            // Placeholder rows request their page when loaded. Real rows are ignored.
            var item = ((FrameworkElement)sender).DataContext as BaseSupportPlaceholder;
            if (item != null)
            {
                item.RequestPage();
            }
        }

        private void WindowDragHandler(object sender, MouseButtonEventArgs e)
        {
            WindowHelper.DragWindow(this);
        }
    }
}
