namespace CalsaLix.Common.MVVM.Services
{
	/// <summary>
	/// Takes the program's command-line arguments at start.
	/// </summary>
	public interface ICommandLineHandler
	{
		void SetCommandLineArgs(string[] args);
	}
}
