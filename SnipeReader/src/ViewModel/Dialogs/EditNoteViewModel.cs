using System;
using System.Windows.Input;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Messages;
using SnipeReader.Model;

namespace SnipeReader.ViewModel.Dialogs
{
	/// <summary>
	/// Edits copies of a note's title and body; the note itself changes only on save.
	/// </summary>
	public class EditNoteViewModel
		: ViewModelBase
	{
		public const string NoteProperty = "Note";
		public const string TitleProperty = "Title";
		public const string BodyProperty = "Body";

		public EditNoteViewModel(UserNote note)
		{
			Note = note;
			Title = note.Title;
			Body = note.Body;
			SaveNoteCommand = new BasicCommand("SaveNote", OnSave, CanSave);
		}

		public ICommand SaveNoteCommand { get; private set; }

		public UserNote Note
		{
			get { return GetValue<UserNote>(NoteProperty); }
			set { SetValue(NoteProperty, value); }
		}

		public string Title
		{
			get { return GetValue<String>(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		public string Body
		{
			get { return GetValue<String>(BodyProperty); }
			set { SetValue(BodyProperty, value); }
		}

		/// <summary>
		/// Writes the edits back to the same note, then closes the dialog as a success.
		/// </summary>
		public void OnSave()
		{
			UserNote note = Note;
			note.Title = Title;
			note.Body = Body;
			PrivateMessenger.Send(CloseDialogMessage.Success);
		}

		public bool CanSave()
		{
			// A note figure cannot show a blank body.
			return !String.IsNullOrWhiteSpace(Body);
		}
	}
}
