/*
 * Finds, summarises and opens .shp package files, which are zip archives, and keeps the list of
 * folders to search in a config file. The search folders start as three locations under the
 * current directory. They gain the folders listed in the config once MEF imports are satisfied,
 * lose any missing folder on each GetPackages call, and gain the folder of each package that is
 * loaded. LoadPackage reads package.xml into CurrentPackage, notifies the imported
 * INewPackageNotify parts before and after styles load, and records the package path. The
 * Get...Stream methods then read from that path, so they depend on a package having been loaded
 * first.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using CalsaLix.Common;
using CalsaLix.Common.Model;
using System.Windows;
using CalsaLix.Schemas;
using CalsaLix.Common.MVVM.Services;
using System.Windows.Markup;

namespace SnipeReader.Business
{
    [Export(typeof(IPackageManager))]
    public class PackageManager : IPackageManager, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Folders scanned for *.shp packages; this list is also exactly what WriteConfigFile
        /// saves, one folder per line.
        /// </summary>
        List<string> pathsToCheck;
        /// <summary>
        /// Set by LoadPackage and read by GetPackageStream; it stays null until a package has been
        /// loaded.
        /// </summary>
        string _currentPackagePath;
        
        public const string PackageBrowsedEvent = "PackageBrowsed";
        const string PackageFile = "package.xml";
        const string PackageConfigFile = "packagemanager.config";

        public PackageManager()
        {
            // These starting folders are relative to the current directory at construction time;
            // any that don't exist are dropped by the next GetPackages call.
            pathsToCheck = new List<string>()
            {
                Path.Combine(Environment.CurrentDirectory, "Packages"),
                Path.Combine(Environment.CurrentDirectory, @"..\Packages"),
                Path.Combine(Environment.CurrentDirectory, @"Business\TestData"),
            };
        }

        public Package CurrentPackage
        { get; private set; }

        [Import]
        public IUnhandledExceptionService UnhandledExceptionService
        { private get; set; }

        [Import]
        public IFileManager FileManager
        { private get; set; }

        [Import]
        public IIconLoader IconLoader
        { private get; set; }

        [Import]
        public IReaderStyleService StyleService
        { private get; set; }

        [ImportMany]
        public INewPackageNotify[] NewPackageNotifications 
        { private get; set; }

        /// <summary>
        /// MEF calls this only after the imports are set, which is why the config is read here
        /// rather than in the constructor: FileManager is not available before then.
        /// </summary>
        public void OnImportsSatisfied()
        {
            if (FileManager.FileExists(PackageConfigFile))
            {
                using (var stream = FileManager.ReadFile(PackageConfigFile))
                using (var reader = new StreamReader(stream))
                {
                    // The config holds one folder per line; blank lines are dropped, and a folder
                    // is added only if it exists and is not already listed, compared as exact
                    // strings.
                    var moreFolders = reader.ReadToEnd()
                        .Split(new [] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries)
                        .Where(path => !pathsToCheck.Contains(path))
                        .Where(path => Directory.Exists(path));

                    pathsToCheck.AddRange(moreFolders);
                }
            }
        }

        public IEnumerable<PackageSummary> GetPackages()
        {
            // Folders are pruned before the config is rewritten, so a folder that has vanished is
            // also removed from the saved list.
            var pathsToIgnore = pathsToCheck.Where(path => !Directory.Exists(path));

            pathsToCheck = pathsToCheck
                .Where(path => !pathsToIgnore.Contains(path))
                .ToList();

            WriteConfigFile();

            // The query is deferred, so folders are scanned and each package zip is opened only
            // when the caller enumerates the result, and again on every further enumeration.
            var folderData = pathsToCheck
                .SelectMany(path => Directory.GetFiles(path, "*.shp"), (path, file) => new
                {
                    path,
                    file
                })
                .Select(a => new
                {
                    shpFile = a,
                    fullPath = Path.Combine(a.path, a.file)
                });

            return folderData.Select(a => GetPackageSummary(a.fullPath));
        }

        /// <summary>
        /// Only package.xml and the optional cover image are read from the archive. Location
        /// records the path given, so the summary knows which file it came from.
        /// </summary>
        public PackageSummary GetPackageSummary(string packagePath)
        {
            var reader = new PackageSummaryReader();

            using (var zipFile = new ZipFile(packagePath))
            using (var packageStream = GetStream(PackageFile, zipFile))
            {
                var packageSummary = reader.Read(packageStream);
                packageSummary.Location = packagePath;

                // If a listed cover is not in the archive, GetStream returns null and the summary
                // keeps no image.
                if (packageSummary.ImagePath != null)
                {
                    using (var imageStream = GetStream(packageSummary.ImagePath, zipFile))
                    {
                        if (imageStream != null)
                        {
                            ReadCover(packageSummary, imageStream);
                        }
                    }
                }

                return packageSummary;
            }
        }

        // Kept out of GetPackageSummary, so that listing packages loads no WPF type until a cover is read.
        private static void ReadCover(PackageSummary packageSummary, Stream imageStream)
        {
            packageSummary.Image = ImageFileReader.ReadImage(imageStream);
        }

        private Stream GetStream(string fileName, ZipFile zipFile)
        {
            // CleanName normalises the name, for example turning backslashes into forward slashes,
            // before a case-sensitive lookup. A result of -1 means no match and becomes null here
            // rather than an exception.
            var fileIndex = zipFile.FindEntry(ZipEntry.CleanName(fileName), false);

            if (fileIndex == -1)
            {
                return null;
            }

            return zipFile.GetInputStream(fileIndex);
        }

        public Package LoadPackage(string packagePath)
        {
            // This is checked first, so a missing file gives FileNotFoundException before the zip
            // library is used.
            if (!File.Exists(packagePath))
            {
                throw new FileNotFoundException("Could not find package file");
            }

            using (var zipFile = new ZipFile(packagePath))
            {
                // Unlike GetStream, this lookup ignores case and throws InvalidOperationException
                // when package.xml is missing.
                var packageFileIndex = GetFileIndex(zipFile, PackageFile, packagePath);

                using (var packageDataStream = zipFile.GetInputStream(packageFileIndex))
                {
                    // The factory makes the reader build client-side ReaderSection objects, so the
                    // sections of CurrentPackage can be passed to GetSectionStream.
                    var reader = new PackageFileReader()
                    {
                        CreateSection = () => new Model.ReaderSection()
                    };

                    // CurrentPackage must be set before LoadStyles, which reads StylesFile from
                    // it, and before the notifications run.
                    CurrentPackage = reader.Read(packageDataStream);
                }
                UnhandledExceptionService.PackageGuid = CurrentPackage.ProjectGuid;
                _currentPackagePath = packagePath;

                // Notifications run in two rounds while the zip is still open. The first round
                // comes before Styles is set; the second comes after StyleService has been told
                // about the styles.
                NewPackageNotifications.Run(npn => npn.OnNewPackage_PreStyles(CurrentPackage));

                LoadStyles(packagePath, zipFile);

                NewPackageNotifications.Run(npn => npn.OnNewPackage_PostStyles(CurrentPackage));
            }

            // Icons and the search path are handled after the archive is closed, because neither
            // reads from it.
            LoadFileIcons(CurrentPackage);

            AddPackageToSearchPath(packagePath);

            return CurrentPackage;
        }

        private void LoadFileIcons(Package package)
        {
            foreach (var file in package.Files)
            {
                var fullPath = Path.Combine(@"C:\Temp", file.Source);
                file.Icon = IconLoader.LoadIcon(fullPath, IconSize.Small);
            }
        }

        private void LoadStyles(string packagePath, ZipFile zipFile)
        {
            if(CurrentPackage.StylesFile != null)
            {
                // A named styles file that is missing from the archive throws. A package with no
                // styles file still reaches OnStylesLoaded, with Styles left unset.
                var styleFileIndex = GetFileIndex(zipFile, CurrentPackage.StylesFile, packagePath);

                using (var inputStream = zipFile.GetInputStream(styleFileIndex))
                {
                    // Because of the as cast, a XAML root that is not a ResourceDictionary leaves
                    // Styles null instead of throwing.
                    var styles = XamlReader.Load(inputStream) as ResourceDictionary;
                    CurrentPackage.Styles = styles;
                }
            }
            StyleService.OnStylesLoaded(CurrentPackage);
        }

        private static int GetFileIndex(ZipFile zipFile, string fileToFind, string packagePath)
        {
            int fileIndex;
            // Passing true makes this lookup ignore case.
            if ((fileIndex = zipFile.FindEntry(fileToFind, true)) == -1)
            {
                throw new InvalidOperationException("Could not find " + fileToFind + " in package file " + packagePath);
            }
            return fileIndex;
        }

        public void AddPackageToSearchPath(string packagePath)
        {
            string folderPath = Path.GetDirectoryName(packagePath);

            // The method returns early for a folder that is already listed or no longer exists, so
            // the config is rewritten only when the list actually grows.
            if(!Directory.Exists(folderPath) || pathsToCheck.Contains(folderPath))
            {
                return;
            }
            pathsToCheck.Add(folderPath);
            
            WriteConfigFile();
        }

        private void WriteConfigFile()
        {
            // The whole list is rewritten on every call. Flush pushes the text into the underlying
            // stream before Done is called, and Done runs only after every line has been written.
            using (var safeStream = FileManager.WriteFile(PackageConfigFile))
            using (var fileStream = new StreamWriter(safeStream))
            {
                foreach (var path in pathsToCheck)
                {
                    fileStream.WriteLine(path);
                }
                fileStream.Flush();
                safeStream.Done();
            }
        }

        public Stream GetImageStream(DocImage image)
        {
            // Entry paths are a fixed folder joined with the item's Source; for example, Images
            // and cover.png give Images\cover.png.
            var path = Path.Combine("Images", image.Source);
            return GetPackageStream(path);
        }

        public Stream GetSectionStream(Model.ReaderSection section)
        {
            var path = Path.Combine("Sections", section.Source);
            return GetPackageStream(path);
        }

        public Stream GetEmbeddedFileStream(EmbeddedFile file)
        {
            var path = Path.Combine("Files", file.Source);
            return GetPackageStream(path);
        }

        /// <summary>
        /// This depends on LoadPackage having run, since the package path passed on is null before
        /// then. Each call returns a new stream that the caller owns.
        /// </summary>
        private Stream GetPackageStream(string path)
        {
            return new ZipStream(_currentPackagePath, path);
        }
    }
}
