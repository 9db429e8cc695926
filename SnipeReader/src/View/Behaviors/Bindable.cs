/*
 * Attached Text property that copies each new value into the Text of a Run it is set on; on any
 * other element the value is stored but not applied.
 */
using System.Windows;
using System.Windows.Documents;

namespace SnipeReader.View.Behaviors
{
	public static class Bindable
	{
		public static readonly DependencyProperty TextProperty =
			DependencyProperty.RegisterAttached("Text", typeof(string),
			typeof(Bindable),
			new FrameworkPropertyMetadata(default(string), OnTextChanged));

		public static string GetText(DependencyObject source)
		{
			return (string)source.GetValue(TextProperty);
		}

		public static void SetText(DependencyObject source, string value)
		{
			source.SetValue(TextProperty, value);
		}

		private static void OnTextChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
		{
			if(source is Run run)
			{
				// A non-string value becomes null through the as cast.
				run.Text = args.NewValue as string;
			}
		}
	}
}
