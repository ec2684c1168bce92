/*
 * Code-behind for the conflict window: the constructor places the window at the bottom right and
 * hooks its load into WindowHelper, and a mouse handler drags it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalnotix.Synchronization.Helpers;

namespace Dalnotix.Synchronization
{
    /// <summary>
    /// Interaction logic for ConflictWindow.xaml
    /// </summary>
    public partial class ConflictWindow : Window
    {
        #region "Constructors"

        public ConflictWindow()
        {
            InitializeComponent();
            Loaded += (o, e) =>
                          {
                              WindowHelper.WindowLoaded(this);
                          };

            // Positioning happens in the constructor, before Loaded fires.
            WindowHelper.PositionBottomRight(this);
        }

        #endregion

        private void WindowDragHandler(object sender, MouseButtonEventArgs e)
        {
            WindowHelper.DragWindow(this);
        }
    }
}
