/*
 * Turns a package XML document into a Package model. Build creates an empty package and fills it
 * from the root element. Metadata comes from the root's attributes, and the chapters with their
 * sections, the images and the embedded files come from optional container elements. Each list is
 * appended to the package's collections, so a missing container leaves that collection as the new
 * Package started it.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using CalsaLix.Common;
using CalsaLix.Common.Model;

namespace CalsaLix.Schemas
{
	/// <summary>
	/// This class reads a .package xml document and returns a Package object from it.
	/// </summary>
	public class PackageFileReader : PackageFileIO
	{
		/// <summary>
		/// This property allows test subclasses to return their test Section subclass when 
		/// creating new Section instances as they are read from disk.
		/// </summary>
		public Func<Section> CreateSection = (() => new Section());

		protected override Package Build(XDocument doc)
		{
			Package package = new Package();

			ReadMetadata(package, doc.Root);
			ReadChapters(package, doc.Root.Element(xeChapters));
			ReadImages(package, doc.Root.Element(xeImages));
			ReadFiles(package, doc.Root.Element(xeFiles));
			ReadStyles(package, doc.Root);
			return package;
		}

		/// <summary>
		/// Title and Id are read through .Value with no null check, so a root missing either one
		/// throws here. Id must also parse as a Guid, or the Guid constructor throws a
		/// FormatException.
		/// </summary>
		private void ReadMetadata(Package package, XElement meta)
		{
			package.Name = meta.Attribute(xaTitle).Value;
			package.ProjectGuid = new Guid(meta.Attribute(xaId).Value);

			package.BookspineImageId = meta.GetOptionalAttribute(xaBookspineImageRef).IdFromRef();
			package.TitleSectionId = meta.GetOptionalAttribute(xaTitleSectionRef).IdFromRef();
			package.Publisher = meta.GetOptionalAttribute(xaPublisher);
			package.Copyright = meta.GetOptionalAttribute(xaCopyright);
			package.Family = meta.GetOptionalAttribute(xaFamily);
			package.Version = meta.GetOptionalAttribute(xaProjectVersion);
			package.ProductUrl = meta.GetOptionalAttribute(xaPackageUrl).MaybeToUri(UriKind.Absolute);
			package.StylesFile = meta.GetOptionalAttribute(xaStylesFile);
		}

		private void ReadChapters(Package package, XElement chapters)
		{
			// Element returns null when the container is absent, and that case is treated as an
			// empty list rather than an error.
			if (chapters == null)
				return;

			package.Chapters.AddRange(
				from chapter in chapters.Elements(xeChapter)
				select BuildChapter(chapter));
		}

		private Chapter BuildChapter(XElement chapterElem)
		{
			return new Chapter(
				chapterElem.IdFromRef(xaId),
				chapterElem.Attribute(xaName).Value,
				from secElem in chapterElem.Elements(xeSection)
				select BuildSection(secElem));
		}

		private Section BuildSection(XElement secElem)
		{
			// Goes through the replaceable factory, so a caller that swapped CreateSection gets
			// its own Section subclass back, with the fields filled in below.
			var s = CreateSection();
			s.Id = secElem.IdFromRef(xaId);
			// Name and Source are read through .Value, so a section missing either one throws a
			// NullReferenceException. AllowUserNotes goes to MaybeToBool with true, and the writer
			// only ever emits that attribute when the value is false.
			s.Title = secElem.Attribute(xaName).Value;
			s.Source = secElem.Attribute(xaSource).Value;
			s.AllowUserNotes = secElem.Attribute(xaAllowUserNotes).MaybeToBool(true);
			return s;
		}

		private void ReadImages(Package package, XElement imagesElem)
		{
			if (imagesElem == null)
				return;

			package.Images.AddRange(
				from imgElem in imagesElem.Elements(xeImage)
				select new DocImage(
					imgElem.IdFromRef(xaId),
					imgElem.Attribute(xaName).Value,
					imgElem.Attribute(xaSource).Value));
		}

		private void ReadFiles(Package package, XElement filesElem)
		{
			if (filesElem == null)
				return;

			package.Files.AddRange(
				from fileElem in filesElem.Elements(xeFile)
				select new EmbeddedFile(
					fileElem.IdFromRef(xaId),
					fileElem.Attribute(xaName).Value,
					fileElem.Attribute(xaSource).Value));
		}

		private void ReadStyles(Package package, XElement rootElem)
		{
			package.StylesFile = rootElem.GetOptionalAttribute(xaStylesFile);
		}

		/// <summary>
		/// Exposes the protected Build to code in the same assembly; the Obsolete mark makes each
		/// use produce a build warning.
		/// </summary>
		[System.Obsolete("For testing only")]
		internal Package DoBuild(XDocument doc)
		{
			return Build(doc);
		}

	}
}
