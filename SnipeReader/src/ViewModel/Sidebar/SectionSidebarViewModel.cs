/*
 * Wraps one ReaderSection for the sidebar with an IsSelected flag kept in the ViewModelBase
 * property store, so that bindings can track the selection.
 */
using CalsaLix.Common.MVVM;
using CalsaLix.Schemas;
using SnipeReader.Model;
using CalsaLix.Common.Model;

namespace SnipeReader.ViewModel.Sidebar
{
	public class SectionSidebarViewModel
		: ViewModelBase
	{
		public const string IsSelectedProperty = "IsSelected";

		/// <summary>
		/// Sets and gets the IsSelected property.
		/// </summary>
		public bool IsSelected
		{
			get { return GetValue<bool>(IsSelectedProperty); }
			set { SetValue(IsSelectedProperty, value); }
		}

		public ReaderSection Section { get; private set; }

		public SectionSidebarViewModel(ReaderSection section)
		{
			Section = section;
		}
	}
}
