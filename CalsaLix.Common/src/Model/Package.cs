/*
 * Models a document package: its chapters with their sections, its images and embedded files, plus
 * metadata held in the property store. Lookups by id scan these collections in order and return
 * the first match or null. Next and previous navigation walks sections across chapter boundaries.
 * A real change to a stored value marks the package dirty through the SetValue override, but
 * Chapters, Images, Files and Styles are plain properties, so changing them or their contents does
 * not.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Collections;
using System.Collections.Generic;

namespace CalsaLix.Common.Model
{
    public class Package : PropertyStore, ISectionLookup
    {
        public const string NameProperty = "Name";
        public const string ProjectGuidProperty = "ProjectGuid";
        public const string PublisherProperty = "Publisher";
        public const string CopyrightProperty = "Copyright";
        public const string VersionProperty = "Version";
        public const string FamilyProperty = "Family";
        public const string ProductUrlProperty = "ProductUrl";
        public const string TitleSectionIdProperty = "TitleSectionId";
        public const string BookspineImageIdProperty = "BookspineImageId";
        public const string StylesFileProperty = "StylesFile";
        public const string IsDirtyProperty = "IsDirty";

        /// <summary>
        /// Starts with empty collections so that lookups and navigation have lists to scan; Styles
        /// is left null.
        /// </summary>
        public Package()
        {
            Chapters = new ObservableCollection<Chapter>();
            Images = new ObservableCollection<DocImage>();
            Files = new ObservableCollection<EmbeddedFile>();
        }

        /// <summary>
        /// The chapters are copied into a new collection in the given order, and navigation follows
        /// that order.
        /// </summary>
        public Package(params Chapter[] chapters)
        {
            Chapters = new ObservableCollection<Chapter>(chapters);
            Images = new ObservableCollection<DocImage>();
            Files = new ObservableCollection<EmbeddedFile>();
        }

        public ObservableCollection<Chapter> Chapters { get; set; }
        public ObservableCollection<DocImage> Images { get; set; }
        public ObservableCollection<EmbeddedFile> Files { get; set; }
        public ResourceDictionary Styles { get; set; }

        public Chapter GetChapterById(int id)
        {
            return Chapters.FirstOrDefault(ch => ch.Id == id);
        }

        public Section GetSectionById(int id)
        {
            return Chapters.SelectMany(ch => ch.Sections).FirstOrDefault(sec => sec.Id == id);
        }

        /// <summary>
        /// Returns null both when no section has the id and when the first section with that id is
        /// not a TSection.
        /// </summary>
        public TSection GetSectionById<TSection>(int id) where TSection : Section
        {
            return Chapters.SelectMany(ch => ch.Sections).FirstOrDefault(sec => sec.Id == id) as TSection;
        }

        /// <summary>
        /// Resolves nullable references such as TitleSectionId; a null id returns null without
        /// searching.
        /// </summary>
        public Section TryGetSectionById(int? id)
        {
            if (id.HasValue)
                return GetSectionById(id.Value);
            return null;
        }

        /// <summary>
        /// Gives sections in chapter order and then in section order within each chapter; the query
        /// runs again on each enumeration.
        /// </summary>
        public IEnumerable<Section> AllSections
        {
            get { return Chapters.SelectMany(ch => ch.Sections); }
        }

        public DocImage GetImageById(int id)
        {
            return Images.FirstOrDefault(img => img.Id == id);
        }

        /// <summary>
        /// Used for nullable references such as BookspineImageId; a null id gives null.
        /// </summary>
        public DocImage TryGetImageById(int? id)
        {
            if(id.HasValue)
                return GetImageById(id.Value);
            return null;
        }

        public EmbeddedFile GetFileById(int id)
        {
            return Files.FirstOrDefault(f => f.Id == id);
        }

        public string Name
        {
            get { return GetValue<string>(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public Guid ProjectGuid
        {
            get { return GetValue<Guid>(ProjectGuidProperty); }
            set { SetValue(ProjectGuidProperty, value); }
        }

        public string Publisher
        {
            get { return GetValue<string>(PublisherProperty); }
            set { SetValue(PublisherProperty, value); }
        }

        public string Copyright
        {
            get { return GetValue<string>(CopyrightProperty); }
            set { SetValue(CopyrightProperty, value); }
        }

        public string Version
        {
            get { return GetValue<string>(VersionProperty); }
            set { SetValue(VersionProperty, value); }
        }

        public string Family
        {
            get { return GetValue<string>(FamilyProperty); }
            set { SetValue(FamilyProperty, value); }
        }

        public Uri ProductUrl
        {
            get { return GetValue<Uri>(ProductUrlProperty); }
            set { SetValue(ProductUrlProperty, value); }
        }

        public int? TitleSectionId
        {
            get
            {
                return GetValue<int?>(TitleSectionIdProperty);
            }
            set
            {
                SetValue(TitleSectionIdProperty, value);
            }
        }

        public int? BookspineImageId
        {
            get
            {
                return GetValue<int?>(BookspineImageIdProperty);
            }
            set
            {
                SetValue(BookspineImageIdProperty, value);
            }
        }

        public string StylesFile
        {
            get { return GetValue<string>(StylesFileProperty); }
            set { SetValue(StylesFileProperty, value); }
        }

        public bool IsDirty
        {
            get { return GetValue<bool>(IsDirtyProperty); }
            set { SetValue(IsDirtyProperty, value); }
        }

        /// <summary>
        /// Marks the package dirty after any call that actually changes a stored value. Setting
        /// IsDirty itself also comes through here, and the property check stops that from setting
        /// IsDirty again, so clearing IsDirty to false does not mark the package dirty.
        /// </summary>
        protected override bool SetValue(string property, object value)
        {
            var retval = base.SetValue(property, value);
            if (retval && property != IsDirtyProperty)
            {
                IsDirty = true;
            }
            return retval;
        }

        /// <summary>
        /// Returns the next section in the same chapter, otherwise the first section of the nearest
        /// later chapter whose section list is non-null and non-empty, otherwise null.
        /// currentSection.Chapter must be set. Example: with chapters A (2 sections), B (none) and
        /// C (3), the section after A's second one skips B and is C's first section.
        /// </summary>
        public Section GetNextSection(Section currentSection)
        {
            Chapter chapter = currentSection.Chapter;
            int index = chapter.Sections.IndexOf(currentSection);
            int chapterIndex = this.Chapters.IndexOf(chapter);

            // The last section of a chapter fails this test and falls through to the chapter
            // search.
            if (index < chapter.Sections.Count - 1)
            {
                return chapter.Sections[index + 1];
            }
            else if (chapterIndex < this.Chapters.Count - 1)
            {
                var newChapter = Chapters.Skip(chapterIndex + 1).Where(c => c.Sections.SafeAny()).FirstOrDefault();
                if (newChapter != null)
                {
                    return newChapter.Sections[0];
                }
                return null;
            }

            // Reached when the chapter is the last one and has no section after currentSection.
            return null;
        }

        /// <summary>
        /// Null when there is no next section or when it is not a TSection.
        /// </summary>
        public TSection GetNextSection<TSection>(Section currentSection) where TSection : Section
        {
            return GetNextSection(currentSection) as TSection;
        }

        /// <summary>
        /// Mirrors GetNextSection: the previous section in the chapter, else the last section of
        /// the nearest earlier chapter that has sections, else null.
        /// </summary>
        public Section GetPrevSection(Section currentSection)
        {
            Chapter chapter = currentSection.Chapter;
            int index = chapter.Sections.IndexOf(currentSection);
            int chapterIndex = this.Chapters.IndexOf(chapter);

            if (index > 0)
            {
                return chapter.Sections[index - 1];
            }
            else if (chapterIndex > 0)
            {
                // Skips chapters with null or empty section lists, so the nearest earlier chapter
                // that has sections gives its last one.
                var newChapter = Chapters.Take(chapterIndex).Where(c => c.Sections.SafeAny()).LastOrDefault();
                if (newChapter != null)
                {
                    return newChapter.Sections.Last();
                }
                return null;
            }

            // Reached for the first section of the first chapter.
            return null;
        }

        public TSection GetPrevSection<TSection>(Section currentSection) where TSection : Section
        {
            return GetPrevSection(currentSection) as TSection;
        }
    }
}
