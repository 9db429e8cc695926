using System.Windows;
using System.Windows.Controls;
using SnipeReader.Model;

namespace SnipeReader.View
{
    /// <summary>
    /// Interaction logic for BookmarkIndicatorControl.xaml
    /// </summary>
    public partial class BookmarkIndicatorControl : UserControl
    {
        /// <summary>
        /// The default is null, so reading BookmarkColor before it is set returns null and the cast
        /// to BookmarkColor holds only if that type accepts null.
        /// </summary>
        public static readonly DependencyProperty BookmarkColorProperty =
            DependencyProperty.Register("BookmarkColor", typeof(BookmarkColor), typeof(BookmarkIndicatorControl),
                    new UIPropertyMetadata(null));

        public BookmarkIndicatorControl()
        {
            InitializeComponent();
        }

        public BookmarkColor BookmarkColor
        {
            get
            {
                // The cast throws if a value of another type was stored through SetValue directly.
                return (BookmarkColor)this.GetValue(BookmarkColorProperty);
            }
            set
            {
                this.SetValue(BookmarkColorProperty, value);
            }
        }
    }
}
