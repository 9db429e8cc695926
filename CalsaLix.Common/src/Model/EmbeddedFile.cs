/*
 * Describes a file carried inside a package by id, name, source and an optional icon image. Each
 * value is kept in the inherited property store, so a changed value raises PropertyChanged.
 */
using System.Windows.Media.Imaging;

namespace CalsaLix.Common.Model
{
    public class EmbeddedFile : PropertyStore, IHasId
    {
        public const string IdProperty = "Id";
        public const string NameProperty = "Name";
        public const string SourceProperty = "Source";
        public const string IconProperty = "Icon";

        /// <summary>
        /// Leaves every value unset, so Id reads 0 and Name, Source and Icon read null until they
        /// are assigned.
        /// </summary>
        public EmbeddedFile()
        {

        }

        public EmbeddedFile(int id, string name, string source)
        {
            Id = id;
            Name = name;
            Source = source;
        }

        public int Id
        {
            get { return GetValue<int>(IdProperty); }
            set { SetValue(IdProperty, value); }
        }

        public string Name
        {
            get { return GetValue<string>(NameProperty); }
            set { SetValue(NameProperty, value); }
        }

        public string Source
        {
            get { return GetValue<string>(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        /// <summary>
        /// Neither constructor sets this, so it stays null unless assigned.
        /// </summary>
        public BitmapImage Icon
        {
            get { return GetValue<BitmapImage>(IconProperty); }
            set { SetValue(IconProperty, value); }
        }
    }
}
