/*
 * Replacement for the native FFmpeg wrapper (libjaltania_ffmpeg.so) that
 * JALTANIA/src/Lib/FFMPEG/FFMPEG.cs binds: the functions its public classes reach, written from
 * the C# callers over Debian's FFmpeg 5.1 (libavformat, libavcodec, libswscale, libavutil).
 * A media id is a slot of the table below; a stream id is the stream's index in its file.
 * Pixel formats cross in the C# numbering (jaltania_pixfmt.h). Output is converted for video
 * streams only: SetupOutput on another stream type fails with a message.
 * DecodeNextFrame takes the caller's plane pointers (uint8_t*[]) and line sizes (int[]), as
 * sws_scale does, and returns 0 for a frame, < 0 at the end of the stream or on an error.
 * Errors are kept as UTF-8 text for GetError.
 */
#include <stdio.h>
#include <stdint.h>
#include <libavformat/avformat.h>
#include <libavcodec/avcodec.h>
#include <libswscale/swscale.h>
#include "jaltania_pixfmt.h"

typedef struct { float frameRate; int64_t frameCount; int32_t streamType, bitRate, codecID,
	videoW, videoH, videoPixFmt, audioRate, audioChannels, audioSampleFmt; } StreamInfo;
typedef struct { int32_t w, h, pixFmt, sampleRate, sampleFmt, channels; } OutputParam;
typedef struct { AVCodecContext *cc; struct SwsContext *sws; int w, h; enum AVPixelFormat fmt; } Stream;
typedef struct { AVFormatContext *fc; Stream *st; AVPacket *pkt; AVFrame *fr; } Media;

#define MAX_MEDIA 64
static Media media[MAX_MEDIA];
static char err[256];

static int fail(const char *what, int code)
{
	char t[128] = "";
	if (code) av_strerror(code, t, sizeof t);
	snprintf(err, sizeof err, "%s%s%s", what, code ? ": " : "", t);
	return -1;
}

static Media *get(int m)
{
	if (m >= 0 && m < MAX_MEDIA && media[m].fc) return &media[m];
	fail("Media not opened", 0);
	return 0;
}

static Stream *getStream(int m, int s)
{
	Media *md = get(m);
	if (!md) return 0;
	if (s >= 0 && s < (int)md->fc->nb_streams) return &md->st[s];
	fail("Stream not found", 0);
	return 0;
}

int32_t jaltaniaFFMPEG_Initialize(void) { return 1; }

const char *jaltaniaFFMPEG_GetError(void) { return err; }

int32_t jaltaniaFFMPEG_MediaSource_OpenMedia(const char *file)
{
	int m = 0, r;
	while (m < MAX_MEDIA && media[m].fc) m++;
	if (m == MAX_MEDIA) return fail("Too many open media", 0);
	AVFormatContext *fc = 0;
	if ((r = avformat_open_input(&fc, file, 0, 0)) < 0) return fail(file, r);
	if ((r = avformat_find_stream_info(fc, 0)) < 0) { avformat_close_input(&fc); return fail(file, r); }
	media[m] = (Media){ fc, av_calloc(fc->nb_streams, sizeof(Stream)), av_packet_alloc(), av_frame_alloc() };
	return m;
}

int32_t jaltaniaFFMPEG_MediaSource_CloseMedia(int32_t m)
{
	Media *md = get(m);
	if (!md) return 0;
	for (unsigned i = 0; i < md->fc->nb_streams; i++) {
		avcodec_free_context(&md->st[i].cc);
		sws_freeContext(md->st[i].sws);
	}
	av_free(md->st);
	av_packet_free(&md->pkt);
	av_frame_free(&md->fr);
	avformat_close_input(&md->fc);
	return 1;
}

int32_t jaltaniaFFMPEG_MediaSource_StreamCount(int32_t m)
{
	Media *md = get(m);
	return md ? (int32_t)md->fc->nb_streams : 0;
}

int32_t jaltaniaFFMPEG_MediaSource_GetStream(int32_t m, int32_t s)
{
	return getStream(m, s) ? s : -1;
}

