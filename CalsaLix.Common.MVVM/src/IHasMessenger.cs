using CalsaLix.Common.Services;

namespace CalsaLix.Common.MVVM
{
	/// <summary>
	/// A view that is handed the messenger it shares with its view model.
	/// </summary>
	public interface IHasMessenger
	{
		IMessenger Messenger { get; set; }
	}

	/// <summary>
	/// A view that only registers on the messenger it shares with its view model.
	/// </summary>
	public interface IHasPrivateMessenger
	{
		IMessenger PrivateMessenger { set; }
	}

	/// <summary>
	/// A command that keeps the result of its last execution.
	/// </summary>
	public interface IHasResult
	{
		object Result { get; }
	}
}
