/*
 * Wraps a function as a WPF command and keeps the value from its latest run in Result, so callers
 * can read what executing produced.
 */
using System;
using System.Windows.Input;

namespace CalsaLix.Common.MVVM
{
	public class ResultCommand<TParam, TResult> : ICommand, IHasResult
	{
		public ResultCommand(string name, Func<TParam, TResult> execute)
		{
			_name = name;
			_execute = execute;
		}

		public ResultCommand(string name, Func<TParam, TResult> execute, Predicate<TParam> canExecute)
		{
			_name = name;
			_execute = execute;
			_canExecute = canExecute;
		}

		public bool CanExecute(object parameter)
		{
			if(_canExecute == null)
			{
				return true;
			}

			// The parameter is cast directly to TParam, so it must be of that type; without a
			// predicate the command is always enabled.
			return _canExecute((TParam)parameter);
		}

		public event EventHandler CanExecuteChanged
		{
			// Subscribers are attached to CommandManager.RequerySuggested, so WPF asks CanExecute
			// again whenever it requeries commands.
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		public void Execute(object parameter)
		{
			// Result is overwritten on every Execute and keeps only the latest return value.
			Result = _execute((TParam)parameter);
		}

        public object Result
        {
			get;
			private set;
        }

		public override string ToString()
		{
			return "ResultCommand<{0},{1}> {2}".FormatWith(typeof(TParam).Name, typeof(TResult).Name, _name);
		}

		private string _name;
		private Func<TParam, TResult> _execute;
		private Predicate<TParam> _canExecute;
	}

	/// <summary>
	/// Convenience class that assumes parameter and return types are of type object.
	/// </summary>
	public class ResultCommand : ResultCommand<object, object>
	{
		public ResultCommand(string name, Func<object, object> execute)
			: base(name, execute)
		{
		}

		public ResultCommand(string name, Func<object, object> execute, Predicate<object> canExecute)
			: base(name, execute, canExecute)
		{
		}
	}
}
