/*
 * Exposes commands, named for opening a bookmark, opening a section and scrolling to search
 * results.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using SnipeReader.Model;
using SnipeReader.View;
using SnipeReader.View.Behaviors;
using SnipeReader.Business;
using System.ComponentModel.Composition;
using SnipeReader.Messages;
using CalsaLix.Common.Services;


namespace SnipeReader.ViewModel
{
    public interface ISectionDisplayCommands
    {
        ICommand OpenBookmarkCommand { get; }

        ICommand OpenSectionCommand { get; }

        ICommand ScrollToSerachResultsCommand { get; }
    }
}
