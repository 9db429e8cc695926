/*
 * Reads and writes the recent-files list. The list is kept as named scopes, and each scope holds
 * an ordered collection of entries that have a path and a pinned flag. Both directions map one
 * Scope element to one dictionary entry keyed by its Name, and one File element to one RecentFile.
 * File order inside a scope is kept in both directions.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Xml.Linq;
using CalsaLix.Common;
using CalsaLix.Common.Model;
using CalsaLix.Common.Xml;

namespace CalsaLix.Schemas
{
	/// <summary>
	/// This class is used to read and write a RecentFiles.xml. It keeps a list of files.
	/// </summary>
	public class RecentFilesIO : XmlIOBase<RecentFiles>
	{
		#region Namespace definition and generated element/attribute names

		//RecentFiles namespace
		protected static readonly XNamespace nsRecentFiles = XNamespace.Get("http://bookpackage.example/RecentFiles.xsd/1");

		//elements
		protected static readonly XName nRecentFiles = nsRecentFiles + "RecentFiles";
		protected static readonly XName nScope = nsRecentFiles + "Scope";
		/// <summary>
		/// Unlike the names around it, Name has no namespace, because it is used as the Scope
		/// element's attribute.
		/// </summary>
		protected static readonly XName nName = "Name";
		protected static readonly XName nFile = nsRecentFiles + "File";

		//attributes
		protected static readonly XName nPath = "Path";
		protected static readonly XName nPinned = "Pinned";
		#endregion

		public RecentFilesIO()
			: base("CalsaLix.Schemas.Schemas.RecentFiles.xsd", Assembly.GetExecutingAssembly())
		{
		}

		protected override RecentFiles Build(XDocument doc)
		{
			// Files starts out empty, so a document with no Scope elements yields an empty
			// dictionary.
			RecentFiles recentFiles = new RecentFiles()
			{
				Files = new Dictionary<string, ObservableCollection<RecentFile>>()
			};

			foreach (var scopeElem in doc.Root.Elements(nScope))
			{
				// Pinned defaults to "false" when the attribute is absent. Convert.ToBoolean
				// accepts "True" or "False" in any letter case and throws a FormatException on
				// anything else.
				var recentFilesElems = new ObservableCollection<RecentFile>(
					from file in scopeElem.Elements(nFile)
					select new RecentFile(file.GetRequiredAttribute(nPath), Convert.ToBoolean(file.GetOptionalAttribute(nPinned) ?? "false")));

				// Dictionary.Add throws an ArgumentException if two scopes share the same Name.
				recentFiles.Files.Add(scopeElem.GetRequiredAttribute(nName), recentFilesElems);
			}

			return recentFiles;
		}

		protected override XDocument Build(RecentFiles recentFiles)
		{
			// Pinned is always written, even when it is false, and the bool comes out as
			// lower-case "true" or "false", which Convert.ToBoolean reads back.
			XDocument doc = new XDocument(
				new XElement(nRecentFiles,
				from kvp in recentFiles.Files
				select new XElement(nScope,
					new XAttribute(nName, kvp.Key),
					from file in kvp.Value select new XElement(nFile, 
						new XAttribute(nPath, file.File),
						new XAttribute(nPinned, file.IsPinned)))));

			return doc;
		}
	}
}
