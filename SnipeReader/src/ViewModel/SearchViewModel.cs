/*
 * Runs a text search over one package through the imported search engine and signals listeners
 * when it finishes. PerformSearchCommand is enabled only while the search text is non-empty.
 * Running it queries the engine, moves focus back to the search box when nothing was found, and
 * then raises SearchCompleted. Focus requests go out as a FocusSearchBarMessage on the private
 * messenger, both after an empty search and whenever IsExpanded turns true.
 */
using System;
using System.Collections.Generic;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.Model;
using SnipeReader.Business;
using SnipeReader.Messages;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SnipeReader.ViewModel
{
    public class SearchViewModel : ViewModelBase
    {
        Package package;

        public event EventHandler SearchCompleted;

        public const string SearchForProperty = "SearchFor";
        public const string IsExpandedProperty = "IsExpanded";

        public SearchViewModel(Package package)
        {
            this.package = package;
            PerformSearchCommand = new BasicCommand("PerformSearch", PerformSearch, CanPerformSearch);
        }

        [Import]
        public ISearchEngine SearchEngine
        { private get; set; }

        [Import]
        public ISectionDisplayCommands SectionCommands
        { get; set; }

        public string SearchFor
        {
            get { return GetValue<string>(SearchForProperty); }
            set { SetValue(SearchForProperty, value); }
        }

        public bool CanPerformSearch()
        {
            // Only null and empty text disable the search; whitespace alone still runs it.
            return !string.IsNullOrEmpty(SearchFor);
        }

        public void PerformSearch()
        {
            IEnumerable<SnipeReader.Model.SearchResults> results = SearchEngine.Search(package, SearchFor);
            
            // If no sections were found set the focus to the search box
            if (results.Any() == false)
            {
                SetFocusOnSearchBox();
            }

            // Raised whether or not anything was found, so listeners also see an empty search
            // complete.
            RaiseSearchCompleted();
        }

        private void OnExpanded()
        {
            SetFocusOnSearchBox();
        }

        public void SetFocusOnSearchBox()
        {
            PrivateMessenger.Send<FocusSearchBarMessage>(new FocusSearchBarMessage());
        }

        public ICommand PerformSearchCommand
        { get; private set; }

        public bool IsExpanded
        {
            get { return GetValue<bool>(IsExpandedProperty); }
            set 
            {
                // SetValue reports whether the value changed, so setting true while already
                // expanded does not refocus the box.
                if (SetValue(IsExpandedProperty, value))
                {
                    if (value)
                    {
                        OnExpanded();
                    }
                }
            }
        }

        public override string ToString()
        {
            return "Search Sidebar";
        }

        #region Event Implementation

        private void RaiseSearchCompleted()
        {
            if (SearchCompleted != null)
            {
                SearchCompleted(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
