/*
 * Holds an image's size, an int format code and a raw byte pointer to its pixels.
 */
using JALTANIA;

namespace JALTANIA.Image {
  public unsafe struct UImageData {
    public int width;
    public int height;
    public int imgFmt;
    public byte* imgData;
  }
}
