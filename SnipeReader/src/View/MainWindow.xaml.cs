using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Navigation;
using System.Windows.Threading;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Messages;
using CalsaLix.Common.MVVM.Services;
using CalsaLix.Common.Services;
using SnipeReader.Messages;
using SnipeReader.Model;
using SnipeReader.ViewModel;

namespace SnipeReader.View
{
	/// <summary>
	/// Interaction logic for MainWindow.xaml
	/// </summary>
	public partial class MainWindow : Window
	{
		private readonly MainWindowViewModel _viewModel;
		private readonly IMappingService _mappingService;
		private Hyperlink _hoveredLink;

		/// <summary>
		/// Shows the shared MainWindowViewModel, which it takes from the container rather than
		/// composing this window: the view model composes its view states as it is built.
		/// </summary>
		public MainWindow()
		{
			InitializeComponent();

			_mappingService = Composition.GetInstance<IMappingService>();
			_viewModel = (MainWindowViewModel)Composition.GetInstance<ISectionDisplayCommands>();
			DataContext = _viewModel;

			var messenger = new Messenger();
			messenger.Register<ScrollToBlockMessage>(OnScrollToBlock);
			messenger.Register<ResourceDictionary>(OnStylesLoaded);
			messenger.Register<SearchResults>(OnSearchResults);
			messenger.Register<CloseDialogMessage>(OnCloseDialog);
			_viewModel.PrivateMessenger = messenger;

			_viewModel.PropertyChanged += OnViewModelPropertyChanged;
			ShowView(searchResultsHost, _viewModel.SearchResults);
			documentViewer.AddHandler(Hyperlink.RequestNavigateEvent, new RequestNavigateEventHandler(OnRequestNavigate));

			Loaded += (s, e) => messenger.Send("Loaded");
		}

		#region Views of the package

		private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			switch (e.PropertyName)
			{
				case MainWindowViewModel.SearchProperty:
					ShowView(searchHost, _viewModel.Search);
					break;
				case MainWindowViewModel.SearchResultsProperty:
					ShowView(searchResultsHost, _viewModel.SearchResults);
					break;
				case MainWindowViewModel.BookmarksProperty:
					ShowView(bookmarksHost, _viewModel.Bookmarks);
					break;
				case MainWindowViewModel.FilesProperty:
					ShowView(filesHost, _viewModel.Files);
					break;
			}
		}

		/// <summary>
		/// The view is made once the current work is done, so a view model that is composed right
		/// after it is set is not composed by the mapping service as well.
		/// </summary>
		private void ShowView(ContentControl host, ViewModelBase viewModel)
		{
			Dispatcher.BeginInvoke(new Action(() =>
			{
				host.Content = viewModel == null ? null : _mappingService.CreateView(viewModel);
			}));
		}

		#endregion

		#region Messages from the view model

		private void OnScrollToBlock(ScrollToBlockMessage message)
		{
			var section = _viewModel.CurrentSection;
			if (section != null && section.Document != null)
			{
				BringIntoView(section.Document.FindName(message.BlockName) as FrameworkContentElement);
			}
		}

		private void OnStylesLoaded(ResourceDictionary styles)
		{
			// Application resources are searched by the section documents as they are read and
			// as they are shown.
			Application.Current.Resources.MergedDictionaries.Add(styles);
		}

		private void OnSearchResults(SearchResults results)
		{
			BringIntoView(results.Hits.First().StartPointer.Paragraph);
		}

		private void OnCloseDialog(CloseDialogMessage message)
		{
			// The package dialog was cancelled: the program closes.
			Composition.GetInstance<IMessenger>().Send(new InitShutdownMessage());
		}

		private void BringIntoView(FrameworkContentElement element)
		{
			if (element != null)
			{
				// After the document has been laid out in the viewer.
				Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(element.BringIntoView));
			}
		}

		#endregion

		#region Document events

		private void OnRequestNavigate(object sender, RequestNavigateEventArgs e)
		{
			_viewModel.NavigateCommand.Execute(e.Uri);
			e.Handled = true;
		}

		private void OnDocumentMouseMove(object sender, MouseEventArgs e)
		{
			var link = FindAncestor<Hyperlink>(e.OriginalSource as DependencyObject);
			if (link != _hoveredLink)
			{
				_hoveredLink = link;
				_viewModel.PrivateMessenger.Send(new HyperlinkHoverMessage(link == null ? null : link.NavigateUri));
			}
		}

		private void OnDocumentMouseLeave(object sender, MouseEventArgs e)
		{
			if (_hoveredLink != null)
			{
				_hoveredLink = null;
				_viewModel.PrivateMessenger.Send(new HyperlinkHoverMessage(null));
			}
		}

		/// <summary>
		/// Tells the view model which named paragraph a note goes by, since notes are anchored by
		/// paragraph name: the nearest named paragraph the pointer is in, else the first named
		/// top-level paragraph below the pointer (before it), else the last one (after it). A press
		/// off the document's content, such as on the scroll bar, sends nothing.
		/// </summary>
		private void OnDocumentMouseDown(object sender, MouseButtonEventArgs e)
		{
			var document = documentViewer.Document;
			var source = e.OriginalSource as DependencyObject;
			if (document == null || FindAncestor<FlowDocument>(source) != document)
			{
				return;
			}

			var where = MouseDownToBlock.In;
			Block block = FindAncestor<Paragraph>(source, p => !string.IsNullOrEmpty(p.Name));
			if (block == null)
			{
				var named = document.Blocks.OfType<Paragraph>().Where(p => !string.IsNullOrEmpty(p.Name)).ToList();
				double y = e.GetPosition(documentViewer).Y;
				where = MouseDownToBlock.Before;
				block = named.FirstOrDefault(b => b.ContentStart.GetCharacterRect(LogicalDirection.Forward).Top > y);
				if (block == null)
				{
					where = MouseDownToBlock.After;
					block = named.LastOrDefault();
				}
			}
			if (block != null)
			{
				_viewModel.PrivateMessenger.Send(new MouseDownInDocMessage(where, block));
			}
		}

		private static T FindAncestor<T>(DependencyObject element, Func<T, bool> test = null) where T : DependencyObject
		{
			while (element != null)
			{
				var found = element as T;
				if (found != null && (test == null || test(found)))
				{
					return found;
				}
				element = LogicalTreeHelper.GetParent(element);
			}
			return null;
		}

		#endregion
	}
}
