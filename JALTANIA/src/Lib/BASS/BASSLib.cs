/*
 * Static BASS class holding one private BASSLog field.
 */
using JALTANIA.Lib.DX.DirectSound;

namespace JALTANIA.Lib.BASS
{
    public static class BASSLib
  {
    private static BASSLog BassLog;
  }
}
