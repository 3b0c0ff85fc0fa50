/*
 * Holds a snapshot of tween parameters that is compared field by field. BaseTween fills and reads
 * only duration, progress, direction, mode and type.
 */
using System;

namespace JALTANIA.Animation
{
	[Serializable()]
	public struct TweenSetting
	{
		public float duration;
		public float progress;
		public TweenDirection direction;
		public TweenMode mode;
		public TweenType type;

		public bool safeTween;
		public bool continueProgressMode;
		//  ==

		public static bool operator !=(TweenSetting a, TweenSetting b)
		{
			// True when any of the seven fields differs; the floats are compared exactly.
			return a.duration != b.duration
				|| a.progress != b.progress
				|| a.direction != b.direction
				|| a.mode != b.mode
				|| a.type != b.type
				|| a.safeTween != b.safeTween
				|| a.continueProgressMode != b.continueProgressMode;
		}

		public static bool operator ==(TweenSetting a, TweenSetting b)
		{
			return a.duration == b.duration
				&& a.progress == b.progress
				&& a.direction == b.direction
				&& a.mode == b.mode
				&& a.type == b.type
				&& a.safeTween == b.safeTween
				&& a.continueProgressMode == b.continueProgressMode;
		}

		public override bool Equals(object obj)
		{
			// Only a boxed TweenSetting can be equal; any other type gives false.
			return obj is TweenSetting && ((TweenSetting)obj) == this;
		}

		public override int GetHashCode()
		{
			// Sums the field hashes and shifts the sum left by 7, and overflow wraps unless
			// overflow checking is on. Equal settings get equal hashes, because every field hashed
			// is one that == compares.
			int result = 0;

			result += this.duration.GetHashCode();
			result += this.progress.GetHashCode();
			result += this.direction.GetHashCode();
			result += this.mode.GetHashCode();
			result += this.mode.GetHashCode();
			result += this.safeTween.GetHashCode();
			result = (result + this.continueProgressMode.GetHashCode()) << 7;

			return result;
		}
	}
}
