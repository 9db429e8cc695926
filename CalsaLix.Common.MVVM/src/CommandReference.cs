using System.Windows;
using System.Windows.Input;

namespace CalsaLix.Common.MVVM
{
	/// <summary>
	/// One link of a ComposedCommand: passes CanExecute and Execute on to Command, a routed command
	/// with CommandTarget as its target, and exposes the command's result.
	/// </summary>
	public class CommandReference : FrameworkElement
	{
		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(CommandReference), new UIPropertyMetadata(null));
		public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(CommandReference), new UIPropertyMetadata(null));

		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		public IInputElement CommandTarget
		{
			get { return (IInputElement)GetValue(CommandTargetProperty); }
			set { SetValue(CommandTargetProperty, value); }
		}

		public bool CanExecute(object parameter)
		{
			var routedCommand = Command as RoutedCommand;
			if (routedCommand != null)
				return routedCommand.CanExecute(parameter, CommandTarget);

			return Command != null && Command.CanExecute(parameter);
		}

		public void Execute(object parameter)
		{
			var routedCommand = Command as RoutedCommand;
			if (routedCommand != null)
				routedCommand.Execute(parameter, CommandTarget);
			else
				Command.Execute(parameter);
		}

		/// <summary>
		/// The result of the command's last execution, or null for a command without one.
		/// </summary>
		public object Result
		{
			get
			{
				var hasResult = Command as IHasResult;
				return hasResult == null ? null : hasResult.Result;
			}
		}
	}
}
