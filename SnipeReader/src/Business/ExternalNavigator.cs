/*
 * Opens links and embedded files with the program the system associates with them, first
 * extracting embedded files to disk through the file manager.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using CalsaLix.Common.Model;

namespace SnipeReader.Business
{
	[Export(typeof(IExternalNavigator))]
	public class ExternalNavigator : IExternalNavigator
	{
		[Import]
		public IFileManager FileManager { private get; set; }

		public void OpenExternalHyperlink(Uri uri)
		{
			// Shell execution picks the registered handler instead of running the path as a
			// program.
			Process.Start(new ProcessStartInfo(uri.ToString()) { UseShellExecute = true });
		}

		public void OpenEmbeddedFile(EmbeddedFile file)
		{
			var localPath = FileManager.ExtractFile(file);
			Process.Start(new ProcessStartInfo(localPath) { UseShellExecute = true });
		}
	}
}
