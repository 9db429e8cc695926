/*
 * Abstract base for messages that carry one user note, held in a read-only field.
 */
using SnipeReader.Model;

namespace SnipeReader.Messages
{
	public abstract class UserNoteMessage
	{
		public readonly UserNote Note;
		protected UserNoteMessage(UserNote note)
		{
			Note = note;
		}
	}
}
