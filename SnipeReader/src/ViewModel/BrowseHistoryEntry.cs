/*
 * Navigation history records: a section with an optional anchor, plus a search variant that also
 * keeps the search results and starts at the first hit's anchor.
 */
using System.Text;
using SnipeReader.Model;

namespace SnipeReader.ViewModel
{
	public class BrowseHistoryEntry
	{
		// DO NOT CALL PropertyStore GetValue() or SetValue()
		// this object must do almost no work, due to many being created
		public ReaderSection Section { get; set; }
		public string AnchorName { get; set; }

		public BrowseHistoryEntry( ReaderSection section)
		{
			Section = section;
		}

		public BrowseHistoryEntry(ReaderSection section, string anchorName)
		{
			Section = section;
			AnchorName = anchorName;
		}

		public override string ToString()
		{
			// Example: a section with anchor intro prints as "BrowseHistory ", the section's own
			// text, then " #intro"; a null section adds nothing.
			StringBuilder sb = new StringBuilder("BrowseHistory ");
			sb.Append(Section);
			if(!string.IsNullOrEmpty(AnchorName))
			{
				sb.AppendFormat(" #{0}", AnchorName);
			}
			return sb.ToString();
		}
	}

	public class BrowseHistorySearchEntry : BrowseHistoryEntry
	{
		public BrowseHistorySearchEntry(SearchResults results)
			: base(results.Section, results.FirstHitAnchor)
		{
			this.SearchResults = results;
		}

		public SearchResults SearchResults { get; private set; }
	}
}
