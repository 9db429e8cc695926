using System.ComponentModel.Composition;

namespace CalsaLix.Common.MVVM.Services
{
	/// <summary>
	/// One shared part for both contracts, so what the handler is given is what the service gives.
	/// </summary>
	[Export(typeof(ICommandLineHandler))]
	[Export(typeof(ICommandLineService))]
	public class CommandLineService : ICommandLineHandler, ICommandLineService
	{
		private string[] _args = new string[0];

		public void SetCommandLineArgs(string[] args)
		{
			_args = args ?? new string[0];
		}

		public bool HasCommandLineArgs
		{
			get { return _args.Length > 0; }
		}

		public string[] GetCommandLineArgs()
		{
			return _args;
		}
	}
}
