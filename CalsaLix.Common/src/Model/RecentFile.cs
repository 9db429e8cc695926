/*
 * Pairs a recent file path with a pinned flag, both kept in the property store so changes raise
 * PropertyChanged; the only constructor requires both values.
 */
using System;

namespace CalsaLix.Common.Model
{
    public class RecentFile : PropertyStore
    {
        public const string FileProperty = "File";
        public const string IsPinnedProperty = "IsPinned";

        public RecentFile(string file, bool isPinned)
        {
            File = file;
            IsPinned = isPinned;
        }

        public String File
        {
            get { return GetValue<String>(FileProperty); }
            set { SetValue(FileProperty, value); }
        }

        public bool IsPinned
        {
            get { return GetValue<bool>(IsPinnedProperty); }
            set { SetValue(IsPinnedProperty, value); }
        }
    }
}
