/*
 * Stand-in for the native DirectSound wrapper (libjaltaniaDX.so) that
 * JALTANIA/src/Lib/DX/DirectSound/DirectSound.cs binds: there is no DirectSound here, so
 * DSnd_Create gives a plain device record for a window handle, failing as DirectSound's cooperative
 * level does for a null handle, and DSnd_GetError gives the last failure's name (empty when none
 * failed). No sound is played.
 */
#include <stdlib.h>

typedef struct { void *window; } Device;
static const char *err = "";

const char *jaltaniaDX_DSnd_GetError(void) { return err; }

void *jaltaniaDX_DSnd_Create(void *window)
{
	Device *d = window ? malloc(sizeof *d) : 0;
	err = d ? "" : "DSERR_INVALIDPARAM";
	if (d) d->window = window;
	return d;
}
