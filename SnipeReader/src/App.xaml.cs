/*
 * Starts the application by building a MEF container from three assemblies, composing the App
 * object itself, and handing any command-line arguments to the exported command-line handler.
 * Composing the App fills its imports. OnImportsSatisfied then registers the shutdown message
 * handler, sets the exception reporting values and hooks the dispatcher exception event. The App
 * in turn exports the main window's dispatcher under the contract name MainDispatcher.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Reflection;
using System.Windows;
using System.Windows.Threading;
using CalsaLix.Common;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Messages;
using CalsaLix.Common.MVVM.Services;
using CalsaLix.Common.Services;
using SnipeReader.Messages;

namespace SnipeReader
{
	/// <summary>
	/// Interaction logic for App.xaml
	/// </summary>
	[PartNotDiscoverable]
	public partial class App : Application, IPartImportsSatisfiedNotification
	{
		#region Variables
		private const string ErrorReportServer = "http://errors.example/create_error_report";
		private static readonly Guid ProductGuid = new Guid("00000000-0000-0000-0000-000000000000");
		#endregion

		protected override void OnStartup(StartupEventArgs e)
		{
			base.OnStartup(e);
			// The catalog spans the app assembly, the assembly defining ViewModelBase and the one
			// defining FileSystem, so parts from all three can satisfy each other's imports.
			var assemblies = new AssemblyCatalog(typeof(App).Assembly) as ComposablePartCatalog;
			var viewModelCatalog = new AssemblyCatalog(typeof(ViewModelBase).Assembly) as ComposablePartCatalog;
			var fileSystemCatalog = new AssemblyCatalog(typeof(FileSystem).Assembly) as ComposablePartCatalog;
			AggregateCatalog catalogs = new AggregateCatalog(assemblies, viewModelCatalog, fileSystemCatalog);

			// The container is stored in the shared Composition.Container before composing,
			// because the command-line lookup below reads it from there.
			Composition.Container = new CompositionContainer(catalogs);

			// Fills the imports of this existing App instance. MEF then calls OnImportsSatisfied,
			// so the handlers are wired before the command line is processed.
			Composition.Container.ComposeParts(this);

			// Register the assembly containing views for automatic view model resolution
			MappingService.ViewAssemblies = new Assembly[] { typeof(App).Assembly };

			// This calls the command line parser
			if(e.Args.SafeAny())
			{
				// Resolved only when at least one argument was passed.
				var commandLineService = Composition.Container.GetExportedValue<ICommandLineHandler>();
				commandLineService.SetCommandLineArgs(e.Args);
			}
		}

		#region Imports
		[Import]
		public IUnhandledExceptionService UnhandledExceptionService { get; set; }
		[Import]
		public IMessenger BroadcastMessenger { private get; set; }
		#endregion

		/// <summary>
		/// The getter runs each time the export is pulled, so MainWindow must already be set when
		/// something requests it.
		/// </summary>
		[Export("MainDispatcher")]
		public Dispatcher MainDispatcher => this.MainWindow.Dispatcher;

		private void HandleExitApplicationMessage(InitShutdownMessage msg)
		{
			this.Shutdown();
		}

		public void OnImportsSatisfied()
		{
			// Runs after ComposeParts has set both imports, so the messenger and exception service
			// are available here.
			BroadcastMessenger.Register<InitShutdownMessage>(this.HandleExitApplicationMessage);
			UnhandledExceptionService.ProductGuid = ProductGuid;
			UnhandledExceptionService.ErrorServer = ErrorReportServer;
			DispatcherUnhandledException += App_DispatcherUnhandledException;
		}

		private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			// Marking the exception handled keeps WPF from ending the process; the exception goes
			// to the service instead, with the sender's text as its source.
			e.Handled = true;
			UnhandledExceptionService.HandleException(sender.ToString(), e.Exception);
		}
	}
}
