/*
 * Declares the attached ContextMenuType property, with ContextMenuType.Default as its default
 * value; this code registers no change callback and never reads the value.
 */
using System.Windows;
using CalsaLix.Common.MVVM.Services;

namespace CalsaLix.Common.MVVM.DocumentExtensions
{
	public static class FlowDocumentExtensions
	{
		public static readonly DependencyProperty ContextMenuTypeProperty = DependencyProperty.RegisterAttached("ContextMenuType", typeof(ContextMenuType), typeof(FlowDocumentExtensions), new UIPropertyMetadata(ContextMenuType.Default));

		public static ContextMenuType GetContextMenuType(DependencyObject obj)
		{
			return (ContextMenuType)obj.GetValue(ContextMenuTypeProperty);
		}

		public static void SetContextMenuType(DependencyObject obj, ContextMenuType value)
		{
			obj.SetValue(ContextMenuTypeProperty, value);
		}

	}
}
