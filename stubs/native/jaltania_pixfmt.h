/*
 * Part of the FFmpeg replacements (libjaltania_ffmpeg.so and the media part of libjaltania.so): pixel-format numbers between the C# AVPixelFormat (JALTANIA/src/Lib/FFMPEG/FFMPEG.cs, which
 * numbers them as an older FFmpeg did) and Debian's FFmpeg 5.1, shared by jaltania_ffmpeg.c and
 * jaltania_media.c. The C# members are listed by FFmpeg name in C# order ("-" where 5.1 has none):
 * C# values 0..119, then 295..332.
 */
#include <string.h>
#include <libavutil/pixdesc.h>

static const char jpix_lo[] =
	"yuv420p yuyv422 rgb24 bgr24 yuv422p yuv444p yuv410p yuv411p gray monow monob pal8 yuvj420p "
	"yuvj422p yuvj444p - - uyvy422 uyyvyy411 bgr8 bgr4 bgr4_byte rgb8 rgb4 rgb4_byte nv12 nv21 argb "
	"rgba abgr bgra gray16be gray16le yuv440p yuvj440p yuva420p - - - - - rgb48be rgb48le rgb565be "
	"rgb565le rgb555be rgb555le bgr565be bgr565le bgr555be bgr555le - - vaapi yuv420p16le "
	"yuv420p16be yuv422p16le yuv422p16be yuv444p16le yuv444p16be - dxva2_vld rgb444le rgb444be "
	"bgr444le bgr444be ya8 bgr48be bgr48le yuv420p9be yuv420p9le yuv420p10be yuv420p10le yuv422p10be "
	"yuv422p10le yuv444p9be yuv444p9le yuv444p10be yuv444p10le yuv422p9be yuv422p9le - gbrp gbrp9be "
	"gbrp9le gbrp10be gbrp10le gbrp16be gbrp16le yuva422p yuva444p yuva420p9be yuva420p9le "
	"yuva422p9be yuva422p9le yuva444p9be yuva444p9le yuva420p10be yuva420p10le yuva422p10be "
	"yuva422p10le yuva444p10be yuva444p10le yuva420p16be yuva420p16le yuva422p16be yuva422p16le "
	"yuva444p16be yuva444p16le vdpau xyz12le xyz12be nv16 nv20le nv20be rgba64be rgba64le bgra64be "
	"bgra64le yvyu422";
static const char jpix_hi[] =
	"0rgb rgb0 0bgr bgr0 yuva444p yuva422p yuv420p12be yuv420p12le yuv420p14be yuv420p14le "
	"yuv422p12be yuv422p12le yuv422p14be yuv422p14le yuv444p12be yuv444p12le yuv444p14be yuv444p14le "
	"gbrp12be gbrp12le gbrp14be gbrp14le gbrap gbrap16be gbrap16le yuvj411p bayer_bggr8 bayer_rggb8 "
	"bayer_gbrg8 bayer_grbg8 bayer_bggr16le bayer_bggr16be bayer_rggb16le bayer_rggb16be "
	"bayer_gbrg16le bayer_gbrg16be bayer_grbg16le bayer_grbg16be";

/* the C# number's name, or 0 */
static const char *jpix_name(int cs, char *buf)
{
	const char *s = cs >= 0 && cs < 120 ? jpix_lo : cs >= 295 && cs < 333 ? jpix_hi : 0;
	int i = cs >= 295 ? cs - 295 : cs;
	for (; s && i > 0; i--) s = strchr(s, ' ') + 1;
	if (!s) return 0;
	size_t n = strcspn(s, " ");
	memcpy(buf, s, n); buf[n] = 0;
	return buf;
}

/* C# AVPixelFormat -> FFmpeg 5.1 */
static inline enum AVPixelFormat jpix_to_av(int cs)
{
	char buf[32];
	return jpix_name(cs, buf) ? av_get_pix_fmt(buf) : AV_PIX_FMT_NONE;
}

/* FFmpeg 5.1 -> C# AVPixelFormat (-1 when C# has none; a later duplicate wins over its *_LIBAV) */
static inline int jpix_from_av(enum AVPixelFormat f)
{
	char buf[32];
	const char *n = av_get_pix_fmt_name(f);
	for (int cs = 332; n && cs >= 0; cs--)
		if (jpix_name(cs, buf) && !strcmp(buf, n)) return cs;
	return -1;
}
