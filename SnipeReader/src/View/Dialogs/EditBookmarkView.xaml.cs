/*
 * Code-behind for the bookmark edit dialog, which takes its chrome, owner centering and cancel
 * handling from CustomChromeDialog.
 */
using System.Windows;
using System.Windows.Controls;
using SnipeReader.ViewModel;
using SnipeReader.View.Dialogs;

namespace SnipeReader.View.Dialogs
{
	/// <summary>
	/// Interaction logic for EditBookmarkView.xaml
	/// </summary>
	public partial class EditBookmarkView : CustomChromeDialog
	{
		public EditBookmarkView()
		{
			InitializeComponent();
		}
	}
}
