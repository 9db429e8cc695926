/*
 * View state entered to place a new note. It disables bookmarking and adding another note, and
 * shows a prompt and a cross cursor. The next click in the document creates a note anchored to the
 * clicked block, opens the edit dialog, and then leaves the state.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using CalsaLix.Common.MVVM.Services;
using SnipeReader.Business;
using SnipeReader.Messages;
using SnipeReader.Model;
using SnipeReader.ViewModel.Dialogs;

namespace SnipeReader.ViewModel
{
		public class MainWindowViewState_AddNote: MainWindowViewStateBase
		{
				public MainWindowViewState_AddNote(IMainWindowViewModel viewModel)
						: base(viewModel, "AddNote")
				{
						CanBookmark = false;
						CanAddNote = false;
						DisplayNotification = true;
						NotificationType = NotificationType.Message;
						NotificationMessage = "Where do you want the note?";
						DocumentCursor = Cursors.Cross;
				}

				#region Imports

				[Import]
				public IUserNoteEngine UserNoteEngine { private get; set; }

				[Import]
				public IDialogService DialogService { private get; set; }

				#endregion

				public override void OnMouseDownInDocument(MouseDownInDocMessage message)
				{
						UserNote note = null;
						// A click inside the block gives a sidebar note. A click before the block
						// gives a note above it, and any other position gives a note below it.
						if (message.MouseDownInDoc == MouseDownToBlock.In)
						{
								note = UserNoteEngine.CreateSidebarNote(_viewModel.CurrentSection, message.Block);
						}
						else
						{
								note = UserNoteEngine.CreateFullWidthNote(_viewModel.CurrentSection, message.Block,
										message.MouseDownInDoc == MouseDownToBlock.Before ? NoteAnchorType.BeforeAnchor : NoteAnchorType.AfterAnchor);
						}

						if (note != null)
						{
								EditNewNote(note);
						}
				}

				private void EditNewNote(UserNote note)
				{
						EditNoteViewModel vm = new EditNoteViewModel(note);
						// The note is saved only if the dialog is confirmed. On cancel it was
						// never added to the engine's list, so it is dropped; the state is left in
						// both cases.
						if (DialogService.ShowDialog(vm))
						{
								UserNoteEngine.Save(note);
						}
						_viewModel.ExitViewState();
				}

				public override void ExitViewState()
				{
						_viewModel.ExitViewState();
				}
		}
}
