using System;

namespace CalsaLix.Common.MVVM.Behaviors
{
	/// <summary>
	/// The gestures that activate the selected list item; they combine.
	/// </summary>
	[Flags]
	public enum ActivateOn
	{
		Enter = 1,
		DoubleClick = 2
	}
}
