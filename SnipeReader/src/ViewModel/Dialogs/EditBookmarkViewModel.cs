/*
 * Backs a dialog that edits a bookmark's name and color. It copies the bookmark's current values
 * into its own observable properties and offers every BookmarkColor value as a choice. The edits
 * are written back to the bookmark only when save runs, and then a success close message is sent
 * through PrivateMessenger. Until then the bookmark itself is not changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SnipeReader.Model;
using CalsaLix.Common.MVVM.Messages;
using System.Collections.ObjectModel;
using CalsaLix.Common.MVVM;
using System.Windows.Input;

namespace SnipeReader.ViewModel.Dialogs
{
	public class EditBookmarkViewModel
		: ViewModelBase
	{
		// PROPERTIES
		public const string BookmarkProperty = "Bookmark";
		public const string NameProperty = "Name";
		public const string ColorProperty = "Color";
		
		public EditBookmarkViewModel(Bookmark bookmark)
		{
			Bookmark = bookmark;
			Name = bookmark.Name;
			// Enum.GetValues returns an untyped Array, so the values are copied into a typed list
			// before they are projected with Select.
			Array colors = Enum.GetValues(typeof(BookmarkColor));
			List<BookmarkColor> colorList = new List<BookmarkColor>();
			foreach (BookmarkColor color in colors)
			{
				colorList.Add(color);
			}
			AvailableColors = new ReadOnlyCollection<BookmarkColorViewModel>(
					colorList.Select(c =>  { return new BookmarkColorViewModel(c); }).ToList()
				);
			// The current color is preselected by matching the enum value; FirstOrDefault yields
			// null if no entry matches.
			Color = AvailableColors.FirstOrDefault(ac => ac.Color == bookmark.Color);
			
			// CanSave is passed as the can-execute check, so the save command is disabled while
			// the name is blank.
			SaveBookmarkCommand = new BasicCommand("SaveBookmark", OnSave, CanSave);
		}
		public ICommand SaveBookmarkCommand { get; private set; }
		public ReadOnlyCollection<BookmarkColorViewModel> AvailableColors { get; private set; }
		/// <summary>
		/// Sets and gets the Bookmark property.
		/// </summary>
		public Bookmark Bookmark
		{
			get { return GetValue<Bookmark>(BookmarkProperty); }
			set { SetValue(BookmarkProperty, value); }
		}

		/// <summary>
		/// Sets and gets the Name property.
		/// </summary>
		public string Name
		{
			get { return GetValue<String>(NameProperty); }
			set { SetValue(NameProperty, value); }
		}

		/// <summary>
		/// Sets and gets the Color property.
		/// </summary>
		public BookmarkColorViewModel Color
		{
			get { return GetValue<BookmarkColorViewModel>(ColorProperty); }
			set { SetValue(ColorProperty, value); }
		}

		/// <summary>
		/// Writes into the same Bookmark instance that the caller passed in, so the caller sees the
		/// changes directly.
		/// </summary>
		public void OnSave()
		{
			Bookmark bm = Bookmark;
			bm.Name = Name;
			bm.Color = Color.Color;
			PrivateMessenger.Send(CloseDialogMessage.Success);
		}
		/// <summary>
		/// An empty name, or one made only of whitespace such as "   ", makes this return false.
		/// </summary>
		public bool CanSave()
		{
			return !String.IsNullOrWhiteSpace(Name);
		}
	}
	/// <summary>
	/// Pairs a BookmarkColor value with its enum member name for display in the color list.
	/// </summary>
	public class BookmarkColorViewModel
	{
		public BookmarkColor Color { get; set; }
		public string Name { get; set; }
		public BookmarkColorViewModel() { }
		public BookmarkColorViewModel(BookmarkColor color)
		{
			Color = color;
			Name = color.ToString();
		}
	}
}
