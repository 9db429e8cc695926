/*
 * XAML markup extension that turns an image name and a pixel size into a BitmapImage read from the
 * application's packaged Graphics folder, which has one subfolder per size.
 */
using System;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Markup;

using IServiceProvider = System.IServiceProvider;
using MarkupExtension = System.Windows.Markup.MarkupExtension;

namespace SnipeReader.View
{
	public class ImageExtension : MarkupExtension
	{
		public ImageExtension()
		{
			Size = 16;
		}
		
		public string Image { get; set; }
		public int Size { get; set; }
		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// Only 16, 24, 32 and 48 are accepted, so any other Size throws while the XAML is
			// loading.
			if (Size != 16 && Size != 24 && Size != 32 && Size != 48)
			{
				throw new NotSupportedException(String.Format("Image Size {0} Not Supported", Size));
			}
			// For example, Image "Save" with Size 24 resolves to the pack Uri ending in
			// Graphics/24/Save.png.
			Uri uri = new Uri(String.Format("pack://application:,,,/SnipeReader;Component/View/Graphics/{0}/{1}.png", Size, Image), UriKind.Absolute);
			BitmapImage result = new BitmapImage();
			result.BeginInit();
			// Decode sizes are set between BeginInit and EndInit, so the image is decoded at the
			// target size rather than scaled after loading.
			result.DecodePixelHeight = Size;
			result.DecodePixelWidth = Size;
			result.UriSource = uri;
			result.SetValue(RenderOptions.BitmapScalingModeProperty, BitmapScalingMode.HighQuality);
			result.EndInit();
			return result;
		}
	}

}
