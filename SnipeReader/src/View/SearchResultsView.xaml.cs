/*
 * Code-behind for the search results view; it only loads the layout defined in XAML.
 */
using System.Windows.Controls;
using System.ComponentModel.Composition;
using SnipeReader.ViewModel;

namespace SnipeReader.View
{
	/// <summary>
	/// Interaction logic for SearchResultsView.xaml
	/// </summary>
	public partial class SearchResultsView
		: UserControl
	{
		public SearchResultsView()
		{
			InitializeComponent();
		}
	}
}
