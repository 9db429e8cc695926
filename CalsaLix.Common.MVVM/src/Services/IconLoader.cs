/*
 * Asks the shell for a small or large icon by file name and copies it into a frozen in-memory PNG
 * bitmap, returning null when the shell gives no icon. The native icon handle lives only inside
 * LoadIcon and is destroyed once copied.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

namespace CalsaLix.Common.MVVM.Services
{
	/// <summary>
	/// Loads the Windows shell's icon for a file's type. The file need not exist: the shell is
	/// asked by name and attributes alone.
	/// </summary>
	[Export(typeof(IIconLoader))]
	public class IconLoader : IIconLoader
	{
		public BitmapImage LoadIcon(string fileName, IconSize size)
		{
			var info = new SHFILEINFO();
			// The large flag is zero, so any size other than Small gives a large icon.
			uint flags = SHGFI_ICON | SHGFI_USEFILEATTRIBUTES | (size == IconSize.Small ? SHGFI_SMALLICON : SHGFI_LARGEICON);
			if (SHGetFileInfo(fileName, FILE_ATTRIBUTE_NORMAL, ref info, (uint)Marshal.SizeOf(info), flags) == IntPtr.Zero || info.hIcon == IntPtr.Zero)
			{
				return null;
			}

			try
			{
				BitmapSource source = Imaging.CreateBitmapSourceFromHIcon(info.hIcon, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
				var encoder = new PngBitmapEncoder();
				encoder.Frames.Add(BitmapFrame.Create(source));
				// Encoding to PNG and loading with OnLoad detach the bitmap from the icon handle,
				// so the handle can be destroyed below; Freeze lets other threads use the image.
				var stream = new MemoryStream();
				encoder.Save(stream);
				stream.Position = 0;

				var icon = new BitmapImage();
				icon.BeginInit();
				icon.CacheOption = BitmapCacheOption.OnLoad;
				icon.StreamSource = stream;
				icon.EndInit();
				icon.Freeze();
				return icon;
			}
			finally
			{
				// In a finally block, so the handle is released even when the copy throws.
				DestroyIcon(info.hIcon);
			}
		}

		#region Shell

		private const uint SHGFI_ICON = 0x100;
		private const uint SHGFI_LARGEICON = 0x0;
		private const uint SHGFI_SMALLICON = 0x1;
		private const uint SHGFI_USEFILEATTRIBUTES = 0x10;
		private const uint FILE_ATTRIBUTE_NORMAL = 0x80;

		/// <summary>
		/// The fixed-length text fields must match the native layout, since Marshal.SizeOf of this
		/// struct is passed as the buffer size.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
		private struct SHFILEINFO
		{
			public IntPtr hIcon;
			public int iIcon;
			public uint dwAttributes;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
			public string szDisplayName;
			[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
			public string szTypeName;
		}

		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		private static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

		[DllImport("user32.dll")]
		private static extern bool DestroyIcon(IntPtr hIcon);

		#endregion
	}
}
