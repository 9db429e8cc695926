/*
 * Message object carrying the name of a block to scroll to, set once at construction.
 */
namespace SnipeReader.Messages
{
    public class ScrollToBlockMessage
    {
        public readonly string BlockName;

        public ScrollToBlockMessage(string blockName)
        {
            BlockName = blockName;
        }
    }
}
