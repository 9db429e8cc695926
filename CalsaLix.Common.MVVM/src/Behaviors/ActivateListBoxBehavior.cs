/*
 * Lets a ListBox trigger one action when the user presses Enter or double-clicks in it: either a
 * move to a named visual state or execution of a bound command. OnAttached reads the ActivateOn
 * flags to choose which input events to hook, both handlers lead into Activate, and OnDetaching
 * removes the hooks again.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;

 namespace CalsaLix.Common.MVVM.Behaviors
{
    public class ActivateListBoxBehavior : Behavior<ListBox>
    {
        public static readonly DependencyProperty ViewStateProperty =
            DependencyProperty.Register("ViewState", typeof(string), typeof(ActivateListBoxBehavior), new UIPropertyMetadata(null));

        public static readonly DependencyProperty CommandProperty =
            DependencyProperty.Register("Command", typeof(ICommand), typeof(ActivateListBoxBehavior), new UIPropertyMetadata(null));

        public static readonly DependencyProperty CommandParameterProperty =
            DependencyProperty.Register("CommandParameter", typeof(object), typeof(ActivateListBoxBehavior), new UIPropertyMetadata(null));

        public static readonly DependencyProperty ActivateOnProperty =
            DependencyProperty.Register("ActivateOn", typeof(ActivateOn), typeof(ActivateListBoxBehavior), new UIPropertyMetadata(ActivateOn.Enter | ActivateOn.DoubleClick));

        protected override void OnAttached()
        {
            // The flags are read only here, so changing ActivateOn after attaching does not change
            // which events are hooked.
            ActivateOn activateOn = ActivateOn;

            if((activateOn & ActivateOn.Enter) != 0)
            {
                AssociatedObject.PreviewKeyDown += AssociatedObject_PreviewKeyDown;
            }

            if((activateOn & ActivateOn.DoubleClick) != 0)
            {
                // The handler sees every left press and acts only when ClickCount is 2, the second
                // press of a double-click; a third rapid press has ClickCount 3 and is ignored.
                AssociatedObject.PreviewMouseLeftButtonDown += AssociatedObject_MouseDoubleClick;
            }
        }
        
        protected override void OnDetaching()
        {
            // Both handlers are removed unconditionally; removing one that was never added leaves
            // the event unchanged.
            AssociatedObject.PreviewKeyDown -= AssociatedObject_PreviewKeyDown;
            AssociatedObject.PreviewMouseLeftButtonDown -= AssociatedObject_MouseDoubleClick;
        }

        private void AssociatedObject_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (e.ClickCount == 2)
            {  
                Activate();
            }
        }

        private void AssociatedObject_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                Activate();
            }
        }

        private void Activate()
        {
            // ViewState takes precedence: when it is set, the command is not run, even if Command
            // is also bound.
            if (ViewState != null)
            {
                FrameworkElement fe = ViewStateBehaviorHelper.FindContainer(AssociatedObject);
                VisualStateManager.GoToElementState(fe, ViewState, true);
            }
            else if(Command != null && Command.CanExecute(CommandParameter))
            {
                // The command runs only when CanExecute accepts the same parameter that Execute
                // then receives.
                Command.Execute(CommandParameter);
            }
        }

        public string ViewState
        {
            get { return (string)GetValue(ViewStateProperty); }
            set { SetValue(ViewStateProperty, value); }
        }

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

        public ActivateOn ActivateOn
        {
            get { return (ActivateOn)GetValue(ActivateOnProperty); }
            set { SetValue(ActivateOnProperty, value); }
        }
    }
}
