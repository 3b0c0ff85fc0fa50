/*
 * Wraps TweenAgent<T> with playback control. Start and StartReverse reset progress and direction
 * unless the tween is resuming from Pause or continueProgressMode is on. Pause only changes
 * status, while Stop also clears progress and direction. Both Update overloads advance the base
 * tween only while status is Tween. Start, StartReverse and Stop each push the current value
 * through the generic delegate at once, when one is set.
 */
using JALTANIA;
using JALTANIA.Animation;

namespace JALTANIA.Animation {
  /// <summary>
  /// 表示可动作的tween对象
  /// </summary>
  /// <typeparam name="T">动作的类型</typeparam>
  public class Tweener<T>: TweenAgent<T>, ITweener {
    /// <summary>
    /// When true, Start and StartReverse ignore calls that arrive while the tween is already
    /// running, instead of restarting it.
    /// </summary>
    private bool m_safeTween           = false;
    /// <summary>
    /// When true, starting and stopping keep the current progress and direction instead of
    /// resetting them.
    /// </summary>
    private bool m_continueProgressMode = false;
    /// <summary>安全的tween模式</summary>
    public bool safeTween {
      get => m_safeTween;
      set => m_safeTween = value;
    }

    /// <summary>持续进度模式</summary>
    public bool continueProgressMode { get => m_continueProgressMode; set => m_continueProgressMode = value; }

    /// <summary>
    /// Tween更新频率
    /// </summary>
    public virtual float tweenUpdateRate { get => m_tweenSpeed; set => m_tweenSpeed = value; }

    /// <summary>设置或获取 Tween setting</summary>
    public override TweenSetting tweenSetting { 
      get => new TweenSetting()
      {
        direction  = this.m_dir,
        duration   = this.m_duration,
        mode       = this.m_mode,
        progress   = this.m_time,
        type       = this.m_type,
        safeTween  = this.m_safeTween,
        continueProgressMode = m_continueProgressMode
      };

      set 
      {
        // Direction and progress are set through the inherited properties, so any logic in those
        // setters also runs; the other fields are written directly.
        this.direction          = value.direction;
        this.m_duration         = value.duration;
        this.m_mode             = value.mode;
        this.progress           = value.progress;
        this.m_type             = value.type;
        this.m_safeTween        = value.safeTween;
        this.m_continueProgressMode = value.continueProgressMode;
      }
    }

    /// <summary>
    /// 开始做动作
    /// </summary>
    public void Start() {
      if (m_safeTween && status == TweenStatus.Tween) return;

      // A paused tween resumes where it was. For example, paused at 0.7, Start keeps 0.7; after
      // Stop, it restarts at 0 going Forward.
      if (!m_continueProgressMode && status != TweenStatus.Pause) {
        this.progress = 0.0f;
        this.direction = TweenDirection.Forward;
      }

      status = TweenStatus.Tween;

      m_genericDelegate?.Invoke(ref m_value);
    }

    /// <summary>
    /// 反放动作
    /// </summary>
    public void StartReverse() {
      if (m_safeTween && status == TweenStatus.Tween) return;

      if (!m_continueProgressMode && status != TweenStatus.Pause) {
        progress = 1.0f;
        direction = TweenDirection.Reverse;
      }

      status = TweenStatus.Tween;

      m_genericDelegate?.Invoke(ref m_value);
    }

    /// <summary>
    /// 暂停
    /// </summary>
    public void Pause() {
      status = TweenStatus.Pause;
    }

    /// <summary>
    /// 停止
    /// </summary>
    public void Stop() {
      if (!m_continueProgressMode) {
        progress = 0.0f;
        direction = 0;
      }
      // The delegate runs before status becomes Stop, so while it runs, status still reads as
      // before, for example Tween.
      m_genericDelegate?.Invoke(ref m_value);
      status = TweenStatus.Stop;
    }

    /// <summary>
    /// 计算tween
    /// </summary>
    public virtual void Update() {
      if (status != TweenStatus.Tween) return;

      base.Update(this.m_tweenSpeed);
    }

    /// <summary>
    /// 计算tween
    /// </summary>
    /// <param name="UpdateTime">时间速率</param>
    public override void Update(float UpdateTime) {
      if (status != TweenStatus.Tween) return;

      // The rate is kept so that the parameterless Update and tweenUpdateRate reuse the last rate
      // given. It starts at 0.02.
      this.m_tweenSpeed = UpdateTime;

      base.Update(UpdateTime);
    }

    private float m_tweenSpeed = 0.02f;
  }
}
