namespace CalsaLix.Common.MVVM.Services
{
	/// <summary>
	/// Gives the arguments that the ICommandLineHandler took.
	/// </summary>
	public interface ICommandLineService
	{
		bool HasCommandLineArgs { get; }

		string[] GetCommandLineArgs();
	}
}
