/*
 * Nine positions numbered 0 to 8 row by row, so MiddleCenter is 4.
 */
namespace JALTANIA.Drawing
{
    public enum Alignment
  {
    UpperLeft,
    UpperCenter,
    UpperRight,
    MiddleLeft,
    MiddleCenter,
    MiddleRight,
    BottomLeft,
    BottomCenter,
    BottomRight
  }
}
