/*
 * Turns a Package model into package XML after checking it. Build validates the package first,
 * then creates one root element whose optional attributes and container elements come from helpers
 * that may return null. LINQ to XML skips null content, so anything unset or empty is simply left
 * out of the document. Ids are written through RefFromId with a prefix for each kind: c, s, i and
 * f.
 */
using System;
using System.Xml.Linq;
using System.Linq;
using CalsaLix.Common.Model;
using CalsaLix.Common;

namespace CalsaLix.Schemas
{
	/// <summary>
	/// This class takes a Package object and creates the package .xml with the generated ids
	/// for the chapters, sections, images and files (c#, s#, i#, f#).
	/// </summary>
	public class PackageFileWriter : PackageFileIO
	{
		protected override XDocument Build(Package package)
		{
			// Validation runs before any element is built, so an invalid package throws an
			// ArgumentException and no document is returned.
			ValidatePackage(package);

			// The Guid is written in "D" format, 32 hex digits split by hyphens into 8-4-4-4-12,
			// which the reader's Guid constructor accepts.
			XDocument doc = new XDocument(
				new XElement(xePackage,
					new XAttribute(xaTitle, package.Name),
					new XAttribute(xaId, package.ProjectGuid.ToString("D")),
					package.ProductUrl.MaybeToAttr(xaPackageUrl),
					package.BookspineImageId.RefFromId("i").MaybeToAttr(xaBookspineImageRef),
					package.Copyright.MaybeToAttr(xaCopyright),
					package.Family.MaybeToAttr(xaFamily),
					package.Publisher.MaybeToAttr(xaPublisher),
					package.TitleSectionId.RefFromId("s").MaybeToAttr(xaTitleSectionRef),
					package.Version.MaybeToAttr(xaProjectVersion),
					package.StylesFile.MaybeToAttr(xaStylesFile),
					BuildChapters(package),
					BuildImages(package),
					BuildFiles(package)));

			return doc;
		}

		private static void ValidatePackage(Package package)
		{
			// A null Name would make the Title XAttribute constructor throw, and the reader reads
			// Title without a null check, so Name is required up front.
			if (package.Name == null)
				throw new ArgumentException("Package must have a name");
			if (package.ProjectGuid == Guid.Empty)
				throw new ArgumentException("Package must have a guid");
			// Optional references must point at something that exists. A title section id with no
			// matching section, or a bookspine image id with no matching image, is rejected
			// instead of being written as a dangling reference.
			if (package.TitleSectionId.HasValue && package.TryGetSectionById(package.TitleSectionId) == null)
				throw new ArgumentException("Invalid TitleSectionId: " + package.TitleSectionId);
			if (package.BookspineImageId != null && package.TryGetImageById(package.BookspineImageId) == null)
				throw new ArgumentException("Invalid BookspineImageId: " + package.BookspineImageId);
		}

		private XElement BuildChapters(Package package)
		{
			// Returning null for an empty collection leaves the container element out entirely,
			// and the reader treats a missing container the same as an empty list.
			if (!package.Chapters.Any())
				return null;

			return
				new XElement(xeChapters,
					from ch in package.Chapters
					select BuildChapter(ch));
		}

		private XElement BuildChapter(Chapter chapter)
		{
			// A null chapter yields null, which the Chapters element ignores, so null entries do
			// not appear in the output.
			if (chapter == null)
				return null;

			return
				new XElement(xeChapter, // <Chapter>
					new XAttribute(xaId, chapter.Id.RefFromId("c")),
					new XAttribute(xaName, chapter.Title),
					from sec in chapter.Sections select BuildSection(sec)); // <Section/>
		}

		private XElement BuildSection(Section sec)
		{
			// AllowUserNotes is written only when it is false; when it is true the null content
			// adds nothing. Title and Source must be non-null, or the XAttribute constructor
			// throws.
			return new XElement(xeSection,
				new XAttribute(xaId, sec.Id.RefFromId("s")),
				new XAttribute(xaName, sec.Title),
				new XAttribute(xaSource, sec.Source),
				sec.AllowUserNotes ? null : new XAttribute(xaAllowUserNotes, false));
		}

		private XElement BuildImages(Package package)
		{
			if (!package.Images.Any())
				return null;

			return
				new XElement(xeImages,
					from img in package.Images
					select new XElement(xeImage,
						new XAttribute(xaId, img.Id.RefFromId("i")),
						new XAttribute(xaName, img.Name),
						new XAttribute(xaSource, img.Source)));
		}

		private XElement BuildFiles(Package package)
		{
			if (!package.Files.Any())
				return null;

			return
				new XElement(xeFiles,
					from file in package.Files
					select new XElement(xeFile,
						new XAttribute(xaId, file.Id.RefFromId("f")),
						new XAttribute(xaName, file.Name),
						new XAttribute(xaSource, file.Source)));
		}

		/// <summary>
		/// Lets code in this assembly call the protected Build directly; each use raises an
		/// Obsolete warning.
		/// </summary>
		[System.Obsolete("For testing only")]
		internal XDocument DoBuild(Package package)
		{
			return Build(package);
		}
	}
}
