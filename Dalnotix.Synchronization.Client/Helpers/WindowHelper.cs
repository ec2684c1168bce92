using System;
using System.Windows;
using System.Windows.Input;

namespace Dalnotix.Synchronization.Helpers
{
    /// <summary>
    /// Placement and moving of the borderless client windows.
    /// </summary>
    public static class WindowHelper
    {
        /// <summary>
        /// Called when a window is loaded: brings it to the front.
        /// </summary>
        public static void WindowLoaded(Window window)
        {
            // Raising Topmost and then clearing it brings the window above other windows once,
            // without leaving it always on top.
            window.Activate();
            window.Topmost = true;
            window.Topmost = false;
        }

        /// <summary>
        /// Places the window in the bottom right corner of the work area (beside the tray icon).
        /// </summary>
        public static void PositionBottomRight(Window window)
        {
            // Manual placement keeps WPF from overriding the Left and Top set below.
            window.WindowStartupLocation = WindowStartupLocation.Manual;
            EventHandler place = null;
            // The handler is declared first so the lambda can unsubscribe itself. ActualWidth and
            // ActualHeight are only known once the content has rendered, so placement runs once at
            // that point.
            place = (o, e) =>
            {
                Rect workArea = SystemParameters.WorkArea;
                window.Left = workArea.Right - window.ActualWidth;
                window.Top = workArea.Bottom - window.ActualHeight;
                window.ContentRendered -= place;
            };
            window.ContentRendered += place;
        }

        /// <summary>
        /// Moves the window with the mouse while the left button is down.
        /// </summary>
        public static void DragWindow(Window window)
        {
            // DragMove throws unless the left button is down.
            if (Mouse.LeftButton == MouseButtonState.Pressed)
            {
                window.DragMove();
            }
        }
    }
}
