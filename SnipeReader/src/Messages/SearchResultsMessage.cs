/*
 * Message object carrying a sequence of search results; it only stores the sequence it is given.
 */
using System.Collections.Generic;
using SnipeReader.Model;

namespace SnipeReader.Messages
{
	public class SearchResultsMessage
	{
		public readonly IEnumerable<SearchResults> Results;
		public SearchResultsMessage(IEnumerable<SearchResults> results)
		{
			Results = results;
		}
	}
}
