/*
 * Holds one section's search outcome: the matched text ranges, a score, and whether the title
 * matched. The comparer orders results by score, highest first.
 */
using System;
using System.Collections.Generic;
using System.Windows.Documents;
using CalsaLix.Common;

namespace SnipeReader.Model
{
		public class SearchResults
		{
				List<SearchHit> _hits;

				public ReaderSection Section { get; set; }

				/// <summary>
				/// Exposed as a read-only enumerable; hits are added through AddHit.
				/// </summary>
				public IEnumerable<SearchHit> Hits { get { return _hits; } }

				public SearchResults()
				{
						_hits = new List<SearchHit>();
				}

				public SearchResults(ReaderSection section)
						: this()
				{
						Section = section;
				}

				public void AddHit(SearchHit hit)
				{
						_hits.Add(hit);
				}

				public bool HasHits
				{
						get
						{
								// A title match alone counts as a hit, even when no text ranges
								// are recorded.
								return _hits.Count > 0 || TitleHit;
						}
				}

				public double Score { get; set; }

				public bool TitleHit { get; set; }

				public virtual string FirstHitAnchor
				{
						get
						{
								// A title-only result has no hit to scroll to.
								return _hits.Count > 0 ? _hits[0].StartPointer.Paragraph.Name : null;
						}
				}

				public override string ToString()
				{
						return string.Format("Search Results {0} [{1}]", Section.Title, Score);
				}
		}

		public class SearchHit
		{
				public TextPointer StartPointer { get; set; }
				public TextPointer EndPointer { get; set; }

				//	The search term that was found
				public int SearchTermIndex { get; set; }

				// Holder for the existing style when replacing text
				public object OldStyle { get; set; }
		}

		public class SearchResultsComparer: IComparer<SearchResults>
		{
				// Default comparer - ranks by score
				#region IComparer<SearchResults> Members

				public int Compare(SearchResults x, SearchResults y)
				{
						// The arguments are swapped so that higher scores sort first. For x at 5
						// and y at 2, this gives 2.CompareTo(5), which is -1, so the result
						// scoring 5 comes first.
						return y.Score.CompareTo(x.Score);
				}

				#endregion
		}

}
