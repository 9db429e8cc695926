/*
 * Where a user note sits relative to its anchor block: in, after or before it.
 */
namespace SnipeReader.Model
{
    public enum NoteAnchorType
    {
        InAnchor,
        AfterAnchor,
        BeforeAnchor
    }
}
