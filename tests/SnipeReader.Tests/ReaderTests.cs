/*
 * Tests for the reader's own persistence and navigation: bookmark and user-note files, the
 * versioned line reader under them, extraction of embedded files, internal link parsing and
 * back/forward history. Persistence tests create a new LoadedPackageManager over the same package
 * for each later session. Whatever is read back must therefore come from the saved files.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using CalsaLix.Common;
using CalsaLix.Common.Model;
using SnipeReader.Business;
using SnipeReader.Model;
using SnipeReader.ViewModel;
using Xunit;

namespace SnipeReader.Tests
{
    public class ReaderTests
    {
        [Fact]
        public void BookmarksAreSavedLoadedBackOntoTheirSectionAndDeleted()
        {
            var package = TestFiles.SamplePackage();
            var first = new LoadedPackageManager(package);
            var engine = first.NewBookmarkEngine();
            var bookmark = engine.BookmarkSection(first.CurrentPackage.GetSectionById<ReaderSection>(2));
            // The pipe matches the field separator the bad-line test shows, so this checks that a
            // name containing it and a backslash survives intact.
            bookmark.Name = "Rules | house\\rules";
            bookmark.Color = BookmarkColor.Red;
            engine.SaveBookmarks();

            var second = new LoadedPackageManager(package);
            var loadedEngine = second.NewBookmarkEngine();
            loadedEngine.LoadBookmarks();

            var loaded = Assert.Single(loadedEngine.Bookmarks);
            var section = second.CurrentPackage.GetSectionById<ReaderSection>(2);
            Assert.Equal("Rules | house\\rules", loaded.Name);
            Assert.Equal(BookmarkColor.Red, loaded.Color);
            // The loaded bookmark is attached to the second manager's section object and appears
            // in that section's Bookmarks.
            Assert.Same(section, loaded.Section);
            Assert.Same(loaded, Assert.Single(section.Bookmarks));

            loadedEngine.DeleteBookmark(loaded);
            Assert.Empty(section.Bookmarks);
            // A third session finding no bookmarks shows the deletion was written to the file.
            var third = new LoadedPackageManager(package).NewBookmarkEngine();
            third.LoadBookmarks();
            Assert.Empty(third.Bookmarks);

            // A bookmark whose section has gone from the package still loads and can be deleted.
            var withMaps = new LoadedPackageManager(package);
            // No SaveBookmarks follows, yet the next session loads this bookmark, so
            // BookmarkSection writes the file itself.
            withMaps.NewBookmarkEngine().BookmarkSection(withMaps.CurrentPackage.GetSectionById<ReaderSection>(3));
            package.Chapters.RemoveAt(1);
            // With the chapter holding section 3 removed, the bookmark still loads, with a null
            // Section, and can still be deleted.
            var withoutMaps = new LoadedPackageManager(package).NewBookmarkEngine();
            withoutMaps.LoadBookmarks();
            var orphan = Assert.Single(withoutMaps.Bookmarks);
            Assert.Null(orphan.Section);
            withoutMaps.DeleteBookmark(orphan);
            Assert.Empty(withoutMaps.Bookmarks);
        }

        [Theory]
        [InlineData("3|Name", "Expected 3 fields, found 2")]
        [InlineData("x|Name|Red", "Section ID Invalid: x")]
        [InlineData("3|Name|Purple", "Bookmark Color Invalid: Purple")]
        public void BookmarkFileRejectsBadLines(string line, string error)
        {
            // Version 1 lines are section id, name and colour separated by pipes, and each bad
            // field yields its own message.
            Assert.Equal(error, Assert.Throws<InvalidOperationException>(() => BookmarkFileIO.Read_V1(line)).Message);
        }

        [Fact]
        public void NotesWithPipesLineBreaksAndBackslashesReadBack()
        {
            var package = new LoadedPackageManager(TestFiles.SamplePackage()).CurrentPackage;
            var notes = new[]
            {
                new UserNote(4, 3, "a|b", "line\r\nnext\tx \\p \\", "para1", NoteAnchorType.InAnchor),
                new UserNote(5, 9, null, "", "para2", NoteAnchorType.BeforeAnchor)
            };
            // The first note packs a pipe, CRLF, tab and backslashes, including a trailing one,
            // into its fields. The second has a null title and an empty body.
            var stream = new MemoryStream();
            UserNoteFileIO.Write(notes.ToList(), stream);

            var read = UserNoteFileIO.Read(new MemoryStream(stream.ToArray()), package);

            Assert.Equal(new[] { "4 3 a|b|line\r\nnext\tx \\p \\ para1 InAnchor", "5 9 | para2 BeforeAnchor" },
                read.Select(n => n.Id + " " + n.SectionId + " " + n.Title + "|" + n.Body + " " + n.AnchorName + " " + n.AnchorType));
            // Section id 3 resolves to the package's section; id 9 matches none and leaves Section
            // null.
            Assert.Same(package.GetSectionById(3), read[0].Section);
            Assert.Null(read[1].Section);
        }

        [Theory]
        [InlineData("1|3|t|b|p", "Expected 6 fields, found 5")]
        [InlineData("x|3|t|b|p|InAnchor", "Note ID invalid: x")]
        [InlineData("1|y|t|b|p|InAnchor", "Section ID invalid: y")]
        [InlineData("1|3|t|b|p|Sideways", "Anchor type invalid: Sideways")]
        public void NotesFileRejectsBadLines(string line, string error)
        {
            // A version 1 note line has six pipe-separated fields: id, section id, title, body,
            // anchor name and anchor type.
            Assert.Equal(error, Assert.Throws<InvalidOperationException>(() => UserNoteFileIO.ReadLine_V1(line)).Message);
        }

        [Fact]
        public void ANoteWithoutAnAnchorNameIsRefused()
        {
            var notes = new[] { new UserNote(1, 1, "t", "b", null, NoteAnchorType.AfterAnchor) }.ToList();
            // Write refuses a note with a null anchor name instead of writing it.
            Assert.Throws<InvalidOperationException>(() => UserNoteFileIO.Write(notes, new MemoryStream()));
        }

        [Fact]
        public void VersionedFilesNeedAKnownReadableVersion()
        {
            var reader = new VersionedDataFileReader<string>();
            reader.RegisterVersionReader(1, line => line.ToUpperInvariant());
            Func<string, MemoryStream> file = text => new MemoryStream(Encoding.UTF8.GetBytes(text));

            // An empty file reads as no items. Otherwise the first line is the version number, and
            // each later line goes to that version's reader.
            Assert.Empty(reader.Read(file("")));
            Assert.Equal(new[] { "A", "B" }, reader.Read(file("1\na\nb\n")));
            // An unregistered version throws NotSupportedException, while a first line that is not
            // a number throws InvalidOperationException.
            Assert.Throws<NotSupportedException>(() => reader.Read(file("2\na")));
            Assert.Throws<InvalidOperationException>(() => reader.Read(file("one\na")));
        }

        [Fact]
        public void ExtractedFileIsWrittenReadOnlyReusedAndKeptInsideTheFilesFolder()
        {
            var packageManager = new LoadedPackageManager(TestFiles.SamplePackage());
            packageManager.EmbeddedFiles["sheet.txt"] = "first";
            var fileManager = new FileManager { FileSystem = new FileSystem(), PackageManager = new Lazy<IPackageManager>(() => packageManager) };
            var file = packageManager.CurrentPackage.Files[0];

            // The file lands under app data, in a folder named by the package GUID in D format,
            // then in Files.
            var path = fileManager.ExtractFile(file);
            packageManager.EmbeddedFiles["sheet.txt"] = "second";

            Assert.Equal(TestFiles.AppDataFile(packageManager.CurrentPackage.ProjectGuid.ToString("D"), "Files", "sheet.txt"), path);
            Assert.Equal("first", File.ReadAllText(path));
            Assert.True(File.GetAttributes(path).HasFlag(FileAttributes.ReadOnly));
            // Changing the embedded content after the first extraction does not change the file;
            // the second call returns the same path with the old content.
            Assert.Equal(path, fileManager.ExtractFile(file));
            Assert.Equal("first", File.ReadAllText(path));
            // A source path that climbs out with '..' is refused rather than written outside the
            // Files folder.
            Assert.Throws<InvalidOperationException>(() => fileManager.ExtractFile(new EmbeddedFile(2, "Escape", Path.Combine("..", "escape.txt"))));
        }

        [Theory]
        [InlineData("internal://section/12", NavigationResult.Section, 12, null)]
        [InlineData("internal://section/12#para3", NavigationResult.Section, 12, "para3")]
        [InlineData("internal://section/XX", NavigationResult.NotYetComplete, 0, null)]
        [InlineData("internal://section/abc", NavigationResult.Error, 0, null)]
        [InlineData("internal://chapter/12", NavigationResult.Error, 0, null)]
        [InlineData("embed://file/4", NavigationResult.File, 4, null)]
        [InlineData("embed://file/four", NavigationResult.Error, 0, null)]
        public void InternalLinksAreParsed(string link, NavigationResult result, int targetId, string name)
        {
            // Every link in the data uses an internal scheme, so IsInternalUri is true even for
            // the links that Process reports as errors. The id and anchor come from the path and
            // the fragment.
            var navigator = new InternalNavigator();
            var uri = new Uri(link);

            var dest = navigator.Process(uri);

            Assert.True(navigator.IsInternalUri(uri));
            Assert.Equal(result, dest.Result);
            Assert.Equal(targetId, dest.TargetId);
            Assert.Equal(name, dest.Name);
        }

        [Fact]
        public void ExternalLinksAreNotInternal()
        {
            var navigator = new InternalNavigator();
            var uri = new Uri("http://example.com/page");

            Assert.False(navigator.IsInternalUri(uri));
            // Process rejects a non-internal link with ArgumentException rather than returning an
            // error result.
            Assert.Throws<ArgumentException>(() => navigator.Process(uri));
        }

        [Fact]
        public void HistoryGoesBackAndForwardAndANewVisitDropsTheForwardEntries()
        {
            var s = Enumerable.Range(1, 4).Select(i => new ReaderSection(i, "s" + i, "s" + i)).ToArray();
            var history = new BrowseHistory();
            Assert.False(history.CanMoveBackward);
            history.SetCurrent(s[0]);
            history.SetCurrent(s[1]);
            history.SetCurrent(s[2]);

            Assert.Same(s[1], history.MoveBackward().Section);
            Assert.Same(s[0], history.MoveBackward().Section);
            Assert.False(history.CanMoveBackward);
            Assert.Same(s[1], history.MoveForward().Section);
            // A new visit after going back drops s[2] from the forward side, leaving s[0], s[1],
            // s[3].
            history.SetCurrent(s[3]);

            Assert.False(history.CanMoveForward);
            Assert.Throws<InvalidOperationException>(() => history.MoveForward());
            Assert.Same(s[1], history.MoveBackward().Section);
            Assert.Same(s[0], history.MoveBackward().Section);
        }
    }
}
