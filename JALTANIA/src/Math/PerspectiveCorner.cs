/*
 * Holds the four corners of a quadrilateral and recovers them from a set of points. FromPoints
 * averages all points into a centre and sorts each point into a quadrant around it. In each
 * quadrant it keeps the outermost x and y separately. Upper means a y greater than the centre's.
 */
namespace JALTANIA.Math {
	public struct PerspectiveCorner
	{
		public Vector2 UpperLeft;

		public Vector2 UpperRight;

		public Vector2 BottomLeft;

		public Vector2 BottomRight;

		public Vector2 middlePoint => (UpperLeft + UpperRight + BottomLeft + BottomRight) / 4f;

		public PerspectiveCorner(Vector2 upperLeft, Vector2 upperRight, Vector2 bottomLeft, Vector2 bottomRight)
		{
			UpperLeft = upperLeft;
			UpperRight = upperRight;
			BottomLeft = bottomLeft;
			BottomRight = bottomRight;
		}

		public static PerspectiveCorner FromPoints(Point2D[] coor)
		{
			PerspectiveCorner result = default(JALTANIA.Math.PerspectiveCorner);
			int count = coor.Length;
			// The default vector marks a corner as unset, so an input point at the origin does not
			// count as set.
			Vector2 unset = default(Vector2);
			Vector2 center = default(Vector2);
			foreach (Point2D coordinate in coor)
			{
				center += (Vector2)coordinate;
			}
			// An empty array gives a NaN centre, the loop never runs, and every corner stays
			// default.
			center /= count;
			for (int j = 0; j < count; j++)
			{
				Vector2 point = (Vector2)coor[j];
				// Points that share the centre's x or y join no quadrant. For example, (1,1),
				// (3,1), (1,3) and (3,3) give the centre (2,2), so (1,3) becomes UpperLeft.
				if (point.x < center.x)
				{
					if (point.y > center.y)
					{
						if (result.UpperLeft == unset)
						{
							result.UpperLeft = point;
						}
						else
						{
							// x and y update independently, so if (0,5) and (1,6) both fall
							// upper-left the corner becomes (0,6), which need not be an input
							// point.
							if (point.x < result.UpperLeft.x)
							{
								result.UpperLeft.x = point.x;
							}
							if (point.y > result.UpperLeft.y)
							{
								result.UpperLeft.y = point.y;
							}
						}
					}
					else if (point.y < center.y)
					{
						if (result.BottomLeft == unset)
						{
							result.BottomLeft = point;
						}
						else
						{
							if (point.x < result.BottomLeft.x)
							{
								result.BottomLeft.x = point.x;
							}
							if (point.y < result.BottomLeft.y)
							{
								result.BottomLeft.y = point.y;
							}
						}
					}
				}
				else if (point.x > center.x)
				{
					if (point.y > center.y)
					{
						if (result.UpperRight == unset)
						{
							result.UpperRight = point;
						}
						else
						{
							if (point.x > result.UpperRight.x)
							{
								result.UpperRight.x = point.x;
							}
							if (point.y > result.UpperRight.y)
							{
								result.UpperRight.y = point.y;
							}
						}
					}
					else if (point.y < center.y)
					{
						if (result.BottomRight == unset)
						{
							result.BottomRight = point;
						}
						else
						{
							if (point.x > result.BottomRight.x)
							{
								result.BottomRight.x = point.x;
							}
							if (point.y < result.BottomRight.y)
							{
								result.BottomRight.y = point.y;
							}
						}
					}
				}
			}
			return result;
		}
    }
}
