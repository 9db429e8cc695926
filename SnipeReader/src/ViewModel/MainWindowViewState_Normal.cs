/*
 * Default view state named Normal, which keeps every base switch and hook unchanged.
 */
namespace SnipeReader.ViewModel
{
	public class MainWindowViewState_Normal : MainWindowViewStateBase
	{
        public MainWindowViewState_Normal(IMainWindowViewModel viewModel)
            : base(viewModel, "Normal")
		{
        }
	}
}
