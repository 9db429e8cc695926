using System;
using System.IO;
using CalsaLix.Common;
using CalsaLix.Common.Model;

namespace SnipeReader.Business
{
    public interface IFileManager
    {
        SafeWriteStream WriteFile(Guid guid, string fileName);

        bool FileExists(Guid guid, string fileName);

        bool FileExists(string fileName);

        Stream ReadFile(Guid guid, string fileName);

        Stream ReadFile(string fileName);

        /// <summary>
        /// Exports a file to disk and returns the path was exported to
        /// </summary>
        string ExtractFile(EmbeddedFile file);

        SafeWriteStream WriteFile(string fileName);
    }
}
