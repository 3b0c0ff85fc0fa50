/*
 * Vector3 math done by treating each vector as three consecutive floats and passing pointers to
 * UMath's element-wise routines. Parameters arrive by value, so results are written into locals or
 * copies and the caller's vectors are never changed. The higher operations are built from the
 * basic ones. Magnitude is the square root of a vector's dot product with itself, and normalize
 * divides by it. The angle is the acos of the clamped dot product of the normalized vectors.
 * Projection, reflection and plane projection combine dot, multiply, divide and subtract.
 */
using System;
using JALTANIA.Animation;
using JALTANIA.Math;
using UnityEngine;

namespace JALTANIA.Unity.Math
{
    using Vector3 = UnityEngine.Vector3;
    public unsafe struct Mathf_ex
    {
        public static Vector3 VectorAdd(Vector3 lhs, Vector3 rhs)
        {
            Vector3 rst;
            // Vector3 stores x, y and z contiguously, so a count of 3 covers exactly the vector;
            // rst is filled entirely by the call.
            UMath.MassAdd((float*)&lhs, (float*)&rhs, (float*)&rst, 3);

            return rst;
        }

        public static Vector3 VectorSubstract(Vector3 lhs, Vector3 rhs)
        {
            Vector3 rst;
            UMath.MassSubtract((float*)&lhs, (float*)&rhs, (float*)&rst, 3);

            return rst;
        }

        public static Vector3 VectorDivided(Vector3 lhs, Vector3 rhs)
        {
            Vector3 rst;
            UMath.MassDivided((float*)&lhs, (float*)&rhs, (float*)&rst, 3);

            return rst;
        }

        public static Vector3 VectorDivided(Vector3 lhs, float rhs)
        {
            Vector3 rst = lhs;
            // The scalar overload divides in place, so it works on the copy rst rather than on a
            // separate output.
            UMath.MassDivided((float*)&rst, rhs, 3);

            return rst;
        }

        public static Vector3 VectorMultiply(Vector3 lhs, Vector3 rhs)
        {
            Vector3 rst;
            UMath.MassMultiply((float*)&lhs, (float*)&rhs, (float*)&rst, 3);

            return rst;
        }

        public static Vector3 VectorMultiply(Vector3 lhs, float rhs)
        {
            Vector3 rst = lhs;
            UMath.MassMultiply((float*)&rst, rhs, 3);

            return rst;
        }

        public static float VectorAngle(Vector3 from, Vector3 to)
        {
            // For example, from (1,0,0) to (0,1,0) gives a dot product of 0, and acos(0) is π/2,
            // which becomes 90 degrees.
            return VectorAngleRad(from, to) * Mathf.Rad2Deg;
        }

        public static float VectorAngleRad(Vector3 from, Vector3 to)
            => UMath.Acos(UMath.Clamp(VectorDot(VectorNormalize(from), VectorNormalize(to)), -1.0f, 1.0f));

        public static float VectorDot(Vector3 lhs, Vector3 rhs)
        {
            Vector3 tmp;
            UMath.MassMultiply((float*)&lhs, (float*)&rhs, (float*)&tmp, 3);

            // The result is the sum of the element-wise products; for example, (1,2,3)·(4,5,6) =
            // 4+10+18 = 32.
            return UMath.Sum((float*)&tmp, 3);
        }

        public static float VectorMagnitude(Vector3 value)
            => UMath.Sqrt(VectorDot(value, value));

        public static Vector3 VectorNormalize(Vector3 value)
        {
            float tmpVal = VectorMagnitude(value);
            // A magnitude at or below 1e-5 returns the zero vector instead of dividing by a
            // near-zero value.
            if (tmpVal > 1e-5f)
            {
                UMath.MassDivided((float*)&value, tmpVal, 3);
                return value;
            }

            return Vector3.zero;
        }

        public static float VectorDistance(Vector3 from, Vector3 to)
        {
            Vector3 tmpVal;
            // The subtraction order doesn't matter for the result, since the difference is squared
            // in the dot product.
            UMath.MassSubtract((float*)&to, (float*)&from, (float*)&tmpVal, 3);

            return UMath.Sqrt(VectorDot(tmpVal, tmpVal));
        }

        public static Vector3 VectorProject(Vector3 vector, Vector3 onNormal)
        {
            float sqrMag = VectorDot(onNormal, onNormal);
            // The threshold is on the squared length. For example, projecting (2,3,0) onto (0,2,0)
            // gives a dot product of 6 and sqrMag 4, so the result is (0,12,0)/4 = (0,3,0).
            if (sqrMag < 1e-5f)
                return Vector3.zero;
            else
                return VectorDivided(VectorMultiply(onNormal, VectorDot(vector, onNormal)), sqrMag);
        }

        public static Vector3 VectorReflect(Vector3 inDirection, Vector3 inNormal)
            => VectorAdd(inDirection, VectorMultiply(VectorMultiply(inNormal, VectorDot(inNormal, inDirection)), -2.0f));

        public static Vector3 VectorProjectOnPlane(Vector3 vector, Vector3 planeNormal)
            => VectorSubstract(vector, VectorProject(vector, planeNormal));

        public static Vector3 VectorLerp(Vector3 start, Vector3 end, float t)
            => VectorTween(start, end, t, TweenType.Linear);

        public static Vector3 VectorTween(Vector3 start, Vector3 end, float t, TweenType type)
        {
            Vector3 rst;

            // The tween of the given type is applied to each of the three components
            // independently.
            Tween.DoMassTween((float*)&start, (float*)&end, t, type, 3, (float*)&rst);
            return rst;
        }
    }
}
