/*
 * Message asking receivers to edit the user note it carries, with a static Factory that wraps the
 * constructor.
 */
using SnipeReader.Model;

namespace SnipeReader.Messages
{
	public class EditUserNoteMessage : UserNoteMessage
	{
		public EditUserNoteMessage(UserNote note)
			: base(note) { }
		public static EditUserNoteMessage Factory(UserNote note)
		{
			return new EditUserNoteMessage(note);
		}
	}
}
