/*
 * The colours a bookmark can take, with None as the default zero value.
 */
using SnipeReader.Properties;
using CalsaLix.Common.MVVM;

namespace SnipeReader.Model
{
    public enum BookmarkColor
    {
        None,
        Red,
        Yellow,
        Green,
        Blue,
        Black
    }
}
