/*
 * Tests for the reader's view models and commands, driven directly without a view. The dialog view
 * models get a private messenger whose CloseDialogMessage results are collected. The search and
 * bookmark view models are started through OnImportsSatisfied, as composition would start them.
 * Packages come from the real package manager or from LoadedPackageManager. One test installs a
 * static composition container and must reset it afterwards, because that container is shared by
 * the whole process.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using CalsaLix.Common;
using CalsaLix.Common.Model;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Messages;
using CalsaLix.Common.Services;
using CalsaLix.Schemas;
using SnipeReader.Business;
using SnipeReader.Messages;
using SnipeReader.Model;
using SnipeReader.ViewModel;
using SnipeReader.ViewModel.Dialogs;
using Xunit;

namespace SnipeReader.Tests
{
    public class ViewModelTests
    {
        /// <summary>
        /// Gives the view model the private messenger its view would share, and collects the
        /// dialog results it asks for.
        /// </summary>
        private static List<bool?> DialogResults(ViewModelBase viewModel)
        {
            var results = new List<bool?>();
            viewModel.PrivateMessenger = new Messenger();
            // Each CloseDialogMessage adds one entry, so a list holding a single true means the
            // dialog closed exactly once, with success.
            viewModel.PrivateMessenger.Register<CloseDialogMessage>(m => results.Add(m.DialogResult));
            return results;
        }

        [Fact]
        public void OpenPackageDialogListsPackagesAndOpensTheChosenOne()
        {
            var shp = TestFiles.WriteShp(TestFiles.NewFolder(), TestFiles.SamplePackage());
            var packageManager = PackageManagerTests.NewPackageManager();
            packageManager.AddPackageToSearchPath(shp);
            var viewModel = new OpenPackageViewModel { PackageManager = packageManager };
            var results = DialogResults(viewModel);

            viewModel.LoadPackages();
            // The open command stays disabled until a package is chosen.
            Assert.False(viewModel.OpenPackageCommand.CanExecute(null));
            viewModel.PackageToOpen = viewModel.Packages.Single(p => p.Location == shp);
            Assert.True(viewModel.OpenPackageCommand.CanExecute(null));
            viewModel.OpenPackageCommand.Execute(null);

            Assert.Equal("Sample Book", viewModel.PackageToOpen.Title);
            Assert.Equal(new bool?[] { true }, results);
        }

        [Fact]
        public void EditBookmarkSavesItsCopiesAndRefusesABlankName()
        {
            var bookmark = new Bookmark { Name = "Old", Color = BookmarkColor.Blue };
            var viewModel = new EditBookmarkViewModel(bookmark);
            var results = DialogResults(viewModel);
            // The selected colour is the same entry object from AvailableColors, so a colour
            // picker bound to that list shows it as selected.
            Assert.Same(viewModel.AvailableColors.Single(c => c.Color == BookmarkColor.Blue), viewModel.Color);

            // A name made only of whitespace counts as blank.
            viewModel.Name = " ";
            Assert.False(viewModel.SaveBookmarkCommand.CanExecute(null));
            viewModel.Name = "New";
            viewModel.Color = viewModel.AvailableColors.Single(c => c.Name == "Green");
            // The edits are held in the view model; the bookmark changes only when save runs.
            Assert.Equal("Old", bookmark.Name);
            viewModel.SaveBookmarkCommand.Execute(null);

            Assert.Equal("New", bookmark.Name);
            Assert.Equal(BookmarkColor.Green, bookmark.Color);
            Assert.Equal(new bool?[] { true }, results);
        }

        [Fact]
        public void EditNoteSavesItsCopiesAndRefusesABlankBody()
        {
            var note = new UserNote(1, 2, "Title", "Body", "para1", NoteAnchorType.InAnchor);
            var viewModel = new EditNoteViewModel(note);
            var results = DialogResults(viewModel);

            // A body of only a line break and a space counts as blank, even though the title is
            // set.
            viewModel.Body = "\r\n ";
            Assert.False(viewModel.SaveNoteCommand.CanExecute(null));
            viewModel.Title = "New title";
            viewModel.Body = "New body";
            Assert.Equal("Body", note.Body);
            viewModel.SaveNoteCommand.Execute(null);

            Assert.Equal("New title", note.Title);
            Assert.Equal("New body", note.Body);
            Assert.Equal(new bool?[] { true }, results);
        }

        [Fact]
        public void SearchResultsFollowTheSearchEnginesMessage()
        {
            var broadcast = new Messenger();
            var viewModel = new SearchResultsViewModel { BroadcastMessenger = broadcast };
            // OnImportsSatisfied is where the view model subscribes to the broadcast messenger, so
            // it is called by hand here.
            viewModel.OnImportsSatisfied();
            var results = new[] { new SearchResults(new ReaderSection(1, "One", "one")) { Score = 2 }, new SearchResults(new ReaderSection(2, "Two", "two")) };

            broadcast.Send(new SearchResultsMessage(results));
            Assert.Equal(results, viewModel.SearchResults);
            Assert.False(viewModel.SearchFailed);

            // An empty result set clears the list and marks the search as failed.
            broadcast.Send(new SearchResultsMessage(new SearchResults[0]));
            Assert.Empty(viewModel.SearchResults);
            Assert.True(viewModel.SearchFailed);
        }

        [Fact]
        public void BookmarksShowTheSavedOnesOnceComposedAndAddNewOnes()
        {
            var package = TestFiles.SamplePackage();
            // This first manager only saves a bookmark for section 1. Every manager in the test is
            // built from the same package, so the later ones see what it saved.
            var saved = new LoadedPackageManager(package);
            saved.NewBookmarkEngine().BookmarkSection(saved.CurrentPackage.GetSectionById<ReaderSection>(1));
            var packageManager = new LoadedPackageManager(package);
            var viewModel = new BookmarksViewModel(packageManager.CurrentPackage) { BookmarkEngine = packageManager.NewBookmarkEngine() };

            // The saved bookmarks are loaded during OnImportsSatisfied, not in the constructor.
            viewModel.OnImportsSatisfied();
            Assert.Equal(new[] { "Intro" }, viewModel.Bookmarks.Select(b => b.Name));

            viewModel.AddBookmark(packageManager.CurrentPackage.GetSectionById<ReaderSection>(3));
            Assert.Equal(new[] { "Intro", "Maps" }, viewModel.Bookmarks.Select(b => b.Name));
            // A fresh engine proves AddBookmark saved to disk rather than only to the view model's
            // list.
            var reloaded = new LoadedPackageManager(package).NewBookmarkEngine();
            reloaded.LoadBookmarks();
            Assert.Equal(new[] { 1, 3 }, reloaded.Bookmarks.Select(b => b.SectionId));
        }

        [Fact]
        public void ComposedMessageCommandSendsItsMessageThroughTheBroadcastMessenger()
        {
            // Only Messenger and FileSystem are in the catalog, so each composed object can import
            // just these.
            Composition.Container = new CompositionContainer(new TypeCatalog(typeof(Messenger), typeof(FileSystem)));
            try
            {
                var command = Composition.CreateInstance<MessageCommand<UserNote, EditUserNoteMessage>>(new System.Func<UserNote, EditUserNoteMessage>(EditUserNoteMessage.Factory));
                var sent = new List<UserNote>();
                // The IMessenger resolved here is the one the command sends through, so the
                // handler sees its messages.
                Composition.GetInstance<IMessenger>().Register<EditUserNoteMessage>(m => sent.Add(m.Note));
                var note = new UserNote(1, 1, "t", "b", "p", NoteAnchorType.InAnchor);

                // A parameter that is not a UserNote is refused, and executing with it sends
                // nothing; sent ends up holding only the note.
                Assert.False(command.CanExecute("not a note"));
                command.Execute("not a note");
                command.Execute(note);

                Assert.Equal(new[] { note }, sent);
                // Reading needs the imported file system; a missing file reads as nothing.
                Assert.Null(Composition.CreateInstance<RecentFilesIO>().Read(TestFiles.AppDataFile("missing.xml")));
            }
            finally
            {
                // Clearing the static container keeps this composition from leaking into later
                // tests.
                Composition.Container = null;
            }
        }

        [Fact]
        public void ResultCommandKeepsItsResult()
        {
            var command = new ResultCommand<int, int>("Double", i => i * 2, i => i > 0);

            // The predicate needs a positive value, so 0 is refused; executing with 21 stores 21 *
            // 2 = 42 in Result.
            Assert.False(command.CanExecute(0));
            command.Execute(21);

            Assert.Equal(42, command.Result);
        }
    }
}
