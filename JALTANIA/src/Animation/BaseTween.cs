/*
 * Advances a normalized progress value on each Update call and applies the once, loop or ping-pong
 * rule when it leaves the 0 to 1 range. It then runs the matching callback. Callers set status to
 * Tween and feed elapsed time to Update, and subclasses call base.Update before reading the result.
 */
using System;
using JALTANIA.Math;

namespace JALTANIA.Animation
{
	public abstract class BaseTween
	{

		public TweenStatus status
		{
			get { return this.m_status; }
			set { this.m_status = value; }
		}

		public TweenType type
		{
			get { return this.m_type; }
			set { this.m_type = value; }
		}

		public TweenMode mode
		{
			get { return this.m_mode; }
			set { this.m_mode = value; }
		}

		public float duration
		{
			get { return this.m_duration; }
			set { this.m_duration = value; }
		}

		public float progress
		{
			get { return this.m_time; }
			set
			{
				// Values are clamped to the range -1 to 1, not 0 to 1.
				if(value > 1)
				{
					// Clamp
					this.m_time = 1;
				}
				else if(value < -1)
				{
					// Clamp
					this.m_time = -1;
				}
				else
				{
					this.m_time = value;
				}
			}
		}

		public TweenDirection direction
		{
			get { return this.m_dir; }
			set
			{
				// Value is forward
				if(value >= 0)
				{
					// Compares the enum value with zero: any non-negative value is stored as
					// Forward and any negative one as Reverse.
					this.m_dir = TweenDirection.Forward;
				}// Backward
				else if(value <= 0)
				{
					this.m_dir = TweenDirection.Reverse;
				}
				else // Pingpong?
				{
					this.m_dir = value;
				}
			}
		}
		//  ==

		public virtual Action OnLoop
		{
			get { return this.m_OnLoop; }
			set { this.m_OnLoop = value; }
		}

		public virtual Action OnOnce
		{
			get { return this.m_OnOnce; }
			set { this.m_OnOnce = value; }
		}

		public virtual Action OnPingPong
		{
			get { return this.m_OnPingPong; }
			set { this.m_OnPingPong = value; }
		}
		//  ==

		public virtual TweenSetting tweenSetting
		{
			get
			{
				return new TweenSetting()
				{
					direction 	= this.m_dir,
					duration 	= this.m_duration,
					mode 		= this.m_mode,
					progress 	= this.m_time,
					type 		= this.m_type
				};
			}
			set
			{
				// Direction and progress go through their property setters, so clamping and
				// direction mapping apply. safeTween and continueProgressMode are not used.
				TweenSetting ts = value;
				this.direction 	= ts.direction;
				this.m_duration = ts.duration;
				this.m_mode 	= ts.mode;
				this.progress 	= ts.progress;
				this.m_type 	= ts.type;
			}
		}

		public virtual void Update(float updateTime)
		{
			// Returns early unless the tween is playing, which also keeps a zero duration out of
			// the division.
			if(this.m_status != TweenStatus.Tween || this.m_duration == 0)
			{
				return;
			}

			// Progress moves by elapsed time over duration, times the integer value of the
			// direction. Example: with duration 2 and a direction value of 1, an update of 0.5
			// adds 0.25.
			this.m_time += (updateTime  / this.m_duration) * ((int)this.m_dir);
			switch(m_mode)
			{
				case TweenMode.PingPong:
					// Past either end, progress is clamped back into range and the direction flips
					// before the callback runs, so the callback sees the new direction.
					if(this.m_time > 1 || this.m_time < 0)
					{
						// Cycle end
						this.m_time = UMath.Clamp01(this.m_time);

						//Pingpong, when progress reach all backward/forward, changing to forward/backward
						if(this.m_dir == TweenDirection.Forward)
						{
							this.m_dir = TweenDirection.Reverse;
						}
						else
						{
							this.m_dir = TweenDirection.Forward;
						}

						// Invoke if has
						if(this.m_OnPingPong != null)
						{
							this.m_OnPingPong();
						}
					}
					break;
				case TweenMode.Loop:
					// Progress restarts at its start (0 forward, 1 reverse) and the overshoot is
					// dropped; the direction stays the same.
					if(this.m_time > 1 || this.m_time < 0)
					{
						// Cycle end
						this.m_time = this.m_dir == TweenDirection.Reverse ? 1 : 0;
						// Invoke if has
						if(this.m_OnLoop != null)
						{
							this.m_OnLoop();
						}
					}
					break;
				case TweenMode.Once:
					// Progress is clamped and status becomes Stop, so later Updates do nothing
					// until status is set to Tween again. OnOnce runs after that.
					if(this.m_time > 1 || this.m_time < 0)
					{
						// Cycle end
						this.m_time = UMath.Clamp01(this.m_time);
						// Stop
						this.m_status = TweenStatus.Stop;
						// Invoke if has
						if(this.m_OnOnce != null)
						{
							this.m_OnOnce();
						}
					}
					break;
			}
		}
		//  ==

		// Trigger
		internal TweenDirection m_dir = TweenDirection.Forward;
		internal float m_time;
		internal TweenType m_type;

		// Must be set to variable we can change it later
		internal float m_duration 		= 1f;
		/// <summary>
		/// Defaults are a duration of 1, Once mode and a stopped status.
		/// </summary>
		internal TweenMode m_mode 		= TweenMode.Once;
		internal TweenStatus m_status 	= TweenStatus.Stop;
		//  ==

		// each delegate will invoked when a cycle is over, it's same as
		// OnCompleted but with loop/pingpong facility
		internal Action m_OnLoop;
		internal Action m_OnPingPong;
		internal Action m_OnOnce;
		//  ==
	}
}
