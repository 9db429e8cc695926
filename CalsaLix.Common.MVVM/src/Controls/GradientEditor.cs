using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CalsaLix.Common.MVVM.Controls
{
	[TemplatePart(Name = "PART_Panel", Type = typeof(FrameworkElement))]
	public class GradientEditor : Control
	{
		static GradientEditor()
		{
			// provide default styles (located in generic.xaml) to our <cc:GradientEditor />
			FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(GradientEditor), new FrameworkPropertyMetadata(typeof(GradientEditor)));
		}

		public GradientEditor()
		{
			GradientStops = new ObservableCollection<GradientStop>();
			_monitor = new UpdateMonitor();
		}

		/// <summary>
		/// The collection of GradientStop's.
		/// </summary>
		public ObservableCollection<GradientStop> GradientStops
		{
			get => (ObservableCollection<GradientStop>)GetValue(GradientStopsProperty);
			set => SetValue(GradientStopsProperty, value);
		}

		public static readonly DependencyProperty GradientStopsProperty =
			DependencyProperty.Register("GradientStops", typeof(ObservableCollection<GradientStop>), typeof(GradientEditor), new UIPropertyMetadata(null));

		public override void OnApplyTemplate()
		{
			// Get the gradient panel which handles GradientStops.
			PART_Panel = (FrameworkElement)GetTemplateChild("PART_Panel");

			// Add MouseButton event handlers.
			PART_Panel.PreviewMouseDown += PanelMouseDown;
			PART_Panel.MouseUp += PanelMouseUp;
			PART_Panel.MouseMove += PanelMouseMove;

			base.OnApplyTemplate();
		}

		/// <summary>
		/// Checks whether a new GradientStop should be created, or whether the user wants to work with 
		/// an existing one. If an existing GradientStop is found, it is then set to be the active stop 
		/// used for editing. If not... a new one is created and made the active stop to be edited.
		/// </summary>
		private void PanelMouseDown(object sender, MouseButtonEventArgs e)
		{
			// Determine the relative location of the event.
			Point mousePoint = e.GetPosition(PART_Panel);
			double sensitivity = SENSITIVITY_RADIUS / PART_Panel.ActualWidth;
			double mouseOffset = mousePoint.X / PART_Panel.ActualWidth;

			// An editor without a brush starts from an empty sample.
			if(SampleGradient == null)
			{
				SampleGradient = CreateSample();
			}

			// Determine if an existing GradientStop is being mouse stop. If so, set 
			// that to be the currently active stop.
			GradientStop selectedStop = null;
			foreach(var stop in SampleGradient.GradientStops)
			{
				if(Math.Abs(mouseOffset - stop.Offset) <= sensitivity)
				{
					selectedStop = stop;
					break;
				}
			}

			// Else, user wants to create a new one.
			if(selectedStop == null)
			{
				// Find out what color the GradientStop should be, based on the 
				// existing stops around it.
				Color color;
				Guid guid;

				color = FindColorAtOffset(mouseOffset);
				selectedStop = new GradientStop(color, mouseOffset);

				// set a guid on this stop.
				guid = Guid.NewGuid();
				SetStopGuid(selectedStop, guid);

				// Add this GradientStop to both the samples and the actual gradient.
				SampleGradient.GradientStops.Add(selectedStop);
				GradientStops.Add(selectedStop);
			}

			// Sets the current stop to be the one selected or created.
			_currentStop = selectedStop;
			CurrentStopColor = _currentStop.Color;
			PART_Panel.CaptureMouse();

			// Update the brush 
			using(_monitor.Update())
			{
				CreateBrushFromSample();
			}
		}

		private Color FindColorAtOffset(double mouseOffset)
		{
			// Find the GradientStops closest to the given mouseOffset on either side.
			GradientStop lower = null;
			GradientStop upper = null;

			foreach(var stop in SampleGradient.GradientStops)
			{
				if(stop.Offset < mouseOffset)
				{
					if(lower == null || lower.Offset < stop.Offset)
					{
						lower = stop;
					}
				}
				else if(stop.Offset > mouseOffset)
				{
					if(upper == null || upper.Offset > stop.Offset)
					{
						upper = stop;
					}
				}
				else
				{
					// exact color is at this offset
					return stop.Color;
				}
			}

			// outside the range of the stops, use the nearest one
			if(lower == null || upper == null)
			{
				GradientStop nearest = lower ?? upper;
				return nearest != null ? nearest.Color : Colors.Transparent;
			}

			// compute the color that is in between our position and the stops, on the 8-bit sRGB
			// values, as the gradient (SRgbLinearInterpolation) renders it
			float ratio = (float)((mouseOffset - lower.Offset) / (upper.Offset - lower.Offset));
			byte alpha = (byte)Math.Round(lower.Color.A + (upper.Color.A - lower.Color.A) * ratio);
			byte red = (byte)Math.Round(lower.Color.R + (upper.Color.R - lower.Color.R) * ratio);
			byte green = (byte)Math.Round(lower.Color.G + (upper.Color.G - lower.Color.G) * ratio);
			byte blue = (byte)Math.Round(lower.Color.B + (upper.Color.B - lower.Color.B) * ratio);

			return Color.FromArgb(alpha, red, green, blue);
		}

		private void PanelMouseUp(object sender, MouseButtonEventArgs e)
		{
			PART_Panel.ReleaseMouseCapture();
		}

		/// <summary>
		/// Determines where the mouse is and updates the GradientStop currently being manipulated.
		/// </summary>
		private void PanelMouseMove(object sender, MouseEventArgs e)
		{
			// Update the position of the Mouse, but only if it is captured.
			Point mousePoint = e.GetPosition(PART_Panel);
			double newOffset = mousePoint.X / PART_Panel.ActualWidth;

			// Clamp between [0, 1].
			newOffset = newOffset.Clamp(0.0, 1.0);

			// If we aren't editing a stop, we can potentially show mouse cursor.
			if(_currentStop == null || !PART_Panel.IsMouseCaptured)
			{
				// Check if any GradientStop's are in the nearby vacinity. If so,
				// we show the MouseCursor to inform the user.
				double sensitivity = SENSITIVITY_RADIUS / PART_Panel.ActualWidth;
				object cursor = DependencyProperty.UnsetValue;
				foreach(var stop in GradientStops)
				{
					double distance = Math.Abs(stop.Offset - newOffset);

					if(distance < sensitivity)
					{
						cursor = Cursors.SizeWE;
						break;
					}
				}

				PART_Panel.SetValue(CursorProperty, cursor);
			}
			else
			{
				// WPF doesn't notify the BindingEngine when a stop's offset changes, so we 
				// call out a helper `UpdateCurrentStop()` to ensure that all copies of the 
				// stops are modified.
				using(_monitor.Update())
				{
					UpdateCurrentStop(
						(GradientStop stop) =>
						{
							stop.Offset = newOffset;
						});

					CreateBrushFromSample();
				}
			}
		}

		public Color CurrentStopColor
		{
			get => (Color)GetValue(CurrentStopColorProperty);
			set => SetValue(CurrentStopColorProperty, value);
		}

		private static void OnCurrentStopColorChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
		{
			GradientEditor self = (GradientEditor)sender;

			if(self._currentStop == null || self._monitor.IsUpdating)
			{
				return;
			}

			using(self._monitor.Update())
			{
				Color color;

				color = (Color)args.NewValue;
				self.UpdateCurrentStop(
					(GradientStop stop) =>
					{
						stop.Color = color;
					});

				self.CreateBrushFromSample();
			}
		}

		private void UpdateCurrentStop(Action<GradientStop> action)
		{
			GradientStop sample;
			GradientStop gradient;

			Guid guid = GetStopGuid(_currentStop);
			sample = FindStop(SampleGradient.GradientStops, guid);
			gradient = FindStop(GradientStops, guid);

			action(_currentStop);
			action(sample);
			action(gradient);
		}

		public LinearGradientBrush SampleGradient
		{
			get => (LinearGradientBrush)GetValue(SampleGradientProperty);
			set => SetValue(SampleGradientProperty, value);
		}

		public static readonly DependencyProperty CurrentStopColorProperty =
			DependencyProperty.Register("CurrentStopColor", typeof(Color), typeof(GradientEditor), new FrameworkPropertyMetadata(Colors.Transparent, OnCurrentStopColorChanged));

		public static readonly DependencyProperty SampleGradientProperty =
			DependencyProperty.Register("SampleGradient", typeof(LinearGradientBrush), typeof(GradientEditor), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender, OnSampleGradientChanged));

		private static void OnSampleGradientChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
		{
			GradientEditor editor = source as GradientEditor;

			// if no editor or if we are updating ourselves, don't bother
			if(editor == null || editor._monitor.IsUpdating)
			{
				return;
			}

			using(editor._monitor.Update())
			{
				// if we have nothing, then we will set the gradient brush to null
				if(editor.SampleGradient == null)
				{
					editor.Brush = null;
				}
				else
				{
					// otherwise, we need to create a new gradient brush.
					editor.CreateBrushFromSample();
				}
			}
		}

		public GradientBrush Brush
		{
			get => (GradientBrush)GetValue(BrushProperty);
			set => SetValue(BrushProperty, value);
		}

		public static readonly DependencyProperty BrushProperty =
			DependencyProperty.Register("Brush", typeof(GradientBrush), typeof(GradientEditor), new FrameworkPropertyMetadata(null, OnBrushChanged));

        private static void OnBrushChanged(DependencyObject sender, DependencyPropertyChangedEventArgs args)
        {
			GradientEditor editor = (GradientEditor)sender;
			editor.OnBrushChanged((GradientBrush)args.NewValue);
        }

        private void OnBrushChanged(GradientBrush brush)
		{
			// handle updating internal values if we are updating it via reentrancy
			if(_monitor.IsUpdating)
			{
				return;
			}

			using(_monitor.Update())
			{
				// clear existing
				GradientStops.Clear();

				// if no input, empty this out.
				if(brush == null)
				{
					SampleGradient = null;
					_currentStop = null;
					return;
				}

				// create new
				LinearGradientBrush sample = CreateSample();

				foreach(var stop in brush.GradientStops)
				{
					// clone it first, so the caller's (possibly frozen) stop is left unchanged.
					GradientStop copy = stop.Clone();
					Guid guid = GetStopGuid(copy);

					if(guid == Guid.Empty)
					{
						// It's possible that this stop isn't one that has a guid.
						guid = Guid.NewGuid();
						SetStopGuid(copy, guid);
					}

					sample.GradientStops.Add(copy);
				}

				GradientStops.AddRange(sample.GradientStops);

				_currentStop = sample.GradientStops.FirstOrDefault();
				SampleGradient = sample;
			}
		}

		/// <summary>
		/// Creates a new <see cref="LinearGradientBrush"/> which is the starting point for the view's representation.
		/// </summary>
		private LinearGradientBrush CreateSample()
		{
			// create the mockup gradient for the panel
			LinearGradientBrush gradArea = new LinearGradientBrush()
			{
				StartPoint = new Point(0.0, 0.0),
				EndPoint = new Point(1.0, 0.0)
			};

			return gradArea;
		}

		#region GUID ATTACHED PROPERTY
		public static Guid GetStopGuid(DependencyObject obj)
		{
			return (Guid)obj.GetValue(StopGuidProperty);
		}

		public static void SetStopGuid(DependencyObject obj, Guid value)
		{
			obj.SetValue(StopGuidProperty, value);
		}

		public static readonly DependencyProperty StopGuidProperty =
			DependencyProperty.RegisterAttached("StopGuid", typeof(Guid), typeof(GradientEditor), new UIPropertyMetadata(Guid.Empty));

		private static GradientStop FindStop(System.Collections.Generic.IEnumerable<GradientStop> stops, Guid guid)
		{
			return stops.FirstOrDefault(
				(GradientStop stop) =>
				{
					return GetStopGuid(stop) == guid;
				});
		}
		#endregion

		private void CreateBrushFromSample()
		{
			// Create a closely cloned version of the brush, or of the sample when there is none yet.
			GradientBrush copy = Brush != null ? Brush.Clone() : SampleGradient.Clone();
			copy.GradientStops.Clear();

			// Now, add in all the stops.
			foreach(var stop in SampleGradient.GradientStops)
			{
				copy.GradientStops.Add(stop.Clone());
			}

			// We store it back in the brush. If we create this during Reentrancey, this won't do anything.
			Brush = copy;
		}

		private const double SENSITIVITY_RADIUS = 5.0;

		/// <summary>
		/// Monitors the current user interface state to prevent infinite loops and reentrancy bugs with the editor.
		/// </summary>
		private UpdateMonitor _monitor;
		private GradientStop _currentStop;

		private FrameworkElement PART_Panel;
	}
}
