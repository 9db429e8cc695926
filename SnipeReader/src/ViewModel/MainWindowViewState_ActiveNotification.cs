/*
 * View state named "ActiveNotification" that enables bookmarking, note adding and navigation while
 * showing a notification, and whose exit hands straight back to the view model's ExitViewState.
 */
namespace SnipeReader.ViewModel
{
    public class MainWindowViewState_ActiveNotification : MainWindowViewStateBase
    {
        public MainWindowViewState_ActiveNotification(IMainWindowViewModel viewModel)
            : base(viewModel, "ActiveNotification")
        {
            CanBookmark = true;
            CanAddNote = true;
            CanNavigate = true;
            DisplayNotification = true;
        }

        public override void ExitViewState()
        {
            _viewModel.ExitViewState();
        }
    }
}
