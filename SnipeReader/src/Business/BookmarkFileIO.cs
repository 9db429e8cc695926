/*
 * Saves and loads bookmarks as text: a version number line, then one pipe-separated line per
 * bookmark holding the section ID, the escaped name and the color. Loading parses lines with
 * Read_V1 through a versioned reader. It then links every bookmark to its section via the lookup
 * and adds it to that section's bookmark list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalsaLix.Common;
using CalsaLix.Common.Model;
using SnipeReader.Model;

namespace SnipeReader.Business
{
	public static class BookmarkFileIO
	{
		public const int CurrentVersion = 1;
		public static void Write(List<Bookmark> bookmarks, Stream stream)
		{
			// The writer is flushed but not disposed, so the stream stays open and remains the
			// caller's to close.
			StreamWriter sw = new StreamWriter(stream);
			sw.WriteLine(CurrentVersion);
			foreach(Bookmark bookmark in bookmarks)
			{
				// Name is escaped as note text is, so a name containing a pipe or line break reads
				// back.
				sw.WriteLine("{0}|{1}|{2}", bookmark.SectionId, UserNoteFileIO.EncodeString(bookmark.Name), bookmark.Color);
			}
			sw.Flush();
		}
		public static List<Bookmark> Read(Stream stream, ISectionLookup sectionLookup)
		{
			var r = new VersionedDataFileReader<Bookmark>();
			r.RegisterVersionReader(CurrentVersion, Read_V1);
			List<Bookmark> bookmarks = r.Read(stream);
			foreach(Bookmark bookmark in bookmarks)
			{
				bookmark.Section = sectionLookup.GetSectionById<ReaderSection>(bookmark.SectionId);
				// A bookmark whose section is not found stays in the returned list but is attached
				// to no section.
				if(bookmark.Section == null)
				{
                    Console.WriteLine("Could not find section for bookmark with ID " + bookmark.SectionId);
					continue;
				}
				bookmark.Section.Bookmarks.Add(bookmark);
			}
			return bookmarks;
		}
		public static Bookmark Read_V1(string line)
		{
			// Example: "12|Intro\pPart|None" splits into three fields, giving section 12, name
			// "Intro|Part" and color None. Any other field count throws.
			var splits = line.Split('|');
			if(splits.Length != 3)
			{
				throw new InvalidOperationException("Expected 3 fields, found " + splits.Length);
			}
			int sectionId;
			if(!Int32.TryParse(splits[0], out sectionId))
			{
				throw new InvalidOperationException("Section ID Invalid: " + splits[0]);
			}

			BookmarkColor color;
			if(!Enum.TryParse(splits[2], out color))
			{
				throw new InvalidOperationException("Bookmark Color Invalid: " + splits[2]);
			}
			return new Bookmark { SectionId = sectionId, Name = UserNoteFileIO.DecodeString(splits[1]), Color = color };
		}
	}
}
