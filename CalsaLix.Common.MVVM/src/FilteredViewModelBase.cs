using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;

namespace CalsaLix.Common.MVVM
{
	/// <summary>
	/// Base class for a view model that needs to deal with filtering.
	/// </summary>
	/// <typeparam name="TItem">The type that is that is being filtered.</typeparam>
	public abstract class FilteredViewModelBase<TItem> : ViewModelBase
		where TItem : class
	{
		/// <summary>
		/// The name of the <see cref="FilteredItems" /> property.
		/// </summary>
		public const string FilteredItemsProperty = "FilteredItems";

		/// <summary>
		/// The name of the <see cref="ShowFiltered" /> property.
		/// </summary>
		public const string ShowFilteredProperty = "ShowFiltered";

		/// <summary>
		/// The name of the <see cref="SearchString" /> property.
		/// </summary>
		public const string SearchStringProperty = "SearchString";

		/// <summary>
		/// The name of the <see cref="SelectedItem" /> property.
		/// </summary>
		public const string SelectedItemProperty = "SelectedItem";

		protected string _forFiltering;
		protected ICollection<TItem> _items;

		/// <summary>
		/// Initializes a new instance of the <see cref="FilteredViewModelBase{TItem}"/> class.
		/// </summary>
		protected FilteredViewModelBase()
		{
			// Sets SearchString to null, which goes through the setter so the filter clears,
			// ShowFiltered turns off and the view refreshes.
			ClearSearchCommand = new BasicCommand("ClearSearch", () => SearchString = null);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="FilteredViewModelBase{TItem}"/> class.
		/// </summary>
		/// <param name="items">The items.</param>
		protected FilteredViewModelBase(ICollection<TItem> items) : this()
		{
			// Runs after the parameterless constructor, so ClearSearchCommand already exists when
			// the view is built.
			SetFilteredSource(items);
		}

		/// <summary>
		/// Sets the filtered source.
		/// </summary>
		/// <param name="items"></param>
		protected void SetFilteredSource(ICollection<TItem> items)
		{
			_items = items;
			// A new CollectionViewSource gives this model its own view, so filtering here does not
			// change other views of the same collection.
			this.FilteredItems = new CollectionViewSource { Source = items }.View;
			// Binds the private object overload; the abstract typed overload is reached through
			// it.
			FilteredItems.Filter = FilterItem;
		}

		/// <summary>
		/// Clears the filtered source.
		/// </summary>
		protected void ClearFilteredSource()
		{
			// Resets ShowFiltered but leaves SearchString, so the old search text still applies if
			// a source is set again.
			ShowFiltered = false;
			_items = null;
			FilteredItems = null;
		}

		/// <summary>
		/// Gets the filtered items.
		/// </summary>
		/// <value>The filtered items.</value>
		public ICollectionView FilteredItems
		{
			get { return GetValue<ICollectionView>(FilteredItemsProperty); }
			private set { SetValue(FilteredItemsProperty, value); }
		}

		/// <summary>
		/// Gets the clear search command.
		/// </summary>
		/// <value>The clear search command.</value>
		public ICommand ClearSearchCommand { get; private set; }

		/// <summary>
		/// Gets or sets whether or not to show filtered results.
		/// </summary>
		/// <value><c>true</c> if [show filtered]; otherwise, <c>false</c>.</value>
		public bool ShowFiltered
		{
			get { return GetValue<bool>(ShowFilteredProperty); }
			set { SetValue(ShowFilteredProperty, value); }
		}

		/// <summary>
		/// Gets or sets the search string.
		/// </summary>
		/// <value>The search string.</value>
		public string SearchString
		{
			get { return GetValue<string>(SearchStringProperty); }
			set
			{
				// The refresh runs only when the value actually changed, so setting the same
				// string again costs no filter pass.
				if (SetValue(SearchStringProperty, value))
				{
					// Whitespace-only input counts as empty, so "  " shows every item.
					if (string.IsNullOrWhiteSpace(value))
					{
						_forFiltering = null;
						this.ShowFiltered = false;
					}
					else
					{
						// The filter keeps the lowercased copy; SearchString keeps what the user
						// typed.
						_forFiltering = ProcessStringForFiltering(value);
						this.ShowFiltered = true;
					}
					// FilteredItems is null until a source is set or after ClearFilteredSource.
					if (FilteredItems != null)
						FilteredItems.Refresh();
				}
			}
		}

		/// <summary>
		/// Gets or sets the selected item.
		/// </summary>
		/// <value>The selected item.</value>
		public TItem SelectedItem
		{
			get { return GetValue<TItem>(SelectedItemProperty); }
			set
			{
				// Clearing the selection to null does not call OnItemSelected.
				if (SetValue(SelectedItemProperty, value) && value != null)
				{
					OnItemSelected(value);
				}
			}
		}

		/// <summary>
		/// Implementers override to do something when an item is selected.
		/// </summary>
		protected virtual void OnItemSelected(TItem item) { }

		/// <summary>
		/// Determines whether an item matches the search string.
		/// </summary>
		/// <param name="item">the item</param>
		/// <param name="filterString">the search paramater</param>
		/// <returns></returns>
		protected abstract bool FilterItem(TItem item, string filterString);

		/// <summary>
		/// Filters the item.
		/// </summary>
		/// <param name="obj">The obj.</param>
		/// <returns></returns>
		private bool FilterItem(object obj)
		{
			// With no search text every item passes, including items that are not TItem.
			if (string.IsNullOrWhiteSpace(_forFiltering))
			{
				return true;
			}

			// Items that are not TItem are hidden whenever a search is active.
			var item = obj as TItem;
			if (item == null)
			{
				return false;
			}

			return FilterItem(item, _forFiltering);
		}

		/// <summary>
		/// Only lowercases the text. FilterItem implementations must compare it against lowercased
		/// item text, for example "Foo" becomes "foo".
		/// </summary>
		protected string ProcessStringForFiltering(string input)
		{
			return input.ToLowerInvariant();
		}
	}
}
