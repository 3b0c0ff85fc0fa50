/*
 * Replacement for the render-plugin part of the native JALTANIA library (libjaltania.so), the
 * jaltaniaUnity_* calls of JALTANIAUnity/src/Utility/TextureUtility.cs. SetupTexture names a
 * texture's pixel memory (Texture.GetNativeTexturePtr), a buffer and a direction; the render
 * event that RendFunct returns, issued through GL.IssuePluginEvent, copies the bytes buffer to
 * texture (write) or texture to buffer (read). Written from the C# callers.
 */
#include <stdint.h>
#include <string.h>

static uint8_t *s_tex, *s_buff;
static int32_t s_length, s_write, s_updated;

void jaltaniaUnity_SetupTexture(void *tex, uint8_t *buff, int32_t length, int32_t write)
{
	s_tex = tex;
	s_buff = buff;
	s_length = length;
	s_write = write;
}

static void OnRenderEvent(int32_t eventId)
{
	(void)eventId;
	if (s_tex && s_buff && s_length > 0)
	{
		if (s_write) memcpy(s_tex, s_buff, s_length);
		else memcpy(s_buff, s_tex, s_length);
	}
	s_updated = 1;
}

void *jaltaniaUnity_RendFunct(void) { return (void *)OnRenderEvent; }

/* true once after each render event */
int32_t jaltaniaUnity_isUpdated(void)
{
	int32_t u = s_updated;
	s_updated = 0;
	return u;
}
