/*
 * Abstracts dialogs for view models: a view model type is paired with a window type, and file,
 * folder and message prompts return the user's choice.
 */
using System.Windows;
using System.Windows.Controls;
using CalsaLix.Common.MVVM;

namespace CalsaLix.Common.MVVM.Services {
  public interface IDialogService {
    /// <summary>
    /// The constraints allow only ViewModelBase subclasses paired with WindowWithMessenger windows.
    /// </summary>
    void AddMapping<TViewModel, TView>() where TViewModel : ViewModelBase where TView : WindowWithMessenger;
    bool ShowDialog(ViewModelBase viewModel);
    string ShowOpenFileDialog(string title, string filter);
    string ShowSaveFileDialog(string title, string filter, string fileName);
    string ShowFolderBrowserDialog(string title, string selectedPath);
    MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons, MessageBoxImage image, MessageBoxResult defaultResult);
  }
}
