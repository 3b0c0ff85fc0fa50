/*
 * Shared value types: a serializable four-float vector, and enums for layout, dimension and table
 * axes.
 */
using System;
using System.Security.Cryptography;

namespace JALTANIA {
  [Serializable]
  public struct Vector4 {
    public float x, y, z, w;
  }

  [Serializable]
  public struct Vector2 {
    public float x, y;
    /// <summary>
    /// A new zero vector is built on every read, so callers may change the result freely.
    /// </summary>
    public static Vector2 zero { get { return new Vector2(0, 0); } }
    public Vector2(float x, float y) { this.x = x; this.y = y; }
    public void Set(float x, float y) { this.x = x; this.y = y; }
    public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
    /// <summary>
    /// Float division does not throw on zero: (1, 0) / 0 gives (+Infinity, NaN).
    /// </summary>
    public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
    /// <summary>
    /// Compares exactly, with no tolerance, and a vector holding NaN is unequal even to itself.
    /// </summary>
    public static bool operator ==(Vector2 a, Vector2 b) { return a.x == b.x && a.y == b.y; }
    public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
    /// <summary>
    /// Each int becomes a float, so values above 16777216 can round, for example 16777217 becomes
    /// 16777216.
    /// </summary>
    public static explicit operator Vector2(Point2D p) { return new Vector2(p.x, p.y); }
    public override bool Equals(object o) { return o is Vector2 && this == (Vector2)o; }
    /// <summary>
    /// The shift binds tighter than the XOR, so this is x's hash XOR (y's hash shifted left by 2).
    /// </summary>
    public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2; }
  }

  [Serializable]
  public struct Vector3 {
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
  }

  [Serializable]
  public struct Point2D {
    public int x, y;
    public Point2D(int x, int y) { this.x = x; this.y = y; }
  }

  /// <summary>Integer rectangle, laid out as cv::Rect.</summary>
  [Serializable]
  public struct Rect {
    public int x, y, width, height;
    public Rect(int x, int y, int width, int height) { this.x = x; this.y = y; this.width = width; this.height = height; }
  }

  /// <summary>Float rectangle; setting x, y, xMax or yMax moves only that edge.</summary>
  [Serializable]
  public struct Rectf {
    float xMin, yMin;
    public float xMax, yMax;
    /// <summary>
    /// The edges are stored, not the size, so Rectf(1, 2, 10, 5) holds xMax 11 and yMax 7.
    /// </summary>
    public Rectf(float x, float y, float width, float height) { xMin = x; yMin = y; xMax = x + width; yMax = y + height; }
    public float x { get { return xMin; } set { xMin = value; } }
    public float y { get { return yMin; } set { yMin = value; } }
    /// <summary>
    /// Setting width keeps the left edge and moves xMax, and a negative value puts xMax left of
    /// xMin.
    /// </summary>
    public float width { get { return xMax - xMin; } set { xMax = xMin + value; } }
    public float height { get { return yMax - yMin; } set { yMax = yMin + value; } }
    /// <summary>
    /// Allocates a new four-element array on each call, while the overload below fills the caller's
    /// array.
    /// </summary>
    public Vector2[] GetCorner() { Vector2[] corner = new Vector2[4]; GetCorner(corner); return corner; }
    /// <summary>Upper left, upper right, bottom right, bottom left.</summary>
    public void GetCorner(Vector2[] corner) {
      // The array must hold at least four elements, or the writes throw IndexOutOfRangeException.
      corner[0] = new Vector2(x, y);
      corner[1] = new Vector2(xMax, y);
      corner[2] = new Vector2(xMax, yMax);
      corner[3] = new Vector2(x, yMax);
    }
  }

  public enum Axis {
    Horizontal,
    Vertical
  }

  public enum DimensionAxis {
    X,
    Y,
    Z,
    W
  }

  public enum TableAxis {
    Coloum,
    Row
  }
}
