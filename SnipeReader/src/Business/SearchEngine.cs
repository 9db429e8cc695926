/*
 * Scores each searchable section of a package against space-separated search terms and returns the
 * sections with hits, sorted by score. For each section it loads the FlowDocument through the
 * section reader if it is absent and makes sure the word count is set, then scans every text run
 * for case-insensitive occurrences of each term, recording start and end pointers for each hit. A
 * section's score is its total hits divided by its word count, plus a fixed bonus when any term
 * appears in its title. The results are sorted with SearchResultsComparer and broadcast as a
 * SearchResultsMessage before being returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Documents;
using CalsaLix.Common.Model;
using CalsaLix.Common.Services;
using SnipeReader.Messages;
using SnipeReader.Model;

namespace SnipeReader.Business
{
    [Export(typeof(ISearchEngine))]
    public class SearchEngine : ISearchEngine
    {
        /// <summary>
        /// Added once to a section's score when any term appears in its title; for example, 3 hits
        /// in 300 words gives 0.01, or 0.51 with a title hit.
        /// </summary>
        public const double TitleHitWeight = 0.5;

        private readonly char[] _searchTermSplit;

        public SearchEngine()
        {
            _searchTermSplit = new[] { ' ' };
        }

        [Import]
        public ISectionFileReader SectionReader { private get; set; }

        [Import]
        public IMessenger BroadcastMessenger { private get; set; }

        public IEnumerable<SearchResults> Search(Package package, string searchFor)
        {
            List<SearchResults> results= new List<SearchResults>();
            // Splitting on spaces with empty entries removed turns "a  b" into two terms; an empty
            // or all-space query yields no terms, so no section gets hits and an empty list is
            // broadcast.
            string[] searchTerms = searchFor.Split(_searchTermSplit, StringSplitOptions.RemoveEmptyEntries);

            // ignore unsearchable sections
            foreach (ReaderSection section in package.AllSections.Cast<ReaderSection>().Where(s => s.Searchable))
            {
                // Reading attaches the document to the section, so later searches reuse it, and
                // CountWords below needs the document to be present.
                if (section.Document == null)
                {
                    SectionReader.ReadSection(section);
                }
                SectionReader.CountWords(section);

                SearchResults searchResult = new SearchResults(section);

                int totalHits = 0;
                for (int i = 0; i < searchTerms.Length; i++)
                {
                    string str = searchTerms[i];

                    // A title match only sets the flag for the bonus; it is not added to the hit
                    // count.
                    if (section.Title.IndexOf(str, 0, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    {
                        searchResult.TitleHit = true;
                    }
                    TextPointer position = section.Document.ContentStart;

                    // Walks every context position, and matches are found only within a single
                    // text run, because GetTextInRun returns text from the current run only.
                    while (position != null)
                    {
                        string contents = position.GetTextInRun(LogicalDirection.Forward);

                        int index = 0;

                        while ((index = contents.IndexOf(str, index, StringComparison.CurrentCultureIgnoreCase)) >= 0)
                        {
                            // Each hit's pointers are offsets from the current run position, and
                            // the hit records which term matched through its index.
                            SearchHit hit = new SearchHit
                            {
                                StartPointer = position.GetPositionAtOffset(index),
                                EndPointer = position.GetPositionAtOffset(index + str.Length),
                                SearchTermIndex = i
                            };
                            // Searching resumes at the hit's end, so matches never overlap: "aa"
                            // in "aaaa" gives two hits, not three.
                            totalHits++;
                            searchResult.AddHit(hit);

                            // continue searching past the end of the hit we just found
                            index = position.GetOffsetToPosition(hit.EndPointer);
                        }

                        // advance to the next context position
                        position = position.GetNextContextPosition(LogicalDirection.Forward);
                    }
                }
                // Dividing by the word count set above normalises for section length: 4 hits give
                // 0.02 in a 200-word section and 0.005 in an 800-word one.
                if (searchResult.HasHits && totalHits > 0)
                {
                    searchResult.Score = (double)totalHits / section.WordCount;
                    if (searchResult.TitleHit)
                    {
                        searchResult.Score += TitleHitWeight;
                    }
                    results.Add(searchResult);
                }
            }
            // sort according to scores
            results.Sort(new SearchResultsComparer());

            // notify of results
            BroadcastMessenger.Send(new SearchResultsMessage(results));

            return results;
        }
    }
}
