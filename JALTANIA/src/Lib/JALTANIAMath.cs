/*
 * Wraps a native numeric library behind static methods that take raw pointers and an element
 * count. Each method checks its arguments and hands them unchanged to the JALTANIALib entry point
 * whose name matches the operation and operand types. Each arithmetic operation comes in up to
 * four shapes: two inputs plus a separate output pointer, two inputs with no output pointer, a
 * pointer with a scalar, and for some operations a scalar placed before the pointer. The pointer
 * overloads check the count first and the pointers second, while the scalar trigonometric, root,
 * power and matrix methods pass their values on with no checks. No state is kept between calls.
 */
using System;

namespace JALTANIA.Lib
{
    /// <summary>
    /// Declared unsafe so every member can take pointer parameters; callers need an unsafe context
    /// and pinned or unmanaged memory to obtain those pointers.
    /// </summary>
    public static unsafe class JALTANIAMath
    {
        #region 加法
        /// <summary>
        /// The count is checked before the pointers, so Add(null, y, r, -1) throws
        /// ArgumentException rather than ArgumentNullException. A count of zero passes both checks
        /// and still reaches the native call. Neither exception names the offending parameter.
        /// Nothing here checks buffer lengths against dCount or whether the buffers overlap, so
        /// sizing is the caller's responsibility.
        /// </summary>
        public static void Add(float* x, float* y, float* result, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null || result == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Add_F_F_F(x, y, result, dCount);
        }
        /// <summary>
        /// With no result pointer, anything the native routine produces can only come back by
        /// writing through x or y, so callers should treat both buffers as possibly modified.
        /// </summary>
        public static void Add(float* x, float* y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Add_F_F(x, y, dCount);
        }
        /// <summary>
        /// The scalar y is passed by value, so only the memory behind x is handed over to the
        /// native routine.
        /// </summary>
        public static void Add(float* x, float y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Add_F(x, y, dCount);
        }

        /// <summary>
        /// The integer and byte overloads mirror the float ones with identical guards; overflow or
        /// wraparound behaviour is decided by the native routine, not by anything in this wrapper.
        /// </summary>
        public static void Add(int* x, int* y, int* result, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null || result == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Add_I_I_I(x, y, result, dCount);
        }
        public static void Add(int* x, int* y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Add_I_I(x, y, dCount);
        }
        public static void Add(int* x, int y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Add_I(x, y, dCount);
        }

        public static void Add(byte* x, byte* y, byte* result, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null || result == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Add_B_B_B(x, y, result, dCount);
        }
        public static void Add(byte* x, byte* y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Add_B_B(x, y, dCount);
        }
        public static void Add(byte* x, byte y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Add_B(x, y, dCount);
        }
        #endregion

        #region 减法
        /// <summary>
        /// Operand order matters from here on: every overload passes x before y, so in the
        /// two-pointer forms x is always the first operand the native routine receives.
        /// </summary>
        public static void Subtract(float* x, float* y, float* result, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null || result == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Subtract_F_F_F(x, y, result, dCount);
        }
        public static void Subtract(float* x, float* y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Subtract_F_F(x, y, dCount);
        }
        public static void Subtract(float* x, float y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Subtract_F(x, y, dCount);
        }
        /// <summary>
        /// In this scalar-first form y comes before x, both in this signature and in the native
        /// call, which lets overload resolution tell it apart from Subtract(float*, float, int) by
        /// argument order alone.
        /// </summary>
        public static void Subtract(float y, float* x, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Subtract_F2(y, x, dCount);
        }

        public static void Subtract(int* x, int* y, int* result, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null || result == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Subtract_I_I_I(x, y, result, dCount);
        }
        public static void Subtract(int* x, int* y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Subtract_I_I(x, y, dCount);
        }
        public static void Subtract(int* x, int y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Subtract_I(x, y, dCount);
        }
        /// <summary>
        /// The int scalar-first form is reachable only under this separate name. A call such as
        /// Subtract(5, p, n) with an int* p matches no Subtract overload, because an int cannot
        /// convert to a pointer parameter and int* does not convert to float* or byte*.
        /// </summary>
        public static void Subtract2(int y, int* x, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Subtract_I2(y, x, dCount);
        }

