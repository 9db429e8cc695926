using System.IO;
using System.Windows.Media.Imaging;

namespace SnipeReader.Business
{
	public static class ImageFileReader
	{
		/// <summary>
		/// Reads the whole image into memory, so the bitmap does not depend on the stream, and
		/// freezes it so other threads can use it.
		/// </summary>
		public static BitmapImage ReadImage(Stream stream)
		{
			MemoryStream ms = new MemoryStream();
			stream.CopyTo(ms);
			ms.Position = 0;

			BitmapImage bmp = new BitmapImage();
			bmp.BeginInit();
			bmp.CacheOption = BitmapCacheOption.OnLoad;
			bmp.StreamSource = ms;
			bmp.EndInit();
			bmp.Freeze();
			return bmp;
		}
	}
}
