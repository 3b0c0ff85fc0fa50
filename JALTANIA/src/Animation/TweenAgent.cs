/*
 * Tween classes that run a callback after every Update. The plain one passes the elapsed time. The
 * generic one passes its stored value by reference, so the callback can change it. Both start
 * stopped, with duration 1, Once mode and Linear type unless told otherwise.
 */
namespace JALTANIA.Animation
{
	public class TweenAgent : BaseTween
	{
		public TweenAgent() : this(1f, TweenMode.Once, TweenType.Linear, null)
		{}

		public TweenAgent(TweenDelegate tweenDelegate) : this(1f, tweenDelegate)
		{}

		public TweenAgent(float duration, TweenDelegate tweenDelegate) :
			this(duration, TweenMode.Once, TweenType.Linear, tweenDelegate)
		{}

		public TweenAgent(float duration, TweenMode mode, TweenType tweenType, TweenDelegate tweenDelegate)
		{
			this.m_duration 	= duration;
			this.m_mode 		= mode;
			this.m_type 		= tweenType;
			this.m_delegate 	= tweenDelegate;
			// Update has no effect on progress until status is set to Tween.
			this.m_status 		= TweenStatus.Stop;
		}

		public TweenDelegate tweenDelegate
		{
			get { return this.m_delegate; }
			set { this.m_delegate = value; }
		}

		public override void Update(float updateTime)
		{
			// Update time
			base.Update(updateTime);

			// When updating was finished
			if(this.m_delegate != null)
			{
				// Runs even when the base update returned early because the tween is not playing,
				// and receives the raw elapsed time.
				this.m_delegate(updateTime);
			}
		}
		// ==

		private TweenDelegate m_delegate;
	}

	public class TweenAgent<T> : BaseTween
	{
		public TweenAgent() : this(1f, TweenMode.Once, TweenType.Linear, null)
		{}

		public TweenAgent(TweenDelegate<T> tweenDelegate) : this(1f, tweenDelegate)
		{}

		public TweenAgent(float duration, TweenDelegate<T> tweenDelegate) :
			this(duration, TweenMode.Once, TweenType.Linear, tweenDelegate)
		{}

		public TweenAgent(float duration, TweenMode mode, TweenType tweenType, TweenDelegate<T> tweenDelegate)
		{
			this.m_duration = duration;
			this.m_mode 	= mode;
			this.m_type 	= tweenType;
			this.m_genericDelegate = tweenDelegate;
			this.m_status = TweenStatus.Stop;
		}

		public T value
		{
			get { return this.m_value; }
		}

		public TweenDelegate<T> tweenDelegate
		{
			get { return this.m_genericDelegate; }
			set { this.m_genericDelegate = value; }
		}

		public override void Update(float updateTime)
		{
			// Update time
			base.Update(updateTime);

			// When updating was finished
			if(this.m_genericDelegate != null)
			{
				// The callback gets a reference to m_value, so whatever it writes is what value
				// returns afterwards. It also runs while the tween is stopped.
				this.m_genericDelegate(ref this.m_value);
			}
		}
		// ==

		internal T m_value;
		// For generic type value
		internal TweenDelegate<T> m_genericDelegate;
	}
}
