using System;

namespace CalsaLix.Common.MVVM.Services {
  public interface IDispatcherService {
    void BeginInvoke(Action action);
    void BeginInvoke<TData>(Action<TData> action, TData data);
    /// <summary>
    /// The priority sets where the action queues relative to other dispatcher work.
    /// </summary>
    void BeginInvoke<TData>(Action<TData> action, TData data, System.Windows.Threading.DispatcherPriority priority);
    void Invoke(Action action);
    /// <summary>
    /// Runs the action off the UI thread, so it must not touch UI objects directly.
    /// </summary>
    void StartBackgroundTask(Action action);
    void StartBackgroundTask<TData>(Action<TData> action, TData data);
  }
}
