/*
 * Writes a file by way of a temporary file, so the target is replaced only when the caller
 * confirms. The constructor creates a temp file and opens it through the injected IFileSystem, and
 * Write forwards bytes to it. Done closes the temp file, deletes any existing target and copies
 * the temp file over the target. Dispose then removes the temp file. Disposing without calling
 * Done leaves the target untouched and prints a console message.
 */
using System;
using System.IO;

namespace CalsaLix.Common
{
    public class SafeWriteStream : Stream
    {
        private readonly string _fileName;
        private readonly string _tempFileName;
        private Stream _tempFileStream;
        private bool _done;
        private bool _disposed;
        private IFileSystem _fileSystem;

        public SafeWriteStream(string fileName) : this(fileName, new FileSystem()) { }
        public SafeWriteStream(string fileName, IFileSystem fileSystem)
        {
            _fileSystem = fileSystem;
            _fileName = fileName;
            // Path.GetTempFileName creates an empty, uniquely named file, which Dispose later
            // deletes.
            _tempFileName = Path.GetTempFileName();
            _tempFileStream = _fileSystem.CreateFileForWriting(_tempFileName);
        }

        /// <summary>
        /// Must be called before Dispose. The stream is closed before the copy so that all written
        /// bytes reach disk. A second call does nothing because the stream reference is then null.
        /// </summary>
        public void Done()
        {
            if (_tempFileStream != null)
            {
                _done = true;
                _tempFileStream.Close();
                _tempFileStream = null;
                if (_fileSystem.FileExists(_fileName))
                {
                    _fileSystem.DeleteFile(_fileName);
                }
                _fileSystem.FileCopy(_tempFileName, _fileName);
            }
        }

        /// <summary>
        /// Removes the temp file in every case, whether or not Done copied it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (_tempFileStream != null)
            {
                _tempFileStream.Dispose();
                _tempFileStream = null;
            }
            if (_fileSystem.FileExists(_tempFileName))
            {
                _fileSystem.DeleteFile(_tempFileName);
            }
            if (!_done)
            {
                Console.WriteLine("SafeWriteStream disposed without calling Done: " + _fileName);
            }
            _disposed = true;
        }

        /// <summary>
        /// The stream is write-only: CanRead and CanSeek are false, and the read, seek,
        /// length-setting and position members are not supported.
        /// </summary>
        public override bool CanRead
        {
            get { return false; }
        }

        public override bool CanSeek
        {
            get { return false; }
        }

        public override bool CanWrite
        {
            get { return true; }
        }

        public override void Flush()
        {
            if (!_disposed && _tempFileStream != null)
            {
                _tempFileStream.Flush();
            }
        }

        public override long Length
        {
            get { return _tempFileStream.Length; }
        }

        public override long Position
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotImplementedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotImplementedException();
        }

        public override void SetLength(long value)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes after Done or Dispose are dropped silently.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            if (!_disposed && _tempFileStream != null)
            {
                _tempFileStream.Write(buffer, offset, count);
            }
        }
    }
}
