/*
 * Message asking receivers to delete the user note it carries; Factory wraps the constructor in a
 * static method that can be passed as a delegate.
 */
using SnipeReader.Model;

namespace SnipeReader.Messages
{
	public class DeleteUserNoteMessage : UserNoteMessage
	{
		public DeleteUserNoteMessage(UserNote note)
			: base(note) { }
		public static DeleteUserNoteMessage Factory(UserNote note)
		{
			return new DeleteUserNoteMessage(note);
		}
	}
}
