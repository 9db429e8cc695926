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
        /// The default is BookmarkColor.None, so an indicator draws nothing until a colour is set.
        /// </summary>
        public static readonly DependencyProperty BookmarkColorProperty =
            DependencyProperty.Register("BookmarkColor", typeof(BookmarkColor), typeof(BookmarkIndicatorControl),
                    new UIPropertyMetadata(BookmarkColor.None));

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
