using System;
using System.Windows.Threading;

namespace CalsaLix.Common.MVVM.Services
{
	/// <summary>
	/// Invoke blocks and BeginInvoke queues when called off the UI thread. On the UI thread both
	/// run inline.
	/// </summary>
	public interface IDispatcherService
	{
		void Invoke(Action action);

		void BeginInvoke(Action action);

		void BeginInvoke<TData>(Action<TData> action, TData data);

		void BeginInvoke<TData>(Action<TData> action, TData data, DispatcherPriority priority);

		/// <summary>
		/// Start work on the thread pool and do not wait for it to finish.
		/// </summary>
		void StartBackgroundTask(Action action);

		void StartBackgroundTask<TData>(Action<TData> action, TData data);
	}
}
