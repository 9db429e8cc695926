/*
 * Fills a sidebar collection with one chapter view model per package chapter, in chapter order,
 * and then passes the filled collection to Composition.Compose. The collection is appended to, not
 * cleared first.
 */
using System.Collections.Generic;
using System.Linq;
using CalsaLix.Common.Model;
using CalsaLix.Common.MVVM;
using SnipeReader.ViewModel.Sidebar;

namespace SnipeReader.ViewModel
{
		public class Builder
		{
				public void GetSidebar(ICollection<SidebarSection> sidebar, Package package)
				{
						IEnumerable<SidebarSection> sections = package.Chapters.Select(
								chapter => new ChapterSidebarViewModel(chapter));

						foreach (SidebarSection section in sections)
						{
								sidebar.Add(section);
						}

						Composition.Compose(sidebar);
				}
		}
}
