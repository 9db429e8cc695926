/*
 * Turns a BookmarkColor into a brush for one-way display binding. Green maps to a dark green
 * brush, and the other named colours map to their matching brushes.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using SnipeReader.Model;

namespace SnipeReader.View.Converters
{

		[ValueConversion(typeof(BookmarkColor), typeof(Brush))]
		public class BookmarkColorToBrushConverter: IValueConverter
		{
				public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
				{

						// Anything that is not a BookmarkColor, including null, falls through to a
						// transparent brush, as do None and any unlisted value. An uncoloured
						// bookmark therefore shows no colour.
						if (value is BookmarkColor)
						{
								switch ((BookmarkColor)value)
								{
										case BookmarkColor.Red:
												return Brushes.Red;
										case BookmarkColor.Yellow:
												return Brushes.Yellow;
										case BookmarkColor.Green:
												return Brushes.DarkGreen;
										case BookmarkColor.Blue:
												return Brushes.Blue;
										case BookmarkColor.Black:
												return Brushes.Black;
										default:
												return Brushes.Transparent;
								}

						}
						return Brushes.Transparent;
				}

				public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
				{
						throw new NotImplementedException();
				}
		}

}
