/*
 * Static wrappers over native Yeppp vector routines for float, int and sbyte arrays given as raw
 * pointers. Each method rejects a negative count with ArgumentException, converts the count to
 * UIntPtr, and hands the native status to CheckExec, which throws the exception YeppLib builds for
 * any status other than Ok. Sin, Cos and Tan call double-precision native routines, so they copy
 * the floats into shared static double buffers, call the routine and narrow the results back into
 * the caller's float array.
 */
using System;

namespace JALTANIA.Lib.Yepp
{
    public static class YeppMath
    {
        /// <summary>
        /// buffValue and buffResult are scratch for Sin, Cos and Tan; they only grow, so after a
        /// call with 1000 elements a later call with 10 reuses the 1000-element arrays.
        /// </summary>
        static double[] buffValue;
        static double[] buffResult;
        static float[] buffFloat;
        /// <summary>
        /// Length of the current scratch buffers; 0 until the first trig call with a positive count
        /// allocates them.
        /// </summary>
        static int _lastLength;

        /// <summary>
        /// Runs YeppLib's library check before any method here is used.
        /// </summary>
        static YeppMath()
        {
            YeppLib.CheckLib();
        }

        /// <summary>
        /// Ok is the only status that passes; any other is turned into an exception by YeppLib and
        /// thrown here.
        /// </summary>
        static void CheckExec(YeppStatus status)
        {
            if (status != YeppStatus.Ok)
                throw YeppLib.CheckException(status);
        }

        /// <summary>
        /// Reallocates all three buffers together when a larger length is needed, so after any
        /// allocation their lengths equal _lastLength.
        /// </summary>
        static void CheckBuff(int length)
        {
            if (_lastLength < length)
            {
                buffValue = new double[length];
                buffResult = new double[length];
                buffFloat = new float[length];
                _lastLength = length;
            }
        }

        /// <summary>
        /// Three-pointer form: x and y are added element by element into result; all three must
        /// point at dCount valid floats, since only the count's sign is checked.
        /// </summary>
        public unsafe static void Add(float* x, float* y, float* result, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Add_V32fV32f_V32f(x, y, result, (UIntPtr)dCount));
        }

