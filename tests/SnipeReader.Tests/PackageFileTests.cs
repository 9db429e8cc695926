/*
 * Round-trip and validation tests for package XML. A test helper writes a sample package to XML,
 * and PackageFileReader reads it back from an in-memory UTF-8 stream.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using CalsaLix.Common.Model;
using CalsaLix.Common.Xml;
using CalsaLix.Schemas;
using Xunit;

namespace SnipeReader.Tests
{
    public class PackageFileTests
    {
        private static Package Read(string xml, bool throwOnInvalid = false)
        {
            // With ThrowOnInvalidFile off, an invalid file makes Read return null instead of
            // throwing.
            var reader = new PackageFileReader { ThrowOnInvalidFile = throwOnInvalid };
            return reader.Read(new MemoryStream(Encoding.UTF8.GetBytes(xml)));
        }

        [Fact]
        public void WrittenPackageReadsBackEqual()
        {
            var package = TestFiles.SamplePackage();
            package.Images.Add(new DocImage(4, "Cover", "cover.png"));
            package.BookspineImageId = 4;
            package.StylesFile = "styles.xaml";

            // The cover image, bookspine id and styles file are set first, so the round trip
            // covers them as well.
            var read = Read(TestFiles.WritePackageXml(package));

            Assert.Equal(package.Name, read.Name);
            Assert.Equal(package.ProjectGuid, read.ProjectGuid);
            Assert.Equal(package.Publisher, read.Publisher);
            Assert.Equal(package.Version, read.Version);
            Assert.Equal(package.ProductUrl, read.ProductUrl);
            Assert.Equal(1, read.TitleSectionId);
            Assert.Equal(4, read.BookspineImageId);
            Assert.Equal("styles.xaml", read.StylesFile);
            Assert.Equal(new[] { "One", "Two" }, read.Chapters.Select(c => c.Title));
            Assert.Equal(new[] { "1 Intro intro.xaml True", "2 Rules rules.xaml False", "3 Maps maps.xaml True" },
                read.AllSections.Select(s => s.Id + " " + s.Title + " " + s.Source + " " + s.AllowUserNotes));
            // Section 3 must come back linked to the second chapter object, not just with equal
            // fields.
            Assert.Same(read.Chapters[1], read.GetSectionById(3).Chapter);
            Assert.Equal("Cover cover.png", read.Images.Select(i => i.Name + " " + i.Source).Single());
            Assert.Equal("1 Sheet sheet.txt", read.Files.Select(f => f.Id + " " + f.Name + " " + f.Source).Single());
        }

        [Fact]
        public void InvalidPackageFailsValidation()
        {
            // Renaming one section's Id attribute is enough to make the document fail validation.
            var xml = TestFiles.WritePackageXml(TestFiles.SamplePackage()).Replace("Id=\"s3\"", "Id=\"x3\"");

            Assert.Null(Read(xml));
            // In throwing mode the exception carries its details in Data, which must not be empty.
            var error = Assert.Throws<InvalidFileException>(() => Read(xml, true));
            Assert.NotEmpty(error.Data);
        }
    }
}
