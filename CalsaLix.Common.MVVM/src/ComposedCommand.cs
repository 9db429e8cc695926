/*
 * Command that runs a list of CommandReference steps in order, handing each step's Result to the
 * next step as its parameter. Setting the attached Command property on an ICommandSource installs
 * the ComposedCommand as that source's own command. It also binds the command's CommandParameter,
 * CommandTarget and DataContext to the source. On the first CanExecute or Execute with a non-empty
 * list, Init adds the steps as logical children and binds each step's CommandTarget to this
 * command's.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;

namespace CalsaLix.Common.MVVM
{
	[ContentProperty("Commands")]
	public class ComposedCommand : FrameworkElement, ICommand
	{
		/// <summary>
		/// This flag stays false until Init runs against a non-empty list; steps added to Commands
		/// after that are not wired.
		/// </summary>
		bool _initialized;

		public static readonly DependencyProperty CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(ComposedCommand), new UIPropertyMetadata(null));
		public static readonly DependencyProperty CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(ComposedCommand), new UIPropertyMetadata(null));
		/// <summary>
		/// The attached property is set on the command source, not on a ComposedCommand; its
		/// callback does all the wiring.
		/// </summary>
		public static readonly DependencyProperty CommandProperty = DependencyProperty.RegisterAttached("Command", typeof(ComposedCommand), typeof(ComposedCommand), new FrameworkPropertyMetadata(null, new PropertyChangedCallback(OnCommandChanged)));

		public ComposedCommand()
			: base()
		{
			_initialized = false;
			Commands = new List<CommandReference>();
		}

		public List<CommandReference> Commands { get; set; }

		#region ICommand Members

		public event EventHandler CanExecuteChanged
		{
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		public bool CanExecute(object parameter)
		{
			// An empty list never executes.
			if (this.Commands.Count == 0)
			{
				return false;
			}

			Init();
			// A non-null CommandParameter, normally bound from the source, overrides the parameter
			// passed in.
			parameter = CommandParameter ?? parameter;
			// Only the first step decides availability; later steps are checked one by one in
			// Execute.
			return Commands[0].CanExecute(parameter);
		}

		public void Execute(object parameter)
		{
			Init();
			parameter = CommandParameter ?? parameter;
			foreach (var command in Commands)
			{
				// The chain stops at the first step that cannot run with the current parameter;
				// earlier steps have already run.
				if (!command.CanExecute(parameter))
				{
					break;
				}

				command.Execute(parameter);
				// A null Result keeps the previous parameter. For example, if step A returns 5 and
				// step B returns null, step C also receives 5.
				parameter = command.Result ?? parameter;
			}
		}

		private void Init()
		{
			if (_initialized == false && Commands.Count > 0)
			{
				foreach (var command in Commands)
				{
					AddLogicalChild(command);
					var binding = new Binding("CommandTarget") { Source = this };
					command.SetBinding(CommandReference.CommandTargetProperty, binding);
				}
				_initialized = true;
			}
		}

		#endregion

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

		public static ComposedCommand GetCommand(DependencyObject obj)
		{
			return (ComposedCommand)obj.GetValue(CommandProperty);
		}

		public static void SetCommand(DependencyObject obj, ComposedCommand value)
		{
			obj.SetValue(CommandProperty, value);
		}

		private static void OnCommandChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
		{
			var commandSource = source as ICommandSource;

			// The callback throws for sources that are not ICommandSource, before it looks up the
			// source's own Command property.
			if (commandSource == null)
				throw new InvalidOperationException("Cannot set ComposedCommand.Command on object {0}, which does not implement ICommandSource".FormatWith(source.GetType()));

			var newCommand = args.NewValue as ComposedCommand;
			// Writes the source's own Command property: ButtonBase's for buttons, menu items and
			// hyperlinks, CommandSourceControl's for that control.
			source.SetValue(DependencyPropertyDescriptor.FromName("Command", source.GetType(), source.GetType()).DependencyProperty, newCommand);
			// Clearing the property leaves the source without a command and nothing to bind.
			if (newCommand == null)
				return;
			// From here on, the command's parameter, target and DataContext follow the source
			// through bindings.
			var binding = new Binding("CommandParameter") { Source = source };
			newCommand.SetBinding(ComposedCommand.CommandParameterProperty, binding);
			binding = new Binding("CommandTarget") { Source = source };
			newCommand.SetBinding(ComposedCommand.CommandTargetProperty, binding);
			binding = new Binding("DataContext") { Source = source };
			newCommand.SetBinding(FrameworkElement.DataContextProperty, binding);
		}
	}
}
