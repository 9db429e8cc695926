using System;
using CalsaLix.Common;
using System.IO.Compression;

namespace SnipeReader.Model
{
    /// <summary>
    /// Plain descriptive data for a package; TitleSectionId is null when no title section is given.
    /// </summary>
    public class Metadata
    {
		public string Title { get; set; }
		public string Publisher { get; set; }		
		public DateTime Published { get; set; }
		public Guid ProductGuid { get; set; }
		public string Family { get; set; }
		public string Version { get; set; }
		public string Copyright { get; set; }
		public int? TitleSectionId { get; set; }
		public Uri PackageUri { get; set; }
		public string PackageImagePath { get; set; }
    }
}
