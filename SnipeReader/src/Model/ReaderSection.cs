/*
 * A client-side section model that adds bookmarks, user notes, a loaded FlowDocument, a word count
 * and a searchable flag to the shared Section type. AddNote and RemoveNote keep both sides of the
 * note link in step. A note is in Notes exactly when its Section points back here, as long as
 * notes are moved only through these methods.
 */
using System.Collections.ObjectModel;
using System.Windows.Documents;
using CalsaLix.Common;
using CalsaLix.Common.Model;

namespace SnipeReader.Model
{
    /// <summary>
    /// A section, as stored in the reader client
    /// </summary>
    public class ReaderSection : CalsaLix.Common.Model.Section
    {
        /// <summary>
        /// The package reader's section factory uses this constructor; it allows notes and
        /// searching by default.
        /// </summary>
        public ReaderSection()
        {
            Bookmarks = new ObservableCollection<Bookmark>();
            Notes = new ObservableCollection<UserNote>();
            AllowUserNotes = true;
            Searchable = true;
        }

        /// <summary>
        /// AllowUserNotes goes to the base constructor here, while Searchable still defaults to
        /// true.
        /// </summary>
        public ReaderSection(int id, string title, string source, bool allowUserNotes = true) : base(id, title, source, allowUserNotes)
        {
            Bookmarks = new ObservableCollection<Bookmark>();
            Notes = new ObservableCollection<UserNote>();
            Searchable = true;
        }

        /// <summary>
        /// This document is loaded, not serialised
        /// </summary>
        public FlowDocument Document { get; set; }

        public ObservableCollection<Bookmark> Bookmarks { get; set; }

        public ObservableCollection<UserNote> Notes { get; set; }

        public int WordCount { get; set; }

        public bool Searchable { get; set; }

        public void AddNote(UserNote note)
        {
            Guard.ArgumentNull(note, "note");

            if (!AllowUserNotes)
            {
                throw new System.InvalidOperationException("Cannot add a note to section " + Title);
            }

            // A note must be removed from its current section before it can be added to another,
            // so it never sits in two Notes lists.
            if (note.Section != null)
            {
                throw new System.ArgumentException("Note " + note.Title + " already belongs to a section");
            }

            Notes.Add(note);
            note.Section = this;
        }

        public void RemoveNote(UserNote note)
        {
            Guard.ArgumentNull(note, "note");

            // Throwing here, instead of ignoring a note that belongs elsewhere, means another
            // section's list is never touched.
            if (note.Section != this)
            {
                throw new System.ArgumentException("Note " + note.Title + " is not in this section");
            }

            note.Section = null;
            Notes.Remove(note);
        }
    }
}
