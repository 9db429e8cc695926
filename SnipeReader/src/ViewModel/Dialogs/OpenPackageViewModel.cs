/*
 * Dialog view model for choosing a package to open. LoadPackages lists the known packages, and the
 * user either picks one into PackageToOpen or browses for a file. Both the open command and a
 * successful browse close the dialog with true once a package is chosen.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Input;
using CalsaLix.Common.Model;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.MVVM.Services;
using SnipeReader.Business;

namespace SnipeReader.ViewModel.Dialogs
{
		public class OpenPackageViewModel: ViewModelBase
		{
				public ObservableCollection<PackageSummary> Packages { get; private set; }

				public PackageSummary PackageToOpen { get; set; }

				public OpenPackageViewModel()
				{
						Packages = new ObservableCollection<PackageSummary>();
						OpenPackageCommand = new BasicCommand("OpenPackage", OnOpenPackage, CanOpenPackage);
						BrowseCommand = new BasicCommand("Browse", OnBrowse);
				}

				#region Imports

				[Import]
				public IPackageManager PackageManager { private get; set; }

				[Import]
				public IDialogService DialogService { private get; set; }

				#endregion

				public ICommand OpenPackageCommand { get; private set; }

				public ICommand BrowseCommand { get; private set; }

				public string ErrorMessage { get; set; }

				public void LoadPackages()
				{
						// Appends to Packages without clearing it first. PackageManager must be
						// imported before this call.
						IEnumerable<PackageSummary> packages = PackageManager.GetPackages();
						foreach (PackageSummary package in packages)
						{
								Packages.Add(package);
						}
				}

				private void OnOpenPackage()
				{
						CloseDialog(true);
				}

				private bool CanOpenPackage()
				{
						// Keeps the open command disabled until a package is selected.
						return PackageToOpen != null;
				}

				private void OnBrowse()
				{
						string fileName = DialogService.ShowOpenFileDialog("Select Package to Open", "CalsaLixRPG Packages (*.shp)|*.shp");
						// With no file name, or no summary for the chosen file, the dialog stays
						// open and PackageToOpen is unchanged.
						if (fileName != null)
						{
								PackageSummary summary = PackageManager.GetPackageSummary(fileName);
								if (summary != null)
								{
										PackageToOpen = summary;
										CloseDialog(true);
								}
						}
				}
		}
}
