/*
 * Implements IFileSystem over System.IO's File, Directory and Path, exported through MEF so
 * importers such as XmlIOBase receive it. The methods that create, clear, rename and list
 * directories first resolve relative paths against the process's current directory. The file
 * methods and DirectoryExists pass their paths straight to System.IO. XML output goes through
 * SafeWriteStream, which is given this instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace CalsaLix.Common
{
    [Export(typeof(IFileSystem))]
    public class FileSystem : IFileSystem
    {
        /// <summary>
        /// Relative paths are joined to Environment.CurrentDirectory, so "data" becomes the folder
        /// data under the current directory; rooted paths come back unchanged.
        /// </summary>
        private static string MakeRootedPath(string directory)
        {
            if (!Path.IsPathRooted(directory))
                directory = Path.Combine(Environment.CurrentDirectory, directory);

            return directory;
        }
        public void CreateDirectoryIfNeeded(string directory)
        {
            directory = MakeRootedPath(directory);

            if (!Directory.Exists(directory))
                Directory.CreateDirectory(directory);
        }

        public bool DirectoryExists(string directory)
        {
            return Directory.Exists(directory);
        }

        /// <summary>
        /// Empties the directory but keeps the directory itself. The directory must already exist,
        /// or GetDirectories throws.
        /// </summary>
        public void ClearDirectory(string directory)
        {
            directory = MakeRootedPath(directory);

            // Subdirectories are deleted recursively, with everything in them.
            Directory.GetDirectories(directory).Run(d => Directory.Delete(d, true));
            Directory.GetFiles(directory).Run(File.Delete);
        }

        /// <summary>
        /// Returns the new full path, which is newName in the same parent folder as the old
        /// directory.
        /// </summary>
        public string RenameDirectory(string fullPath, string newName)
        {
            fullPath = MakeRootedPath(fullPath);
            var newPath = Path.Combine(Path.GetDirectoryName(fullPath), newName);

            // A target equal to the source, ignoring case, returns without moving, so a rename
            // that only changes case leaves the name on disk as it was.
            if (string.Equals(fullPath, newPath, StringComparison.InvariantCultureIgnoreCase))
                return newPath;

            Directory.Move(fullPath, newPath);
            return newPath;
        }

        public IEnumerable<string> SubDirectories(string directory)
        {
            var root = MakeRootedPath(directory);
            // Yields only the last path segment of each subdirectory, not full paths.
            return Directory.GetDirectories(root).Select(f => Path.GetFileName(f));
        }

        public Stream CreateFileForWriting(string path)
        {
            // FileMode.Create truncates an existing file, and FileShare.None keeps others out
            // until the caller disposes the returned stream.
            return File.Open(path, FileMode.Create, FileAccess.Write, FileShare.None);
        }

        public string CreateTempFile()
        {
            // Path.GetTempFileName creates an empty file and returns its path, so the file already
            // exists.
            return Path.GetTempFileName();
        }

        public Stream OpenFileForReading(string path)
        {
            // Throws if the file is missing. Other readers may share the file, but writers may
            // not.
            return File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        public string ReadAllText(string path)
        {
            return File.ReadAllText(path);
        }

        public byte[] ReadAllBytes(string path)
        {
            return File.ReadAllBytes(path);
        }

        public void WriteAllText(string path, string content)
        {
            File.WriteAllText(path, content);
        }

        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public void FileCopy(string sourcePath, string destPath)
        {
            // An existing destination file is overwritten.
            File.Copy(sourcePath, destPath, true);
        }

        public void DeleteFile(string file)
        {
            File.Delete(file);
        }

        public void WriteXmlToFile(string path, XDocument document)
        {
            // Write it out
            var settings = new XmlWriterSettings { Indent = true, Encoding = Encoding.UTF8 };


            // A lot of infuriating convoluted boilerplaty wrote code
            // all because XmlWriter won't let you stream into an exisitng
            // file.
            using (var output = new SafeWriteStream(path, this))
            {
                // The document is written as indented UTF-8 into SafeWriteStream, not straight to
                // the file.
                using (var writer = XmlWriter.Create(output, settings))
                {
                    document.WriteTo(writer);
                    writer.Flush();

                    // Done is called after Flush, so every byte of the document has reached the
                    // stream when it is signalled.
                    output.Done();
                }
            }
        }

        public string WorkingDirectory
        {
            // The same process-wide current directory that MakeRootedPath uses as its base.
            get { return Environment.CurrentDirectory; }
        }

        public void SetFileReadOnly(string path)
        {
            // SetAttributes replaces all attributes with ReadOnly alone rather than adding the
            // flag to the existing ones.
            File.SetAttributes(path, FileAttributes.ReadOnly);
        }
    }
}
