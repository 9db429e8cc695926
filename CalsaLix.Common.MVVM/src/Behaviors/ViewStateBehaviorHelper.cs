using System.Windows;
using System.Windows.Media;

namespace CalsaLix.Common.MVVM.Behaviors
{
	public static class ViewStateBehaviorHelper
	{
		/// <summary>
		/// The element whose visual states a behavior switches: the element's own
		/// ViewStateBehavior.Container, else its nearest ancestor marked IsContainer, else the root
		/// of its tree.
		/// </summary>
		public static FrameworkElement FindContainer(FrameworkElement element)
		{
			var container = ViewStateBehavior.GetContainer(element);
			if (container != null)
				return container;

			FrameworkElement root = element;
			DependencyObject current = element;
			while (current != null)
			{
				var frameworkElement = current as FrameworkElement;
				if (frameworkElement != null)
				{
					if (ViewStateBehavior.GetIsContainer(frameworkElement))
						return frameworkElement;
					root = frameworkElement;
				}
				current = VisualTreeHelper.GetParent(current) ?? LogicalTreeHelper.GetParent(current);
			}
			return root;
		}
	}
}
