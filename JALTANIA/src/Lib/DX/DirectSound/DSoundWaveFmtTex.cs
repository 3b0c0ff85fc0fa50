/*
 * Six wave-format fields in sequential layout; channels is a short and the rest are ints.
 */
using JALTANIA.Lib.DX.DirectSound;

namespace JALTANIA.Lib.DX.DirectSound
{
  public unsafe struct DSoundWaveFmtTex
  {
    public int waveFormat;
    public short channels;
    public int sampleRate;
    public int avgBytePerSeconds;
    public int blockAlign;
    public int bitsPersample;
  }
}
