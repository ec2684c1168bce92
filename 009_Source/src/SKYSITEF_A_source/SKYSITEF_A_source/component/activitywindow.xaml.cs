using System.Windows;

namespace Dalnotix.Synchronization
{
    using System.Windows.Controls;
    using System.Windows.Input;
    using Dalnotix.Synchronization.Helpers;
    using Dalnotix.Synchronization.Common;

    /// <summary>
    /// Interaction logic for ActivityWindow.xaml
    /// </summary>
    public partial class ActivityWindow
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ActivityWindow"/> class.
        /// </summary>
        public ActivityWindow()
        {
            InitializeComponent();

            // WindowLoaded runs only once the window raises Loaded, while the bottom-right
            // position is applied right away in the constructor, before the window is shown.
            Loaded += (o, e) => WindowHelper.WindowLoaded(this);
            WindowHelper.PositionBottomRight(this);            
        }

        private void WindowDragHandler(object sender, MouseButtonEventArgs e)
        {
            WindowHelper.DragWindow(this);
        }
    }
}
