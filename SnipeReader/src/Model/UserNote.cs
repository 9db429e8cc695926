/*
 * Holds one user note tied to a named anchor in a reader section. The DataMember properties, with
 * their Order values, form the serialized shape, while Section, Saved, Anchor and
 * NoteDocumentElement exist only at run time. Title and Body live in the inherited property store,
 * and UserNoteFigure matches the two name constants below when the note raises PropertyChanged.
 */
using System;
using System.Runtime.Serialization;
using CalsaLix.Common;
using System.Windows.Documents;

namespace SnipeReader.Model
{
	[DataContract]
	public class UserNote
		: PropertyStore
	{
		public const string TitleProperty = "Title";
		public const string BodyProperty = "Body";

		[DataMember(Order = 1)]
		public int Id { get; set; }

		[DataMember(Order = 2)]
		public int SectionId { get; set; }

		public ReaderSection Section { get; set; }

		[DataMember(Order = 3)]
		public string Title
		{
			get { return GetValue<String>(TitleProperty); }
			set { SetValue(TitleProperty, value); }
		}

		[DataMember(Order = 4)]
		public string Body
		{
			get { return GetValue<String>(BodyProperty); }
			set { SetValue(BodyProperty, value); }
		}

		[DataMember(Order = 5)]
		public string AnchorName { get; set; }

		[DataMember(Order = 6)]
		public NoteAnchorType AnchorType { get; private set; }

		public bool Saved { get; set; }

		public Block Anchor { get; set; }

		public object NoteDocumentElement { get; set; }

		private UserNote() { }
		/// <summary>
		/// AnchorName is copied from the block's Name so the note can be matched back to its anchor
		/// by name; Title, Body and SectionId are left unset here.
		/// </summary>
		public UserNote(int id, Block anchor, NoteAnchorType anchorType)
		{
			Id = id;
			Anchor = anchor;
			AnchorName = anchor.Name;
			AnchorType = anchorType;
			Saved = false;
		}
		public UserNote(int id, string title, string body, string anchorName, NoteAnchorType anchorType)
		{
			Id = id;
			Title = title;
			Body = body;
			AnchorName = anchorName;
			AnchorType = anchorType;
			Saved = false;
		}
		/// <summary>
		/// Only this constructor sets SectionId; the other two leave it at 0.
		/// </summary>
		public UserNote(int id, int sectionId, string title, string body, string anchorName, NoteAnchorType anchorType)
		{
			Id = id;
			SectionId = sectionId;
			Title = title;
			Body = body;
			AnchorName = anchorName;
			AnchorType = anchorType;
			Saved = false;
		}

		public override string ToString()
		{
			return String.Format("UserNote {0} [{1}]", Id, Title);
		}
	}
}
