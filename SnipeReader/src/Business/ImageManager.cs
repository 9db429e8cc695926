/*
 * Decodes package images into frozen WPF bitmaps on first request and caches them by image id.
 * PreStyles for a new package swaps the package used for lookups and empties the cache, and
 * AddImages replaces the whole cache with a supplied set. GetImageSource reads through the cache:
 * on a miss it asks the package for the image, loads its bytes with LoadImage and stores the
 * result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using CalsaLix.Common;
using CalsaLix.Common.MVVM.Services;
using CalsaLix.Common.Model;
using System.Windows.Media.Imaging;
using System.Windows.Media;

namespace SnipeReader.Business
{
		[Export(typeof(IImageManager))]
		[Export(typeof(INewPackageNotify))]
		public class ImageManager: IImageManager, IImageRepository, INewPackageNotify
		{
				public ImageManager()
				{
						_images = new Dictionary<int, ImageSource>();
				}

				#region Imports

				[Import]
				public IPackageManager PackageManager { private get; set; }

				#endregion

				#region INewPackageNotify Members

				/// <summary>
				/// Runs before styles are applied, so later lookups read from the new package and
				/// no image from the previous package stays cached.
				/// </summary>
				public void OnNewPackage_PreStyles(Package package)
				{
						_package = package;
						_images.Clear();
				}

				public void OnNewPackage_PostStyles(Package package)
				{
				}

				#endregion

				#region IImageRepository Members

				public DocImage GetImage(int id)
				{
						throw new NotImplementedException("ImageManager.GetImage");
				}

				public ImageSource GetImageSource(int id)
				{
						ImageSource image;
						// A cache hit returns at once. On a miss, an id the package does not know
						// yields null and is not cached, so it is looked up again on the next
						// call.
						if (!_images.TryGetValue(id, out image))
						{
								DocImage docImage = _package.GetImageById(id);
								if (docImage != null)
								{
										LoadImage(docImage);
										image = docImage.Image;
										_images.Add(id, image);
								}
						}

						return image;
				}

				public void AddImages(IEnumerable<DocImage> images)
				{
						_images.Clear();
						// Dictionary.Add throws on a repeated key, so the supplied images must
						// have distinct ids.
						images.Run(img => _images.Add(img.Id, img.Image));
				}

				public void Clear()
				{
						_images.Clear();
				}

				public void LoadImage(DocImage image)
				{
						using (Stream stream = PackageManager.GetImageStream(image))
						{
								MemoryStream ms = new MemoryStream();
								// The bitmap reads from this in-memory copy, not from the package
								// stream, which the using block disposes.
								stream.CopyTo(ms);
								// Rewound, so the decoder reads the image from its start.
								ms.Position = 0;

								BitmapImage bmp = new BitmapImage();
								bmp.BeginInit();
								bmp.StreamSource = ms;
								bmp.EndInit();
								// Freezing makes the bitmap read-only, so it can be used from
								// threads other than the one that created it.
								bmp.Freeze();

								image.Image = bmp;
						}
				}

				public DocImage TryGetImage(int? id)
				{
						throw new NotImplementedException();
				}

				public void DeleteImage(DocImage image)
				{
						throw new NotImplementedException();
				}

				public int? ImportImage(string sourceFile)
				{
						throw new NotImplementedException();
				}

				#endregion

				private Dictionary<int, ImageSource> _images;
				private Package _package;
		}
}
