/*
 * Paints the background of each search hit in a FlowDocument and later restores it. Highlight
 * stores each hit's previous background on the hit itself, and RemoveHighlighting writes that
 * stored value back. Removal must therefore be given the same results object that was highlighted.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using SnipeReader.Model;

namespace SnipeReader.Business
{
    [Export(typeof(ISearchHighlighter))]
    public class SearchHighlighter : ISearchHighlighter
    {
        public Brush[] HighlightBrushes
        { get; set; }

        public SearchHighlighter()
        {
            HighlightBrushes = new Brush[]
            {
                Brushes.Yellow,
                Brushes.LightGreen,
                Brushes.CornflowerBlue,
                Brushes.HotPink
            };
        }

        public void Highlight(Model.SearchResults results)
        {
            foreach (var hit in results.Hits)
            {
                // Colours cycle by search term. With four brushes, term index 5 gives 5 % 4 = 1,
                // which is LightGreen, so all hits for one term share a colour.
                Brush brush = HighlightBrushes[hit.SearchTermIndex % HighlightBrushes.Length];

                TextRange range = new TextRange(hit.StartPointer, hit.EndPointer);

                // GetPropertyValue returns DependencyProperty.UnsetValue when the range spans
                // differing backgrounds. That sentinel is kept here as is and dealt with on
                // removal.
                hit.OldStyle = range.GetPropertyValue(TextElement.BackgroundProperty);

                range.ApplyPropertyValue(TextElement.BackgroundProperty, brush);
            }
        }

        public void RemoveHighlighting(Model.SearchResults results)
        {
            foreach (var hit in results.Hits)
            {
                TextRange range = new TextRange(hit.StartPointer, hit.EndPointer);

                // A mixed original background cannot be put back as it was, so such a range gets
                // null instead.
                if (hit.OldStyle == DependencyProperty.UnsetValue)
                {
                    hit.OldStyle = null;
                }
                range.ApplyPropertyValue(TextElement.BackgroundProperty, hit.OldStyle);
            }
        }
    }
}
