/*
 * Bookmark model whose section ID, name and color are marked for data-contract serialization. Name
 * and color live in the inherited property store under their name constants. The linked Section is
 * not serialized and must be set after loading.
 */
using System.Runtime.Serialization;
using System.Windows.Media;
using CalsaLix.Common;

namespace SnipeReader.Model
{
	[DataContract]
	public class Bookmark : PropertyStore
	{
		public Bookmark()
		{
			Color = BookmarkColor.None;
		}
		[DataMember(Order = 1)]
		public int SectionId { get; set; }
		public ReaderSection Section { get; set; }

		public const string NameProperty = "Name";

		[DataMember(Order = 2)]
		public string Name
		{
			get { return GetValue<string>(NameProperty); }
			set { SetValue(NameProperty, value); }
		}

		public const string ColorProperty = "Color";

		[DataMember(Order = 3)]
		public BookmarkColor Color
		{
			get { return GetValue<BookmarkColor>(ColorProperty); }
			set { SetValue(ColorProperty, value); }
		}

		public override string ToString()
		{
			// Example: "Bookmark (12, None) Intro".
			return string.Format("Bookmark ({0}, {1}) {2}", SectionId, Color, Name);
		}
	}
}
