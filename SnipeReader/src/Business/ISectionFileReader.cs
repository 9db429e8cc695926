/*
 * Declares reading a reader section into a FlowDocument and computing the section's word count.
 */
using System.Windows.Documents;
using SnipeReader.Model;

namespace SnipeReader.Business
{
    public interface ISectionFileReader
    {
        FlowDocument ReadSection(ReaderSection section);

        void CountWords(ReaderSection section);
    }
}
