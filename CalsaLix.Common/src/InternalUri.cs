using System;
using CalsaLix.Common.Model;

namespace CalsaLix.Common
{
    public static class InternalUri
    {
        public static Uri Build(Section section)
        {
            if (section == null)
                return new Uri("internal://section/XX");

            return new Uri(string.Format("internal://section/{0}", section.Id));
        }

        public static Uri Build(Section section, string name)
        {
            // Section must not be null here; this overload has no placeholder.
            return new Uri(string.Format("internal://section/{0}#{1}", section.Id, name));
        }

        public static Uri Build(EmbeddedFile file)
        {
            return new Uri(string.Format("embed://file/{0}", file.Id));
        }

        public static bool TryParseSection<TSection>(Uri uri, Package package, out TSection section)
            where TSection : Section
        {
            section = null;
            if (uri == null)
                return false;

            if (uri.Scheme != "internal" || uri.Host != "section")
                return false;

            // The placeholder counts as success with section left null.
            if (uri.LocalPath == "/XX")
                return true;

            int id;
            if (Int32.TryParse(uri.LocalPath.TrimStart('/'), out id))
                section = package.GetSectionById(id) as TSection;

            return true;
        }

        public static bool TryParseFile<TFile>(Uri uri, Package package, out TFile file)
            where TFile : EmbeddedFile
        {
            file = null;

            if (uri == null)
                return false;

            if (uri.Scheme != "embed" || uri.Host != "file")
                return false;

            int id;
            if (!Int32.TryParse(uri.LocalPath.TrimStart('/'), out id))
                return false;

            // Unlike sections, a non-numeric path or an unknown id returns false here.
            file = package.GetFileById(id) as TFile;
            return file != null;
        }
    }
}
