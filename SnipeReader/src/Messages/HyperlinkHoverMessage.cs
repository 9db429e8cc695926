/*
 * Message object carrying a single hyperlink URI, set once at construction.
 */
using System;

namespace SnipeReader.Messages
{
    public class HyperlinkHoverMessage
    {
        public readonly Uri Uri;

        public HyperlinkHoverMessage(Uri uri)
        {
            Uri = uri;
        }
    }
}
