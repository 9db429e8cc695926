/*
 * Code-behind for a custom-chrome dialog whose content comes entirely from its XAML, loaded by
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using SnipeReader.ViewModel;
using CalsaLix.Common.Model;

namespace SnipeReader.View.Dialogs
{
    /// <summary>
    /// Interaction logic for OpenPackageView.xaml
    /// </summary>
    public partial class OpenPackageView : CustomChromeDialog
    {
        public OpenPackageView()
        {
            InitializeComponent();
        }
    }
}
