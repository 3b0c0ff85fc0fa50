/*
 * Builds the two upper corners of the rect at z 0. Rect is relative to the pivot, so a 100×50 rect
 * with a centred pivot gives UpperLeft (-50, 25, 0) and UpperRight (50, 25, 0).
 */
using UnityEngine;

namespace JALTANIA.Unity.UI
{
    using Vector3 = UnityEngine.Vector3;

    // Corners of a RectTransform's rect in its own local space.
    public struct RectCorner3D
    {
        public Vector3 UpperLeft;
        public Vector3 UpperRight;
    }

    public static class RectTransformExt
    {
        public static RectCorner3D GetLocalCorner3D(this RectTransform rectTransform)
        {
            UnityEngine.Rect r = rectTransform.rect;
            return new RectCorner3D
            {
                UpperLeft = new Vector3(r.xMin, r.yMax, 0),
                UpperRight = new Vector3(r.xMax, r.yMax, 0)
            };
        }
    }
}
