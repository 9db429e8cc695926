/*
 * Keeps recent file paths per named scope; paths can be touched, removed, pinned or unpinned, and
 * are returned as observable collections for binding.
 */
using CalsaLix.Common.Model;
using System.Collections.ObjectModel;

namespace CalsaLix.Common.MVVM.Services {
  public interface IRecentFilesService {
    void TouchFile(string scope, string fullPath);
    ObservableCollection<RecentFile> GetRecentFiles(string scope);
    void RemoveFile(string scope, string fullPath);
    void PinFile(string scope, string fullPath);
    void UnpinFile(string scope, string fullPath);
    int MaxFiles { get; set; }
  }
}
