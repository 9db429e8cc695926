using System.ComponentModel.Composition;
using CalsaLix.Common.MVVM.Messages;
using CalsaLix.Common.Services;

namespace CalsaLix.Common.MVVM
{
	/// <summary>
	/// Base for view models: change notification, the private messenger shared with the view, and
	/// whether MEF has filled the imports yet.
	/// </summary>
	public abstract class ViewModelBase : PropertyStore, IPartImportsSatisfiedNotification
	{
		public const string PrivateMessengerProperty = "PrivateMessenger";
		public const string ImportsSatisfiedProperty = "ImportsSatisfied";

		/// <summary>
		/// The messenger shared with the view; OnSetMessenger runs on every assignment.
		/// </summary>
		public IMessenger PrivateMessenger
		{
			get { return GetValue<IMessenger>(PrivateMessengerProperty); }
			set
			{
				SetValue(PrivateMessengerProperty, value);
				OnSetMessenger();
			}
		}

		public bool ImportsSatisfied
		{
			get { return GetValue<bool>(ImportsSatisfiedProperty); }
			private set { SetValue(ImportsSatisfiedProperty, value); }
		}

		public void OnImportsSatisfied()
		{
			ImportsSatisfied = true;
			HandleImportsSatisfied();
		}

		protected virtual void OnSetMessenger()
		{
		}

		protected virtual void HandleImportsSatisfied()
		{
		}

		/// <summary>
		/// Asks the view that shows this view model as a dialog to close with the given result.
		/// </summary>
		protected void CloseDialog(bool result)
		{
			PrivateMessenger.Send(new CloseDialogMessage(result));
		}
	}
}
