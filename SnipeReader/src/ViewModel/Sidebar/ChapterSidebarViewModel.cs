/*
 * Sidebar entry for one chapter. It holds the chapter, copies its title, and builds one
 * SectionSidebarViewModel for each section, in the chapter's order. SectionDisplay is filled in
 * through a MEF import rather than by the constructor.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using SnipeReader.Model;
using CalsaLix.Common.Model;

namespace SnipeReader.ViewModel.Sidebar
{
	public class ChapterSidebarViewModel
		: SidebarSection
	{
		/// <summary>
		/// The <see cref="Chapter"/> property.
		/// </summary>
		public const string ChapterProperty = "Chapter";
		public ObservableCollection<SectionSidebarViewModel> Sections { get; private set; }

		public ChapterSidebarViewModel(Chapter chapter)
		{
			Chapter = chapter;
			Title = chapter.Title;
			Sections = new ObservableCollection<SectionSidebarViewModel>();

			// Sections is filled once here, so later changes to chapter.Sections are not
			// reflected.
			foreach (ReaderSection section in chapter.Sections)
			{
				Sections.Add(new SectionSidebarViewModel(section));
			}
		}

		/// <summary>
		/// Stays null until this object is composed by MEF.
		/// </summary>
		[Import]
		public ISectionDisplayCommands SectionDisplay { get; set; }

		/// <summary>
		/// Sets and gets the Chapter property.
		/// </summary>
		public Chapter Chapter
		{
			get { return GetValue<Chapter>(ChapterProperty); }
			set { SetValue(ChapterProperty, value); }
		}
		public override string ToString()
		{
			return Chapter.ToString();
		}
	}
}
