/*
 * Lists a package's embedded files for browsing, filtered by a search string, sorted by name and
 * opened through an external navigator. The base class is given package.Files, and FilterItem
 * decides which files stay visible. OpenFileCommand passes the chosen file to ExternalNavigator,
 * which MEF sets after construction, so opening works only on a composed instance.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows.Input;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.Model;
using SnipeReader.Business;

namespace SnipeReader.ViewModel
{
    public class FileBrowserViewModel : FilteredViewModelBase<EmbeddedFile>
    {
        Package _package;

        [Import]
        public IExternalNavigator ExternalNavigator
        { private get; set; }
        
        public FileBrowserViewModel(Package package)
        {
            _package = package;

            SetFilteredSource(package.Files);

            FilteredItems.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

            OpenFileCommand = new BasicCommand<EmbeddedFile>("Open File", OnOpenFile, CanOpenFile);
        }

        public ICommand OpenFileCommand
        { get; private set; }

        protected override bool FilterItem(EmbeddedFile item, string filterString)
        {
            if (string.IsNullOrWhiteSpace(filterString))
            {
                return true;
            }

            var name = ProcessStringForFiltering(item.Name);

            // string.Contains is ordinal and case-sensitive, so filterString matches only when it
            // is in the same processed form as the name.
            return name.Contains(filterString);
        }

        private void OnOpenFile(EmbeddedFile file)
        {
            ExternalNavigator.OpenEmbeddedFile(file);
        }

        /// <summary>
        /// A null parameter, such as when no file is selected, disables the command.
        /// </summary>
        private bool CanOpenFile(EmbeddedFile file)
        {
            return file != null;
        }
    }
}
