/*
 * Replacement for the image part of the native JALTANIA library (libjaltania.so), as
 * JALTANIA/src/Lib/JALTANIAImage.cs and JALTANIAImageFilter.cs call it.
 * A format's value is its bytes per pixel (Gray 1, RGB 3, RGBA 4); channels are in R,G,B(,A) order.
 * Written from the C# callers.
 */
#include <stdint.h>
#include <string.h>

typedef struct { uint8_t r, g, b, a; } JPixel;
typedef struct { int32_t x, y; } JPoint2D;
enum { FastGray, Y, RMY, BT709, Red, Green, Blue };

static uint8_t gray(int32_t mode, int32_t fmt, const uint8_t *p)
{
	if (fmt < 3) return p[0];
	switch (mode) {
	case Y: return (uint8_t)(0.299f * p[0] + 0.587f * p[1] + 0.114f * p[2] + 0.5f);
	case RMY: return (uint8_t)(0.5f * p[0] + 0.419f * p[1] + 0.081f * p[2] + 0.5f);
	case BT709: return (uint8_t)(0.2125f * p[0] + 0.7154f * p[1] + 0.0721f * p[2] + 0.5f);
	case Red: return p[0];
	case Green: return p[1];
	case Blue: return p[2];
	default: return (uint8_t)((p[0] + p[1] + p[2]) / 3);
	}
}

/* one pixel from format sf to format df: gray is replicated, alpha added as 255 or dropped, colour to gray by luma */
static void convert(int32_t sf, const uint8_t *s, int32_t df, uint8_t *d)
{
	if (sf == df) { memcpy(d, s, sf); return; }
	if (sf < 1 || df < 1) return;
	if (df == 1) { d[0] = gray(Y, sf, s); return; }
	if (sf == 1) d[0] = d[1] = d[2] = s[0];
	else memcpy(d, s, 3);
	if (df == 4) d[3] = sf == 4 ? s[3] : 255;
}

void jaltaniaImage_filter_grayscale(int32_t mode, int32_t fmt, const uint8_t *src, uint8_t *dst, int32_t n)
{
	for (int32_t i = 0; i < n; i++) dst[i] = gray(mode, fmt, src + (intptr_t)i * fmt);
}

void jaltaniaImage_filter_threshold2(int32_t flip, uint8_t t, const uint8_t *src, uint8_t *dst, int32_t n)
{
	for (int32_t i = 0; i < n; i++) dst[i] = ((src[i] >= t) != (flip != 0)) ? 255 : 0;
}

void jaltaniaImage_filter_threshold(int32_t flip, uint8_t t, uint8_t *img, int32_t n)
{
	jaltaniaImage_filter_threshold2(flip, t, img, img, n);
}

void jaltaniaImage_copyImage(int32_t sf, int32_t df, const uint8_t *src, uint8_t *dst, int32_t n)
{
	for (int32_t i = 0; i < n; i++) convert(sf, src + (intptr_t)i * sf, df, dst + (intptr_t)i * df);
}

/* mode 0 (PointScale): nearest pixel */
void jaltaniaImage_scaleImage(int32_t mode, int32_t sw, int32_t sh, int32_t sf, const uint8_t *src, int32_t dw, int32_t dh, int32_t df, uint8_t *dst)
{
	(void)mode;
	for (int32_t y = 0; y < dh; y++)
		for (int32_t x = 0; x < dw; x++) {
			int64_t sx = (int64_t)x * sw / dw, sy = (int64_t)y * sh / dh;
			convert(sf, src + (sy * sw + sx) * sf, df, dst + ((int64_t)y * dw + x) * df);
		}
}

void jaltaniaImage_copyChannel(int32_t sc, int32_t sf, const uint8_t *src, int32_t dc, int32_t df, uint8_t *dst, int32_t n)
{
	if (sc < 0 || sc >= sf || dc < 0 || dc >= df) return;
	for (int32_t i = 0; i < n; i++) dst[(intptr_t)i * df + dc] = src[(intptr_t)i * sf + sc];
}

void jaltaniaImage_extractChannel(int32_t ch, int32_t fmt, const uint8_t *src, uint8_t *dst, int32_t n)
{
	if (ch < 0 || ch >= fmt) return;
	for (int32_t i = 0; i < n; i++) dst[i] = src[(intptr_t)i * fmt + ch];
}

void jaltaniaImage_extractImageData(int32_t fmt, const uint8_t *src, const int32_t *pos, int32_t count, uint8_t *dst)
{
	for (int32_t k = 0; k < count; k++) memcpy(dst + (intptr_t)k * fmt, src + (intptr_t)pos[k] * fmt, fmt);
}

#define INSIDE(c) ((c).x >= 0 && (c).y >= 0 && (c).x < w && (c).y < h)

void jaltaniaImage_extractCoorImageData(int32_t w, int32_t h, int32_t fmt, const uint8_t *src, uint8_t *dst, const JPoint2D *c, int32_t n)
{
	for (int32_t k = 0; k < n; k++)
		if (INSIDE(c[k])) memcpy(dst + (intptr_t)k * fmt, src + ((intptr_t)c[k].y * w + c[k].x) * fmt, fmt);
}

void jaltaniaImage_replaceCoorColor(JPixel col, int32_t w, int32_t h, JPixel *img, const JPoint2D *c, int32_t n)
{
	for (int32_t k = 0; k < n; k++)
		if (INSIDE(c[k])) img[(intptr_t)c[k].y * w + c[k].x] = col;
}

/* Counts the pixels from lo to hi in every channel and sets them to *rep when given.
   The coordinates come without their length (the callers pass none), so they are not read or written. */
static int32_t match(JPixel lo, JPixel hi, const JPixel *rep, int32_t w, int32_t h, JPixel *img)
{
	int32_t count = 0;
	for (intptr_t i = 0; i < (intptr_t)w * h; i++) {
		JPixel *p = img + i;
		if (p->r < lo.r || p->r > hi.r || p->g < lo.g || p->g > hi.g || p->b < lo.b || p->b > hi.b || p->a < lo.a || p->a > hi.a) continue;
		if (rep) *p = *rep;
		count++;
	}
	return count;
}

void jaltaniaImage_countMatchColor(JPixel s, int32_t w, int32_t h, JPixel *img, int32_t *result, JPoint2D *coords)
{
	*result = match(s, s, NULL, w, h, img);
}

void jaltaniaImage_countMatchColorRange(JPixel lo, JPixel hi, int32_t w, int32_t h, JPixel *img, int32_t *result, JPoint2D *coords)
{
	*result = match(lo, hi, NULL, w, h, img);
}

void jaltaniaImage_countAndReplaceMatchColor(JPixel s, JPixel r, int32_t w, int32_t h, JPixel *img, int32_t *result, JPoint2D *coords)
{
	*result = match(s, s, &r, w, h, img);
}

void jaltaniaImage_countAndReplaceMatchColorRange(JPixel lo, JPixel hi, JPixel r, int32_t w, int32_t h, JPixel *img, int32_t *result, JPoint2D *coords)
{
	*result = match(lo, hi, &r, w, h, img);
}
