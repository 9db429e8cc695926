/*
 * Declares a search over a package for a query string, returning a sequence of search results.
 */
using System.Collections.Generic;
using CalsaLix.Common.Model;
using SnipeReader.Model;

namespace SnipeReader.Business
{
    public interface ISearchEngine
    {
        IEnumerable<SearchResults> Search(Package package, string searchFor);
    }
}
