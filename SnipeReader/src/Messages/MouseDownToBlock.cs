/*
 * Three relative positions, After, In and Before, named for a mouse-down against a block.
 */
namespace SnipeReader.Messages
{
    public enum MouseDownToBlock
    {
        After,
        In,
        Before
    }
}
