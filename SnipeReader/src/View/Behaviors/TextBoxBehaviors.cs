using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;

namespace SnipeReader.View.Behaviors
{
	/// <summary>
	/// Attached properties that run a command when Return is released inside a TextBox.
	/// </summary>
	public static class TextBoxBehaviors
	{
		/// <summary>
		/// Register the Command attached property.
		/// </summary>
		public static readonly DependencyProperty CommandProperty;

		/// <summary>
		/// Register the CommandParameter attached property.
		/// </summary>
		public static readonly DependencyProperty CommandParameterProperty;


		/// <summary>
		/// Only Command has a change callback; CommandParameter is read when the key fires, so
		/// changing it needs no rewiring.
		/// </summary>
		static TextBoxBehaviors()
		{
			// Metadata for the Command attached property.
			FrameworkPropertyMetadata commandDefaults =
				new FrameworkPropertyMetadata(null, OnCommandChanged);


			// Register the Command attached property.
			CommandProperty =
				DependencyProperty.RegisterAttached(
						"Command",
						typeof(ICommand),
						typeof(TextBoxBehaviors),
						commandDefaults);

			// Register the CommandParameter attached property.		
			CommandParameterProperty =
				DependencyProperty.RegisterAttached(
							"CommandParameter",
							typeof(object),
							typeof(TextBoxBehaviors));
		}

		public static void SetCommand(DependencyObject obj, ICommand command)
		{
			obj.SetValue(CommandProperty, command);
		}

		public static ICommand GetCommand(DependencyObject obj)
		{
			return obj.GetValue(CommandProperty) as ICommand;
		}

		// This method is called when CommandProperty changes on a TextBox.
		private static void OnCommandChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			
			//We can only handle TextBox
			TextBox tBox = sender as TextBox;

			if (tBox != null)
			{
				//If the property is unset remove the handler
				if (args.NewValue == null)
				{					
					// Setting the command to null unhooks the handler, so the TextBox no longer
					// triggers anything.
					tBox.PreviewKeyUp -= OnPreviewKeyUp;
				}
				//If the property is set then setup the event handler, once: replacing one
				//command with another keeps the handler already there
				else if (args.OldValue == null)
				{
					tBox.PreviewKeyUp += OnPreviewKeyUp;
				}
			}
		}

		/// <summary>
		/// When the key is up inside the textbox, see if it was a return and if so execute the bound
		/// command.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		private static void OnPreviewKeyUp(object sender, KeyEventArgs args)
		{
			TextBox textBox = sender as TextBox;
			//Verify nothing wierd happened
			if (textBox != null)
			{
				// Key up is used rather than key down, so the command runs once per release even
				// while the key repeats.
				if (args.Key == Key.Return)
				{
					// Try and find a command
					ICommand command = textBox.GetValue(CommandProperty) as ICommand;
					object param = textBox.GetValue(CommandParameterProperty);
					if (command != null)
					{
						//Support for routed commands
						RoutedCommand rtCommand = command as RoutedCommand;
						// A routed command gets the TextBox as its target so routing starts from
						// the focused box.
						if (rtCommand != null)
						{
							rtCommand.Execute(param, textBox);
						}
						else
						{
							command.Execute(param);
						}
					}
				}
			}
		}


		/// <summary>
		/// Sets the arguments for the command.
		/// </summary>
		public static void SetCommandParameter(DependencyObject source, object value)
		{
			source.SetValue(CommandParameterProperty, value);
		}


		/// <summary>
		/// Gets the arguments.
		/// </summary>
		public static object GetCommandParameter(DependencyObject source)
		{
			return source.GetValue(CommandParameterProperty);
		}

	}
}