        /// <summary>
        /// Two-pointer form: with no result pointer, the sums overwrite x, the in-place operand
        /// named IV32f in the native routine.
        /// </summary>
        public unsafe static void Add(float* x, float* y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Add_IV32fV32f_IV32f(x, y, (UIntPtr)dCount));
        }

        /// <summary>
        /// Scalar form: y is added to every element of x in place, e.g. x = {1, 2} with y = 0.5
        /// becomes {1.5, 2.5}.
        /// </summary>
        public unsafe static void Add(float* x, float y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Add_IV32fS32f_IV32f(x, y, (UIntPtr)dCount));
        }

        /// <summary>
        /// Same three shapes for 32-bit ints, mapped to the V32s routines.
        /// </summary>
        public unsafe static void Add(int* x, int* y, int* result, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Add_V32sV32s_V32s(x, y, result, (UIntPtr)dCount));
        }

        public unsafe static void Add(int* x, int* y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Add_IV32sV32s_IV32s(x, y, (UIntPtr)dCount));
        }

        public unsafe static void Add(int* x, int y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Add_IV32sS32s_IV32s(x, y, (UIntPtr)dCount));
        }

        /// <summary>
        /// Same shapes for signed bytes, through the V8s routines.
        /// </summary>
        public unsafe static void Add(sbyte* x, sbyte* y, sbyte* result, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Add_V8sV8s_V8s(x, y, result, (UIntPtr)dCount));
        }

        public unsafe static void Add(sbyte* x, sbyte* y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Add_IV8sV8s_IV8s(x, y, (UIntPtr)dCount));
        }

        public unsafe static void Add(sbyte* x, sbyte y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Add_IV8sS8s_IV8s(x, y, (UIntPtr)dCount));
        }

        /// <summary>
        /// The difference is x minus y, element by element, into result; operand order matters
        /// here, unlike Add.
        /// </summary>
        public unsafe static void Subtract(float* x, float* y, float* result, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Subtract_V32fV32f_V32f(x, y, result, (UIntPtr)dCount));
        }

        /// <summary>
        /// In place into x: x[i] becomes x[i] - y[i].
        /// </summary>
        public unsafe static void Subtract(float* x, float* y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Subtract_IV32fV32f_IV32f(x, y, (UIntPtr)dCount));
        }

        /// <summary>
        /// Subtracts the scalar y from each element of x in place, e.g. {5, 3} minus 1 gives {4,
        /// 2}.
        /// </summary>
        public unsafe static void Subtract(float* x, float y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Subtract_IV32fS32f_IV32f(x, y, (UIntPtr)dCount));
        }

        /// <summary>
        /// Reversed scalar form: x is the scalar and the array y is overwritten with x - y[i], e.g.
        /// 10 with y = {3, 4} gives {7, 6}.
        /// </summary>
        public unsafe static void Subtract(float x, float* y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Subtract_S32fIV32f_IV32f(x, y, (UIntPtr)dCount));
        }

        /// <summary>
        /// Integer variants mirror the float ones, including the scalar-first form.
        /// </summary>
        public unsafe static void Subtract(int* x, int* y, int* result, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Subtract_V32sV32s_V32s(x, y, result, (UIntPtr)dCount));
        }

        public unsafe static void Subtract(int* x, int* y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Subtract_IV32sV32s_IV32s(x, y, (UIntPtr)dCount));
        }

        public unsafe static void Subtract(int* x, int y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Subtract_IV32sS32s_IV32s(x, y, (UIntPtr)dCount));
        }

        /// <summary>
        /// Scalar-first integer form: y[i] becomes x - y[i].
        /// </summary>
        public unsafe static void Subtract(int x, int* y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Subtract_S32sIV32s_IV32s(x, y, (UIntPtr)dCount));
        }

        public unsafe static void Subtract(sbyte* x, sbyte* y, sbyte* result, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Subtract_V8sV8s_V8s(x, y, result, (UIntPtr)dCount));
        }

        public unsafe static void Subtract(sbyte* x, sbyte* y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Subtract_IV8sV8s_IV8s(x, y, (UIntPtr)dCount));
        }

        public unsafe static void Subtract(sbyte* x, sbyte y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Subtract_IV8sS8s_IV8s(x, y, (UIntPtr)dCount));
        }

        /// <summary>
        /// Scalar-first byte form: y[i] becomes x - y[i] within y.
        /// </summary>
        public unsafe static void Subtract(sbyte x, sbyte* y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Subtract_S8sIV8s_IV8s(x, y, (UIntPtr)dCount));
        }

        /// <summary>
        /// Element-wise product into result, in the same three shapes as Add.
        /// </summary>
        public unsafe static void Multiply(float* x, float* y, float* result, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Multiply_V32fV32f_V32f(x, y, result, (UIntPtr)dCount));
        }

        public unsafe static void Multiply(float* x, float* y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Multiply_IV32fV32f_IV32f(x, y, (UIntPtr)dCount));
        }

        /// <summary>
        /// Scales every element of x in place, e.g. {2, 3} times 4 gives {8, 12}.
        /// </summary>
        public unsafe static void Multiply(float* x, float y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Multiply_IV32fS32f_IV32f(x, y, (UIntPtr)dCount));
        }

        /// <summary>
        /// Integer and byte products keep the element type of their inputs.
        /// </summary>
        public unsafe static void Multiply(int* x, int* y, int* result, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Multiply_V32sV32s_V32s(x, y, result, (UIntPtr)dCount));
        }

        public unsafe static void Multiply(int* x, int* y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Multiply_IV32sV32s_IV32s(x, y, (UIntPtr)dCount));
        }

        public unsafe static void Multiply(int* x, int y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Multiply_IV32sS32s_IV32s(x, y, (UIntPtr)dCount));
        }

        public unsafe static void Multiply(sbyte* x, sbyte* y, sbyte* result, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Multiply_V8sV8s_V8s(x, y, result, (UIntPtr)dCount));
        }

        public unsafe static void Multiply(sbyte* x, sbyte* y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Multiply_IV8sV8s_IV8s(x, y, (UIntPtr)dCount));
        }

        public unsafe static void Multiply(sbyte* x, sbyte y, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Multiply_IV8sS8s_IV8s(x, y, (UIntPtr)dCount));
        }

        /// <summary>
        /// Returns the total of dCount floats, received through the out parameter once CheckExec
        /// has confirmed Ok; e.g. {1, 2, 3} gives 6.
        /// </summary>
        public unsafe static float Sum(float* val, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_Sum_V32f_S32f(val, out float result, (UIntPtr)dCount));
            return result;
        }

        /// <summary>
        /// Sum of squares, e.g. {1, 2, 3} gives 1 + 4 + 9 = 14.
        /// </summary>
        public unsafe static float SumSquare(float* val, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_SumSquares_V32f_S32f(val, out float result, (UIntPtr)dCount));
            return result;
        }

        /// <summary>
        /// Sum of absolute values, e.g. {-1, 2, -3} gives 6.
        /// </summary>
        public unsafe static float SumAbs(float* val, int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            CheckExec(YeppLib.yepCore_SumAbs_V32f_S32f(val, out float result, (UIntPtr)dCount));
            return result;
        }

        public unsafe static void Sin(float* val,float* result,int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            // Buffers are sized before the copy, because they may still be null or shorter than
            // dCount.
            CheckBuff(dCount);
            for (int i = 0; i < dCount; i++)
                buffValue[i] = val[i];
            // Both buffers are pinned only for the native call; the results are read back
            // afterwards from the managed array.
            fixed (double* pValue = buffValue, pResult = buffResult)
                CheckExec(YeppLib.yepMath_Sin_V64f_V64f(pValue, pResult, (UIntPtr)dCount));
            // Narrowing back to float rounds each result; only the first dCount entries of result
            // are written.
            for (int i = 0; i < dCount; i++)
                result[i] = (float)buffResult[i];
        }

        public unsafe static void Cos(float* val, float* result,int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            // Same widen, compute, narrow sequence as Sin, through the same shared buffers.
            CheckBuff(dCount);
            for (int i = 0; i < dCount; i++)
                buffValue[i] = val[i];
            fixed (double* pValue = buffValue, pResult = buffResult)
                CheckExec(YeppLib.yepMath_Cos_V64f_V64f(pValue, pResult, (UIntPtr)dCount));
            for (int i = 0; i < dCount; i++)
                result[i] = (float)buffResult[i];
        }

        public unsafe static void Tan(float* val, float* result,int dCount)
        {
            if (dCount < 0)
                throw new ArgumentException();

            // Same sequence as Sin with the tangent routine; the shared buffers overwrite whatever
            // the previous trig call left there.
            CheckBuff(dCount);
            for (int i = 0; i < dCount; i++)
                buffValue[i] = val[i];
            fixed (double* pValue = buffValue, pResult = buffResult)
                CheckExec(YeppLib.yepMath_Tan_V64f_V64f(pValue, pResult, (UIntPtr)dCount));
            for (int i = 0; i < dCount; i++)
                result[i] = (float)buffResult[i];
        }
    }
}
