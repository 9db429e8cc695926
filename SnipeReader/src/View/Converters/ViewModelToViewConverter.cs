using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Windows.Data;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Services;

namespace SnipeReader.View.Converters
{
	/// <summary>
	/// Shows a view model by the view that IMappingService creates for it, which shares a private
	/// messenger with it and gives it its imports.
	/// </summary>
	[ValueConversion(typeof(ViewModelBase), typeof(System.Windows.Controls.UserControl))]
	public class ViewModelToViewConverter : IValueConverter
	{
		public ViewModelToViewConverter()
		{
			Composition.Compose(this);
		}

		[Import]
		public IMappingService MappingService { private get; set; }

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			var viewModel = value as ViewModelBase;
			return viewModel == null ? null : MappingService.CreateView(viewModel);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
