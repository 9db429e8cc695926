/*
 * Attached CueBanner property that shows placeholder content over an empty ComboBox or text box by
 * means of an adorner. Setting the property hooks Loaded on the control. It also hooks GotFocus
 * and LostFocus for a ComboBox, or TextChanged for a TextBox. Every one of these events runs the
 * same check: it reads the control's text and either adds a CueBannerAdorner or hides and removes
 * the existing ones. A banner is added only when none is present, so repeated events do not stack
 * banners.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Markup;
using CalsaLix.Common.MVVM.Adorners;

namespace CalsaLix.Common.MVVM.Behaviors
{
	public static class Display
	{
		public static readonly DependencyProperty CueBannerProperty = DependencyProperty.RegisterAttached("CueBanner", typeof(object), typeof(Display), new FrameworkPropertyMetadata(null, OnCueBannerPropertyChanged));

		public static object GetCueBanner(DependencyObject obj)
		{
			return obj.GetValue(CueBannerProperty);
		}

		public static void SetCueBanner(DependencyObject obj, object value)
		{
			obj.SetValue(CueBannerProperty, value);
		}

		private static void OnCueBannerPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs args)
		{
			// The cast throws InvalidCastException when the property is set on an object that is
			// not a Control.
			var control = (Control)d;
			// Loaded is hooked for every control, so the first check happens once the control is
			// in a visual tree.
			control.Loaded += control_CheckCueVisibility;
			if (d is ComboBox)
			{
				control.GotFocus += control_CheckCueVisibility;
				control.LostFocus += control_CheckCueVisibility;
			}
			else if (d is TextBox)
			{
				var tb = d as TextBox;
				tb.TextChanged += control_CheckCueVisibility;
			}
		}

		private static void control_CheckCueVisibility(object sender, RoutedEventArgs e)
		{
			var control = (Control)sender;
			if (ShouldShowCueBanner(control))
			{
				ShowCueBanner(control);
			}
			else
			{
				RemoveCueBanner(control);
			}
		}

		private static void RemoveCueBanner(UIElement control)
		{
			var layer = AdornerLayer.GetAdornerLayer(control);
			if (layer == null)
				return;
			
			var adorners = layer.GetAdorners(control);
			if (adorners == null)
				return;

			foreach (var adorner in adorners)
			{
				if (adorner is CueBannerAdorner)
				{
					adorner.Visibility = Visibility.Hidden;
					layer.Remove(adorner);
				}
			}
		}

		private static void ShowCueBanner(Control control)
		{
			var layer = AdornerLayer.GetAdornerLayer(control);
			// GetAdornerLayer returns null when no adorner layer exists above the control, and
			// then nothing is shown.
			if (layer == null) return;

			var adorners = layer.GetAdorners(control);
			// A null adorner array counts as having no banner, the same as an array holding no
			// CueBannerAdorner.
			if (adorners == null || adorners.All(a => !(a is CueBannerAdorner)))
			{
				layer.Add(new CueBannerAdorner(control, GetCueBanner(control)));
			}
		}

		private static bool ShouldShowCueBanner(Control c)
		{
			var dp = GetDependencyProperty(c);

			// Controls with no text property to test always get the banner.
			if (dp == null)
				return true;

			object value = c.GetValue(dp);
			// Only null, an empty string or UnsetValue count as empty, so whitespace-only text
			// still hides the banner.
			return value == null || value.Equals("") || value.Equals(DependencyProperty.UnsetValue);
		}

		private static DependencyProperty GetDependencyProperty(Control control)
		{
			if (control is ComboBox)
			{
				return ComboBox.TextProperty;
			}
			// This is tested after ComboBox, and any TextBoxBase is read through
			// TextBox.TextProperty.
			if (control is TextBoxBase)
			{
				return TextBox.TextProperty;
			}
			return null;
		}
	}
}
