/*
 * Code-behind for the activity window: it is placed at the bottom right when built, runs shared
 * load handling once loaded, and can be dragged through a mouse-button handler.
 */
namespace Dalnotix.Synchronization
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using Dalnotix.Synchronization.Helpers;


	/// <summary>
	/// Interaction logic for ActivityWindow.xaml
	/// </summary>
	public partial class ActivityWindow : Window
	{
		#region Constructor
		public ActivityWindow()
		{
			this.InitializeComponent();
			this.Loaded += (o, e) => WindowHelper.WindowLoaded(this);
			WindowHelper.PositionBottomRight(this);
		}
		#endregion

		#region Event Handler
		private void WindowDragHandler(object sender, MouseButtonEventArgs e)
		{
			WindowHelper.DragWindow(this);
		}
		#endregion
	}
}
