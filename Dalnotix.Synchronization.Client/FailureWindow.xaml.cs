/*
 * Code-behind for the failures window. It positions the window, lets the user drag it, and makes
 * each loaded list item's placeholder fetch its page.
 */
using System.Windows;
using System.Windows.Input;
using Dalnotix.Synchronization.Helpers;
using Dalnotix.Synchronization.ViewModels.Virtualization;

namespace Dalnotix.Synchronization
{
    /// <summary>
    /// The failed jobs of one project or of all (DataContext FailuresViewModel).
    /// </summary>
    public partial class FailureWindow : Window
    {
        public FailureWindow()
        {
            InitializeComponent();
            // WindowHelper.WindowLoaded runs only after the window's visual tree exists.
            Loaded += (o, e) => WindowHelper.WindowLoaded(this);
            // This runs before the window is shown, so it opens already in place.
            WindowHelper.PositionBottomRight(this);
        }

        private void ItemLoaded(object sender, RoutedEventArgs e)
        {
            // Items whose DataContext is not a BaseSupportPlaceholder are skipped.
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
