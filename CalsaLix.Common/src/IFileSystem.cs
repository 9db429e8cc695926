/*
 * File and directory operations behind an interface, so code such as XmlIOBase receives them by
 * MEF import and can be given another implementation.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace CalsaLix.Common
{
    public interface IFileSystem
    {
        void CreateDirectoryIfNeeded(string directory);

        void ClearDirectory(string directory);

        bool DirectoryExists(string path);

        /// <summary>
        /// The caller owns the returned stream and must dispose it.
        /// </summary>
        Stream CreateFileForWriting(string path);

        string CreateTempFile();

        Stream OpenFileForReading(string path);

        string ReadAllText(string path);

        byte[] ReadAllBytes(string path);

        void WriteAllText(string path, string text);

        bool FileExists(string path);

        void FileCopy(string sourcePath, string destPath);

        void DeleteFile(string file);

        void WriteXmlToFile(string path, XDocument document);

        /// <summary>
        /// Returns the full path of the renamed directory.
        /// </summary>
        string RenameDirectory(string fullPath, string newName);

        /// <summary>
        /// FileSystem's implementation yields subdirectory names only, not full paths.
        /// </summary>
        IEnumerable<string> SubDirectories(string directory);

        string WorkingDirectory { get; }

        void SetFileReadOnly(string path);
    }
}
