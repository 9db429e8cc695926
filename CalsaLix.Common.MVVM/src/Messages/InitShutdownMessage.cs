/*
 * Message for the start of a shutdown, carrying a CancelShutdown flag that is false by default.
 */
namespace CalsaLix.Common.MVVM.Messages
{
	public class InitShutdownMessage
	{
		public bool CancelShutdown { get; set; }

		public InitShutdownMessage()
		{
			CancelShutdown = false;
		}
	}
}
