/*
 * Tests for the package schema reader and writer and for the recent-files store. Packages are
 * built in memory, written to XML with the real writer, and read back from a stream. The tests
 * check what survives that round trip, what the summary reader does with a cover reference that
 * points nowhere, and which dangling ids make the writer throw.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using CalsaLix.Common;
using CalsaLix.Common.Model;
using CalsaLix.Schemas;
using Xunit;

namespace SnipeReader.Tests
{
    public class SchemasTests
    {
        /// <summary>
        /// Goes through the real writer, so the reader sees exactly the XML the writer emits.
        /// </summary>
        private static PackageSummary Summary(Package package)
        {
            var xml = TestFiles.WritePackageXml(package);
            return new PackageSummaryReader().Read(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
        }

        [Fact]
        public void SummaryFindsTheCoverAndLeavesADanglingRefWithoutOne()
        {
            // The sample package has no images, so id 2 becomes its only image and the cover.
            var package = TestFiles.SamplePackage();
            package.Images.Add(new DocImage(2, "Cover", "cover.png"));
            package.BookspineImageId = 2;

            var summary = Summary(package);
            Assert.Equal("Sample Book", summary.Title);
            // The summary gives the cover's path under the Images folder, not its bare file name.
            Assert.Equal(Path.Combine("Images", "cover.png"), summary.ImagePath);

            // The string edit relies on the writer emitting image id 2 as i2. Changing it to i5
            // points the cover at an image that does not exist, and the reader then leaves the
            // path null instead of failing.
            var xml = TestFiles.WritePackageXml(package).Replace("BookspineImageRef=\"i2\"", "BookspineImageRef=\"i5\"");
            Assert.Null(new PackageSummaryReader().Read(new MemoryStream(Encoding.UTF8.GetBytes(xml))).ImagePath);
        }

        [Fact]
        public void WriterRefusesADanglingTitleSectionOrCover()
        {
            // The sample sections have ids 1 to 3, so 9 matches none of them.
            var package = TestFiles.SamplePackage();
            package.TitleSectionId = 9;
            Assert.Throws<ArgumentException>(() => new PackageFileWriter().TryWrite(package, new MemoryStream()));

            package.TitleSectionId = 1;
            package.BookspineImageId = 4;
            // Id 1 is a real section, so only the cover id 4, which matches no image, is left to
            // cause the throw.
            Assert.Throws<ArgumentException>(() => new PackageFileWriter().TryWrite(package, new MemoryStream()));
        }

        [Fact]
        public void RecentFilesRoundTrip()
        {
            // NewFolder creates only its own folder, so for TryWrite to succeed it must create the
            // missing sub folder.
            var file = Path.Combine(TestFiles.NewFolder(), "sub", "RecentFiles.xml");
            var recent = new RecentFiles
            {
                Files = new System.Collections.Generic.Dictionary<string, System.Collections.ObjectModel.ObservableCollection<RecentFile>>
                {
                    { "Packages", new System.Collections.ObjectModel.ObservableCollection<RecentFile> { new RecentFile(@"C:\a.shp", true), new RecentFile("b.shp", false) } },
                    { "Empty", new System.Collections.ObjectModel.ObservableCollection<RecentFile>() }
                }
            };

            Assert.True(new RecentFilesIO { FileSystem = new FileSystem() }.TryWrite(recent, file));
            var read = new RecentFilesIO { FileSystem = new FileSystem(), ThrowOnInvalidFile = true }.Read(file);

            // Both the key order and a key with an empty list come back unchanged.
            Assert.Equal(new[] { "Packages", "Empty" }, read.Files.Keys);
            Assert.Equal(new[] { @"C:\a.shp True", "b.shp False" }, read.Files["Packages"].Select(f => f.File + " " + f.IsPinned));
            Assert.Empty(read.Files["Empty"]);
        }
    }
}