int32_t jaltaniaFFMPEG_MediaSource_FindStream(int32_t m, int32_t type)
{
	Media *md = get(m);
	if (!md) return -1;
	int r = av_find_best_stream(md->fc, type, -1, -1, 0, 0);
	return r < 0 ? fail("Stream not found", r) : r;
}

int32_t jaltaniaFFMPEG_MediaStream_Initialize(int32_t m, int32_t s)
{
	Stream *st = getStream(m, s);
	if (!st) return 0;
	if (st->cc) return 1;
	AVCodecParameters *par = media[m].fc->streams[s]->codecpar;
	const AVCodec *codec = avcodec_find_decoder(par->codec_id);
	if (!codec) return fail("Decoder not found", 0) + 1;
	int r;
	st->cc = avcodec_alloc_context3(codec);
	if ((r = avcodec_parameters_to_context(st->cc, par)) < 0 || (r = avcodec_open2(st->cc, codec, 0)) < 0) {
		avcodec_free_context(&st->cc);
		return fail("Cannot open decoder", r) + 1;
	}
	return 1;
}

void jaltaniaFFMPEG_MediaStream_GetInfo(int32_t m, int32_t s, StreamInfo *info)
{
	Stream *st = getStream(m, s);
	if (!st) return;
	AVStream *avs = media[m].fc->streams[s];
	AVCodecParameters *p = avs->codecpar;
	*info = (StreamInfo){ (float)av_q2d(avs->avg_frame_rate), avs->nb_frames, p->codec_type, (int32_t)p->bit_rate,
		p->codec_id, p->width, p->height, -1, p->sample_rate, p->ch_layout.nb_channels, -1 };
	if (p->codec_type == AVMEDIA_TYPE_VIDEO) info->videoPixFmt = jpix_from_av(p->format);
	if (p->codec_type == AVMEDIA_TYPE_AUDIO) info->audioSampleFmt = p->format;
}

int32_t jaltaniaFFMPEG_MediaStream_SetupOutput(int32_t m, int32_t s, const OutputParam *p)
{
	Stream *st = getStream(m, s);
	if (!st) return 0;
	if (!st->cc) return fail("Stream not initialized", 0) + 1;
	if (st->cc->codec_type != AVMEDIA_TYPE_VIDEO) return fail("Output is converted for video streams only", 0) + 1;
	enum AVPixelFormat fmt = jpix_to_av(p->pixFmt);
	if (fmt == AV_PIX_FMT_NONE || !sws_isSupportedOutput(fmt)) return fail("Unsupported output pixel format", 0) + 1;
	if (p->w <= 0 || p->h <= 0) return fail("Invalid output size", 0) + 1;
	st->w = p->w; st->h = p->h; st->fmt = fmt;
	return 1;
}

int32_t jaltaniaFFMPEG_MediaStream_DecodeNextFrame(int32_t m, int32_t s, void *data, void *lineSize)
{
	Stream *st = getStream(m, s);
	if (!st) return -1;
	if (!st->w) return fail("Output not set up", 0);
	Media *md = &media[m];
	int r;
	while ((r = avcodec_receive_frame(st->cc, md->fr)) == AVERROR(EAGAIN)) {
		if (av_read_frame(md->fc, md->pkt) < 0)
			avcodec_send_packet(st->cc, 0); /* end of file: drain the decoder */
		else {
			if (md->pkt->stream_index == s) avcodec_send_packet(st->cc, md->pkt);
			av_packet_unref(md->pkt);
		}
	}
	if (r == AVERROR_EOF) return fail("End of stream", 0);
	if (r < 0) return fail("Decode failed", r);
	AVFrame *f = md->fr;
	st->sws = sws_getCachedContext(st->sws, f->width, f->height, f->format, st->w, st->h, st->fmt,
		SWS_BILINEAR, 0, 0, 0);
	r = st->sws ? sws_scale(st->sws, (const uint8_t *const *)f->data, f->linesize, 0, f->height,
		(uint8_t *const *)data, (const int *)lineSize) : -1;
	av_frame_unref(f);
	return r < 0 ? fail("Cannot convert frame", r < -1 ? r : 0) : 0;
}
