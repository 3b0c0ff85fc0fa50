/*
 * Replacement for the media part of the native JALTANIA library (libjaltania.so): the
 * jaltaniaMedia_* functions that JALTANIA/src/Media/MediaSource.cs reaches, written from that
 * caller over Debian's FFmpeg 5.1 (libavformat, libavcodec). A media's id is a slot of the table
 * below. Stream info gives FFmpeg's media type and codec id, and pixel formats in the C# numbering
 * (jaltania_pixfmt.h); no output is set up here, so the destination size and format are the source's.
 */
#include <stdint.h>
#include <libavformat/avformat.h>
#include "jaltania_pixfmt.h"

typedef struct { int32_t id; const char *sourcePath; int32_t sourceCount, isOpened; } JMediaSrc;
typedef struct { int32_t id, mediaType, srcW, srcH, srcPixFmt, dstW, dstH, dstPixFmt;
	float frameRate, frameCount; const char *codecName; int32_t codecId; } JMediaStreamInfo;

#define MAX_MEDIA 64
static AVFormatContext *media[MAX_MEDIA];
static int inited;

void jaltaniaMedia_Init(void) { inited = 1; }

int32_t jaltaniaMedia_isInit(void) { return inited; }

int32_t jaltaniaMedia_regMediaCount(void)
{
	void *it = 0;
	int n = 0;
	while (av_demuxer_iterate(&it)) n++;
	return n;
}

void jaltaniaMedia_OpenMedia(JMediaSrc *m)
{
	int i = 0;
	while (i < MAX_MEDIA && media[i]) i++;
	m->isOpened = m->sourceCount = 0;
	m->id = -1;
	if (i == MAX_MEDIA || !m->sourcePath || avformat_open_input(&media[i], m->sourcePath, 0, 0) < 0) return;
	if (avformat_find_stream_info(media[i], 0) < 0) { avformat_close_input(&media[i]); return; }
	m->id = i;
	m->sourceCount = media[i]->nb_streams;
	m->isOpened = 1;
}

void jaltaniaMedia_GetStreamInfo(JMediaSrc *m, int32_t pos, JMediaStreamInfo *info)
{
	if (!m->isOpened || m->id < 0 || m->id >= MAX_MEDIA || !media[m->id] || pos < 0 || pos >= (int)media[m->id]->nb_streams) return;
	AVStream *st = media[m->id]->streams[pos];
	AVCodecParameters *p = st->codecpar;
	int fmt = p->codec_type == AVMEDIA_TYPE_VIDEO ? jpix_from_av(p->format) : -1;
	*info = (JMediaStreamInfo){ pos, p->codec_type, p->width, p->height, fmt, p->width, p->height, fmt,
		(float)av_q2d(st->avg_frame_rate), (float)st->nb_frames, avcodec_get_name(p->codec_id), p->codec_id };
}

void jaltaniaMedia_CloseMedia(JMediaSrc *m)
{
	if (m->isOpened && m->id >= 0 && m->id < MAX_MEDIA) avformat_close_input(&media[m->id]);
	m->isOpened = 0;
}

void jaltaniaMedia_ClearAll(void)
{
	for (int i = 0; i < MAX_MEDIA; i++) avformat_close_input(&media[i]);
}
