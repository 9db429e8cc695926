/*
 * UserControl that exposes Command, CommandParameter and CommandTarget as dependency properties,
 * so it implements ICommandSource and these can be bound from XAML. It only stores the values:
 * nothing here executes the command or reacts to CanExecute.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace CalsaLix.Common.MVVM
{
	public class CommandSourceControl : UserControl, ICommandSource
	{
		/// <summary>
		/// The property is registered under the name "Command", which lets ComposedCommand's
		/// attached property find it through DependencyPropertyDescriptor.FromName.
		/// </summary>
		public static readonly DependencyProperty CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(CommandSourceControl), new UIPropertyMetadata(null));
		public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(CommandSourceControl), new UIPropertyMetadata(null));
		public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(CommandSourceControl), new UIPropertyMetadata(null));

		#region ICommandSource Members

		public ICommand Command
		{
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		public object CommandParameter
		{
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}

		public IInputElement CommandTarget
		{
			get { return (IInputElement)GetValue(CommandTargetProperty); }
			set { SetValue(CommandTargetProperty, value); }
		}

		#endregion
	}
}
