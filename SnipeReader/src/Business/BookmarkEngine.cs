/*
 * Keeps the bookmark list for the open package and writes it to a per-project file after every
 * change. BookmarkSection and DeleteBookmark update both the engine's list and the section's own
 * list, and then call SaveBookmarks, which rewrites the whole file under a lock. LoadBookmarks
 * replaces the list from that file. The imported PackageManager and FileManager must be set before
 * any of these run.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using CalsaLix.Common;
using SnipeReader.Model;

namespace SnipeReader.Business
{
		[Export(typeof(IBookmarkEngine))]
		public class BookmarkEngine: IBookmarkEngine
		{
				public const string SaveBookmarksEvent = "BookmarkEngine.SaveBookmarks";

				public const string BookmarkFileName = "bookmarks.dat";

				public ObservableCollection<Bookmark> Bookmarks { get; private set; }

				public BookmarkEngine()
				{
						Bookmarks = new ObservableCollection<Bookmark>();
						_mutex = new Object();

				}

				#region Imports

				[Import]
				public IPackageManager PackageManager { private get; set; }

				[Import]
				public IFileManager FileManager { private get; set; }

				#endregion

				/// <summary>
				/// The new bookmark takes the section's title as its name and has no colour. It is
				/// linked both ways, to the section and into the section's Bookmarks, before the
				/// file is rewritten.
				/// </summary>
				public Bookmark BookmarkSection(ReaderSection section)
				{
						Guard.ArgumentNull(section, "section");
						Bookmark bookmark = new Bookmark();
						bookmark.Section = section;
						bookmark.SectionId = section.Id;
						bookmark.Name = section.Title;
						bookmark.Color = BookmarkColor.None;

						section.Bookmarks.Add(bookmark);
						Bookmarks.Add(bookmark);

						SaveBookmarks();

						return bookmark;
				}

				public void DeleteBookmark(Bookmark bookmark)
				{
						Bookmarks.Remove(bookmark);
						// A loaded bookmark whose section no longer exists has no section to leave.
						bookmark.Section?.Bookmarks.Remove(bookmark);

						SaveBookmarks();
				}

				public void SaveBookmarks()
				{
						// The lock keeps two saves from writing the file at once, and ToList
						// writes a copy of the list rather than the live collection.
						lock (_mutex)
						{
								using (SafeWriteStream outputStream = FileManager.WriteFile(PackageManager.CurrentPackage.ProjectGuid, BookmarkFileName))
								{
										BookmarkFileIO.Write(Bookmarks.ToList(), outputStream);
										// Done is reached only after Write returns, so a Write
										// that throws leaves the using block without calling it.
										outputStream.Done();
								}
						}
				}

				public void LoadBookmarks()
				{
						CalsaLix.Common.Model.Package package = PackageManager.CurrentPackage;
						// With no file, the current list is left as it is. With a file, the list
						// is cleared first so the loaded bookmarks replace it rather than add to
						// it.
						if (FileManager.FileExists(package.ProjectGuid, BookmarkFileName))
						{
								Bookmarks.Clear();
								using (Stream stream = FileManager.ReadFile(package.ProjectGuid, BookmarkFileName))
								{
										IEnumerable<Bookmark> bookmarks = BookmarkFileIO.Read(stream, package);
										Bookmarks.AddRange(bookmarks);
								}
						}
				}

				/// <summary>
				/// Has an event-handler signature so any EventHandler-shaped event can trigger a
				/// save; sender and args are ignored.
				/// </summary>
				public void OnSaveBookmark(object sender, EventArgs args)
				{
						SaveBookmarks();
				}

				private readonly object _mutex;
		}
}
