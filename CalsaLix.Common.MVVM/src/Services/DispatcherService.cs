/*
 * MEF-exported service that runs actions on the thread of the imported "MainDispatcher". When the
 * caller is already on that thread, the action is called directly. The service also starts
 * thread-pool tasks without waiting for them.
 */
using System;
using System.ComponentModel.Composition;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace CalsaLix.Common.MVVM.Services
{
	[Export(typeof(IDispatcherService))]
	public class DispatcherService : IDispatcherService
	{
		[Import("MainDispatcher")]
		public Dispatcher Dispatcher { private get; set; }

		public void BeginInvoke(Action action)
		{
			// On the dispatcher thread the action runs at once instead of being queued, so callers
			// cannot count on it being deferred.
			if (IsInvokeRequired)
				Dispatcher.BeginInvoke(action);
			else
				action();
		}

		public void BeginInvoke<TData>(Action<TData> action, TData data)
		{
			// The default priority is DispatcherPriority.Loaded, which the dispatcher processes
			// after Render work.
			BeginInvoke(action, data, DispatcherPriority.Loaded);
		}

		public void BeginInvoke<TData>(Action<TData> action, TData data, DispatcherPriority priority)
		{
			if (IsInvokeRequired)
				Dispatcher.BeginInvoke(action, priority, data);
			else
				action(data);
		}

		public void Invoke(Action action)
		{
			if (IsInvokeRequired)
				Dispatcher.Invoke(action);
			else
				action();
		}

		public void StartBackgroundTask(Action action)
		{
			var taskFactory = new TaskFactory();
			taskFactory.StartNew(action);
		}

		public void StartBackgroundTask<TData>(Action<TData> action, TData data)
		{
			var taskFactory = new TaskFactory();
			taskFactory.StartNew(() => action(data));
		}

		private bool IsInvokeRequired
		{
			get
			{
				// A Dispatcher import must be set before this is read, since the check compares
				// its Thread with the current thread.
				return Dispatcher.Thread != Thread.CurrentThread;
			}
		}
	}
}
