using System.Windows.Controls;

namespace SnipeReader.View
{
	/// <summary>
	/// Interaction logic for FileBrowserView.xaml
	/// </summary>
	public partial class FileBrowserView : UserControl
	{
		public FileBrowserView()
		{
			InitializeComponent();
		}
	}
}
