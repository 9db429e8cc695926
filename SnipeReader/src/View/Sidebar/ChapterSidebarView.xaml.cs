using System.Windows;
using System.Windows.Controls;

namespace SnipeReader.View.Sidebar
{
		/// <summary>
		/// Interaction logic for ChapterSidebarView.xaml
		/// </summary>
		public partial class ChapterSidebarView: UserControl
		{
				/// <summary>
				/// Code-behind only loads the XAML.
				/// </summary>
				public ChapterSidebarView()
				{
						InitializeComponent();
				}
		}
}
