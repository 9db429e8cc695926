using System;
using System.Windows.Input;

namespace CalsaLix.Common.MVVM
{
	public delegate bool Predicate();

	/// <summary>
	/// A command that runs an action with no parameter, enabled while canExecute holds.
	/// </summary>
	public class BasicCommand : ICommand
	{
		public BasicCommand(string name, Action execute)
			: this(name, execute, null)
		{
		}

		public BasicCommand(string name, Action execute, Predicate canExecute)
		{
			_name = name;
			_execute = execute;
			_canExecute = canExecute;
		}

		public bool CanExecute(object parameter)
		{
			return _canExecute == null || _canExecute();
		}

		public event EventHandler CanExecuteChanged
		{
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		public void Execute(object parameter)
		{
			_execute();
		}

		public override string ToString()
		{
			return "BasicCommand {0}".FormatWith(_name);
		}

		private string _name;
		private Action _execute;
		private Predicate _canExecute;
	}

	/// <summary>
	/// A command that runs an action on its parameter, enabled while canExecute holds for it.
	/// </summary>
	public class BasicCommand<T> : ICommand
	{
		public BasicCommand(string name, Action<T> execute)
			: this(name, execute, null)
		{
		}

		public BasicCommand(string name, Action<T> execute, Predicate<T> canExecute)
		{
			_name = name;
			_execute = execute;
			_canExecute = canExecute;
		}

		public bool CanExecute(object parameter)
		{
			// A parameter of another type, such as the placeholder WPF binds for a list item that
			// was removed, leaves the command disabled.
			if (parameter != null && !(parameter is T))
				return false;

			return _canExecute == null || _canExecute((T)parameter);
		}

		public event EventHandler CanExecuteChanged
		{
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		public void Execute(object parameter)
		{
			_execute((T)parameter);
		}

		public override string ToString()
		{
			return "BasicCommand<{0}> {1}".FormatWith(typeof(T).Name, _name);
		}

		private string _name;
		private Action<T> _execute;
		private Predicate<T> _canExecute;
	}
}
