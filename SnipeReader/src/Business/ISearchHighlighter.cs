/*
 * Declares applying and removing highlighting for a given set of search results.
 */
using SnipeReader.Model;

namespace SnipeReader.Business
{
    public interface ISearchHighlighter
    {
        void Highlight(SearchResults results);

        void RemoveHighlighting(SearchResults results);
    }
}
