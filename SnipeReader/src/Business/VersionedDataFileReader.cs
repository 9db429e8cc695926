/*
 * Parses a line-based file whose first line holds an integer version number, picks the line parser
 * registered for that version, and applies it to every remaining line. Readers must be registered
 * before Read is called. An empty stream yields an empty list, while a version that cannot be
 * parsed or has no registered reader throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.IO;
using CalsaLix.Common;

namespace SnipeReader.Business
{
    public class VersionedDataFileReader<TData>
    {
        private Dictionary<int, Func<string, TData>> _readers;
        
        public VersionedDataFileReader()
        {
            _readers = new Dictionary<int, Func<string, TData>>();
        }

        public void RegisterVersionReader(int version, Func<string, TData> lineReader)
        {
            // Dictionary.Add throws if the same version is registered twice.
            _readers.Add(version, lineReader);
        }

        [Import]
        public IFileSystem FileSystem { private get; set; }

        public List<TData> Read(Stream stream)
        {
            Func<string, TData> lineReader;

            // grab all data lines
            List<string> lines = new List<string>();
            // Disposing the StreamReader also closes the caller's stream.
            using (StreamReader sr = new StreamReader(stream))
            {
                while (!sr.EndOfStream)
                {
                    lines.Add(sr.ReadLine());
                }
            }
            // there is no data
            if (lines.Count == 0)
            {
                return new List<TData>();
            }

            int version; 
            if (!int.TryParse(lines[0], out version))
            {
                throw new InvalidOperationException("Could not read version");
            }

            if (!_readers.TryGetValue(version, out lineReader))
            {
                throw new NotSupportedException(string.Format("File version {0} not supported", version));
            }

            // Every line after the version line, blank lines included, goes to the reader; the
            // lines "2", "a", "b" give two items from the version-2 reader.
            var dataLines = from line in lines.Skip(1)
                            select lineReader(line);

            return dataLines.ToList();
        }
    }
}
