using System.Globalization;
using System.Windows.Data;

namespace CalsaLix.Common.MVVM.Converters
{
	/// <summary>
	/// The source must be a boxed int. Sizes of 2 GB and above do not fit in an int.
	/// </summary>
	[ValueConversion(typeof(int), typeof(string))]
	public class FileSizeValueConverter : IValueConverter
	{
		public const float KiloByte = 1024f;
		public const float MegaByte = 1024f * 1024f;

		// Convert from the source value to the target value.
		public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			var size = (int)value;

			// Strict greater-than, so exactly 1024 bytes shows as "1,024.00 bytes"; 1536 shows as
			// "1.5 kb".
			if (size > MegaByte)
				return string.Format("{0:N2} mb", size / MegaByte);

			if (size > KiloByte)
				return string.Format("{0:N1} kb", size / KiloByte);

			// N gives two decimals, for example 500 shows as "500.00 bytes".
			return string.Format("{0:N} bytes", size);
		}

		// Convert from the target value back to the source value.
		public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
		{
			throw new System.NotSupportedException();
		}
	}
}
