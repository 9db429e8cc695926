/*
 * Shows a view model in a modal window and returns whether it closed with a true result, and wraps
 * the standard open, save and folder dialogs and the message box. A window type registered through
 * AddMapping is built directly and shares a new messenger with the view model; any other view
 * model goes to the imported MappingService, which finds its window by naming convention.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using Microsoft.Win32;
using CalsaLix.Common.Services;

namespace CalsaLix.Common.MVVM.Services
{
	/// <summary>
	/// Shows view models as modal windows owned by the main window, and the common file dialogs.
	/// </summary>
	[Export(typeof(IDialogService))]
	public class DialogService : IDialogService
	{
		public DialogService()
		{
			_registry = new Dictionary<Type, Type>();
		}

		[Import]
		public IMappingService MappingService { private get; set; }

		/// <summary>
		/// Each view model type can be registered once; a second call for the same type throws
		/// rather than replacing the first window type.
		/// </summary>
		public void AddMapping<TViewModel, TView>() where TViewModel : ViewModelBase where TView : WindowWithMessenger
		{
			if (_registry.ContainsKey(typeof(TViewModel)))
			{
				throw new InvalidOperationException("DialogService: View model type {0} already has a mapping to {1}".FormatWith(typeof(TViewModel).Name, typeof(TView).Name));
			}

			_registry.Add(typeof(TViewModel), typeof(TView));
		}

		/// <summary>
		/// True only when the window closed with a true DialogResult.
		/// </summary>
		public bool ShowDialog(ViewModelBase viewModel)
		{
			Window window;
			Type windowType;

			if (_registry.TryGetValue(viewModel.GetType(), out windowType))
			{
				// As ControlService does: one new messenger for the window and the view model.
				Messenger messenger = new Messenger();
				WindowWithMessenger dialog = (WindowWithMessenger)Activator.CreateInstance(windowType);
				dialog.Messenger = messenger;
				viewModel.PrivateMessenger = messenger;
				dialog.DataContext = viewModel;

				// The view model is composed here only if MEF has not filled its imports yet, so
				// an earlier composition is not repeated.
				if (!viewModel.ImportsSatisfied)
				{
					Composition.Compose(viewModel);
				}
				window = dialog;
			}
			else
			{
				window = MappingService.CreateWindow(viewModel);
			}

			// A window cannot own itself, so a main window shown as a dialog gets no owner; with
			// no running application there is none either.
			if (Application.Current != null && Application.Current.MainWindow != window)
			{
				window.Owner = Application.Current.MainWindow;
			}

			// ShowDialog gives a nullable result, so a false or unset DialogResult both count as
			// false.
			return window.ShowDialog() == true;
		}

		public string ShowOpenFileDialog(string title, string filter)
		{
			var dialog = new OpenFileDialog { Title = title, Filter = filter };
			// A cancelled dialog returns null rather than an empty path.
			return dialog.ShowDialog() == true ? dialog.FileName : null;
		}

		public string ShowSaveFileDialog(string title, string filter, string fileName)
		{
			var dialog = new SaveFileDialog { Title = title, Filter = filter, FileName = fileName };
			return dialog.ShowDialog() == true ? dialog.FileName : null;
		}

		public string ShowFolderBrowserDialog(string title, string selectedPath)
		{
			var dialog = new OpenFolderDialog { Title = title, InitialDirectory = selectedPath };
			return dialog.ShowDialog() == true ? dialog.FolderName : null;
		}

		public MessageBoxResult ShowMessageBox(string message, string caption, MessageBoxButton buttons, MessageBoxImage image, MessageBoxResult defaultResult)
		{
			return MessageBox.Show(message, caption, buttons, image, defaultResult);
		}

		private Dictionary<Type, Type> _registry;
	}
}
