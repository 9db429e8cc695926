/*
 * Keeps a SolidColorBrush and its Color in step as two dependency properties: setting either one
 * updates the other. A shared UpdateMonitor blocks the echo, so the two change handlers don't
 * trigger each other in a loop. The control's look comes from a default style keyed to its own
 * type.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CalsaLix.Common.MVVM.Controls
{
    public class SolidBrushEditor : Control
    {
		public SolidBrushEditor()
		{
			_update = new UpdateMonitor();
		}

        public SolidColorBrush Brush
        {
            get { return (SolidColorBrush)GetValue(BrushProperty); }
            set { SetValue(BrushProperty, value); }
        }

        public static readonly DependencyProperty BrushProperty =
            DependencyProperty.Register("Brush", typeof(SolidColorBrush), typeof(SolidBrushEditor), new FrameworkPropertyMetadata(null, OnBrushChanged));

        private static void OnBrushChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            SolidBrushEditor editor = source as SolidBrushEditor;

            // we update our color whenever the brush changes unless we originally told this property to change.
            if (editor == null || editor._update.IsUpdating)
			{
				return;
			}

			using(editor._update.Update())
			{
				if(args.NewValue == null)
				{
					// Clearing the brush resets the color to Transparent, the property's default.
					editor.Color = Colors.Transparent;
				}
				else
				{
					editor.Color = (args.NewValue as SolidColorBrush).Color;
				}
			}
        }

        public Color Color
        {
            get { return (Color)GetValue(ColorProperty); }
            set { SetValue(ColorProperty, value); }
        }

        public static readonly DependencyProperty ColorProperty =
            DependencyProperty.Register("Color", typeof(Color), typeof(SolidBrushEditor), new FrameworkPropertyMetadata(Colors.Transparent, OnColorChanged));

        private static void OnColorChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            SolidBrushEditor editor = source as SolidBrushEditor;

            // we create a new brush whenever we change our color unless we originally told this property to change.
            if (editor == null || editor._update.IsUpdating)
			{
				return;
			}

			using(editor._update.Update())
			{
				if(args.NewValue == null)
				{
					editor.Brush = null;
				}
				else
				{
					Color color = (Color)args.NewValue;
					// A new brush is created for every color change, so consumers receive a fresh
					// instance rather than a modified one.
					editor.Brush = new SolidColorBrush(color);
				}
			}
		}

		static SolidBrushEditor()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(SolidBrushEditor), new FrameworkPropertyMetadata(typeof(SolidBrushEditor)));
        }

		/// <summary>
		/// Shared by both change handlers; its IsUpdating flag marks that one property is being set
		/// from the other.
		/// </summary>
		private UpdateMonitor _update;
    }
}
