using JALTANIA.Lib.FFMPEG;
using JALTANIA.Lib.BASS;
using System;

namespace JALTANIA.Lib {
  /// <summary>
  /// 句柄接口
  /// </summary>
  internal interface IHandle {
    /// <summary>
    /// 句柄
    /// </summary>
    IntPtr handle { get; }
  }

  /// <summary>
  /// Libaray接口
  /// </summary>
  public interface ILibrary {
    /// <summary>
    /// 初始化Lib
    /// </summary>
    /// <returns>返回是否已初始化</returns>
    bool InitializeLib();

    /// <summary>
    /// 设置Lib路径
    /// </summary>
    /// <param name="libPath">lib路径</param>
    /// <returns>返回是否已设置路径</returns>
    bool SetLibPath(string libPath);

    /// <summary>
    /// 销毁Lib
    /// </summary>
    /// <returns>返回Lib是否已销毁</returns>
    bool DisposeLib();

    /// <summary>
    /// Lib库是否可用
    /// </summary>
    /// <returns>返回Lib库是否可用</returns>
    bool isLibAvailable { get; }
  }
}
