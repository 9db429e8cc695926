/*
 * Holds the results of the latest search for display and flags when a search found nothing. Once
 * MEF imports are in place, it subscribes to SearchResultsMessage on the broadcast messenger. Each
 * message replaces the previous results in full. CurrentSelection and SearchFailed are stored
 * through the base class's keyed values.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Input;
using CalsaLix.Common;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.Services;
using SnipeReader.Messages;
using SnipeReader.Model;

namespace SnipeReader.ViewModel
{
    public class SearchResultsViewModel : ViewModelBase
    {
        /// <summary>
        /// These are keys for GetValue and SetValue; each one matches the name of the property that
        /// uses it.
        /// </summary>
        public const string CurrentSelectionProperty = "CurrentSelection";
        public const string SearchFailedProperty = "SearchFailed";

        public SearchResultsViewModel()
        {
            SearchResults = new ObservableCollection<Model.SearchResults>();
        }

        [Import]
        public ISectionDisplayCommands SectionCommands
        { get; set; }

        [Import]
        public IMessenger BroadcastMessenger
        { private get; set; }

        /// <summary>
        /// Imported by contract name, so this receives the command exported under
        /// MainWindowViewModel's CancelViewStateContract.
        /// </summary>
        [Import(MainWindowViewModel.CancelViewStateContract)]
        public ICommand CancelViewStateCommand
        { get; set; }

        public ObservableCollection<Model.SearchResults> SearchResults
        { get; private set; }

        public Model.SearchResults CurrentSelection
        {
            get { return GetValue<Model.SearchResults>(CurrentSelectionProperty); }
            set { SetValue(CurrentSelectionProperty, value); }
        }

        public bool SearchFailed
        {
            get { return GetValue<bool>(SearchFailedProperty); }
            set { SetValue(SearchFailedProperty, value); }
        }

        protected override void HandleImportsSatisfied()
        {
            // Registration waits until imports are satisfied, because BroadcastMessenger is not
            // set when the constructor runs.
            BroadcastMessenger.Register<SearchResultsMessage>(OnSearchComplete);
        }

        private void OnSearchComplete(Messages.SearchResultsMessage message)
        {
            // Clearing first means a failed search also removes the previous results instead of
            // leaving them on screen.
            SearchResults.Clear();
            if (message.Results.SafeAny())
            {
                SearchResults.AddRange(message.Results);
                SearchFailed = false;
            }
            else
            {
                // SearchFailed is set on every message, so a later successful search clears the
                // flag again.
                SearchFailed = true;
            }
        }
    }
}
