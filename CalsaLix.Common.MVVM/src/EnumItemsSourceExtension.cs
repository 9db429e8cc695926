/*
 * Markup extension that returns all values of EnumType as an array for an ItemsSource;
 * Enum.GetValues throws when EnumType is null or is not an enum.
 */
using System;
using System.Windows.Markup;

namespace CalsaLix.Common.MVVM
{
	public class EnumItemsSourceExtension : MarkupExtension
	{
		public EnumItemsSourceExtension()
		{
		}

		public EnumItemsSourceExtension(Type enumType) : this()
		{
			EnumType = enumType;
		}

		public Type EnumType { get; set; }

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			return Enum.GetValues(EnumType);
		}
	}
}
