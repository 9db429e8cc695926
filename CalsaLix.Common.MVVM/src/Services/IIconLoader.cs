/*
 * Abstracts loading a file's icon as a bitmap in either of two sizes.
 */
using System.Windows.Media.Imaging;

namespace CalsaLix.Common.MVVM.Services {
  public enum IconSize {
    Small,
    Large
  }

  public interface IIconLoader {
    BitmapImage LoadIcon(string fileName, IconSize size);
  }
}
