/*
 * Code-behind for the note edit dialog; once loaded, it focuses the body box and selects its text,
 * so typing replaces the existing body.
 */
using System.Windows;
using System.Windows.Controls;

namespace SnipeReader.View.Dialogs
{
	/// <summary>
	/// Interaction logic for EditNoteView.xaml
	/// </summary>
	public partial class EditNoteView : CustomChromeDialog
	{
		public EditNoteView()
		{
			InitializeComponent();
			Loaded += (s, e) =>
			{
				tbBody.Focus();
				tbBody.SelectAll();
			};
		}
	}
}
