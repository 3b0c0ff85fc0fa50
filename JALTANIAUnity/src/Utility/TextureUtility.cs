/*
 * Reads and writes texture pixels through a native plugin rather than Unity's managed texture API.
 * Each transfer checks that the buffer holds width*height*4 bytes and renders the main camera. It
 * then registers the texture pointer, buffer and direction with the plugin, queues the plugin's
 * render callback through GL.IssuePluginEvent, and busy-waits until the plugin reports the
 * transfer done. The Color32 overloads pin the array and pass its size in bytes, four per Color32.
 * The extension methods only forward to those overloads.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

namespace JALTANIA.Unity.Utility
{
    public static class TextureUtility
    {
        [DllImport("jaltania", CallingConvention = CallingConvention.Cdecl)]
        internal unsafe static extern void jaltaniaUnity_SetupTexture(IntPtr texPtr, byte* buff, int buffLength, bool status);

        [DllImport("jaltania", CallingConvention = CallingConvention.Cdecl)]
        internal static extern IntPtr jaltaniaUnity_RendFunct();

        [DllImport("jaltania", CallingConvention = CallingConvention.Cdecl)]
        internal static extern bool jaltaniaUnity_isUpdated();

        public static void GetPixels32ex(this Texture tex, Color32[] buff)
            => UnsafeGetPixels(tex, buff);

        public static void UnsafeGetPixels(Texture tex, Color32[] buff)
            => UnsafeGetPixels(tex.GetNativeTexturePtr(), tex.width, tex.height, buff);

        public unsafe static void UnsafeGetPixels(IntPtr texPtr, int texWidth, int texHeight, Color32[] buff)
        {
            fixed (Color32* ptr = buff)
                UnsafeGetPixels(texPtr, texWidth, texHeight, (byte*)ptr, buff.Length * 4);
        }

        public unsafe static void UnsafeGetPixels(IntPtr texPtr, int texWidth, int texHeight, byte* data, int dataCount)
        {
            int tmpLength = texWidth * texHeight * 4;

            // For example, a 640x480 texture needs 1,228,800 bytes, which is a Color32 array of
            // 307,200 elements.
            if (dataCount != tmpLength)
                throw new Exception("buffer length must be same size with texture size");

            // Camera.main is null when no camera is tagged MainCamera, and this call would then
            // throw.
            Camera.main.Render();

            jaltaniaUnity_SetupTexture(texPtr, data, dataCount, false);
            GL.IssuePluginEvent(jaltaniaUnity_RendFunct(), 0);
            // The calling thread spins until the plugin finishes, so the buffer is used only while
            // it is still pinned by the callers' fixed blocks.
            while (!jaltaniaUnity_isUpdated()) { }
        }

        public unsafe static void UnsafeSetPixels(IntPtr texPtr, int texWidth, int texHeight, byte* data, int dataCount)
        {
            int tmpLength = texWidth * texHeight * 4;

            if (dataCount != tmpLength)
                throw new Exception("buffer length must be same size with texture size");

            Camera.main.Render();

            jaltaniaUnity_SetupTexture(texPtr, data, dataCount, true);
            GL.IssuePluginEvent(jaltaniaUnity_RendFunct(), 0);
            // As with reading, the call blocks until the plugin reports done, so the caller may
            // release or reuse data right after it returns.
            while (!jaltaniaUnity_isUpdated()) { }
        }

        public static void SetPixels32ex(this Texture tex, Color32[] buff)
            => UnsafeSetPixels(tex, buff);

        public static void UnsafeSetPixels(Texture tex, Color32[] buff)
            => UnsafeSetPixels(tex.GetNativeTexturePtr(), tex.width, tex.height, buff);

        public unsafe static void UnsafeSetPixels(IntPtr texPtr, int texWidth, int texHeight, Color32[] buff)
        {
            fixed (Color32* ptr = buff)
                UnsafeSetPixels(texPtr, texWidth, texHeight, (byte*)ptr, buff.Length * 4);
        }

    }
}
