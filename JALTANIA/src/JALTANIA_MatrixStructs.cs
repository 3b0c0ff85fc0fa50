/*
 * Gives the 3×3 and 4×4 float structs their four arithmetic operators. Each operator builds a
 * zeroed result. +, - and / pass the Ptr of both operands and of the result to a UMath routine,
 * element by element, with an element count, 9 or 16, equal to the number of float fields; *
 * forms the row-by-column matrix product through the same pointers. Correctness rests on two
 * things kept in step: the fields being declared in a fixed order, and the count matching how
 * many there are.
 */
namespace JALTANIA
{
    using Math;

    [System.Serializable]
    public partial struct Matrix3x3
    {
        /// <summary>
        /// The nine fields are declared v00 to v22 in three groups of three. A struct's default
        /// sequential layout keeps this order in memory, which matters to any code that reaches
        /// them through a pointer.
        /// </summary>
        public float v00;
        public float v01;
        public float v02;

        public float v10;
        public float v11;
        public float v12;

        public float v20;
        public float v21;
        public float v22;

        /// <summary>
        /// The address of v00, the first of the fields in memory.
        /// </summary>
        public unsafe float* Ptr { get { fixed (float* p = &v00) return p; } }

        /// <summary>
        /// 矩阵相加
        /// </summary>
        /// <param name="a">矩阵A</param>
        /// <param name="b">矩阵B</param>
        /// <returns></returns>
        public static unsafe Matrix3x3 operator +(Matrix3x3 a, Matrix3x3 b)
        {
            // new Matrix3x3() sets all nine fields to zero, and c goes to UMath as the third
            // pointer, after the two operands.
            Matrix3x3 c = new Matrix3x3();
            UMath.MassAdd(a.Ptr, b.Ptr, c.Ptr, 9);
            return c;
        }
        /// <summary>
        /// 矩阵相减
        /// </summary>
        /// <param name="a">矩阵A</param>
        /// <param name="b">矩阵B</param>
        /// <returns></returns>
        public static unsafe Matrix3x3 operator -(Matrix3x3 a, Matrix3x3 b)
        {
            Matrix3x3 c = new Matrix3x3();
            UMath.MassSubtract(a.Ptr, b.Ptr, c.Ptr, 9);
            return c;
        }
        /// <summary>
        /// 矩阵相乘
        /// </summary>
        /// <param name="a">矩阵A</param>
        /// <param name="b">矩阵B</param>
        /// <returns></returns>
        public static unsafe Matrix3x3 operator *(Matrix3x3 a, Matrix3x3 b)
        {
            Matrix3x3 c = new Matrix3x3();
            // Field i of c (row i / 3, column i % 3) sums that row of a times that column of b.
            float* pa = a.Ptr, pb = b.Ptr, pc = c.Ptr;
            for (int i = 0; i < 9; i++)
                for (int k = 0; k < 3; k++)
                    pc[i] += pa[i / 3 * 3 + k] * pb[k * 3 + i % 3];
            return c;
        }
        /// <summary>
        /// 矩阵相除
        /// </summary>
        /// <param name="a">矩阵A</param>
        /// <param name="b">矩阵B</param>
        /// <returns></returns>
        public static unsafe Matrix3x3 operator /(Matrix3x3 a, Matrix3x3 b)
        {
            Matrix3x3 c = new Matrix3x3();
            UMath.MassDivided(a.Ptr, b.Ptr, c.Ptr, 9);
            return c;
        }
    }

    [System.Serializable]
    public partial struct Matrix4x4
    {
        public float v00;
        public float v01;
        public float v02;
        public float v03;

        public float v10;
        public float v11;
        public float v12;
        public float v13;

        public float v20;
        public float v21;
        public float v22;
        public float v23;

        public float v30;
        public float v31;
        public float v32;
        public float v33;

        /// <summary>
        /// The address of v00, the first of the fields in memory.
        /// </summary>
        public unsafe float* Ptr { get { fixed (float* p = &v00) return p; } }

        /// <summary>
        /// 矩阵相加
        /// </summary>
        /// <param name="a">矩阵A</param>
        /// <param name="b">矩阵B</param>
        /// <returns></returns>
        public static unsafe Matrix4x4 operator +(Matrix4x4 a, Matrix4x4 b)
        {
            // As in Matrix3x3, c starts at zero and 16 is the field count, spanning v00 through
            // v33.
            Matrix4x4 c = new Matrix4x4();
            UMath.MassAdd(a.Ptr, b.Ptr, c.Ptr, 16);
            return c;
        }
        /// <summary>
        /// 矩阵相减
        /// </summary>
        /// <param name="a">矩阵A</param>
        /// <param name="b">矩阵B</param>
        /// <returns></returns>
        public static unsafe Matrix4x4 operator -(Matrix4x4 a, Matrix4x4 b)
        {
            Matrix4x4 c = new Matrix4x4();
            UMath.MassSubtract(a.Ptr, b.Ptr, c.Ptr, 16);
            return c;
        }
        /// <summary>
        /// 矩阵相乘
        /// </summary>
        /// <param name="a">矩阵A</param>
        /// <param name="b">矩阵B</param>
        /// <returns></returns>
        public static unsafe Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
        {
            Matrix4x4 c = new Matrix4x4();
            // As in Matrix3x3, row by column.
            float* pa = a.Ptr, pb = b.Ptr, pc = c.Ptr;
            for (int i = 0; i < 16; i++)
                for (int k = 0; k < 4; k++)
                    pc[i] += pa[i / 4 * 4 + k] * pb[k * 4 + i % 4];
            return c;
        }
        /// <summary>
        /// 矩阵相除
        /// </summary>
        /// <param name="a">矩阵A</param>
        /// <param name="b">矩阵B</param>
        /// <returns></returns>
        public static unsafe Matrix4x4 operator /(Matrix4x4 a, Matrix4x4 b)
        {
            Matrix4x4 c = new Matrix4x4();
            // Any zero element in b is handled entirely by UMath.MassDivided; this operator adds
            // no check of its own.
            UMath.MassDivided(a.Ptr, b.Ptr, c.Ptr, 16);
            return c;
        }
    }
}
