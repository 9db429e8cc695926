using System.Windows.Controls;

namespace SnipeReader.View
{
	/// <summary>
	/// Interaction logic for BookmarksView.xaml
	/// </summary>
	public partial class BookmarksView : UserControl
	{
		public BookmarksView()
		{
			InitializeComponent();
		}
	}
}
