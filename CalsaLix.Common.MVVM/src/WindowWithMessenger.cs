/*
 * A window that closes itself on a CloseDialogMessage: assigning Messenger registers the handler,
 * which copies the message's DialogResult and then closes the window.
 */
using System.Windows;
using CalsaLix.Common.MVVM.Messages;
using CalsaLix.Common.Services;

namespace CalsaLix.Common.MVVM
{
	public class WindowWithMessenger : Window, IHasMessenger
	{
		public CalsaLix.Common.Services.IMessenger Messenger
        {
            get => _messenger;
            set
            {
                _messenger = value;
                OnMessengerSet();
            }
        }

        protected virtual void OnMessengerSet()
        {
            Messenger?.Register<CloseDialogMessage>(OnCloseDialogReceived);
        }

        protected virtual void OnCloseDialogReceived(CloseDialogMessage message)
        {
            // DialogResult can be set only on a window opened with ShowDialog.
            DialogResult = message.DialogResult;
            Close();
        }

        private CalsaLix.Common.Services.IMessenger _messenger;
	}
}
