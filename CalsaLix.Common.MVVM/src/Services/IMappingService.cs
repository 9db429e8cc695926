/*
 * Produces the user control or window that displays a given view model.
 */
using System.Windows;
using System.Windows.Controls;

namespace CalsaLix.Common.MVVM.Services
{
  public interface IMappingService
  {
    UserControl CreateView(ViewModelBase viewModel);
    Window CreateWindow(ViewModelBase viewModel);
  }
}