        public static void Subtract(byte* x, byte* y, byte* result, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null || result == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Subtract_B_B_B(x, y, result, dCount);
        }
        public static void Subtract(byte* x, byte* y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Subtract_B_B(x, y, dCount);
        }
        public static void Subtract(byte* x, byte y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Subtract_B(x, y, dCount);
        }
        /// <summary>
        /// Unlike the int case, the byte scalar-first form keeps the Subtract name and is chosen by
        /// parameter order.
        /// </summary>
        public static void Subtract(byte y, byte* x, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Subtract_B2(y, x, dCount);
        }
        #endregion

        #region 乘法
        /// <summary>
        /// Multiplication has the same three shapes and guards as Add and no scalar-first variant,
        /// so Multiply(5f, p, n) does not compile.
        /// </summary>
        public static void Multiply(float* x, float* y, float* result, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null || result == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Multiply_F_F_F(x, y, result, dCount);
        }
        public static void Multiply(float* x, float* y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Multiply_F_F(x, y, dCount);
        }
        public static void Multiply(float* x, float y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Multiply_F(x, y, dCount);
        }

        public static void Multiply(int* x, int* y, int* result, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null || result == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Multiply_I_I_I(x, y, result, dCount);
        }
        public static void Multiply(int* x, int* y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Multiply_I_I(x, y, dCount);
        }
        public static void Multiply(int* x, int y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Multiply_I(x, y, dCount);
        }

        public static void Multiply(byte* x, byte* y, byte* result, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null || result == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Multiply_B_B_B(x, y, result, dCount);
        }
        public static void Multiply(byte* x, byte* y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Multiply_B_B(x, y, dCount);
        }
        public static void Multiply(byte* x, byte y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Multiply_B(x, y, dCount);
        }
        #endregion

        #region 除法
        /// <summary>
        /// Division uses the same guards. Neither a divisor array nor a scalar divisor is checked
        /// for zero before the native call, so zero divisors are left entirely to JALTANIALib.
        /// </summary>
        public static void Divided(float* x, float* y, float* result, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null || result == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Divided_F_F_F(x, y, result, dCount);
        }
        public static void Divided(float* x, float* y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Divided_F_F(x, y, dCount);
        }
        public static void Divided(float* x, float y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Divided_F(x, y, dCount);
        }
        public static void Divided(float y, float* x, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Divided_F2(y, x, dCount);
        }

        public static void Divided(int* x, int* y, int* result, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null || result == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Divided_I_I_I(x, y, result, dCount);
        }
        public static void Divided(int* x, int* y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Divided_I_I(x, y, dCount);
        }
        public static void Divided(int* x, int y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Divided_I(x, y, dCount);
        }
        /// <summary>
        /// For int division the scalar-first form keeps the Divided name, unlike int subtraction,
        /// so Divided(5, p, n) with an int* p resolves here.
        /// </summary>
        public static void Divided(int y, int* x, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Divided_I2(y, x, dCount);
        }

