/*
 * Tween enums. Direction is +1 or -1, and Tween is status value 0, so it is the default status.
 */
using JALTANIA;
using JALTANIA.Animation;

namespace JALTANIA.Animation {
  public enum TweenDirection {
    Reverse = -1,
    Forward = 1
  }

  /// <summary>
  /// 表示tween的状态
  /// </summary>
  public enum TweenStatus {
    /// 动作中
    Tween,

    /// 已暂停
    Pause,

    /// 已结束
    Stop
  }

  /// <summary>
  /// The curve that jaltaniaAnim_Tween computes: linear.
  /// </summary>
  public enum TweenType {
    Linear
  }

  /// <summary>
  /// 表示Tween的模式
  /// </summary>
  public enum TweenMode {
    /// 动作循环
    Loop,

    /// 动作乒乓
    PingPong,

    /// 动作一次
    Once
  }
}
