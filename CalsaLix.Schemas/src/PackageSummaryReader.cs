using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using CalsaLix.Common;
using CalsaLix.Common.Model;
using CalsaLix.Common.Xml;

namespace CalsaLix.Schemas
{
	/// <summary>
	/// This class only reads the document metadata and returns a small object containing
	/// the version, publisher, and title (name) of the package.
	/// </summary>
	public class PackageSummaryReader : XmlIOBase<PackageSummary>
	{
		public PackageSummaryReader()
			: base("CalsaLix.Schemas.Schemas.Package.xsd", Assembly.GetExecutingAssembly())
		{
		}

		protected override PackageSummary Build(XDocument doc)
		{
			var summary = new PackageSummary();
			var docElem = doc.Root;

			// Title is read with Attribute(...).Value, so a missing Title throws a
			// NullReferenceException here, unlike the optional attributes below.
			summary.Title = docElem.Attribute(PackageFileIO.xaTitle).Value;
			summary.Publisher = docElem.GetOptionalAttribute(PackageFileIO.xaPublisher);
			summary.Version = docElem.GetOptionalAttribute(PackageFileIO.xaProjectVersion);

			// this is the tricky one. we need to safely find the bookspine image
			// and the path (in an archive) that it is located at.
			int? bookspineId = docElem.GetOptionalAttribute(PackageFileIO.xaBookspineImageRef).IdFromRef();
			if (bookspineId != null)
			{
				// The id is turned back into its "i"-prefixed ref form because Image elements
				// store Id as a ref string, not a number.
				string xmlId = bookspineId.RefFromId("i");
				var bookspineElem = docElem.Descendants(PackageFileIO.xeImage)
					.Where(ie => ie.GetRequiredAttribute(PackageFileIO.xaId) == xmlId)
					.FirstOrDefault();

				// A dangling BookspineImageRef leaves ImagePath null instead of failing, so
				// listings still load.
				if (bookspineElem != null)
					summary.ImagePath = Path.Combine("Images", bookspineElem.GetRequiredAttribute(PackageFileIO.xaSource));
			}

			return summary;
		}

		protected override XDocument Build(PackageSummary obj)
		{
			throw new NotSupportedException();
		}
	}
}
