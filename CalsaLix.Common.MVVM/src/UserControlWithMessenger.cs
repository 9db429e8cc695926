/*
 * UserControl holding an IMessenger. Every assignment, including null or the same instance, calls
 * the virtual OnMessengerSet so subclasses can react.
 */
using CalsaLix.Common.Services;
using System.Windows;
using System.Windows.Controls;

namespace CalsaLix.Common.MVVM
{
	public class UserControlWithMessenger : UserControl, IHasMessenger
	{
		private IMessenger _messenger;

		public UserControlWithMessenger()
			: base()
		{
		}

		public IMessenger Messenger
		{
			get
			{
				return _messenger;
			}
			set
			{
				_messenger = value;
				OnMessengerSet();
			}
		}

		protected virtual void OnMessengerSet()
		{

		}
	}
}
