using System.Windows;
using CalsaLix.Common.MVVM.Messages;
using CalsaLix.Common.Services;

namespace CalsaLix.Common.MVVM
{
	public static class WindowExtensions
	{
		/// <summary>
		/// Closes the window with the message's result when a CloseDialogMessage arrives, as
		/// WindowWithMessenger does.
		/// </summary>
		public static void RegisterForCloseDialogMessage(this Window window, IMessenger messenger)
		{
			messenger.Register<CloseDialogMessage>(message =>
			{
				window.DialogResult = message.DialogResult;
				window.Close();
			});
		}
	}
}
