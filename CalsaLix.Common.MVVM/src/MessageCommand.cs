/*
 * Command that turns its parameter into a message with a factory and sends it through the
 * MEF-imported IMessenger. A parameter that is not a TParameter makes CanExecute false and Execute
 * do nothing. For a valid parameter, the optional predicate decides, and the command can execute
 * when no predicate is given.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using CalsaLix.Common.Services;

namespace CalsaLix.Common.MVVM
{
	public class MessageCommand<TParameter, TMessage> : ICommand
	{
		private Func<TParameter, TMessage> _messageFactory;
		private Func<TParameter, bool> _canExecute;

		[Import]
		public IMessenger BroadcastMessenger { private get; set; }

		public MessageCommand(Func<TParameter, TMessage> messageFactory)
		{
			_messageFactory = messageFactory;
			_canExecute = null;
		}

		public MessageCommand(Func<TParameter, TMessage> messageFactory, Func<TParameter, bool> canExecute)
		{
			_messageFactory = messageFactory;
			_canExecute = canExecute;
		}

		#region ICommand Members

		public void Execute(object parameter)
		{
			// A null parameter fails the is-test even when TParameter is a reference type, so null
			// never runs.
			if (!(parameter is TParameter)) 
				return;
			
			var actualParameter = (TParameter)parameter;
			var message = _messageFactory(actualParameter);
			BroadcastMessenger.Send(message);
		}

		public bool CanExecute(object parameter)
		{
			if (!(parameter is TParameter)) 
				return false;
			
			var actualParameter = (TParameter)parameter;
			return _canExecute == null ? true : _canExecute(actualParameter);
		}

		public event EventHandler CanExecuteChanged
		{
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		#endregion
	}
}
