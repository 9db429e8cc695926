namespace CalsaLix.Common.MVVM.Messages
{
	/// <summary>
	/// Asks the window showing a view model to close with DialogResult.
	/// </summary>
	public class CloseDialogMessage
	{
		public static readonly CloseDialogMessage Success = new CloseDialogMessage(true);

		public CloseDialogMessage(bool? dialogResult)
		{
			DialogResult = dialogResult;
		}

		public bool? DialogResult { get; private set; }
	}
}
