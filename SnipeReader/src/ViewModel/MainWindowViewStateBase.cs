/*
 * Base for main window view states. It exposes on/off switches, a notification message and type,
 * and a document cursor for binding, and each raises a property change when its value changes.
 * Switches live in a dictionary keyed by their property name, and a switch never set reads as
 * enabled. Derived states get the view model reference and override the enter, exit and mouse-down
 * hooks.
 */
using System.Collections.Generic;
using System.Windows.Input;
using CalsaLix.Common;
using CalsaLix.Common.MVVM;
using CalsaLix.Common.Services;
using SnipeReader.View;
using SnipeReader.Model;
using SnipeReader.Messages;

namespace SnipeReader.ViewModel
{
	// This is the base class for a view state
	// It connects the view state to view model
	public abstract class MainWindowViewStateBase : ViewModelBase
	{
		/// <summary>
		/// Keys are the switch property names, which SetSwitch also uses as the change notification
		/// name.
		/// </summary>
		Dictionary<string, bool> _switchTable;
		protected readonly IMainWindowViewModel _viewModel;
		string _notificationMessage;
		NotificationType _notificationType;
		Cursor _documentCursor;
        public MainWindowViewStateBase(IMainWindowViewModel viewModel, string name)
		{
			_viewModel = viewModel;
			_switchTable = new Dictionary<string, bool>();
			Name = name;
			// These three start off; the Can switches have no entry and so read as enabled.
			DisplayNotification = false;
			ShowSearch = false;
			ShowSearchResults = false;
		}
		protected void SetSwitch(string command, bool isEnabled)
		{
			// Notifies only on a real change, except that the first set of an absent key always
			// records and notifies, even when the value equals the implied true.
			if(!_switchTable.ContainsKey(command) || _switchTable[command] != isEnabled)
			{
				_switchTable[command] = isEnabled;
				this.RaisePropertyChanged(command);
			}
		}

		public string Name { get; private set; }

		protected bool IsSwitchEnabled(string command)
		{
			bool isEnabled;
			if(_switchTable.TryGetValue(command, out isEnabled))
			{
				return isEnabled;
			}
			// assume the switch is enabled unless told otherwise
			return true;
		}
        public bool CanNavigate
        {
            get { return IsSwitchEnabled("CanNavigate"); }
            set { SetSwitch("CanNavigate", value); }
        }

		public bool CanAddNote
		{
			get { return IsSwitchEnabled("CanAddNote"); }
			set { SetSwitch("CanAddNote", value); }
		}

		public bool CanBookmark
		{
			get { return IsSwitchEnabled("CanBookmark"); }
			set { SetSwitch("CanBookmark", value); }
		}

		public bool DisplayNotification
		{
			get { return IsSwitchEnabled("DisplayNotification"); }
			set { SetSwitch("DisplayNotification", value); }
		}

		public bool ShowSearch
		{
			get { return IsSwitchEnabled("ShowSearch"); }
			set { SetSwitch("ShowSearch", value); }
		}
		public bool ShowSearchResults
		{
			get { return IsSwitchEnabled("ShowSearchResults"); }
			set { SetSwitch("ShowSearchResults", value); }
		}

		public string NotificationMessage
		{
			get { return _notificationMessage; }
			set
			{
				if(_notificationMessage != value)
				{
					_notificationMessage = value;
					this.RaisePropertyChanged(nameof(NotificationMessage));
				}
			}
		}

		public NotificationType NotificationType
		{
			get { return _notificationType; }
			set
			{
				if(_notificationType != value)
				{
					_notificationType = value;
					this.RaisePropertyChanged(nameof(NotificationType));
				}
			}
		}

		public Cursor DocumentCursor
		{
			get { return _documentCursor; }
			set
			{
				if(this._documentCursor != value)
				{
					_documentCursor = value;
					this.RaisePropertyChanged(nameof(DocumentCursor));
				}
			}
		}

		/// <summary>
		/// Hides and clears the notification and resets its type to Message.
		/// </summary>
		public virtual void ExitViewState()
		{
			DisplayNotification = false;
			this.NotificationMessage = null;
			this.NotificationType = NotificationType.Message;
		}

		/// <summary>
		/// Empty hooks; derived states override the ones they need.
		/// </summary>
		public virtual void OnMouseDownInDocument(MouseDownInDocMessage message)
		{
		}

		public virtual void OnEnterViewState()
		{
		}
	}
}
