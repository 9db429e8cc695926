using System.Windows;
using CalsaLix.Common;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.Services;

namespace SnipeReader.View.Dialogs
{
	/// <summary>
	/// Window base for dialogs drawn without system chrome, closed through a private messenger.
	/// </summary>
	public class CustomChromeDialog : Window, IHasPrivateMessenger
	{
		static CustomChromeDialog()
		{
			// Every dialog takes the chrome of Themes/Generic.xaml.
			DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomChromeDialog), new FrameworkPropertyMetadata(typeof(CustomChromeDialog)));
		}

		public CustomChromeDialog()
		{
			// Not a dependency property, so the theme style cannot set it.
			WindowStartupLocation = WindowStartupLocation.CenterOwner;
		}

		/// <summary>
		/// Closes the dialog as cancelled: the title bar's close button is the dialog's one cancel
		/// button, so that Esc reaches it.
		/// </summary>
		protected void OnCancel(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}
		#region IHasPrivateMessenger Members
		public IMessenger PrivateMessenger
		{
			set { this.RegisterForCloseDialogMessage(value); }
		}
		#endregion
		/// <summary>
		/// Drag move doesn't work until the title grid is loaded.
		/// Hook the  DragMove on grid load instead of window load
		/// </summary>
		public override void OnApplyTemplate()
		{
            // Templates without a PART_Title element cannot be dragged.
            if(Template.FindName("PART_Title", this) is UIElement element)
			{
				element.MouseLeftButtonDown += (s, e) => DragMove();
			}
			base.OnApplyTemplate();
		}
	}
}
