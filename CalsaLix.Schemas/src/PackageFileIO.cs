/*
 * Holds the XML vocabulary that the package format's reader and writer share: one namespace, the
 * element names placed in it, and the attribute names. The reader and writer subclasses both
 * derive from this class, so building and matching use the same names. Each subclass overrides
 * only the conversion direction it supports.
 */
using System;
using System.Reflection;
using System.Xml.Linq;
using CalsaLix.Common.Xml;

namespace CalsaLix.Schemas
{
	/// <summary>
	/// This is a base class used for reading/writing .package files.
	/// </summary>
	public abstract class PackageFileIO : XmlIOBase<Common.Model.Package>
	{
		#region Namespace definition and generated element/attribute names

		//.package namespace
		public static readonly XNamespace ns = XNamespace.Get("http://bookpackage.example/Schemas/Package/1");

		//elements
		public static readonly XName xePackage = ns + "Package";
		public static readonly XName xeChapters = ns + "Chapters";
		public static readonly XName xeImages = ns + "Images";
		public static readonly XName xeFiles = ns + "Files";
		public static readonly XName xeChapter = ns + "Chapter";
		public static readonly XName xeSection = ns + "Section";
		public static readonly XName xeImage = ns + "Image";
		public static readonly XName xeFile = ns + "File";

		//attributes
		public static readonly XName xaId = "Id";
		public static readonly XName xaName = "Name";
		public static readonly XName xaSource = "Source";
		public static readonly XName xaAllowUserNotes = "AllowUserNotes";
		public static readonly XName xaTitle = "Title";
		public static readonly XName xaBookspineImageRef = "BookspineImageRef";
		public static readonly XName xaTitleSectionRef = "TitleSectionRef";
		public static readonly XName xaPublisher = "Publisher";
		public static readonly XName xaCopyright = "Copyright";
		public static readonly XName xaProjectVersion = "ProjectVersion";
		public static readonly XName xaFamily = "Family";
		public static readonly XName xaPackageUrl = "PackageUrl";
		public static readonly XName xaStylesFile = "StylesFile";

		#endregion

		/// <summary>
		/// Passes the base class an embedded schema resource name together with the assembly that
		/// contains this constructor's code.
		/// </summary>
		public PackageFileIO()
			: base("CalsaLix.Schemas.Schemas.Package.xsd", Assembly.GetExecutingAssembly())
		{
		}

		/// <summary>
		/// Both directions throw NotSupportedException by default. A reading subclass overrides
		/// this one and a writing subclass overrides the one below, so the unsupported direction
		/// still throws.
		/// </summary>
		protected override Common.Model.Package Build(XDocument doc)
		{
			throw new NotSupportedException();
		}

		protected override XDocument Build(Common.Model.Package obj)
		{
			throw new NotSupportedException();
		}
	}
}
