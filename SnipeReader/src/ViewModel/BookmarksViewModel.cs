/*
 * Presents the open package's bookmarks to the view and turns view commands into calls on the
 * imported bookmark engine. MEF sets the three imports after construction, and only then does
 * HandleImportsSatisfied load the bookmarks and expose the engine's collection. Adding and
 * deleting go straight to the engine. Editing goes through a dialog and saves the engine's
 * bookmarks only when the dialog reports success.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Input;
using CalsaLix.Common.Model;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Services;
using SnipeReader.Business;
using SnipeReader.Model;
using SnipeReader.ViewModel.Dialogs;

namespace SnipeReader.ViewModel
{
	/// <summary>
	/// The bookmarks of the open package: once composed it loads them, and it adds, edits, deletes
	/// and opens them.
	/// </summary>
	public class BookmarksViewModel : ViewModelBase
	{
		public const string BookmarksProperty = "Bookmarks";

		Package _package;

		public BookmarksViewModel(Package package)
		{
			_package = package;
			// Both commands take the bookmark as their parameter and are disabled when it is null.
			EditBookmarkCommand = new BasicCommand<Bookmark>("EditBookmark", OnEditBookmark, IsBookmark);
			DeleteBookmarkCommand = new BasicCommand<Bookmark>("DeleteBookmark", OnDeleteBookmark, IsBookmark);
		}

		#region Imports

		[Import]
		public IBookmarkEngine BookmarkEngine { private get; set; }

		[Import]
		public IDialogService DialogService { private get; set; }

		[Import]
		public ISectionDisplayCommands SectionCommands { private get; set; }

		#endregion

		public ObservableCollection<Bookmark> Bookmarks
		{
			get { return GetValue<ObservableCollection<Bookmark>>(BookmarksProperty); }
			private set { SetValue(BookmarksProperty, value); }
		}

		public ICommand EditBookmarkCommand { get; private set; }

		public ICommand DeleteBookmarkCommand { get; private set; }

		public ICommand OpenBookmarkCommand
		{
			get { return SectionCommands.OpenBookmarkCommand; }
		}

		protected override void HandleImportsSatisfied()
		{
			BookmarkEngine.LoadBookmarks();
			// Nothing in this class adds to or removes from Bookmarks, so the list changes only
			// through what the engine does to the collection it returned.
			Bookmarks = BookmarkEngine.Bookmarks;
		}

		public void AddBookmark(ReaderSection section)
		{
			BookmarkEngine.BookmarkSection(section);
		}

		private void OnEditBookmark(Bookmark bookmark)
		{
			// A cancelled dialog saves nothing.
			if (DialogService.ShowDialog(new EditBookmarkViewModel(bookmark)))
			{
				BookmarkEngine.SaveBookmarks();
			}
		}

		private void OnDeleteBookmark(Bookmark bookmark)
		{
			BookmarkEngine.DeleteBookmark(bookmark);
		}

		private bool IsBookmark(Bookmark bookmark)
		{
			return bookmark != null;
		}
	}
}
