/*
 * Declares bookmark handling: creating a bookmark for a reader section, deleting, loading and
 * saving, with bookmarks exposed as an observable collection.
 */
using System.Collections.ObjectModel;
using SnipeReader.Model;

namespace SnipeReader.Business
{
    public interface IBookmarkEngine
    {
        Bookmark BookmarkSection(ReaderSection section);

        void DeleteBookmark(Bookmark bookmark);

        void LoadBookmarks();

        void SaveBookmarks();

        ObservableCollection<Bookmark> Bookmarks { get; }
    }
}
