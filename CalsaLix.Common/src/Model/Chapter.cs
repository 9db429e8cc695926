/*
 * Chapter model with an id and a title kept in the PropertyStore under IdProperty and
 * TitleProperty, plus an observable list of sections. Each section points back at its chapter
 * through Section.Chapter. AddSection and RemoveSection keep that back-reference and the list in
 * step.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace CalsaLix.Common.Model
{
    public class Chapter : PropertyStore, IHasId
    {
        public const string IdProperty = "Id";
        public const string TitleProperty = "Title";

        public Chapter()
        {
            Sections = new ObservableCollection<Section>();
        }

        public Chapter(int id, string title, params Section[] sections)
        {
            Id = id;
            Title = title;
            Sections = new ObservableCollection<Section>(sections);
            // Points every given section back at this chapter.
            Sections.Run(sec => sec.Chapter = this);
        }

        public Chapter(int id, string title, IEnumerable<Section> sections)
        {
            Id = id;
            Title = title;
            Sections = new ObservableCollection<Section>(sections);
            Sections.Run(sec => sec.Chapter = this);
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

        public ObservableCollection<Section> Sections
        { get; private set; }

        public void AddSection(Section section)
        {
            // A section is first detached from its current chapter, so moving it between chapters
            // takes one call. Adding a section already in this chapter moves it to the end.
            if (section.Chapter != null)
                section.Chapter.RemoveSection(section);

            // The list is updated before the back-reference is set.
            Sections.Add(section);
            section.Chapter = this;
        }

        public void RemoveSection(Section section)
        {
            Sections.Remove(section);
            // The back-reference is cleared even if the section was not in the list.
            section.Chapter = null;
        }

        public override string ToString()
        {
            return string.Format("Tag {0}: {1}", Id, Title);
        }
    }
}
