/*
 * Nine grid anchors valued 0 to 8; Custom is -1, outside the grid.
 */
namespace JALTANIA.Drawing
{
    public enum AnchorPoint
  {
    Custom = -1,
    UpperLeft,
    UpperMid,
    UpperRight,
    MiddleLeft,
    MiddleMid,
    MiddleRight,
    BottomLeft,
    BottomMid,
    BottomRight
  }
}
