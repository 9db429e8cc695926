using System;

namespace SnipeReader.ViewModel
{
	/// <summary>
	/// View state that shows the search box, and the results once a search has run.
	/// </summary>
	public class MainWindowViewState_Search : MainWindowViewStateBase
	{
		public const string SearchProperty = "Search";

		public MainWindowViewState_Search(IMainWindowViewModel viewModel)
			: base(viewModel, "Search")
		{
		}

		/// <summary>
		/// The search of the current package; the state follows its SearchCompleted event.
		/// </summary>
		public SearchViewModel Search
		{
			get { return GetValue<SearchViewModel>(SearchProperty); }
			set
			{
				SearchViewModel oldSearch;
				if (SetValue(SearchProperty, value, out oldSearch))
				{
					if (oldSearch != null)
						oldSearch.SearchCompleted -= OnSearchCompleted;
					if (value != null)
						value.SearchCompleted += OnSearchCompleted;
				}
			}
		}

		public override void OnEnterViewState()
		{
			ShowSearch = true;
			Search.SetFocusOnSearchBox();
		}

		private void OnSearchCompleted(object sender, EventArgs e)
		{
			ShowSearchResults = true;
		}

		public override void ExitViewState()
		{
			_viewModel.ExitViewState();
		}
	}
}
