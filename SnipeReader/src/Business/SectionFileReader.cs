/*
 * Parses a section's package stream as XAML into a WPF FlowDocument, stores that document on the
 * section, and computes the section's word count from its text. CountWords computes only when the
 * stored count is zero and reads the section's document, so the document must be set first, which
 * ReadSection does.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows.Documents;
using System.Windows.Markup;
using SnipeReader.Model;

namespace SnipeReader.Business
{
    [Export(typeof(ISectionFileReader))]
    public class SectionFileReader : ISectionFileReader
    {
        [Import]
        public IPackageManager PackageManager { private get; set; }

        public FlowDocument ReadSection(ReaderSection section)
        {
            // The stream is disposed once parsing ends; XamlReader.Load throws on malformed XAML,
            // and a root element of any other type is rejected below.
            using (Stream stream = PackageManager.GetSectionStream(section))
            {
                // load from the stream
                object content = XamlReader.Load(stream);

                // this returns an object, so try to cast to Document
                FlowDocument document = content as FlowDocument;

                if (document == null)
                {
                    // invalid document type
                    throw new InvalidOperationException("Source document invalid");
                }
                // set the document we just read on the section
                section.Document = document;
                return document;
            }
        }

        public void CountWords(ReaderSection section)
        {
            // Zero stands for "not yet counted", so a section whose text holds no words is
            // recounted on every call.
            if (section.WordCount == 0)
            {
                section.WordCount = GetWordCount(section.Document);
            }
        }

        /// <summary>
        /// Counts maximal runs of characters that are neither whitespace nor punctuation; "don't
        /// stop." gives 3, because the apostrophe splits "don" from "t".
        /// </summary>
        internal static int GetWordCount(FlowDocument document)
        {
            int wordCount = 0;

            bool inWord = false;
            var textRange = new TextRange(document.ContentStart, document.ContentEnd);

            string str = textRange.Text;
            foreach (char c in str)
            {
                if (inWord)
                {
                    // look to break the word
                    if (char.IsWhiteSpace(c) || char.IsPunctuation(c))
                    {
                        inWord = false;
                        continue;
                    }
                }
                else
                {
                    // not currently in a word - look to start one
                    if (!char.IsWhiteSpace(c) && !char.IsPunctuation(c))
                    {
                        inWord = true;
                        wordCount++;
                        continue;
                    }
                }
            }

            return wordCount;
        }
    }
}
