namespace SnipeReader.Messages
{
	/// <summary>
	/// a message that tells the search bar to receive focus
	/// </summary>
	public class FocusSearchBarMessage
	{
		public FocusSearchBarMessage()
		{
		}
	}
}
