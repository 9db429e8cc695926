/*
 * Image model with an id, a name and a source string as plain auto-properties. Only the loaded
 * BitmapImage is held in the PropertyStore, under ImageProperty.
 */
using System.Windows.Media.Imaging;

namespace CalsaLix.Common.Model
{
    public class DocImage : PropertyStore, IHasId
    {
        public const string ImageProperty = "Image";

        public DocImage() { }

        public DocImage(int id, string name, string source)
        {
            Id = id;
            Name = name;
            Source = source;
        }

        // IHasId
        public int Id
        { get; set; }

        public string Name
        { get; set; }

        public string Source
        { get; set; }

        /// <summary>
        /// Set separately from the constructor; no code here loads Source into the image.
        /// </summary>
        public BitmapImage Image
        {
            get { return GetValue<BitmapImage>(ImageProperty); }
            set { SetValue(ImageProperty, value); }
        }

        public override string ToString()
        {
            return string.Format("Image {0}: {1}", Id, Name);
        }
    }
}
