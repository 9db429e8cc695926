using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using CalsaLix.Common.Services;

namespace CalsaLix.Common.MVVM.Services
{
	/// <summary>
	/// Finds a view by naming convention: the view model's type name less its "Model" suffix, so
	/// SearchViewModel is shown by SearchView.
	/// </summary>
	[Export(typeof(IMappingService))]
	public class MappingService : IMappingService
	{
		private const string ViewModelSuffix = "Model";

		/// <summary>
		/// The assemblies searched for views; the application sets it at start.
		/// </summary>
		public static Assembly[] ViewAssemblies { get; set; }

		public UserControl CreateView(ViewModelBase viewModel)
		{
			return (UserControl)CreateViewFor(viewModel);
		}

		public Window CreateWindow(ViewModelBase viewModel)
		{
			return (Window)CreateViewFor(viewModel);
		}

		private FrameworkElement CreateViewFor(ViewModelBase viewModel)
		{
			var view = (FrameworkElement)Activator.CreateInstance(FindViewType(viewModel.GetType()));

			// The view and the view model share one new messenger.
			var messenger = new Messenger();
			if (view is IHasPrivateMessenger)
				((IHasPrivateMessenger)view).PrivateMessenger = messenger;
			else if (view is IHasMessenger)
				((IHasMessenger)view).Messenger = messenger;
			viewModel.PrivateMessenger = messenger;

			// As in ControlService, a view model without its imports gets them from the main container,
			// before the view's bindings first read it.
			if (!viewModel.ImportsSatisfied)
				Composition.Compose(viewModel);
			view.DataContext = viewModel;

			return view;
		}

		private static Type FindViewType(Type viewModelType)
		{
			var name = viewModelType.Name;
			if (name.EndsWith(ViewModelSuffix, StringComparison.Ordinal))
				name = name.Substring(0, name.Length - ViewModelSuffix.Length);

			var viewType = (ViewAssemblies ?? new Assembly[0])
				.SelectMany(assembly => assembly.GetTypes())
				.FirstOrDefault(type => type.Name == name && typeof(FrameworkElement).IsAssignableFrom(type) && !type.IsAbstract);

			if (viewType == null)
				throw new ArgumentException("MappingService: could not find view {0} for view model of type {1}".FormatWith(name, viewModelType));

			return viewType;
		}
	}
}
