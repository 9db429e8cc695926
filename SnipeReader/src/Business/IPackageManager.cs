/*
 * Declares package access: listing package summaries, loading a package from a path, summarising a
 * path, exposing a current package, and opening streams for a package's images, sections and
 * embedded files.
 */
using System.Collections.Generic;
using System.IO;
using CalsaLix.Common.Model;
using SnipeReader.Model;

namespace SnipeReader.Business
{
    public interface IPackageManager
    {
        IEnumerable<PackageSummary> GetPackages();

        Package CurrentPackage { get; }

        Package LoadPackage(string packagePath);

        PackageSummary GetPackageSummary(string packagePath);

        Stream GetImageStream(DocImage image);

        Stream GetSectionStream(ReaderSection section);

        Stream GetEmbeddedFileStream(EmbeddedFile file);
    }
}
