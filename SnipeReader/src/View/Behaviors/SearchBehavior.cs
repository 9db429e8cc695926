/*
 * Declares the InvalidSearch routed event, which tunnels from the tree root down to the element
 * that raises it.
 */
using System.Windows;

namespace SnipeReader.View.Behaviors
{
	public static class SearchBehavior
	{
		public static readonly RoutedEvent InvalidSearchEvent =
			EventManager.RegisterRoutedEvent("InvalidSearch",
			RoutingStrategy.Tunnel,
			typeof(RoutedEventArgs),
			typeof(SearchBehavior));
	}
}
