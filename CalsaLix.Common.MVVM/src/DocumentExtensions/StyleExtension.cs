/*
 * XAML markup extension that asks the MEF-exported IStyleService for a style: by id when StyleId
 * is set, otherwise by TargetType. It yields null when Composition.Container is null.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using CalsaLix.Common.MVVM.Services;

namespace CalsaLix.Common.MVVM.DocumentExtensions
{
	[MarkupExtensionReturnType(typeof(Style))]
	public class StyleExtension : MarkupExtension
	{
		public StyleExtension()
		{
		}

		public StyleExtension(int id) : this()
		{
			StyleId = id;
		}

		public StyleExtension(Type targetType) : this()
		{
			TargetType = targetType;
		}

		public int? StyleId { get; set; }
		public Type TargetType { get; set; }

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			if (Composition.Container != null)
			{
				var styleService = Composition.Container.GetExportedValue<IStyleService>();
				return StyleId == null ? styleService.GetStyle(TargetType) : styleService.GetStyle(StyleId.Value);
			}

			return null;
		}

		public override string ToString()
		{
			// Doubled braces print literal braces, so id 3 gives "{Style 3}" and a null id gives
			// "{Style }".
			return string.Format("{{Style {0}}}", StyleId);
		}
	}
}
