/*
 * Declares the control surface that lets callers drive a tween without knowing its value type:
 * duration, status, type, mode and progress, plus start, reverse, pause, stop and two update
 * overloads. The delegates below come in three shapes: one takes a time value, one receives a
 * value by reference so the handler can write it back, and one takes a value by copy.
 */
using JALTANIA.Animation;

namespace JALTANIA.Animation {
  public interface ITweener {
    /// <summary>获取或设置duration</summary>
    float duration { get; set; }

    /// <summary>获取或设置动作状态</summary>
    TweenStatus status { get; set; }

        /// <summary>获取或设置tween类型</summary>
    TweenType  type    { get; set; }

        /// <summary>获取或设置tween模式(外表动作方式)</summary>
    TweenMode  mode    { get; set; }

        /// <summary>获取或设置动作进度</summary>
    float      progress { get; set; }

        /// <summary>
        /// 开始动作
        /// </summary>
    void       Start();

        /// <summary>
        /// 开始反向动作
        /// </summary>
    void       StartReverse();

        /// <summary>
        /// 暂停动作
        /// </summary>
    void       Pause();

        /// <summary>
        /// 停止动作
        /// </summary>
    void       Stop();

        /// <summary>
        /// 更新动作
        /// </summary>
    void       Update();

        /// <summary>
        /// 更新动作
        /// </summary>
        /// <param name="updateTime">速度</param>
    void       Update(float updateTime);
  }
}

namespace JALTANIA.Animation {
  /// <summary>委托wrapper</summary>
  public delegate void TweenDelegate(float time);

  /// <summary>委托wrapper</summary>
  /// <typeparam name="T">委托的类型</typeparam>
  public delegate void TweenDelegate<T>(ref T val);

  /// <summary>委托wrapper</summary>
  /// <typeparam name="T">委托的类型</typeparam>
  public delegate void TweenAction<T>(T val);
}
