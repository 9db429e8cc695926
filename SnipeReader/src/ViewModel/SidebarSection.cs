/*
 * Base for collapsible sidebar sections whose title and expanded flag live in the property store.
 * Changing the flag runs OnExpanded or OnCollapsed, which derived sections override.
 */
using System.ComponentModel;
using CalsaLix.Common;
using CalsaLix.Common.MVVM;

namespace SnipeReader.ViewModel
{
	public abstract class SidebarSection : ViewModelBase, INotifyPropertyChanged
	{
		public const string TitleProperty = "Title";
		public const string IsExpandedProperty = "IsExpanded";
		public SidebarSection()
		{
		}

		public string Title
		{
			get { return GetValue<string>(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		public bool IsExpanded
		{
			get { return GetValue<bool>(IsExpandedProperty); }
			set
			{
				// The hooks run only when SetValue returns true: a true value calls OnExpanded and
				// a false one calls OnCollapsed.
				if(SetValue(IsExpandedProperty, value))
				{
					if(value == true)
					{
						OnExpanded();
					}
					else
					{
						OnCollapsed();
					}
				}
			}
		}

		protected virtual void OnCollapsed()
		{
		}

		protected virtual void OnExpanded()
		{
		}
	}
}
