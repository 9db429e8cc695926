using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;

namespace CalsaLix.Common.MVVM.Adorners
{
	/// <summary>
	/// Draws the cue content greyed over the adorned control; clicks pass through to the control.
	/// </summary>
	public class CueBannerAdorner : Adorner
	{
		private readonly ContentPresenter _contentPresenter;

		public CueBannerAdorner(UIElement adornedElement, object cueBanner)
			: base(adornedElement)
		{
			IsHitTestVisible = false;
			_contentPresenter = new ContentPresenter { Content = cueBanner, Opacity = 0.6, VerticalAlignment = VerticalAlignment.Center };
			var control = adornedElement as Control;
			if (control != null)
				_contentPresenter.Margin = new Thickness(control.Padding.Left + control.BorderThickness.Left + 2, 0, 0, 0);
			TextElement.SetForeground(_contentPresenter, Brushes.Gray);
			// The adorner layer does not follow the box's visibility, so the cue hides with the box.
			_contentPresenter.SetBinding(VisibilityProperty, new Binding("IsVisible") { Source = adornedElement, Converter = new BooleanToVisibilityConverter() });
			AddVisualChild(_contentPresenter);
		}

		protected override int VisualChildrenCount
		{
			get { return 1; }
		}

		protected override Visual GetVisualChild(int index)
		{
			return _contentPresenter;
		}

		protected override Size MeasureOverride(Size constraint)
		{
			_contentPresenter.Measure(AdornedElement.RenderSize);
			return AdornedElement.RenderSize;
		}

		protected override Size ArrangeOverride(Size finalSize)
		{
			_contentPresenter.Arrange(new Rect(finalSize));
			return finalSize;
		}
	}
}
