/*
 * Search panel code-behind. When given a private messenger, it listens for FocusSearchBarMessage
 * and responds by focusing the search box and selecting its contents.
 */
using System.Windows.Controls;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.Services;
using SnipeReader.Messages;

namespace SnipeReader.View
{
	/// <summary>
	/// Interaction logic for SearchView.xaml
	/// </summary>
	public partial class SearchView : UserControl, IHasPrivateMessenger
	{
		public SearchView()
		{
			InitializeComponent();
		}

		public IMessenger PrivateMessenger
		{
			// Each assigned messenger gets its own registration; the property has no getter.
			set { value.Register<FocusSearchBarMessage>(OnFocusSearchBar); }
		}

		private void OnFocusSearchBar(FocusSearchBarMessage message)
		{
			searchBox.Focus();
			searchBox.SelectAll();
		}
	}
}
