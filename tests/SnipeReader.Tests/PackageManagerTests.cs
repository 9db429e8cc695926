using System;
using System.IO;
using System.Linq;
using CalsaLix.Common;
using SnipeReader.Business;
using Xunit;

namespace SnipeReader.Tests
{
    public class PackageManagerTests
    {
        private static PackageManager NewPackageManager()
        {
            var packageManager = new PackageManager();
            var fileManager = new FileManager { FileSystem = new FileSystem(), PackageManager = packageManager };
            packageManager.FileManager = fileManager;
            packageManager.OnImportsSatisfied();
            return packageManager;
        }

        [Fact]
        public void GetPackagesListsSummariesAndRemembersTheFolder()
        {
            var folder = TestFiles.NewFolder();
            var package = TestFiles.SamplePackage();
            var shp = TestFiles.WriteShp(folder, package);
            NewPackageManager().AddPackageToSearchPath(shp);

            var summary = NewPackageManager().GetPackages().Single(s => s.Location == shp);

            Assert.Equal("Sample Book", summary.Title);
            Assert.Equal("Calsa", summary.Publisher);
            Assert.Equal("1.2", summary.Version);
            Assert.Null(summary.ImagePath);
            Assert.Contains(folder, File.ReadAllLines(TestFiles.AppDataFile("packagemanager.config")));
        }

        [Fact]
        public void LoadingAMissingFileOrAZipWithoutPackageXmlFails()
        {
            var folder = TestFiles.NewFolder();
            var withoutPackageXml = TestFiles.WriteShp(folder, null, "Sections/intro.xaml", "<FlowDocument />");
            var packageManager = NewPackageManager();

            Assert.Throws<FileNotFoundException>(() => packageManager.LoadPackage(Path.Combine(folder, "missing.shp")));
            var error = Assert.Throws<InvalidOperationException>(() => packageManager.LoadPackage(withoutPackageXml));
            Assert.Equal("Could not find package.xml in package file " + withoutPackageXml, error.Message);
            Assert.Null(packageManager.CurrentPackage);
        }

        [Fact]
        public void PackageEntriesAreReadByEitherSeparatorAndAMissingOneIsNamed()
        {
            var shp = TestFiles.WriteShp(TestFiles.NewFolder(), null, "Sections/intro.xaml", "<FlowDocument />");

            using (var reader = new StreamReader(new ZipStream(shp, "Sections\\intro.xaml")))
                Assert.Equal("<FlowDocument />", reader.ReadToEnd());

            var error = Assert.Throws<InvalidOperationException>(() => new ZipStream(shp, "Sections/missing.xaml"));
            Assert.Contains("Sections/missing.xaml", error.Message);
        }
    }
}
