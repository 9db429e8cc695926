/*
 * Handles document images by integer id: loading, lookup, deletion, and importing a file, which
 * yields a nullable id.
 */
using System.Windows.Media;
using CalsaLix.Common.Model;

namespace CalsaLix.Common.MVVM.Services {
  public interface IImageManager {
    void LoadImage(DocImage image);
    ImageSource GetImageSource(int id);
    DocImage GetImage(int id);
    DocImage TryGetImage(int? id);
    void DeleteImage(DocImage image);
    int? ImportImage(string sourceFile);
  }
}
