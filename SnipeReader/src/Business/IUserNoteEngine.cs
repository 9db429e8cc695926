/*
 * Declares user note handling: creating a sidebar note or a full-width note anchored to a block in
 * a section with an anchor type, saving and deleting notes, and an observable collection of notes.
 */
using System.Collections.ObjectModel;
using System.Windows.Documents;
using SnipeReader.Model;

namespace SnipeReader.Business
{
    public interface IUserNoteEngine
    {
        UserNote CreateSidebarNote(ReaderSection section, Block anchor);

        UserNote CreateFullWidthNote(ReaderSection section, Block anchor, NoteAnchorType anchorType);

        void Save(UserNote note);

        void Delete(UserNote note);

        ObservableCollection<UserNote> Notes { get; }
    }
}
