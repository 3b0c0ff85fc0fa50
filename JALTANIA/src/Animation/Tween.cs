/*
 * Eases a value from start to end at a progress of 0 to 1 by a TweenType, through the native
 * jaltaniaAnim_Tween; DoMassTween eases a whole array at one progress.
 */
using JALTANIA.Lib;

namespace JALTANIA.Animation
{
	public static class Tween
	{
		public static float DoTween(float start, float end, float time, TweenType type = TweenType.Linear)
		{
			return JALTANIALib.jaltaniaAnim_Tween(start, end, time, type);
		}

		public static unsafe void DoMassTween(float* start, float* end, float time, TweenType type, int dCount, float* result)
		{
			JALTANIALib.jaltaniaAnim_Tween_Mass2(start, end, time, type, dCount, result);
		}
	}
}
