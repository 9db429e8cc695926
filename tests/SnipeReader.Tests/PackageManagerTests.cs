/*
 * Tests for the package manager as MEF composes it: listing package summaries from a remembered
 * search path, failing loads, and reading entries from a package archive. Each call to
 * BusinessParts builds a fresh container. Anything that passes between two managers must therefore
 * have gone through files in app data.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using CalsaLix.Common;
using CalsaLix.Common.MVVM.Services;
using SnipeReader.Business;
using Xunit;

namespace SnipeReader.Tests
{
    public class PackageManagerTests
    {
        /// <summary>
        /// The business parts joined by MEF as the program joins them; the exports that would
        /// load WPF are added as null values.
        /// </summary>
        private static CompositionContainer BusinessParts()
        {
            // Only these five types are in the catalog. The icon loader and the reader style
            // service are supplied as null exports, so the imports of these five types are still
            // satisfied.
            var catalog = new TypeCatalog(typeof(FileManager), typeof(PackageManager), typeof(FileSystem), typeof(UnhandledExceptionService), typeof(ExternalNavigator));
            var container = new CompositionContainer(catalog);
            var batch = new CompositionBatch();
            batch.AddExportedValue<IIconLoader>(null);
            batch.AddExportedValue<IReaderStyleService>(null);
            container.Compose(batch);
            return container;
        }

        internal static PackageManager NewPackageManager()
        {
            return (PackageManager)BusinessParts().GetExportedValue<IPackageManager>();
        }

        [Fact]
        public void TheNavigatorComposesThroughTheFileManagerAndThePackageManagerThatImportEachOther()
        {
            // Getting the navigator forces the whole import chain to compose, so the test passes
            // only if every import in it can be satisfied.
            Assert.NotNull(BusinessParts().GetExportedValue<IExternalNavigator>());
        }

        [Fact]
        public void GetPackagesListsSummariesAndRemembersTheFolder()
        {
            var folder = TestFiles.NewFolder();
            var package = TestFiles.SamplePackage();
            var shp = TestFiles.WriteShp(folder, package);
            // A second manager instance does the listing, so the folder must have been persisted;
            // the last assertion finds it in packagemanager.config.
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
            // The archive exists but has no package.xml entry, and the message names the archive
            // path.
            var error = Assert.Throws<InvalidOperationException>(() => packageManager.LoadPackage(withoutPackageXml));
            Assert.Equal("Could not find package.xml in package file " + withoutPackageXml, error.Message);
            // Neither failed load leaves a current package behind.
            Assert.Null(packageManager.CurrentPackage);
        }

        [Fact]
        public void PackageEntriesAreReadByEitherSeparatorAndAMissingOneIsNamed()
        {
            var shp = TestFiles.WriteShp(TestFiles.NewFolder(), null, "Sections/intro.xaml", "<FlowDocument />");

            // The entry was written with a forward slash but is opened with a backslash, so either
            // separator finds it.
            using (var reader = new StreamReader(new ZipStream(shp, "Sections\\intro.xaml")))
                Assert.Equal("<FlowDocument />", reader.ReadToEnd());

            var error = Assert.Throws<InvalidOperationException>(() => new ZipStream(shp, "Sections/missing.xaml"));
            Assert.Contains("Sections/missing.xaml", error.Message);
        }
    }
}
