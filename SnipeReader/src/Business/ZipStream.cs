/*
 * Opens a package with SharpZipLib and exposes one entry as a forward-only stream whose Length is
 * the entry's uncompressed size. The package stays open as long as the stream does, and Dispose
 * closes the entry stream and then the package.
 */
using System;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;

namespace SnipeReader.Business
{
	/// <summary>
	/// A read-only stream over one entry of a package file; disposing it closes the package.
	/// </summary>
	public class ZipStream : Stream
	{
		private readonly ZipFile _zipFile;
		private readonly Stream _entryStream;
		private readonly long _length;

		public ZipStream(string packagePath, string entryPath)
		{
			_zipFile = new ZipFile(packagePath);
			// Entry names use '/', so a path built with '\' is cleaned before the lookup.
			int entryIndex = _zipFile.FindEntry(ZipEntry.CleanName(entryPath), true);
			// The lookup ignores case; on a miss the package is closed here, because the caller
			// gets no stream to dispose.
			if (entryIndex == -1)
			{
				_zipFile.Close();
				throw new InvalidOperationException("Could not find " + entryPath + " in package file " + packagePath);
			}
			// The entry's size is known before reading, so Length works although the stream cannot
			// seek.
			_length = _zipFile[entryIndex].Size;
			_entryStream = _zipFile.GetInputStream(entryIndex);
		}

		public override bool CanRead
		{
			get { return true; }
		}

		public override bool CanSeek
		{
			get { return false; }
		}

		public override bool CanWrite
		{
			get { return false; }
		}

		public override long Length
		{
			get { return _length; }
		}

		public override long Position
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		public override int Read(byte[] buffer, int offset, int count)
		{
			// As with any stream, a read may return fewer bytes than asked, and zero marks the end
			// of the entry.
			return _entryStream.Read(buffer, offset, count);
		}

		public override void Flush()
		{
		}

		public override long Seek(long offset, SeekOrigin origin)
		{
			throw new NotSupportedException();
		}

		public override void SetLength(long value)
		{
			throw new NotSupportedException();
		}

		public override void Write(byte[] buffer, int offset, int count)
		{
			throw new NotSupportedException();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				_entryStream.Dispose();
				_zipFile.Close();
			}
			base.Dispose(disposing);
		}
	}
}
