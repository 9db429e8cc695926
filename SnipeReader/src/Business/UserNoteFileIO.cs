/*
 * Saves and loads user notes in the same versioned, pipe-separated text layout as bookmarks, six
 * fields per note. It also supplies the escaping that both formats use for free text. Encoding
 * turns backslash, tab, CR, LF and pipe into two-character backslash escapes, so escaped text adds
 * no line breaks or field separators; decoding reverses this.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using CalsaLix.Common;
using CalsaLix.Common.Model;
using SnipeReader.Model;

namespace SnipeReader.Business
{
	public class UserNoteFileIO
	{
		public const int CurrentVersion = 1;
		public static void Write(List<UserNote> notes, Stream stream)
		{
			StreamWriter sw = new StreamWriter(stream);
			sw.WriteLine(CurrentVersion);
			foreach(UserNote note in notes)
			{
				// A note without an anchor name aborts the write with an exception.
				if(String.IsNullOrEmpty(note.AnchorName))
				{
					throw new InvalidOperationException("No AnchorName for note " + note.Id);
				}
				sw.WriteLine("{0}|{1}|{2}|{3}|{4}|{5}", note.Id, note.SectionId, EncodeString(note.Title), EncodeString(note.Body), note.AnchorName, note.AnchorType);
			}
			sw.Flush();
		}
		public static List<UserNote> Read(Stream stream, ISectionLookup sectionLookup)
		{
			var r = new VersionedDataFileReader<UserNote>();
			r.RegisterVersionReader(CurrentVersion, ReadLine_V1);
			List<UserNote> notes = r.Read(stream);
			foreach(UserNote note in notes)
			{
				// Section is set to whatever the lookup returns; unlike bookmarks, notes are not
				// added to a section's list and none are skipped.
				note.Section = sectionLookup.GetSectionById<ReaderSection>(note.SectionId);
			}
			return notes;
		}
		public static UserNote ReadLine_V1(string line)
		{
			var splits = line.Split('|');
			if(splits.Length != 6)
			{
				throw new InvalidOperationException(String.Format("Expected 6 fields, found {0}", splits.Length));
			}
			int id;
			if(!Int32.TryParse(splits[0], out id))
			{
				throw new InvalidOperationException("Note ID invalid: " + splits[0]);
			}
			int sectionId;
			if(!Int32.TryParse(splits[1], out sectionId))
			{
				throw new InvalidOperationException("Section ID invalid: " + splits[1]);
			}
			NoteAnchorType anchorType;
			if(!Enum.TryParse(splits[5], out anchorType))
			{
				throw new InvalidOperationException("Anchor type invalid: " + splits[5]);
			}
			return new UserNote(id, sectionId, DecodeString(splits[2]), DecodeString(splits[3]), splits[4], anchorType);
		}
		public static string EncodeString(string source)
		{
			if (source == null) { return String.Empty; }
			// Backslashes are doubled first so the escapes added by the later replacements are not
			// escaped again. Example: "a|b" followed by a newline becomes a\pb\n, and C:\new
			// becomes C:\\new.
			return source.Replace(@"\", @"\\").Replace("\t", @"\t").Replace("\r", @"\r").Replace("\n", @"\n").Replace("|", @"\p");
		}
		public static string DecodeString(string source)
		{
			// Matches are consumed left to right without overlap, so C:\\new reads back as C:\new
			// rather than gaining a newline. Unknown escapes such as \x are left unchanged.
			return Regex.Replace(source, @"\\[\\trnp]", m =>
			{
				switch(m.Value[1])
				{
					case 't': return "\t";
					case 'r': return "\r";
					case 'n': return "\n";
					case 'p': return "|";
					default: return @"\";
				}
			});
		}
	}
}
