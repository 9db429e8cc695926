using System;
using System.IO;
using System.Text;
using CalsaLix.Common.Model;
using CalsaLix.Schemas;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

// The app-data folder and packagemanager.config are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SnipeReader.Tests
{
    /// <summary>
    /// Temporary folders for the tests: the app-data folder (through XDG_CONFIG_HOME) and .shp
    /// packages written with the project's own PackageFileWriter.
    /// </summary>
    public static class TestFiles
    {
        public static readonly string Root = Path.Combine(Path.GetTempPath(), "SnipeReaderTests-" + Guid.NewGuid().ToString("N"));

        static TestFiles()
        {
            // ApplicationData resolves to this folder only while it exists.
            Directory.CreateDirectory(Path.Combine(Root, "appdata"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "appdata"));
        }

        public static string NewFolder()
        {
            var folder = Path.Combine(Root, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        public static string AppDataFile(params string[] parts)
        {
            return Path.Combine(Path.Combine(Root, "appdata", "CalsaLixRPG", "SnipeReader"), Path.Combine(parts));
        }

        /// <summary>
        /// A package with two chapters (s1, s2 | s3) and one embedded file f1.
        /// </summary>
        public static Package SamplePackage()
        {
            var package = new Package(
                new Chapter(1, "One", new Section(1, "Intro", "intro.xaml"), new Section(2, "Rules", "rules.xaml", false)),
                new Chapter(2, "Two", new Section(3, "Maps", "maps.xaml")))
            {
                Name = "Sample Book",
                ProjectGuid = Guid.NewGuid(),
                Publisher = "Calsa",
                Version = "1.2",
                TitleSectionId = 1,
                ProductUrl = new Uri("http://example.com/book")
            };
            package.Files.Add(new EmbeddedFile(1, "Sheet", "sheet.txt"));
            return package;
        }

        public static string WritePackageXml(Package package)
        {
            using (var stream = new MemoryStream())
            {
                Assert.True(new PackageFileWriter().TryWrite(package, stream));
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        /// <summary>
        /// Writes a .shp holding package.xml and the given entries (name, then content).
        /// </summary>
        public static string WriteShp(string folder, Package package, params string[] entries)
        {
            var path = Path.Combine(folder, Guid.NewGuid().ToString("N") + ".shp");
            using (var zip = ZipFile.Create(path))
            {
                zip.BeginUpdate();
                if (package != null)
                    zip.Add(new TextSource(WritePackageXml(package)), "package.xml");
                for (int i = 0; i + 1 < entries.Length; i += 2)
                    zip.Add(new TextSource(entries[i + 1]), entries[i]);
                zip.CommitUpdate();
            }
            return path;
        }

        private class TextSource : IStaticDataSource
        {
            private readonly string _text;

            public TextSource(string text)
            {
                _text = text;
            }

            public Stream GetSource()
            {
                return new MemoryStream(Encoding.UTF8.GetBytes(_text));
            }
        }
    }
}

namespace SnipeReader.Tests
{
    using System.Collections.Generic;
    using SnipeReader.Business;
    using SnipeReader.Model;

    /// <summary>
    /// Stands in for PackageManager where a test needs a package already loaded: the real one
    /// loads only through LoadPackage, whose styles and icons need WPF. The package is read as
    /// PackageManager reads it, with ReaderSections.
    /// </summary>
    public class LoadedPackageManager : IPackageManager
    {
        public LoadedPackageManager(Package package)
        {
            var reader = new PackageFileReader { CreateSection = () => new ReaderSection() };
            CurrentPackage = reader.Read(new MemoryStream(Encoding.UTF8.GetBytes(TestFiles.WritePackageXml(package))));
            EmbeddedFiles = new Dictionary<string, string>();
        }

        public Package CurrentPackage { get; private set; }

        public Dictionary<string, string> EmbeddedFiles { get; private set; }

        public Stream GetEmbeddedFileStream(EmbeddedFile file)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(EmbeddedFiles[file.Source]));
        }

        public IEnumerable<PackageSummary> GetPackages() { throw new NotSupportedException(); }
        public Package LoadPackage(string packagePath) { throw new NotSupportedException(); }
        public PackageSummary GetPackageSummary(string packagePath) { throw new NotSupportedException(); }
        public Stream GetImageStream(DocImage image) { throw new NotSupportedException(); }
        public Stream GetSectionStream(ReaderSection section) { throw new NotSupportedException(); }

        /// <summary>
        /// A bookmark engine joined as MEF joins it, with the real FileManager.
        /// </summary>
        public BookmarkEngine NewBookmarkEngine()
        {
            var fileManager = new FileManager { FileSystem = new CalsaLix.Common.FileSystem(), PackageManager = new Lazy<IPackageManager>(() => this) };
            return new BookmarkEngine { PackageManager = this, FileManager = fileManager };
        }
    }
}
