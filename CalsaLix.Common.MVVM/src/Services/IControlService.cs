namespace CalsaLix.Common.MVVM.Services
{
	public interface IControlService
	{
		/// <summary>
		/// A view model type maps to one user control type; a second mapping is refused.
		/// </summary>
		void AddMapping<TViewModel, TView>() where TViewModel : ViewModelBase where TView : UserControlWithMessenger;

		UserControlWithMessenger GetView(ViewModelBase viewModel);
	}
}
