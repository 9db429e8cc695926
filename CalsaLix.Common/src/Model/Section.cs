/*
 * Describes one section of a chapter by id, title, source and whether user notes are allowed, plus
 * a back-reference to its owning chapter. All of these are kept in the property store with change
 * notification.
 */
namespace CalsaLix.Common.Model
{
    public class Section : PropertyStore, IHasId
    {
        public const string IdProperty = "Id";
        public const string TitleProperty = "Title";
        public const string SourceProperty = "Source";
        public const string AllowUserNotesProperty = "AllowUserNotes";
        public const string ChapterProperty = "Chapter";

        /// <summary>
        /// Unlike the other constructor, this leaves AllowUserNotes unset, so it reads false.
        /// </summary>
        public Section()
        {
            
        }
        
        public Section(int id, string title, string source, bool allowUserNotes = true)
        {
            Id = id;
            Title = title;
            Source = source;
            AllowUserNotes = allowUserNotes;
        }

        public int Id
        {
            get { return GetValue<int>(IdProperty); }
            set { SetValue(IdProperty, value); }
        }

        public string Title
        {
            get { return GetValue<string>(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        public string Source
        {
            get { return GetValue<string>(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public bool AllowUserNotes
        {
            get { return GetValue<bool>(AllowUserNotesProperty); }
            set { SetValue(AllowUserNotesProperty, value); }
        }

        /// <summary>
        /// Package navigation reads this to find the section's place, so it must point at the
        /// chapter whose Sections list holds this section.
        /// </summary>
        public Chapter Chapter
        {
            get { return GetValue<Chapter>(ChapterProperty); }
            set { SetValue(ChapterProperty, value); }
        }

        /// <summary>
        /// Throws NullReferenceException when Chapter is unset. Example: chapter "Intro" with title
        /// "Setup" gives "Intro: Setup".
        /// </summary>
        public string TitleWithChapter
        {
            get
            {
                return string.Format("{0}: {1}", Chapter.Title, Title);
            }
        }

        public override string ToString()
        {
            return string.Format("Sec {0}: {1}", Id, Title);
        }
    }
}
