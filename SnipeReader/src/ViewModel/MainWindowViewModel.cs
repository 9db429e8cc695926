/*
 * Main window view model: it loads a package, builds the sidebar, search, bookmark and file view
 * models for it, and tracks which section is shown. A package comes from the first command-line
 * argument or from an open-package dialog, which starts once the view sends the "Loaded" string
 * over the private messenger. Every navigation ends in OpenSection. OpenSection reads the section
 * document on demand and sets CurrentSection, which clears old search highlighting and recomputes
 * the neighbouring sections. It also records browse history, syncs the sidebar and asks the view
 * to scroll. A table of named view states holds the current mode, and notifications are written
 * into whichever state is current.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using CalsaLix.Common.MVVM;
using SnipeReader.Messages;
using SnipeReader.Model;
using SnipeReader.Business;
using CalsaLix.Common.Model;
using CalsaLix.Common.Services;
using CalsaLix.Common.MVVM.Services;
using SnipeReader.ViewModel.Dialogs;

namespace SnipeReader.ViewModel
{
    /// <summary>
    /// Exported under the ISectionDisplayCommands contract, so MEF composition can hand this
    /// instance out to parts that import that interface.
    /// </summary>
    [Export(typeof(ISectionDisplayCommands))]
    public class MainWindowViewModel : ViewModelBase, IMainWindowViewModel, ISectionDisplayCommands
    {
        #region Constants
        /// <summary>
        /// Keys passed to the base GetValue/SetValue calls of the matching properties below; each
        /// must stay equal to the property name used for it.
        /// </summary>
        public const string MouseDownInDocEvent = "MouseDownInDoc";
        public const string PackageProperty = "Package";
        public const string BookmarksProperty = "Bookmarks";
        public const string FilesProperty = "Files";
        public const string SearchProperty = "Search";
        public const string SearchResultsProperty = "SearchResults";
        public const string NextSectionProperty = "NextSection";
        public const string PrevSectionProperty = "PrevSection";
        public const string HyperlinkDestProperty = "HyperlinkDest";
        /// <summary>
        /// Contract name under which CancelViewStateCommand is exported, so other composed parts
        /// can import the cancel command without referencing this class.
        /// </summary>
        public const string CancelViewStateContract = "CancelViewStateContract";
        #endregion

        /// <summary>
        /// Back/forward list: OpenSection records entries through SetCurrent, and the browse
        /// commands step through it with MoveForward/MoveBackward.
        /// </summary>
        protected BrowseHistory _browseHistory;
        /// <summary>
        /// Backing field for ViewState; BuildViewStates starts it at the Normal state without
        /// calling OnEnterViewState.
        /// </summary>
        protected MainWindowViewStateBase _currentViewState;
        /// <summary>
        /// Keyed by each state's Name; the string overload of SetViewState looks states up here,
        /// and ExitViewState depends on the Normal state being stored under "Normal".
        /// </summary>
        protected Dictionary<string, MainWindowViewStateBase> _viewStateTable;
        /// <summary>
        /// Kept apart from the table so OnOpenSearch can switch to it directly and SetPackage can
        /// hand it each new SearchViewModel.
        /// </summary>
        private MainWindowViewState_Search _searchViewState;
        /// <summary>
        /// Backing field of CurrentSection; SyncSidebarWithCurrentSection reads it and needs it
        /// non-null.
        /// </summary>
        protected ReaderSection _currentSection;

        public MainWindowViewModel()
        {
            // Created once and never replaced; SetPackage fills this same instance, so bindings to
            // Sidebar keep working across packages.
            Sidebar = new ObservableCollection<SidebarSection>();
            _browseHistory = new BrowseHistory();
            // The imported services are not yet set here, so neither BuildViewStates nor
            // InitCommands may call them; they are only used later by command and message
            // handlers.
            BuildViewStates();
            InitCommands();
            SearchResults = new SearchResultsViewModel();
        }

        private void BuildViewStates()
        {
            // Dictionary.Add throws ArgumentException on a duplicate key, so every state must have
            // a distinct Name.
            _viewStateTable = new Dictionary<string, MainWindowViewStateBase>();
            var stateNormal = new MainWindowViewState_Normal(this);
            _viewStateTable.Add(stateNormal.Name, stateNormal);
            var stateAddNote = new MainWindowViewState_AddNote(this);
            _viewStateTable.Add(stateAddNote.Name, stateAddNote);
            var stateNotification = new MainWindowViewState_ActiveNotification(this);
            _viewStateTable.Add(stateNotification.Name, stateNotification);
            _searchViewState = new MainWindowViewState_Search(this);
            _viewStateTable.Add(_searchViewState.Name, _searchViewState);
            _currentViewState = stateNormal;
            Composition.Compose(_viewStateTable.Values);
        }

        private void InitCommands()
        {
            this.AddNoteCommand = new BasicCommand("AddNote", this.OnAddNote, this.OnCanAddNote);
            this.VisitForumCommand = new BasicCommand("VisitForum", this.OnVisitForum, this.CanVisitForum);
            this.AddBookmarkForCurrentCommand = new BasicCommand("Addbookmark", this.OnAddBookmarkForCurrent, this.CanAddBookmarkForCurrent);
            // The lambda reads _currentViewState when the command runs, so cancelling always exits
            // whichever state is current at that moment.
            this.CancelViewStateCommand = new BasicCommand("CancelViewState", () => _currentViewState.ExitViewState());
            this.OpenSearchCommand = new BasicCommand("OpenSearch", this.OnOpenSearch);
            this.NavigateCommand = new BasicCommand<Uri>("Navigate", this.OnNavigate);
            this.BrowseBackwardCommand = new BasicCommand("BrowseBackward", this.OnBrowseBackward, this.CanBrowseBackward);
            this.BrowseForwardCommand = new BasicCommand("BrowseForward", this.OnBrowseForward, this.CanBrowseForward);
            this.OpenSectionCommand = new BasicCommand<ReaderSection>("OpenSection", this.OnOpenSection, this.CanOpenSection);
            this.OpenBookmarkCommand = new BasicCommand<Bookmark>("OpenBookmark", this.OnOpenBookmark, this.CanOpenBookmark);
            // Each command pairs an execute handler with an optional can-execute predicate; the
            // generic ones pass the command parameter through to both.
            this.ScrollToSerachResultsCommand = new BasicCommand<SearchResults>("ScrollToSearchResults", this.OnScrollToSearchResults, CanScrollToSearchResults);
        }

        #region Computed
        /// <summary>
        /// MEF fills these imports during composition; the private getters mean only this class
        /// reads the services.
        /// </summary>
        [Import]
        protected ISearchHighlighter SearchHighlighter { private get; set; }
        [Import]
        public IExternalNavigator ExternalNavigator { private get; set; }
        [Import]
        public IInternalNavigator InternalNavigator { private get; set; }
        [Import]
        public IDialogService DialogService { private get; set; }
        [Import]
        public IPackageManager PackageManager { private get; set; }
        [Import]
        public ISectionFileReader SectionFileReader { private get; set; }
        [Import]
        public IDispatcherService DispatcherService { private get; set; }
        [Import]
        public ICommandLineService CommandLineService { private get; set; }
        [Import]
        public IFileManager FileManager { private get; set; }
        
        /// <summary>
        /// Holds chapter view models among its entries; SyncSidebarWithCurrentSection searches it
        /// to expand and select the current section.
        /// </summary>
        public ObservableCollection<SidebarSection> Sidebar { get; private set; }
        
        protected override void OnSetMessenger()
        {
            // Three handlers: plain strings carry view lifecycle notices, while hover and
            // mouse-down messages come from the document view.
            PrivateMessenger.Register<string>(OnViewMessage);
            PrivateMessenger.Register<HyperlinkHoverMessage>(OnHyperlinkHover);
            PrivateMessenger.Register<MouseDownInDocMessage>(OnMouseDownInDoc);
        }

        private void OnViewMessage(string message)
        {
            // Only "Loaded" is acted on; any other string is ignored.
            switch (message)
            {
                case "Loaded":
                    this.OnViewLoaded();
                    break;
            }
        }

        /// <summary>
        /// Only the first command-line argument is used. If that file exists it is loaded and the
        /// dialog is skipped; if not, e.g. "x.pkg", the dialog opens showing "Could not find file"
        /// followed by a newline, a tab and x.pkg.
        /// </summary>
        private void OnViewLoaded()
        {
            string initialErrorMessage = null;
            if (CommandLineService.HasCommandLineArgs)
            {
                var file = CommandLineService.GetCommandLineArgs().First();
                if (System.IO.File.Exists(file))
                {
                    LoadPackage(file);
                    return;
                }
                else
                {
                    initialErrorMessage = "Could not find file\n\t" + file;
                }
            }
            // Otherwise start with an open package dialog
            SelectPackage(initialErrorMessage);
        }

        private void OnHyperlinkHover(HyperlinkHoverMessage msg)
        {
            // A null Uri means the pointer left a link, so the status text is cleared.
            if (msg.Uri == null)
            {
                HyperlinkDest = null;
                return;
            }

            // in document navigation
            if (InternalNavigator.IsInternalUri(msg.Uri))
            {
                var dest = InternalNavigator.Process(msg.Uri);
                if (dest.Result == NavigationResult.Section)
                {
                    var section = this.PackageManager.CurrentPackage.GetSectionById(dest.TargetId);
                    // Shown as "Chapter: Section", e.g. a section "Setup" in chapter "Intro" gives
                    // "Intro: Setup".
                    HyperlinkDest = string.Format("{0}: {1}", section.Chapter.Title, section.Title);
                }
                else if (dest.Result == NavigationResult.File)
                {
                    var file = this.PackageManager.CurrentPackage.GetFileById(dest.TargetId);
                    // When the display name differs from the source both are shown, e.g. "File:
                    // Map (map.png)"; otherwise only the name.
                    if (file.Name != file.Source)
                    {
                        HyperlinkDest = string.Format("File: {0} ({1})", file.Name, file.Source);  
                    }
                    else
                    {
                        HyperlinkDest = string.Format("File: {0}", file.Name);
                    }
                }
                else if (dest.Result == NavigationResult.NotYetComplete)
                {
                    HyperlinkDest = "Link Incomplete";
                }
                else if (dest.Result == NavigationResult.Error)
                {
                    HyperlinkDest = "Link Broken";
                }
                else
                {
                    // Any other navigation result throws here.
                    throw new NotSupportedException("Naviagtion Result " + dest.Result);
                }
            }
            else
            {
                // External links show their full URI text unchanged.
                HyperlinkDest = msg.Uri.ToString();
            }
        }

        /// <summary>
        /// Handler of the MouseDownInDocMessage.
        /// </summary>
        /// <param name="message">The message to handle.</param>
        public void OnMouseDownInDoc(MouseDownInDocMessage message)
        {
            // Delegated to the current view state, so each mode decides what a click in the
            // document means.
            this.ViewState.OnMouseDownInDocument(message);
        }
        
        /// <summary>
        /// WindowTitle is computed from this, but its change notice is raised by SetPackage, not by
        /// this setter.
        /// </summary>
        public Package Package
        {
            get { return this.GetValue<Package>(PackageProperty); }
            set
            {
                this.SetValue(PackageProperty, value);
            }
        }

        public BookmarksViewModel Bookmarks
        {
            get { return this.GetValue<BookmarksViewModel>(BookmarksProperty); }
            private set { this.SetValue(BookmarksProperty, value); }
        }

        public FileBrowserViewModel Files
        {
            get { return this.GetValue<FileBrowserViewModel>(FilesProperty); }
            set { this.SetValue(FilesProperty, value); }
        }

        public SearchViewModel Search
        {
            get { return this.GetValue<SearchViewModel>(SearchProperty); }
            set { this.SetValue(SearchProperty, value); }
        }

        public SearchResultsViewModel SearchResults
        {
            get { return this.GetValue<SearchResultsViewModel>(SearchResultsProperty); } 
            set { this.SetValue(SearchResultsProperty, value); }
        }

        public SearchResults CurrentSearchResults
        {
            get;
            private set;
        }

        /// <summary>
        /// Changing this clears the old highlighting and recomputes NextSection/PrevSection from
        /// Package, so Package must be set before any section is opened.
        /// </summary>
        public ReaderSection CurrentSection
        {
            get { return _currentSection; }
            private set
            {
                // Assigning the same section again does nothing: highlighting stays and no change
                // notice is raised.
                if (_currentSection != value)
                {
                    // Remove highlighting before switching sections
                    if (_currentSection != null && CurrentSearchResults != null)
                    {
                        this.SearchHighlighter.RemoveHighlighting(this.CurrentSearchResults);
                        this.CurrentSearchResults = null;
                    }

                    _currentSection = value;
                    this.RaisePropertyChanged("CurrentSection");
                    // The neighbours are recomputed on every change so the next/previous bindings
                    // follow the shown section.
                    NextSection = Package.GetNextSection<ReaderSection>(_currentSection);
                    PrevSection = Package.GetPrevSection<ReaderSection>(_currentSection);
                }
            }
        }

        public ReaderSection NextSection
        {
            get { return this.GetValue<ReaderSection>(NextSectionProperty); }
            set { this.SetValue(NextSectionProperty, value); }
        }

        public ReaderSection PrevSection
        {
            get { return this.GetValue<ReaderSection>(PrevSectionProperty); }
            set { this.SetValue(PrevSectionProperty, value); }
        }

        /// <summary>
        /// The setter only swaps the state and raises the change; OnEnterViewState is called by
        /// SetViewState, so assigning this property directly skips entry logic.
        /// </summary>
        public MainWindowViewStateBase ViewState
        {
            get { return _currentViewState; }
            set
            {
                if (_currentViewState != value)
                {
                    _currentViewState = value;
                    RaisePropertyChanged("ViewState");
                }
            }
        }

        public string WindowTitle
        {
            get 
            {
                // With no package loaded the title is just "SnipeReader"; otherwise a package
                // named "Guide" gives "Guide - SnipeReader".
                if (Package == null)
                {
                    return "SnipeReader";
                }
                return string.Format("{0} - SnipeReader", Package.Name); 
            }
        }

        public string HyperlinkDest
        {
            get { return this.GetValue<string>(HyperlinkDestProperty); }
            set { this.SetValue(HyperlinkDestProperty, value); }
        }
		#endregion

		#region ViewState
        /// <summary>
        /// Written into the current state, so the notification shows in whatever mode is active
        /// when the error occurs.
        /// </summary>
        private void ShowNotification(string message, NotificationType type)
        {
            _currentViewState.NotificationMessage = message;
            _currentViewState.NotificationType = type;
            _currentViewState.DisplayNotification = true;
        }

        void IMainWindowViewModel.SetViewState(string newState)
        {
            this.SetViewState(newState);
        }

        private void SetViewState(string newState)
        {
            MainWindowViewStateBase viewState;
            // An unknown name throws InvalidOperationException rather than leaving the state
            // unchanged silently.
            if (_viewStateTable.TryGetValue(newState, out viewState))
            {
                SetViewState(viewState);
            }
            else
            {
                throw new InvalidOperationException("Invalid view state: " + newState);
            }
        }

        private void SetViewState(MainWindowViewStateBase newViewState)
        {
            // Switching to the state already active is a no-op, so OnEnterViewState does not run
            // twice.
            if (ViewState != newViewState)
            {
                ViewState = newViewState;
                ViewState.OnEnterViewState();
            }
        }

        void IMainWindowViewModel.ExitViewState()
        {
            // Leaving any state returns to the state stored under "Normal".
            this.SetViewState("Normal");
        }

        #endregion

		#region Commands
        public ICommand AddNoteCommand
        {
            get;
            private set;
        }

        private void OnAddNote()
        {
            this.SetViewState("AddNote");
        }

        private bool OnCanAddNote()
        {
            // Enabled only when a section is open and that section allows user notes.
            return CurrentSection != null && CurrentSection.AllowUserNotes;
        }

        public ICommand VisitForumCommand
        {
            get;
            private set;
        }

        private void OnVisitForum()
        {
            // Checked again because the command can run without its can-execute check being
            // re-evaluated.
            if (Package.ProductUrl != null)
            {
                this.ExternalNavigator.OpenExternalHyperlink(Package.ProductUrl);
            }
        }

        private bool CanVisitForum()
        {
            return Package != null && Package.ProductUrl != null;
        }

        public ICommand AddBookmarkForCurrentCommand
        {
            get;
            private set;
        }

        private void OnAddBookmarkForCurrent()
        {
            Bookmarks.AddBookmark(CurrentSection);
        }

        private bool CanAddBookmarkForCurrent()
        {
            // Bookmarking needs an open section; the bookmark is added to the current
            // BookmarksViewModel.
            return CurrentSection != null;
        }

        [Export(CancelViewStateContract)]
        public ICommand CancelViewStateCommand
        {
            get;
            private set;
        }

        public ICommand OpenSearchCommand
        {
            get;
            set;
        }

        /// <summary>
        /// Enters the search state directly through the object overload, which calls its
        /// OnEnterViewState.
        /// </summary>
        private void OnOpenSearch()
        {
            // Go into the search view state 
            this.SetViewState(_searchViewState);
        }

        public ICommand BrowseForwardCommand
        {
            get;
            set;
        }

        public void OnBrowseForward()
        {
            // The entry is opened with setCurrentBrowseState false, so stepping through history
            // does not record a new entry. OpenSection runs first, so the section change removes
            // the old highlighting before a search entry's results are highlighted again.
            var entry = this._browseHistory.MoveForward();
            OpenSection(entry.Section, entry.AnchorName, setCurrentBrowseState: false);
            var searchEntry = entry as BrowseHistorySearchEntry;
            if (searchEntry != null)
            {
                this.CurrentSearchResults = searchEntry.SearchResults;
                this.SearchHighlighter.Highlight(searchEntry.SearchResults);
            }
        }

        public bool CanBrowseForward()
        {
            return this._browseHistory.CanMoveForward;
        }

        public ICommand BrowseBackwardCommand
        {
            get;
            set;
        }

        public void OnBrowseBackward()
        {
            // Mirrors OnBrowseForward: no history entry is recorded, and search entries get their
            // highlighting restored after the section opens.
            var entry = this._browseHistory.MoveBackward();
            OpenSection(entry.Section, entry.AnchorName, setCurrentBrowseState: false);
            var searchEntry = entry as BrowseHistorySearchEntry;
            if (searchEntry != null)
            {
                this.CurrentSearchResults = searchEntry.SearchResults;
                this.SearchHighlighter.Highlight(searchEntry.SearchResults);
            }
        }

        public bool CanBrowseBackward()
        {
            return this._browseHistory.CanMoveBackward;
        }

        public ICommand NavigateCommand
        {
            get;
            set;
        }

        public void OnNavigate(Uri uri)
        {
            // Internal links resolve to a section, an embedded file or a notification; any other
            // result matches no case and does nothing. Non-internal links open outside the reader.
            if (this.InternalNavigator.IsInternalUri(uri))
            {
                var dest = this.InternalNavigator.Process(uri);
                switch (dest.Result)
                {
                    case NavigationResult.Section:
                        var section = Package.GetSectionById<ReaderSection>(dest.TargetId);
                        // Opened with the link's anchor name, so the view scrolls to that block,
                        // and the visit is recorded in history.
                        OpenSection(section, name: dest.Name);
                        break;
                    case NavigationResult.File:
                        var file = Package.GetFileById(dest.TargetId);
                        this.ExternalNavigator.OpenEmbeddedFile(file);
                        break;
                    case NavigationResult.Error:
                        ShowNotification("There is a problem with that link, please check for an updated version or notify the author.", NotificationType.Error);
                        break;
                    case NavigationResult.NotYetComplete:
                        ShowNotification("That section is not yet complete, please check for an updated version.", NotificationType.Message);
                        break;
                }
            }
            else
            {
                this.ExternalNavigator.OpenExternalHyperlink(uri);
            }
        }

        public ICommand OpenSectionCommand
        {
            get;
            set;
        }

        public void OnOpenSection(ReaderSection section)
        {
            // Opens, records and syncs the section chosen from the sidebar.
            this.OpenSection(section);
            this.SyncSidebarWithCurrentSection();
        }

        public bool CanOpenSection(ReaderSection section)
        {
            return section != null;
        }

        public ICommand OpenBookmarkCommand
        {
            get;
            set;
        }

        public void OnOpenBookmark(Bookmark bookmark)
        {
            // Bookmarks are recorded in history but leave the sidebar selection as it is.
            this.OpenSection(bookmark.Section, syncWithSidebar: false);
        }

        public bool CanOpenBookmark(Bookmark bookmark)
        {
            return bookmark != null;
        }

        public ICommand ScrollToSerachResultsCommand
        {
            get;
            set;
        }

        public void OnScrollToSearchResults(SearchResults results)
        {
            // A null parameter falls back to the search results view model's current selection; if
            // both are null nothing happens.
            results = results ?? SearchResults.CurrentSelection;
            if (results == null)
            {
                return;
            }

            // Highlighting is applied before OpenSection. A section change there removes
            // highlighting only for the previous CurrentSearchResults, which is replaced just
            // after.
            this.SearchHighlighter.Highlight(results);
            // The scroll target is the paragraph of the first hit; a title-only result opens the
            // section where it is.
            this.OpenSection(section: results.Section, 
                name: results.FirstHitAnchor,
                setCurrentBrowseState: true,
                searchResults: results);
            // Stored so the next section change or history step knows which highlighting to
            // remove, then sent so listeners on the messenger get the chosen results.
            this.CurrentSearchResults = results;
            this.PrivateMessenger.Send(results);
        }

        public bool CanScrollToSearchResults(SearchResults results)
        {
            return results != null;
        }

        #endregion

        #region Model Logic

        /// <summary>
        /// Select a package
        /// </summary>
        private void SelectPackage(string errorMessage)
        {
            // The dialog lists the known packages and shows any start-up error message; confirming
            // it loads the chosen package's location.
            var vm = Composition.CreateInstance<OpenPackageViewModel>();
            vm.ErrorMessage = errorMessage;
            vm.LoadPackages();
            if (DialogService.ShowDialog(vm))
            {
                LoadPackage(vm.PackageToOpen.Location);
            }
            else
            {
                // Ask main view to close
                CloseDialog(false);
            }
        }

        private void LoadPackage(string packageFile)
        {
            // Styles are sent before the package is set, so the view receives them before the
            // title section is opened.
            var package = PackageManager.LoadPackage(packageFile);
            if (package.Styles != null)
            {
                this.PrivateMessenger.Send(package.Styles);
            }
            SetPackage(package);
        }

        private void SetPackage(Package package)
        {
            // Set first because OpenSection, through CurrentSection, uses Package to find
            // neighbouring sections.
            Package = package;

            var sidebarBuilder = new Builder();

            Search = new SearchViewModel(Package);
            // The search view state gets the new search model so it searches the newly loaded
            // package.
            _searchViewState.Search = Search;

            // The sidebar is filled before the title section opens, since syncing the sidebar
            // throws when no chapter view model matches.
            sidebarBuilder.GetSidebar(Sidebar, package);

            Bookmarks = new BookmarksViewModel(package);
            Files = new FileBrowserViewModel(package);
            // Bookmarks and Files are composed after creation so their MEF imports are filled
            // before use.
            Composition.Compose(Bookmarks, Files);

            // Set the title section to the current section
            if (package.TitleSectionId != null
                && package.TitleSectionId > 0)
            {
                this.OpenSection(package.GetSectionById<ReaderSection>(package.TitleSectionId.Value));
            }

            // WindowTitle is computed, so its change must be raised by hand after Package changes.
            this.RaisePropertyChanged("WindowTitle");
        }

        private void OpenSection(ReaderSection section, 
            string name = null, 
            bool setCurrentBrowseState = true, 
            bool syncWithSidebar = true,
            SearchResults searchResults = null)
        {
            // Section documents are read lazily; a section is read on its first open and reused
            // afterwards.
            if (section.Document == null)
            {
                SectionFileReader.ReadSection(section);
            }

            CurrentSection = section;
            
            // When search results are given the history entry records them, so browsing back to it
            // restores their highlighting.
            if (setCurrentBrowseState)
            {
                if (searchResults == null)
                {
                    this._browseHistory.SetCurrent(section);
                }
                else
                {
                    this._browseHistory.SetCurrent(searchResults);
                }
            }

            if (syncWithSidebar)
            {
                this.SyncSidebarWithCurrentSection();
            }

            // A blank or missing anchor name sends no scroll message, so the view keeps its
            // default position for the new section.
            if (!string.IsNullOrWhiteSpace(name))
            {
                this.PrivateMessenger.Send(new SnipeReader.Messages.ScrollToBlockMessage(name));
            }
        }

        private void SyncSidebarWithCurrentSection()
        {
            // Finds the chapter view model whose Chapter matches the current section's chapter
            // among the sidebar entries of that type.
            var chapterVm = (from vm in this.Sidebar
                             where (vm is SnipeReader.ViewModel.Sidebar.ChapterSidebarViewModel)
                             let chVm = (vm as SnipeReader.ViewModel.Sidebar.ChapterSidebarViewModel)
                             where chVm.Chapter == _currentSection.Chapter
                             select chVm).FirstOrDefault();
            if (chapterVm == null)
            {
                // A chapter absent from the sidebar means the sidebar and package disagree, so
                // this throws instead of leaving the selection stale.
                throw new InvalidOperationException("Could not find chapter VM for chapter " + _currentSection.Chapter);
            }
            // The chapter is expanded before its section view model is selected.
            chapterVm.IsExpanded = true;

            var sectionVm = (from secVm in chapterVm.Sections
                             where secVm.Section == _currentSection
                             select secVm).FirstOrDefault();
            if (sectionVm == null)
            {
                // As with the chapter, a section with no view model throws
                // InvalidOperationException.
                throw new InvalidOperationException("Could not find section VM for section " + _currentSection);
            }

            sectionVm.IsSelected = true;
        }

        #endregion

        #region IMainWindowViewModel Members

        /// <summary>
        /// Exposes the base class PrivateMessenger through the interface so holders of
        /// IMainWindowViewModel can send and register messages on it.
        /// </summary>
        CalsaLix.Common.Services.IMessenger IMainWindowViewModel.PrivateMessenger
        {
            get { return this.PrivateMessenger; }
        }

        #endregion
    }
}
