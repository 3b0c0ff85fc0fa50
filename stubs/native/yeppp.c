/*
 * Replacement for the Yeppp! 1.0 library (libyeppp.so): only the 40 functions that
 * JALTANIA/src/Lib/Yepp/YeppLib.cs and YeppMath.cs reach, as plain loops.
 * Written from the C# callers. IV marks the operand written in place, S a scalar; integers wrap.
 */
#include <stdint.h>
#include <stddef.h>
#include <string.h>
#include <math.h>

enum { Ok, NullPointer, MisalignedPointer, InvalidArgument, InvalidData, InvalidState, UnsupportedHardware,
	UnsupportedSoftware, InsufficientBuffer, OutOfMemory, SystemError, AccessDenied };

static const char *const status_text[][2] = {
	{ "Ok", "Operation finished successfully" },
	{ "NullPointer", "A pointer argument is null" },
	{ "MisalignedPointer", "A pointer argument is not properly aligned" },
	{ "InvalidArgument", "An argument is invalid" },
	{ "InvalidData", "The data is invalid" },
	{ "InvalidState", "The library is in an invalid state" },
	{ "UnsupportedHardware", "The hardware does not support the operation" },
	{ "UnsupportedSoftware", "The operating system does not support the operation" },
	{ "InsufficientBuffer", "The buffer is too small" },
	{ "OutOfMemory", "Out of memory" },
	{ "SystemError", "A system call failed" },
	{ "AccessDenied", "Access denied" },
};

typedef struct { uint32_t major, minor, patch, build; const char *releaseName; } YepLibraryVersion;
static const YepLibraryVersion version = { 1, 0, 0, 0, "stand-in" };

int32_t yepLibrary_Init(void) { return Ok; }
int32_t yepLibrary_Release(void) { return Ok; }
const YepLibraryVersion *yepLibrary_GetVersion(void) { return &version; }

/* enumeration 0 is the status; stringType 0 the description, 1 the id. A NULL buffer asks for the size. */
int32_t yepLibrary_GetString(uint32_t enumeration, uint32_t value, uint32_t stringType, void *buffer, size_t *length)
{
	if (!length) return NullPointer;
	if (enumeration != 0 || value > AccessDenied || stringType > 1) return InvalidArgument;
	const char *s = status_text[value][stringType == 0];
	size_t n = strlen(s);
	if (!buffer || *length < n) { *length = n; return InsufficientBuffer; }
	memcpy(buffer, s, n);
	*length = n;
	return Ok;
}

#define OP_32f(a, op, b) ((a) op (b))
#define OP_32s(a, op, b) ((int32_t)((uint32_t)(a) op (uint32_t)(b)))
#define OP_8s(a, op, b) ((int8_t)((a) op (b)))
#define LOOP(cond, stmt) if (cond) return NullPointer; for (size_t i = 0; i < n; i++) stmt; return Ok;

/* VV_V: r = x op y; IVV_IV: x = x op y; IVS_IV: x = x op s; (Subtract) SIV_IV: y = s op y */
#define SHAPES(NAME, op, K, T) \
	int32_t yepCore_##NAME##_V##K##V##K##_V##K(const T *x, const T *y, T *r, size_t n) { LOOP(!x || !y || !r, r[i] = OP_##K(x[i], op, y[i])) } \
	int32_t yepCore_##NAME##_IV##K##V##K##_IV##K(T *x, const T *y, size_t n) { LOOP(!x || !y, x[i] = OP_##K(x[i], op, y[i])) } \
	int32_t yepCore_##NAME##_IV##K##S##K##_IV##K(T *x, T s, size_t n) { LOOP(!x, x[i] = OP_##K(x[i], op, s)) }
#define SUB(K, T) SHAPES(Subtract, -, K, T) \
	int32_t yepCore_Subtract_S##K##IV##K##_IV##K(T s, T *y, size_t n) { LOOP(!y, y[i] = OP_##K(s, -, y[i])) }
#define ALL(K, T) SHAPES(Add, +, K, T) SHAPES(Multiply, *, K, T) SUB(K, T)
ALL(32f, float)
ALL(32s, int32_t)
ALL(8s, int8_t)

#define SUM(NAME, EXPR) \
	int32_t yepCore_##NAME##_V32f_S32f(const float *v, float *out, size_t n) { if (!v || !out) return NullPointer; \
		float s = 0; for (size_t i = 0; i < n; i++) s += EXPR; *out = s; return Ok; }
SUM(Sum, v[i])
SUM(SumSquares, v[i] * v[i])
SUM(SumAbs, fabsf(v[i]))

#define MATH(NAME, F) int32_t yepMath_##NAME##_V64f_V64f(const double *x, double *y, size_t n) { LOOP(!x || !y, y[i] = F(x[i])) }
MATH(Sin, sin)
MATH(Cos, cos)
MATH(Tan, tan)
