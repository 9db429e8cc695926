/*
 * Easing function that returns normalized time unchanged, so animations using it progress at
 * constant speed.
 */
using System.Windows;
using System.Windows.Media.Animation;

namespace CalsaLix.Common.MVVM.Animation
{
	public class LinearEase : EasingFunctionBase
	{
		protected override double EaseInCore(double normalizedTime)
		{
			return normalizedTime;
		}

		protected override Freezable CreateInstanceCore()
		{
			return new LinearEase();
		}
	}
}