        public static void Divided(byte* x, byte* y, byte* result, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null || result == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Divided_B_B_B(x, y, result, dCount);
        }
        public static void Divided(byte* x, byte* y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null || y == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Divided_B_B(x, y, dCount);
        }
        public static void Divided(byte* x, byte y, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Divided_B(x, y, dCount);
        }
        /// <summary>
        /// Byte scalar-first division is exposed only as Divided2. Divided(b, p, n) with a byte b
        /// and byte* p finds no matching overload, because byte* converts neither to int* nor to
        /// float*.
        /// </summary>
        public static void Divided2(byte y, byte* x, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (x == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Divided_B2(y, x, dCount);
        }
        #endregion

        #region 求和
        /// <summary>
        /// The value comes back through the native out parameter and is returned directly. With
        /// dCount == 0 the call is still made, and the result is whatever the native routine
        /// writes.
        /// </summary>
        public static float Sum(float* data, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (data == null) throw new ArgumentNullException();
            float result;
            JALTANIALib.jaltaniaMath_Sum_F(data, dCount, out result);
            return result;
        }
        /// <summary>
        /// The result is an int, so it cannot carry a total outside int range; how the native
        /// routine behaves when that happens is not controlled here.
        /// </summary>
        public static int Sum(int* data, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (data == null) throw new ArgumentNullException();
            int result;
            JALTANIALib.jaltaniaMath_Sum_I(data, dCount, out result);
            return result;
        }
        #endregion

        #region 取绝对值和
        /// <summary>
        /// As with Sum, the returned value comes solely from the native out parameter.
        /// </summary>
        public static float SumAbs(float* data, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (data == null) throw new ArgumentNullException();
            float result;
            JALTANIALib.jaltaniaMath_SumAbs_F(data, dCount, out result);
            return result;
        }
        public static int SumAbs(int* data, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (data == null) throw new ArgumentNullException();
            int result;
            JALTANIALib.jaltaniaMath_SumAbs_I(data, dCount, out result);
            return result;
        }
        #endregion

        #region 求平方和
        /// <summary>
        /// The int overload returns an int capped at int.MaxValue (2,147,483,647). A single squared
        /// element of 50000 would already be 2,500,000,000, past that limit.
        /// </summary>
        public static float SumSqr(float* data, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (data == null) throw new ArgumentNullException();
            float result;
            JALTANIALib.jaltaniaMath_SumSquare_F(data, dCount, out result);
            return result;
        }
        public static int SumSqr(int* data, int dCount)
        {
            if (dCount < 0) throw new ArgumentException();
            if (data == null) throw new ArgumentNullException();
            int result;
            JALTANIALib.jaltaniaMath_SumSquare_I(data, dCount, out result);
            return result;
        }
        #endregion

        #region 开平方
        /// <summary>
        /// The argument order differs from the arithmetic methods: the count sits between the input
        /// and output pointers, and that order is kept in the native call.
        /// </summary>
        public static void Sqrt(float* data, int dCount, float* result)
        {
            if (dCount < 0) throw new ArgumentException();
            if (data == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Sqrt(data, dCount, result);
        }
        #endregion

        #region 乘方
        /// <summary>
        /// Both value and x are pointers here, and the order value, x, dCount, result is passed to
        /// the native routine unchanged.
        /// </summary>
        public static void Pow(float* value, float* x, int dCount, float* result)
        {
            if (dCount < 0) throw new ArgumentException();
            if (value == null || x == null) throw new ArgumentNullException();
            JALTANIALib.jaltaniaMath_Pow(value, x, dCount, result);
        }
        #endregion

        #region 三角计算
        /// <summary>
        /// The scalar wrappers do no validation and return the native result as is; angle units and
        /// out-of-domain inputs such as ASin(2) are handled entirely by JALTANIALib.
        /// </summary>
        public static float Sin(float value)
        {
            return JALTANIALib.jaltaniaMath_Sin_32f(value);
        }
        public static float Cos(float value)
        {
            return JALTANIALib.jaltaniaMath_Cos_32f(value);
        }
        public static float Tan(float value)
        {
            return JALTANIALib.jaltaniaMath_Tan_32f(value);
        }

        public static float ASin(float value)
        {
            return JALTANIALib.jaltaniaMath_ASin_32f(value);
        }
        public static float ACos(float value)
        {
            return JALTANIALib.jaltaniaMath_ACos_32f(value);
        }
        public static float ATan(float value)
        {
            return JALTANIALib.jaltaniaMath_ATan_32f(value);
        }
        /// <summary>
        /// x is forwarded first and y second, exactly as received. Code ported from Math.Atan2(y,
        /// x) must therefore be checked against the native routine's argument order.
        /// </summary>
        public static float ATan2(float x, float y)
        {
            return JALTANIALib.jaltaniaMath_ATan2_32f(x, y);
        }
        /// <summary>
        /// Plain-float counterpart of the pointer Sqrt; overload resolution picks it for a single
        /// float argument, and no checks apply.
        /// </summary>
        public static float Sqrt(float value)
        {
            return JALTANIALib.jaltaniaMath_Sqrt_Single(value);
        }
        /// <summary>
        /// value and x are forwarded in that order, and combinations such as a negative value with
        /// a fractional x are not rejected here.
        /// </summary>
        public static float Pow(float value, float x)
        {
            return JALTANIALib.jaltaniaMath_Pow_Single(value, x);
        }
        #endregion

        #region 矩阵运算
        /// <summary>
        /// The returned matrix is whatever the native routine writes to the out argument; a and b
        /// are passed straight through without checks.
        /// </summary>
        public static Matrix3x3 AddMatrix(Matrix3x3 a, Matrix3x3 b)
        {
            Matrix3x3 result = new Matrix3x3();
            JALTANIALib.jaltaniaMath_Matrix3x3_Add2(a, b, out result);
            return result;
        }
        #endregion
    }
}
