/*
 * Attached properties that run a command when the left mouse button is pressed on an element.
 * Setting Command adds a MouseLeftButtonDown handler when it first becomes non-null and removes it
 * when cleared; the handler reads Command and CommandParameter from the element at each press.
 */
using System.Windows;
using System.Windows.Input;

namespace SnipeReader.View.Behaviors
{
    /// <summary>
    /// Behaviour that extends the Mouse Left Button Down gesture to execute an ICommand
    /// </summary>
    public static class Click
    {
        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.RegisterAttached("Command", typeof(ICommand), typeof(Click),
            new FrameworkPropertyMetadata(null, OnCommandChanged));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.RegisterAttached("CommandParameter", typeof(object), typeof(Click));

        public static ICommand GetCommand(DependencyObject source)
        {
            return source.GetValue(CommandProperty) as ICommand;
        }

        public static void SetCommand(DependencyObject source, ICommand command)
        {
            source.SetValue(CommandProperty, command);
        }

        public static object GetCommandParameter(DependencyObject source)
        {
            return source.GetValue(CommandParameterProperty);
        }

        public static void SetCommandParameter(DependencyObject source, object parameter)
        {
            source.SetValue(CommandParameterProperty, parameter);
        }

        private static void OnCommandChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            // Only UIElements take routed handlers this way, so the property set on anything else
            // does nothing.
            var element = source as UIElement;
            if (element == null)
            {
                return;
            }

            var newValue = args.NewValue as ICommand;
            if (newValue == null)
            {
                element.RemoveHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnLeftMouseButtonDown));
            }
            // Replacing one command with another keeps the handler already added.
            else if (args.OldValue == null)
            {
                // Added without handledEventsToo, so a press that an inner control already marked
                // handled does not run the command.
                element.AddHandler(UIElement.MouseLeftButtonDownEvent, new MouseButtonEventHandler(OnLeftMouseButtonDown));
            }
        }

        private static void OnLeftMouseButtonDown(object sender, MouseButtonEventArgs args)
        {
            var source = sender as DependencyObject;
            // Only a single press runs the command; the second press of a double-click has
            // ClickCount 2 and is ignored.
            if (source != null && args.ClickCount == 1)
            {
                var command = GetCommand(source);
                // The parameter is read at press time, so a CommandParameter set after Command
                // still applies.
                var val = GetCommandParameter(source);
                command.Execute(val);
            }
        }
    }
}
