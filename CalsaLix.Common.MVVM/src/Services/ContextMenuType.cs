namespace CalsaLix.Common.MVVM.Services
{
	/// <summary>
	/// Which context menu a document shows.
	/// </summary>
	public enum ContextMenuType
	{
		Default
	}
}
