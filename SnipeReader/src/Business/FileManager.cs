/*
 * Maps file names to paths under the user's roaming application data folder, optionally inside a
 * per-project folder named by a GUID, and reads, checks or writes files there through the file
 * system service. ExtractFile copies an embedded file out of the current package into that
 * project's Files folder once and reuses the copy on later calls. It refuses sources that resolve
 * outside that folder.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using CalsaLix.Common;
using CalsaLix.Common.Model;

namespace SnipeReader.Business
{
	[Export(typeof(IFileManager))]
	public class FileManager : IFileManager
	{
		[Import] public IFileSystem FileSystem { private get; set; }
		/// <summary>
		/// Lazy, so the package manager is resolved only when ExtractFile first reads Value.
		/// </summary>
		[Import] public Lazy<IPackageManager> PackageManager { private get; set; }

		public SafeWriteStream WriteFile(Guid guid, string fileName)
		{
			string path = GetPath(guid, fileName);
			// The folder is created before the write stream is opened on the path.
			FileSystem.CreateDirectoryIfNeeded(Path.GetDirectoryName(path));
			return new SafeWriteStream(path, FileSystem);
		}

		public SafeWriteStream WriteFile(string fileName)
		{
			string path = GetPath(fileName);
			FileSystem.CreateDirectoryIfNeeded(Path.GetDirectoryName(path));
			return new SafeWriteStream(path, FileSystem);
		}

		public bool FileExists(Guid guid, string fileName)
		{
			string path = GetPath(guid, fileName);
			return FileSystem.FileExists(path);
		}

		public bool FileExists(string fileName)
		{
			string path = GetPath(fileName);
			return FileSystem.FileExists(path);
		}

		public Stream ReadFile(Guid guid, string fileName)
		{
			string path = GetPath(guid, fileName);
			// The returned stream is not closed here; the caller owns it.
			return FileSystem.OpenFileForReading(path);
		}
		public Stream ReadFile(string fileName)
		{
			string path = GetPath(fileName);
			return FileSystem.OpenFileForReading(path);
		}

		public string ExtractFile(EmbeddedFile file)
		{
			var filesFolder = Path.GetFullPath(GetPath(PackageManager.Value.CurrentPackage.ProjectGuid, "Files"));
			// A rooted source replaces the folder in Path.Combine, and GetFullPath collapses ".."
			// segments, so either can land outside Files; the check below catches that.
			var filePath = Path.GetFullPath(Path.Combine(filesFolder, file.Source));
			if(!IsInsideFolder(filePath, filesFolder))
			{
				throw new InvalidOperationException("Embedded file path is outside the files folder: " + file.Source);
			}
			// An already extracted file is returned as it is, without comparing it to the package
			// copy.
			if(FileSystem.FileExists(filePath))
			{
				return filePath;
			}
			FileSystem.CreateDirectoryIfNeeded(Path.GetDirectoryName(filePath));
			using(Stream packageStream = this.PackageManager.Value.GetEmbeddedFileStream(file))
			{
				using(Stream outputStream = FileSystem.CreateFileForWriting(filePath))
				{
					packageStream.CopyTo(outputStream);
				}
			}
			FileSystem.SetFileReadOnly(filePath);
			return filePath;
		}

		private static bool IsInsideFolder(string fullPath, string folder)
		{
			// The trailing separator makes a sibling such as ...\Files2\a.pdf fail against
			// ...\Files. The folder path itself also fails, and letter case is ignored.
			string root = folder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
			return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
		}

		private string GetPath(string fileName)
		{
			string userPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			return Path.Combine(userPath, "CalsaLixRPG", "SnipeReader", fileName);
		}

		private string GetPath(Guid guid, string fileName)
		{
			string userPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			// The "D" format gives the hyphenated 36-character GUID, so the result is
			// AppData\CalsaLixRPG\SnipeReader\<guid>\fileName.
			return Path.Combine(userPath, "CalsaLixRPG", "SnipeReader", guid.ToString("D"), fileName);
		}
	}
}
