/*
 * Replacement for the native JALTANIA library (libjaltania.so): the library part that
 * JALTANIA/src/Lib/JALTANIALib.cs binds and its public wrappers reach: version info,
 * memory copy, element-wise maths, sums, scalar maths, the 3x3 matrix add and tween easing.
 * The image functions are in jaltania_image.c.
 * Written from the C# callers; integers and bytes wrap, an integer division by zero gives 0.
 */
#include <stdint.h>
#include <string.h>
#include <math.h>

typedef struct { int32_t major, minor, build; } JLibInfo;
typedef struct { float v[9]; } JMatrix3x3;

void jaltania_GetLibInfo(JLibInfo *info) { info->major = 1; info->minor = 0; info->build = 1; }

void jaltaniaUtil_memCopy(uint8_t *dst, const uint8_t *src, int32_t n) { memmove(dst, src, n); }
void jaltaniaUtil_InternalmemCopy(uint8_t *dst, const uint8_t *src, int32_t n) { memmove(dst, src, n); }

/* integer ops are done unsigned so that they wrap */
#define OP_F(a, op, b) ((a) op (b))
#define OP_I(a, op, b) ((int32_t)((uint32_t)(a) op (uint32_t)(b)))
#define OP_B(a, op, b) ((uint8_t)((a) op (b)))
#define DIV_F(a, b) ((a) / (b))
#define DIV_I(a, b) ((b) == 0 ? 0 : ((a) == INT32_MIN && (b) == -1) ? INT32_MIN : (a) / (b))
#define DIV_B(a, b) ((b) == 0 ? 0 : (uint8_t)((a) / (b)))

/* Name_T_T_T: r = x op y; Name_T_T: x = x op y; Name_T: x = x op s; Name_T2: x = s op x */
#define ELEM(NAME, S, T, EXPR) \
	void jaltaniaMath_##NAME##_##S##_##S##_##S(const T *x, const T *y, T *r, int32_t n) { for (int32_t i = 0; i < n; i++) { T a = x[i], b = y[i]; r[i] = EXPR; } } \
	void jaltaniaMath_##NAME##_##S##_##S(T *x, const T *y, int32_t n) { for (int32_t i = 0; i < n; i++) { T a = x[i], b = y[i]; x[i] = EXPR; } } \
	void jaltaniaMath_##NAME##_##S(T *x, T s, int32_t n) { for (int32_t i = 0; i < n; i++) { T a = x[i], b = s; x[i] = EXPR; } }
#define ELEM2(NAME, S, T, EXPR) \
	void jaltaniaMath_##NAME##_##S##2(T s, T *x, int32_t n) { for (int32_t i = 0; i < n; i++) { T a = s, b = x[i]; x[i] = EXPR; } }
#define TYPES(S, T) \
	ELEM(Add, S, T, OP_##S(a, +, b)) \
	ELEM(Subtract, S, T, OP_##S(a, -, b)) ELEM2(Subtract, S, T, OP_##S(a, -, b)) \
	ELEM(Multiply, S, T, OP_##S(a, *, b)) \
	ELEM(Divided, S, T, DIV_##S(a, b)) ELEM2(Divided, S, T, DIV_##S(a, b))
TYPES(F, float)
TYPES(I, int32_t)
TYPES(B, uint8_t)

#define SUMS(S, T, ABS) \
	void jaltaniaMath_Sum_##S(const T *d, int32_t n, T *r) { T s = 0; for (int32_t i = 0; i < n; i++) s = OP_##S(s, +, d[i]); *r = s; } \
	void jaltaniaMath_SumAbs_##S(const T *d, int32_t n, T *r) { T s = 0; for (int32_t i = 0; i < n; i++) s = OP_##S(s, +, ABS(d[i])); *r = s; } \
	void jaltaniaMath_SumSquare_##S(const T *d, int32_t n, T *r) { T s = 0; for (int32_t i = 0; i < n; i++) s = OP_##S(s, +, OP_##S(d[i], *, d[i])); *r = s; }
#define ABS_I(v) ((v) < 0 ? OP_I(0, -, v) : (v))
SUMS(F, float, fabsf)
SUMS(I, int32_t, ABS_I)

void jaltaniaMath_Sqrt(const float *d, int32_t n, float *r) { for (int32_t i = 0; i < n; i++) r[i] = sqrtf(d[i]); }
void jaltaniaMath_Pow(const float *x, const float *y, int32_t n, float *r) { for (int32_t i = 0; i < n; i++) r[i] = powf(x[i], y[i]); }

float jaltaniaMath_Sin_32f(float v) { return sinf(v); }
float jaltaniaMath_Cos_32f(float v) { return cosf(v); }
float jaltaniaMath_Tan_32f(float v) { return tanf(v); }
float jaltaniaMath_ASin_32f(float v) { return asinf(v); }
float jaltaniaMath_ACos_32f(float v) { return acosf(v); }
float jaltaniaMath_ATan_32f(float v) { return atanf(v); }
/* ATan2(x, y): the angle of the vector (x, y) */
float jaltaniaMath_ATan2_32f(float x, float y) { return atan2f(y, x); }
float jaltaniaMath_Sqrt_Single(float v) { return sqrtf(v); }
float jaltaniaMath_Pow_Single(float v, float e) { return powf(v, e); }

void jaltaniaMath_Matrix3x3_Add2(JMatrix3x3 a, JMatrix3x3 b, JMatrix3x3 *r) { for (int i = 0; i < 9; i++) r->v[i] = a.v[i] + b.v[i]; }

/* TweenType (JALTANIA/src/Animation/TweenType.cs): Linear only */
float jaltaniaAnim_Tween(float start, float end, float t, int32_t type)
{
	return start + (end - start) * t;
}

void jaltaniaAnim_Tween_Mass2(const float *start, const float *end, float t, int32_t type, int32_t n, float *r)
{
	for (int32_t i = 0; i < n; i++) r[i] = jaltaniaAnim_Tween(start[i], end[i], t, type);
}
