/*
 * Message carrying a MouseDownToBlock value together with the document Block involved in a mouse
 * press; both fields are fixed at construction.
 */
using System.Windows.Documents;

namespace SnipeReader.Messages
{
	public class MouseDownInDocMessage
	{
		public readonly MouseDownToBlock MouseDownInDoc;
		public readonly Block Block;
		public MouseDownInDocMessage(MouseDownToBlock mouseDownInDoc, Block block)
		{
			MouseDownInDoc = mouseDownInDoc;
			Block = block;
		}
	}
}
