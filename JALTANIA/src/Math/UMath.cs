using JALTANIA.Lib;

namespace JALTANIA.Math
{
    /// <summary>
    /// Scalar helpers, and element-wise operations on float arrays that hand on to JALTANIAMath.
    /// </summary>
    public static unsafe class UMath
    {
        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : (value > max ? max : value);
        }

        public static float Clamp01(float value)
        {
            return Clamp(value, 0, 1);
        }

        /// <summary>
        /// Where value lies between min and max, 0 at min and 1 at max; 0 when min equals max.
        /// </summary>
        public static float LerpPercent(float value, float min, float max)
        {
            return min == max ? 0 : (value - min) / (max - min);
        }

        public static void MassAdd(float* a, float* b, float* result, int count) { JALTANIAMath.Add(a, b, result, count); }
        public static void MassSubtract(float* a, float* b, float* result, int count) { JALTANIAMath.Subtract(a, b, result, count); }
        public static void MassMultiply(float* a, float* b, float* result, int count) { JALTANIAMath.Multiply(a, b, result, count); }
        public static void MassMultiply(float* a, float b, int count) { JALTANIAMath.Multiply(a, b, count); }
        public static void MassDivided(float* a, float* b, float* result, int count) { JALTANIAMath.Divided(a, b, result, count); }
        public static void MassDivided(float* a, float b, int count) { JALTANIAMath.Divided(a, b, count); }
        public static float Sum(float* data, int count) { return JALTANIAMath.Sum(data, count); }
        public static float Sqrt(float value) { return JALTANIAMath.Sqrt(value); }
        public static float Acos(float value) { return JALTANIAMath.ACos(value); }
    }
}
