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

		/// <summary>
		/// The priority sets where the action queues relative to other dispatcher work.
		/// </summary>
		void BeginInvoke<TData>(Action<TData> action, TData data, DispatcherPriority priority);

		/// <summary>
		/// Start work on the thread pool and do not wait for it to finish. Runs the action off the
		/// UI thread, so it must not touch UI objects directly.
		/// </summary>
		void StartBackgroundTask(Action action);

		void StartBackgroundTask<TData>(Action<TData> action, TData data);
	}
}
