/*
 * Image option enums. ImageFormat values match each format's channel count: Gray 1, RGB 3, RGBA 4,
 * Unknown 0.
 */
using System;
using JALTANIA;

namespace JALTANIA.Image
{
    [Flags]
  public enum ImageScale
  {
    PointScale,
    
  }

  public enum ImageFormat
  {
    Unknown = 0,
    Gray    = 1,
    RGB     = 3, /* use RGB or BGR */
    RGBA    = 4
  }


  [Flags]
  public enum GrayMode
  {
    FastGray,
    Y,
    RMY,
    BT709,
    Red,
    Green,
    Blue
  }

}
