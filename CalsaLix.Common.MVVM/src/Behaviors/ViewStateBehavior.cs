/*
 * Button behavior that, on each click, gets a container from ViewStateBehaviorHelper.FindContainer
 * and moves it to the visual state named by ViewState, with transitions. The attached Container
 * and IsContainer properties only store values and have no change callbacks. ViewState is a
 * regular dependency property of the behavior, so each button's behavior can bind or set its own
 * state name.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace CalsaLix.Common.MVVM.Behaviors
{
	public class ViewStateBehavior : Behavior<Button>
	{
		/// <summary>
		/// The element whose visual states are switched, when set on the element that switches them;
		/// otherwise ViewStateBehaviorHelper.FindContainer looks for an ancestor marked IsContainer.
		/// </summary>
		public static readonly DependencyProperty ContainerProperty = DependencyProperty.RegisterAttached("Container", typeof(FrameworkElement), typeof(ViewStateBehavior), new UIPropertyMetadata(null));
		public static readonly DependencyProperty IsContainerProperty = DependencyProperty.RegisterAttached("IsContainer", typeof(bool), typeof(ViewStateBehavior), new UIPropertyMetadata(false));
		public static readonly DependencyProperty ViewStateProperty = DependencyProperty.Register("ViewState", typeof(string), typeof(ViewStateBehavior), new UIPropertyMetadata(null));

		protected override void OnAttached()
		{
			// The handler is added in OnAttached and removed in OnDetaching, so the behavior keeps
			// no handler on a button it has left.
			AssociatedObject.Click += AssociatedObject_Click;
		}

		protected override void OnDetaching()
		{
			AssociatedObject.Click -= AssociatedObject_Click;
		}

		void AssociatedObject_Click(object sender, RoutedEventArgs e)
		{
			var container = ViewStateBehaviorHelper.FindContainer(AssociatedObject);
			var useTransitions = true;
			// GoToElementState looks up the state in the container's own VisualStateGroups rather
			// than in a control template. Its bool result, false when no state matches, is not
			// checked.
			VisualStateManager.GoToElementState(container, ViewState, useTransitions);
		}

		public static FrameworkElement GetContainer(DependencyObject obj)
		{
			return (FrameworkElement)obj.GetValue(ContainerProperty);
		}

		public static void SetContainer(DependencyObject obj, FrameworkElement value)
		{
			obj.SetValue(ContainerProperty, value);
		}

		public static bool GetIsContainer(DependencyObject obj)
		{
			return (bool)obj.GetValue(IsContainerProperty);
		}

		public static void SetIsContainer(DependencyObject obj, bool value)
		{
			obj.SetValue(IsContainerProperty, value);
		}

		public string ViewState
		{
			get { return (string)GetValue(ViewStateProperty); }
			set { SetValue(ViewStateProperty, value); }
		}
	}
}
