/*
 * Declares what the main window view model offers: entering a named view state or leaving the
 * current one, the current section, and a private messenger.
 */
using System.Windows.Threading;
using SnipeReader.Model;
using SnipeReader.View;
using SnipeReader.Messages;
using CalsaLix.Common.Services;

namespace SnipeReader.ViewModel
{
    public interface IMainWindowViewModel
    {
        void SetViewState(string newState);

        void ExitViewState();

        ReaderSection CurrentSection { get; }

        IMessenger PrivateMessenger { get; }
    }
}
