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
